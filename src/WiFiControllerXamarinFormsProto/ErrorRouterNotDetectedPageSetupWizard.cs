/*
 * Builds a scrollable help page for when router type detection fails during setup, listing
 * configuration steps to try. Two extra steps are appended when the app runs on iOS. A toolbar
 * item restarts setup at the gateway input page inside a new NavigationPage. The buttons open the
 * app's system settings, open the router's admin page over HTTP or HTTPS at the configured IPv4
 * address, or push a support request page.
 */
using System;
using Xamarin.Forms;
using Xamarin;
using Xamarin.Essentials;


namespace WiFiControllerXamarinFormsProto
{
    public class ErrorRouterNotDetectedPageSetupWizard : ContentPage
    {
        /// <summary>
        /// Kept as a field after being added to ToolbarItems. Its action replaces the main page
        /// rather than pushing, so the failed setup pages cannot be reached with back.
        /// </summary>
        ToolbarItem retryToolbar;

        public ErrorRouterNotDetectedPageSetupWizard()
        {
            Title = WiFiController.Localization.Resources.AppResource.TextRouterDetectionFailed;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];


            // Same sizing rule as the other router error page: a seventh of the screen width times
            // the font scale. Here it is used only for the router image, which is sized to twice
            // this value, e.g. 60 × 2 = 120.
            double buttonMargins = App.ScreenWidth / 7;
            buttonMargins = buttonMargins * App.FontScaleInformation;

            // retry button to retry again
            retryToolbar = new ToolbarItem(
                    WiFiController.Localization.Resources.AppResource.TextRetrySetup,
                    "retry.png",
                    () => { Application.Current.MainPage = new NavigationPage(new SetupInputGatewayInfoPage()); },
                    ToolbarItemOrder.Default,
                    0);
            ToolbarItems.Add(retryToolbar);

            // images  
            Image router = new Image
            {
                Source = "router.png",
                HeightRequest = buttonMargins * 2,
                MinimumHeightRequest = buttonMargins * 2,
                WidthRequest = buttonMargins * 2,
                MinimumWidthRequest = buttonMargins * 2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit,
            };
            // Tints the router icon with the AppRed resource colour through an effect. Like the
            // other resource lookups here, a missing key throws while the page is being built.
            router.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });

            // buttons
            Button RouterHttpsButton = Styles.ControlStyles.StandardButton("My Router Web Interface (HTTPS)");
            // The buttons are created and wired before the layout is built. The layout lists the
            // HTTP button before the HTTPS one.
            RouterHttpsButton.Clicked += RouterWebHttpsButton_Clicked;

            Button RouterHttpButton = Styles.ControlStyles.StandardButton("My Router Web Interface (HTTP)");
            RouterHttpButton.Clicked += RouterWebHttpButton_Clicked;

            Button SettingsForAppButton = Styles.ControlStyles.StandardButton(Device.RuntimePlatform + " " + AppInfo.Name + " Settings");
            SettingsForAppButton.Clicked += SettingsButton_Clicked;

            Button RequestSupportButton = Styles.ControlStyles.StandardButton("Request Support");
            RequestSupportButton.Clicked += RequestSupportButton_Clicked;


            Label titleLabel = new Label
            {
                Text = "Unable to detect router type",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 30,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };

            // Places the title and the tinted router icon side by side; the icon's End alignment
            // pushes it to the right of the label.
            StackLayout topStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    titleLabel,
                    router
                }
            };


            // Stays empty on other platforms, so the instruction text ends after step v. On iOS,
            // steps vi and vii follow.
            string iosAddendum = "";
            // Compares the platform name as a string, where the other error page uses
            // DevicePlatform.iOS.
            if (Device.RuntimePlatform == "iOS")
            {
                iosAddendum = "vi) Ensure you are on WiFi connection only. You should restrict " + AppInfo.Name + " app to WiFi only. " +
                    "\nVisit iOS Settings -> " + AppInfo.Name + " -> Mobile Data -> and deselect Mobile Data for " + AppInfo.Name + ". This will force the app to run on WiFi only. This is required when your WiFi signal is weak, that this app does not attempt to comminicate over Mobile Cell networks. Change setting then Retry Setup.\n" +
                    "\nvii) Ensure 'Local Network' permission is enabled. Without this permission enabled " + AppInfo.Name + " will not operate or detect your router. Check iOS settings for " + AppInfo.Name + ".\nVisit iOS Settings -> " + AppInfo.Name + " -> and Enable 'Local Network' permission." +
                    "\n\n";
            }

            // Puts all content in one vertical stack: the steps text, then the settings, router
            // admin page and support sections, each headed by an upper-case label.
            StackLayout stackTextAndBackupMobileButton = new StackLayout
            {
                Padding = new Thickness(16, 8, 16, 8),

                Children =
                {
                    topStack,
                    new Label {
                        Text = "We cannot detect your router.  Your router might need configured before " +
                        AppInfo.Name + " can detect your router, or \n Your router may not be supported yet (each router needs commands programmed into " + AppInfo.Name + ")\n\n" +
                        "Typical Configuration options to try :-\n\n" +
                        "i)  Try rebooting your router. Rebooting your router can re-enable your Admin control pages on your router\n" +
                        "Allow up to 5 minutes for your router to reboot, then Retry Setup.\n\n" +
                        "ii) Ensure your router is running the latest firmware. check your router's online support pages. Upgrade your router to its latest firmware then Retry Setup.\n\n" +
                        "iii) Ensure you're not running on the Guest network of your WiFi router. Change to the primary WiFi network of your router then Retry Setup.\n\n" +
                        "iv) Ensure your router has been setup successfully. If your router requires setup (setting admin credentials, WiFi network names ) please do this first on your router, (usually your routers setup wizard exists at your routers admin webpage) then Retry Setup.\n\n" +
                        "v) Ensure you're not logged into your routers web page or running another router app with your router. This can result in detection error.Logout web page or close app then retry. Most routers only allow single login.\n\n" +
                        iosAddendum,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Start,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                    },
                    new Label {
                        Text = Device.RuntimePlatform + " SETTINGS FOR " + AppInfo.Name + ":-",
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                    },

                    // settings button
                    SettingsForAppButton,

                    // router text label
                    new Label {
                        Text = "YOUR ROUTERS ADMIN WEB PAGE:-",
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                    },

                    // router buttons
                    RouterHttpButton,
                    RouterHttpsButton,

                    new Label {
                        Text = WiFiController.Localization.Resources.AppResource.TextSupport.ToUpper(),
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                    },
                    new Label {
                        Text = " If none of the above work, request support",
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                    },

                    RequestSupportButton,
                    new Label {Text = ""},
                }
            };


            // Wrapped in a ScrollView because the instruction text alone can be taller than the
            // screen.
            Content = new ScrollView { Content = stackTextAndBackupMobileButton };
        }
        private void SettingsButton_Clicked(object sender, EventArgs e)
        {
            // Opens this app's page in the device settings, where the iOS steps above tell the
            // user to turn off Mobile Data and enable Local Network.
            AppInfo.ShowSettingsUI();
        }
        private void RequestSupportButton_Clicked(object sender, EventArgs e)
        {
            // Pushes onto the navigation stack, so this page must be hosted in a NavigationPage
            // for the push to work.
            Navigation.PushAsync(new ErrorPages.RequestSupportPage());
        }
        private void RouterWebHttpButton_Clicked(object sender, EventArgs e)
        {
            Helpers.BrowserHelper.BrowserOpenAsync("http://" + App.RouterConfig.IpAddressv4);
        }
        private void RouterWebHttpsButton_Clicked(object sender, EventArgs e)
        {
            // Opens the same address with the https scheme; both schemes are offered as separate
            // buttons.
            Helpers.BrowserHelper.BrowserOpenAsync("https://" + App.RouterConfig.IpAddressv4);
        }
    }
}
