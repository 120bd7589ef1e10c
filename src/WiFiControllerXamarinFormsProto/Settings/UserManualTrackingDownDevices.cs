/*
 * Builds a help page on ways to identify the devices a router reports: an introduction followed by
 * five numbered methods. The constructor sets the title and themed background and defines six
 * heading and body pairs. It adds them to a vertical stack as alternating bold large and medium
 * labels, then sets that stack inside a padded scroll view as the page content. The text is fixed,
 * and nothing is queried when the page is built.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;

namespace WiFiControllerXamarinFormsProto.Settings
{
    public class UserManualTrackingDownDevices : ContentPage
    {
        public UserManualTrackingDownDevices()
        {
            var screenWidth = App.ScreenWidth;

            // Title shows in the navigation bar when the page is pushed inside a NavigationPage.
            Title = "Tracking Down Devices";
            // The theme colour is looked up when the page is constructed. A missing key or a
            // non-Color value throws from the constructor.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Label1 and Text1 form the introduction. Label2 to Label6 carry their own numbers
            // inside the heading text, so the numbering on screen comes from these strings, not
            // from the layout.
            var Label1 = "Detecting your devices:";
            // Each body ends with \n, which leaves an empty line at the bottom of its label before
            // the next heading.
            var Text1 = "The Devices page lists out all devices seen on your router. \n"+
                        "The App gets the device list from your router, either by pressing refresh button on the Devices page, \n"+
                        "or on App launch. To detect new devices you need to refresh the list or relaucnh the app. \n" +
                        "Some routers only display currently connected devices, some routers keep memory of all devices seen on your network until router is\n" +
                        "either rebooted or factory reset.It is sometimes needed to refresh the device list or relauch the app while devices\n" + 
                        "are using your router to detect all devices depending on how your router stores device lists. \n" +
                        "You can track down the devices on your network by a number of methods :-\n";

            var Label2 = "1.By Device name (hostname)";
            var Text2 = "-Some devices display hostnames that allow you easy identification. i.e.Mr Robot's iPhone. \n" +
                        "This is easiest method, but sometimes hostname is not available and you will need to use one of the other options.\n";

            var Label3 = "2.By MAC Address";
            // The MAC address format shown here is display text only; nothing on this page parses
            // or checks addresses.
            var Text3 = "The MAC address is the physical address of the device. Represented by Hex format like AA:BB: CC: DD: EE: FF.\n" +
                        "Mac addresses are unique identifiers for device hardware. You can cross reference the MAC address reported in the App's device list with the MAC address on the device. \n" +
                        "Each device type will allow you to display the MAC Address(under iPhone it is the WIFI Address under Settings, General, About page.\n" +
                        "Match these addresses.Every device is different in where the MAC address is viewable.\n" +
                        "Usually MAC address is found under Network settings.\n"+
                        "If a device on your WiFi uses Random MAC address, you will really want to switch this setting to use the actual MAC Address as this\n" +
                        "can cause various issues. See Random MAC address issues / solutions page for more details. Try and set these to use actual MAC address.\n"+
                        "  The Devices page will display 'Random MAC Address?' if the App Detects the MAC address might be a random generated address.\n";

            var Label4 = "3.By Device Manufacturer";
            // Like the other bodies, this text only describes the manufacturer lookup; this page
            // performs none.
            var Text4 = "The Device Manufacturer name is calculated from the devices MAC address. \n" +
                        "Each MAC address range is reserved by Manufacturers.\n" +
                        "Mostly this can work, but some devices with OEM or 3rd party networking adapters can display some unknown or different Manufacturer name than the branded device. \n" +
                        "i.e.some XBox's might not have Microsoft as the manufacturer.\n";

            var Label5 = "4.By Blockoig a device";
            var Text5 = "Blocking a device and checking device has no internet or listening for the screams and shouting NO INTERNET.\n" +
                        "Not the best method but is good to test out the blocking to ensure it is working.\n" +
                        "Only block devices that are not Random MAC Addresses, and avoid blocking your own device.\n";

            var Label6 = "5.By Device Active state";
            // The last "\n" literal after the chain adds one more empty line at the end of the
            // final section.
            var Text6 = "Using process of elimination, Power down your devices and power up one at a time.\n" +
                        "Refresh the Device list and filter by Active devices.\n" +
                        "Once you track down each device, you can rename each device to give it a display name.\n" +
                        "Click on each device, then rename the display name and apply / save.\n" +           
                        "\n";

            // Children appear top to bottom in the order added, and StartAndExpand keeps the
            // content at the top.
            StackLayout stack = new StackLayout();
            stack.VerticalOptions = LayoutOptions.StartAndExpand;
            // Headings use the large size, the primary colour key and bold; bodies use the medium
            // size and the secondary colour key. Each label repeats its resource lookup.
            stack.Children.Add(new Label() { Text = Label1, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            stack.Children.Add(new Label() { Text = Text1, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
            stack.Children.Add(new Label() { Text = Label2, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            stack.Children.Add(new Label() { Text = Text2, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
            stack.Children.Add(new Label() { Text = Label3, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            stack.Children.Add(new Label() { Text = Text3, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
            stack.Children.Add(new Label() { Text = Label4, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            stack.Children.Add(new Label() { Text = Text4, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
            stack.Children.Add(new Label() { Text = Label5, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            stack.Children.Add(new Label() { Text = Text5, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
            stack.Children.Add(new Label() { Text = Label6, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            // Twelve labels are added in six pairs, so a new method needs a new heading and body
            // Add pair kept in the same order.
            stack.Children.Add(new Label() { Text = Text6, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });

            // The scroll view lets the twelve labels run past the screen height, and the 16-unit
            // padding on every side keeps text off the edges.
            var scroll = new ScrollView();
            scroll.Padding = new Thickness(16, 16, 16, 16);
            scroll.Content = stack;

            // Only the scroll view becomes the page content; the stack reaches the screen through
            // it.
            Content = scroll;
        }

    }
}
