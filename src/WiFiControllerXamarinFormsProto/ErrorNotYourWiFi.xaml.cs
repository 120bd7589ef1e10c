/*
 * Shown when the device is on a WiFi network other than the ones stored for the user's router. It
 * lists the current SSID and the stored networks, then offers four actions: retry, accept the
 * current SSID as the user's own, go to app-data settings after changing router, or learn that
 * multiple routers aren't supported. The layout is a six-column grid whose rows are added one at a
 * time. gridRowCounter tracks the next free row, so each RowDefinition must be added before the
 * child placed at that index. Retry and accept both rebuild the app from SplashScreen by replacing
 * Application.Current.MainPage.
 */
using System;
using WiFiController.Models.RouterModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WiFiControllerXamarinFormsProto
{
    public class ErrorNotYourWiFiPage : ContentPage
    {
        public ErrorNotYourWiFiPage()
        {
            Title = "Not Connected to Your Home WiFi";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            Grid grid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
            };

            // Every row gets the same absolute height, scaled by the font scale. For example, a
            // screen width of 350 with scale 1.2 gives 350 / 7 = 50, then 50 × 1.2 = 60 units per
            // row.
            double gridRowHeight = App.ScreenWidth / 7;
            gridRowHeight *= App.FontScaleInformation;

            // Six equal star columns each take one sixth of the width. A span of 6 fills the row,
            // while a start at column 1 with a span of 5 indents by one sixth.
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            // This always equals RowDefinitions.Count after each increment, so it is the index of
            // the row just added when a child is placed.
            int gridRowCounter = 0;

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(gridRowHeight, GridUnitType.Absolute)
            });

            Label TitleText = new Label
            {
                Text = "Current WiFi : " + App.WiFiSSID,
                FontSize = App.FontSizeLarge,
                TextColor = (Color)App.Current.Resources["TextSecondaryColor"]
            };

            grid.Children.Add(TitleText, 0, gridRowCounter);
            // Without the span the label would be squeezed into one sixth of the width.
            Grid.SetColumnSpan(TitleText, 6);

            gridRowCounter++;

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(gridRowHeight, GridUnitType.Absolute)
            });

            Label TitleText2 = new Label
            {
                Text = "You need to select (one of):",
                FontSize = App.FontSizeLarge,
                TextColor = (Color)App.Current.Resources["TextSecondaryColor"]
            };

            grid.Children.Add(TitleText2, 0, gridRowCounter);
            Grid.SetColumnSpan(TitleText2, 6);

            gridRowCounter++;

            // Adds one indented row per stored network. An empty list adds no rows, and the total
            // row count is 7 + N; with N = 2 and 60-unit rows the grid is 540 units tall.
            foreach (WirelessNetwork wirelessNetwork in App.AppData.RouterDetails.WirelessNetworks)
            {
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(gridRowHeight, GridUnitType.Absolute)
                });

                Label OtherWirelessNetwork = new Label
                {
                    Text = wirelessNetwork.Ssid,
                    FontSize = App.FontSizeLarge,
                    TextColor = (Color)App.Current.Resources["TextSecondaryColor"]
                };

                // Starting in column 1 and spanning the remaining 5 indents network names under
                // the heading.
                grid.Children.Add(OtherWirelessNetwork, 1, gridRowCounter);
                Grid.SetColumnSpan(OtherWirelessNetwork, 5);

                gridRowCounter++;

            }

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(gridRowHeight, GridUnitType.Absolute)
            });

            Label TitleText3 = new Label
            {
                Text = "From your " + Xamarin.Essentials.DeviceInfo.Platform + " WiFi Settings, then retry",
                FontSize = App.FontSizeLarge,
                TextColor = (Color)App.Current.Resources["TextSecondaryColor"]
            };

            grid.Children.Add(TitleText3, 0, gridRowCounter);
            Grid.SetColumnSpan(TitleText3, 6);

            gridRowCounter++;

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(gridRowHeight, GridUnitType.Absolute)
            });

            // Styles.ControlStyles.StandardButton supplies the Button with the shared look; only
            // its Clicked handler and grid position are set here.
            Button letsRetryIveBeenSillyButton = Styles.ControlStyles.StandardButton("It's changed now, Retry");
            letsRetryIveBeenSillyButton.Clicked += letsRetryIveBeenSillyButton_Clicked;
            grid.Children.Add(letsRetryIveBeenSillyButton, 0, gridRowCounter);
            Grid.SetColumnSpan(letsRetryIveBeenSillyButton, 6);

            gridRowCounter++;

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(gridRowHeight, GridUnitType.Absolute)
            });

            // Model is concatenated as-is here, whereas the next button converts it to text and
            // swaps underscores for spaces, so "Some_Model" would read "Some Model" there but not
            // here.
            Button thisIsMyWiFiButton = Styles.ControlStyles.StandardButton("This is my WIFI I setup on " + App.AppData.RouterDetails.Model + " router!");
            thisIsMyWiFiButton.Clicked += thisIsMyWiFiButton_Clicked;
            grid.Children.Add(thisIsMyWiFiButton, 0, gridRowCounter);
            Grid.SetColumnSpan(thisIsMyWiFiButton, 6);

            gridRowCounter++;

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(gridRowHeight, GridUnitType.Absolute)
            });

            Button iveUpgradedMaRouterButton = Styles.ControlStyles.StandardButton("I have changed my " + App.AppData.RouterDetails.Model.ToString().Replace("_", " ") + " router");
            iveUpgradedMaRouterButton.Clicked += iveUpgradedMaRouterButton_Clicked;
            grid.Children.Add(iveUpgradedMaRouterButton, 0, gridRowCounter);
            Grid.SetColumnSpan(iveUpgradedMaRouterButton, 6);

            gridRowCounter++;

            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(gridRowHeight, GridUnitType.Absolute)
            });

            Button thisIsAnAdditionalRouterButton = Styles.ControlStyles.StandardButton("This is an additional router I want to control");
            thisIsAnAdditionalRouterButton.Clicked += thisIsAnAdditionalRouterButton_Clicked;
            grid.Children.Add(thisIsAnAdditionalRouterButton, 0, gridRowCounter);
            Grid.SetColumnSpan(thisIsAnAdditionalRouterButton, 6);

            gridRowCounter++;

            // A uniform 20-unit margin on all four sides.
            grid.Margin = 20;

            // Row heights are fixed, so the grid can be taller than the screen; the ScrollView
            // keeps the lower buttons reachable.
            this.Content = new ScrollView
            {
                Content = grid
            };
        }

        /// <summary>
        /// Replacing MainPage drops the current navigation stack and starts again from
        /// SplashScreen.
        /// </summary>
        private void letsRetryIveBeenSillyButton_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new SplashScreen();
        }

        /// <summary>
        /// This handler only informs the user, and no app data is changed.
        /// </summary>
        private async void thisIsAnAdditionalRouterButton_Clicked(object sender, EventArgs e)
        {
            await DisplayAlert("Multiple Router Support", "We're adding multiple router support in a near future update. You can use the Upgrade/Changed to reset app data but you'll not keep any customisations", "OK");
        }

        private async void iveUpgradedMaRouterButton_Clicked(object sender, EventArgs e)
        {
            // PushAsync goes through this page's Navigation, so the page must be hosted in a
            // NavigationPage for the push to work.
            await Navigation.PushAsync(new SettingsPageAppData() { });
        }

        private async void thisIsMyWiFiButton_Clicked(object sender, EventArgs e)
        {
            // DisplayAlert with accept and cancel labels returns true for "OK" and false for
            // "Cancel".
            bool userReallySaysTheyWantToContinue = await DisplayAlert("Alert", "If this is NOT your router you setup through the Setup Wizard, this may cause undesirable behaviour (press Cancel).\n\nIf this is your router you setup through the Setup Wizard, then there is likely a problem getting your existing WiFi credentials, and we will add this WiFi network now (press OK), and email " + Helpers.AppSpecifics.APP_SUPPORT_EMAIL + " a bug report.", "OK", "Cancel");

            if (userReallySaysTheyWantToContinue)
            {
                // The current SSID is appended in memory as an enabled Primary network, with fixed
                // text for the passphrase and name.
                App.AppData.RouterDetails.WirelessNetworks.Add(new WirelessNetwork
                {
                    Ssid = App.WiFiSSID,
                    Enabled = true,
                    Passphrase = "Unknown - BUG",
                    Name = "WiFi SSID Added from NotYourWiFi page",
                    WirelessNetworkType = WirelessNetworkType.Primary
                });

                // Writes the router data, including the network just added. The call's result
                // isn't awaited, so execution moves straight on to the restart.
                Helpers.FileHelper.SaveRouterDataVoidAsync();

                // Restarting from SplashScreen happens only on OK; Cancel leaves this page as it
                // was.
                Application.Current.MainPage = new SplashScreen();
            }


        }

    }
}
