/*
 * Builds a read-only help page on removing devices, with steps for three kinds of router device
 * lists. All the work happens in the constructor. It sets the title and themed background and
 * defines four heading and body pairs. It stacks them as alternating bold large labels and medium
 * body labels, then wraps the stack in a padded scroll view that becomes the page content. Nothing
 * is read or changed after construction, so the page shows fixed text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;

namespace WiFiControllerXamarinFormsProto.Settings
{
    /// <summary>
    /// The page keeps no fields or handlers; its only state is the view tree built in the
    /// constructor.
    /// </summary>
    public class UserManualRemovingDevices : ContentPage
    {
        /// <summary>
        /// The whole layout is built here in one pass, so the caller sets nothing before pushing
        /// the page, and every resource lookup below runs at construction time.
        /// </summary>
        public UserManualRemovingDevices()
        {
            var screenWidth = App.ScreenWidth;

            // Title shows in the navigation bar when the page is pushed inside a NavigationPage.
            Title = "Removing Devices";
            // The resource dictionary indexer is read at construction. If the key is missing or
            // its value is not a Color, the constructor throws, so the key must exist in the app
            // resources before this page is created.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Each LabelN is a section heading and each TextN its body; they are added in matching
            // pairs, N with N, in the stack below.
            var Label1 = "Removing Devices:";
            // The + operators join the literals into one body string. A single \n forces a line
            // break inside the label and \n\n leaves a blank line between numbered items, while
            // long lines still wrap at the label width.
            var Text1 = "Over time it becomes useful to delete out old forgotten devices.\n" +
                        "In addition the kids friend's devices you may not want within the app.\n" +
                        "Setting up profile groups per kid is a good way to manage device lists.\n" +
                        "The App gets the device list from the Router. The App also mainntains a list of every device seen so that it can manage the devices locally within the App.\n" +
                        "Every router is different in terms of how they manage their list of decices. Types of Router device lists variations are:\n\n" +
                        "1. Some routers only display a list of currently connected devices\n\n" +
                        "2. Some routers maintain a list of all devices seen since since last reboot\n\n" +
                        "3. Some routers maintain a list of all devices seen since last factory reset\n\n" +
                        "Depending on your router, follow below steps\n";

            // The second section covers routers that list only connected devices, and its last
            // line sends the reader on to the later sections.
            var Label2 = "Removing devices from App when Router only tracks connected devices";
            var Text2 = "This is the easiest situation to delete devices.\n\n" +
                        "1. Delete device(s) from within the App (Devices page, Detailed Device page, Delete Device).\n" +
                        "Repeat for all devices you wish to remove.\n\n" +
                        "2. Refresh Devices page or close and reopen App.\n\n" +
                        "3. Check if deleted devices reappear or not\n\n" +
                        "The device is deleted from within the app. Any Restrictions should be removed.\n" +
                        "You might see the devices reappear as soon as the App reluanches though (possibly router maintains list and needs reboot or factory reset to clear the router list), as the App gets the current list of devices from the router different approaches might be needed depending on your router. \n" +
                        "If this is the case you'll need to follow below steps to remove the device from the router list also.\n";

            // The numbered steps sit in one string, so their order on screen is exactly the order
            // written here.
            var Label3 = "Removing devices from App when Router maintains list since last reboot";
            var Text3 = "1. Delete device(s) from within the App (Devices page, Detailed Device page, Delete Device.\nRepeat for all devices you wish to remove.\n" +
                        "Don't reopen the App (Loadng sync page gets current devices which might add the device in again). \n" +
                        "Don't refresh the Device list from the Device page (gets device list from router and would repopulate the deleted devices).\n\n" +
                        "2. Close / Kill the App\n\n" +
                        "3. Reboot the router or Power off for a minute and power back on.\n\n" +
                        "4. Wait for router to boot up\n\n" +
                        "5. Reopen App.\n\n" +
                        "6. Check the devices you removed are not present.If they are present, you; ll maybe need follow next steps.\n";

            // Blank source lines between the + groups add no text. Paragraph breaks come only from
            // the \n\n that ends each group.
            var Label4 = "Removing devices from App when Router maintains list since last factory reset";
            var Text4 = "A factory reset of the router resets the router back to factory defaults. Doing this you'll want to keep a record of settings so that you can put your router back to how you currently have it setup. \n" +
                        "For example setting the WiFi names back to what they are will save you going round every device and re-entering all your WiFi credentials again (Usually only needed if you've previusly changed WiFi details). \n" +
                        "Your router might need the internet connection settings re applied so if your router is setup with these settings, ensure you backup or write down all the connection settings prior to a factory reset. \n" +
                        "Check with your ISP / Routers forums or customer support site in case you need to enter your ISP user name password into your router to re-gain internet after a factory reset.Every router is different and some okay and some do require setup after factory reset.\n\n" +

                        "1. Delete device(s) from within the App (Devices page, Detailed Device page, Delete Device).\n" +
                        "Repeat for all devices you wish to remove.\n" +
                        "Don't reopen the App (Loadng sync page gets current devices which might add the device in again). \n" +
                        "Don't refresh the Device list from the Device page (gets device list from router and would repopulate the deleted devices).\n\n" +

                        "2. Close / Kill the App\n\n" +
                        "3. Login to your routers web page interface, and take note of the following \n" +
                        "   - WiFi SSID Names (WiFi names) and passwords.\n" +
                        "   - Broadband settings like DSL ISP username/password and other connection settings used. Some routers do not need these setitngs setup, others do and you will not get back online without entering them in after a facotry reset.\n" +
                        "If you are unsure sesarch online for your router and ISP with factory reset and you should find the connection settings types you need to store.Some routers offer a backup settings, restore settings. \n" +
                        "   - Any other changes you have done in your router.\n\n" +

                        "4. While logged into your router Web page, find Factory Reset and execute the Facotry Reset option.\n\n" +
                        "5. Wait until your router reboots.\n\n" +
                        "6. Log back into your router.You're password should have changed back to the default password on the router.\n\n" +
                        "7. Re apply all the settings / cusomisations to the router noted in previous step (WiFi names, passwords, connection setitngs), and once you are sure your router is functioning as normal/previosly, Logout the web interface.\n\n" +
                        "8. Reopen App.\n\n" +
                        "9. Check the devices you removed are not present.\n";

            // StackLayout is vertical by default, so children appear top to bottom in the order
            // added. StartAndExpand keeps the content at the top while the layout takes spare
            // height.
            StackLayout stack = new StackLayout();
            stack.VerticalOptions = LayoutOptions.StartAndExpand;
            // Headings use the large size, the primary colour key and bold; bodies use the medium
            // size and the secondary colour key. Each label repeats its lookup, and a missing key
            // throws as the background lookup does.
            stack.Children.Add(new Label() { Text = Label1, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            stack.Children.Add(new Label() { Text = Text1, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
            stack.Children.Add(new Label() { Text = Label2, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            stack.Children.Add(new Label() { Text = Text2, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
            stack.Children.Add(new Label() { Text = Label3, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            stack.Children.Add(new Label() { Text = Text3, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
            stack.Children.Add(new Label() { Text = Label4, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold });
            // Reordering these Add calls reorders the page, so each heading must stay directly
            // before its body.
            stack.Children.Add(new Label() { Text = Text4, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });

            // A StackLayout does not scroll by itself, so the ScrollView lets text taller than the
            // screen be scrolled. The 16-unit padding on all four sides keeps text off the page
            // edges.
            var scroll = new ScrollView();
            scroll.Padding = new Thickness(16, 16, 16, 16);
            scroll.Content = stack;

            // Only the scroll view is set as page content; the stack reaches the screen through
            // it.
            Content = scroll;

        }
    }
}
