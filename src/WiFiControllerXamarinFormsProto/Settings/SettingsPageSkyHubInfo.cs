/*
 * Static help page explaining how this app restricts internet access on a hub whose router lacks
 * per-device MAC filtering, and the one-off setup that makes restrictions work. Four labels are
 * stacked inside a ScrollView so the long text can scroll: two bold headings at the large font
 * size and two body texts at the medium size. All text is hard-coded English built in the
 * constructor. Colors come from the application resources and font sizes from App, so both must be
 * ready before the page is created.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Settings
{
    public class SettingsPageSkyHubInfo : ContentPage
    {
        public SettingsPageSkyHubInfo()
        {
            double width = App.ScreenWidth;

            Title = "Important Usage Info";
            // The resource indexer throws on a missing key, so "backgroundColor" and the two text
            // color keys used below must exist in the application resources.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Heading shown above the U2 explanation.
            string U1 = "Key info on your Sky or NowTv Hub!:";
            // Main explanation joined into one string. Restrictions go through the router's
            // firewall and apply to one group of devices, not to single devices. The 'Always
            // Allowed' page splits devices into that group and the rest, and changes there need a
            // reboot. Devices using random MAC addresses should first be switched to their real
            // address. Connected devices may take days to receive an address in the restricted
            // range. Since the whole block sits in one Label, the "\n" and "\n\n" sequences are
            // its only line and paragraph breaks.
            string U2 = "Your Sky or NowTV Hub is different to most routers, in that it does not implement Parental Controls using MAC Filtering per device on the router.\n" +
                        "We have added a parental control solution using the Hubs Firewall settings. There are limitations in this solution that come from the router limits.\n" +
                        "The limitations are that you can setup Resrictions (block/restrict, auto schedue restrictions at bed times, unrestrict) to only a single group of devices. Individual blocking is not supported.\n" +
                        "You have two groups of devices that you setup through 'Always Allowed' menu, where you define which devices are always allowed (never under restrictions), and devices that the restrictions apply to.\n" +
                        "Making any changes in 'Always Allowed' requires a reboot of the router. \n\n" +
                        "Note the initial pain in the setup performed is only required when you first setup the App, or when you change devices. Once this initial configuration is done, it is simple load App, set any restriction to the group of kids devices (i.e. pause internet, schedule internet access based on time of day, or unrestrict internet).\n\n" +
                        "Typically you should wait until you find all devices on your network first to save repeating this process. In addition you should really avoid applying 'Always Allowed' unticking device restrictions while any device is set to Random MAC address mode as this can result in devices not being applied to the restrictions if the MAC address changes, as IP address reservation ties address to a MAC address. See Random MAC address page for more info.\n" +
                        "Opening the app while devices are connected to the Hub, or refreshing the Devices page will capture current conneted devices and whether Random MAC Filtering needs addressing. \n\n" +
                        "Once all your home devices are captured by the App and you've eliminated any Random MAC address devices to use their actual MAC address, you can visit 'Always Allowed' page and untick any devices you want to control internet access. Apply and reboot. Unticked devices are allocated IP address v4 range 192.168.0.150 to 192.168.0.199. This range is the range of IP addrresses that are blocked by restrictions.\n"+
                        "Note: if any devices are currently connected to the WiFi hub, they will not get this new IP address immediatly and can take up to 7 days to get this new assigned address that allows the device to be restricted. You can force devices to pickup the new address typically by powering them down for 5 minutes. When they boot back up they will request their new address and get an address in the restriction range. You can check / refresh the Devices list to see if the restricted device (unticked device in 'Allways Allowed') has its new address and should be in range 192.168.0.150 to 190.\n\n";



            // Heading for the step list below, styled like U1.
            string SummaryTitle1 = "Summary Steps to setup Restrictions: (One off setup)";
            // Ordered checklist for first-time setup: find and rename devices, turn off random MAC
            // addresses, untick devices in 'Always Allowed' and reboot, wait for restricted
            // devices to get new addresses, then set a weekly schedule on the Schedules page.
            // Closing notes cover host names missing after a reboot, the hub's trouble with
            // several devices using its web interface at once, and the People page's limited use
            // here. Each "\n\n" separates one step inside the single Label.
            string SummaryData1 = "a) Identify find all your house devices by powering them on connecting them to the WiFi Hub, and in Devices page refresh list until all your devices are visible. "+
                                  "Any devices with non friendly names you can rename in the Devices page under each device to identify each devices easier.\n\n" +
                                  "b) Identify if any devices have Random MAC Address setting enabled (usually Android devices or PCs) and set any of these devices to use actual MAC Address.\n\n" +
                                  "c) Once happy you have all your devices identified in the App, optionally power down all the devices you wish to restrict before setting 'Always Allowed' as this saves doing this later.\n\n" +
                                  "d) Visit 'Always Allowed' page and untick all the devices you want to restrict, and press Apply and Reboot.\n\n" +
                                  "d) Allow up to 5 minutes for the Hub to reboot\n\n" +
                                  "e) Unticked devices will now start getting new IP Address in range 192.168.0.150 to 199. If devices were connected to the Hub during the Always Allowed step they can take up to 7 days to get new address assigned, be patient, next time the device powers up from cold or attaches to your Hub from another connection it will get new address.\n\n" +
                                  "f) Visit Schedules page and setup your weekly device downtime schedule, i.e. kids bed time for the week\n\n"+
                                  "f) Setup should be complete. Double check addresses in Devices page. Any in 150 to 199 range will be restricted based on the Restriction applied (Play, Paused, Scheduled).\n\n" +
                                  "g) Setting restrictions is now easy : launch app, set desired restriction. Paused will keep internet paused until you toggle it to Play or Schedule. All devices in Always Allowed will get restrictions applied.\n\n"+
                                  "NOTE: Rebooting your router while devices attached will result in device name not displaying friendly/host names until they reconnect in.\n\n"+
                                  "NOTE: App sharing on multiple devices (Mum/Dad each running app) or visiting your Hub web page from another device : Your Hub does not like multiple connections to the Web Interface or App on different devices. It can take 40 minutes for a connection on one device to be released.\n\n"+
                                  "NOTE: The People page is not too relevant for Sky NowTv Hubs as individual blocking is not supported. A coming feature will allow you to monitor which kids have their devices on after set times that you can chase up to turn off devices before bed.\n\n";




            // The ScrollView lets the body text run taller than the screen. The 16-unit padding
            // keeps the text off all four edges.
            Content = new ScrollView
            {
                Padding = new Thickness(16, 16, 16, 16),
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Children =
                    {
                        new Label { Text = U1, FontSize=App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],FontAttributes =FontAttributes.Bold},
                        new Label { Text = U2, FontSize=App.FontSizeMedium,TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] },

                        new Label { Text = SummaryTitle1, FontSize=App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],FontAttributes =FontAttributes.Bold},
                        new Label { Text = SummaryData1, FontSize=App.FontSizeMedium,TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] },
                    }
                }

            };
        }
    }
}
