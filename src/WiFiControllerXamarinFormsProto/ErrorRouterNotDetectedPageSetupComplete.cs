/*
 * Builds a scrollable page, shown when a router set up earlier can no longer be found, that lists
 * numbered possible causes, each followed by a button for the matching action. The constructor
 * reads three values and shows them in the first label: the stored router type code, the stored
 * router IP address and the current gateway IP address. Any read that throws is replaced with a
 * rerun-setup message. Rows are appended to a six-column grid one at a time, with numRow tracking
 * the row being filled and numItem the next cause number. The button handlers open the app's
 * system settings, restart at the splash screen, show an alert or push a follow-up page.
 */
using System;
using Xamarin.Forms;
using Xamarin;
using Xamarin.Essentials;


namespace WiFiControllerXamarinFormsProto
{
    public class ErrorRouterNotDetectedPageSetupComplete : ContentPage
    {

        public ErrorRouterNotDetectedPageSetupComplete()
        {
            Title = WiFiController.Localization.Resources.AppResource.TextRouterDetectionFailed;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Running number shown in front of each cause. It starts at 1 and rises after each
            // cause label, so the causes stay numbered in order whether or not the iOS-only cause
            // is added.
            int numItem = 1;

            // Every child spans all six columns, so the columns only give a full-width layout and
            // the rows carry the structure.
            Grid rootGrid = new Grid();
            rootGrid.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            // Height used for every button row and gap row: a seventh of the screen width scaled
            // by the font scale. For example, 420 / 7 = 60, and 60 × 1.5 = 90. It is a fixed
            // height, so it does not grow with the content placed in that row.
            double buttonMargins = App.ScreenWidth / 7;
            buttonMargins = buttonMargins * App.FontScaleInformation;

            // ColDefinitions
            {
                // Six equal star columns. Each child is later given a column span of 6, so
                // changing this count means changing every SetColumnSpan call below.
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            // GridRow
            int numRow = 0;

            // RowDefinitions
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


            // These start empty and each is read in its own try block, so one failing value does
            // not hide the others.
            string getRouterTypeCode = "";
            string getIpAddress = "";
            string getGatewayIpAddress = "";

            try
            {
                // Any exception from this chain, such as a null RouterResponse or
                // RouterDetectionResponse, is caught and replaced with a rerun-setup message so
                // the page still builds.
                getRouterTypeCode = App.RouterResponse.RouterDetectionResponse.RouterTypeCode.ToString();
            }
            catch (Exception ex)
            {
                getRouterTypeCode = "ERROR: Rerun setup wizard";
            }

            try
            {
                // A null AppData or RouterDetails throws here and gets the same message. A null
                // IpAddress is kept as it is and concatenates as nothing.
                getIpAddress = App.AppData.RouterDetails.IpAddress;
            }
            catch (Exception ex)
            {
                getIpAddress = "ERROR: Rerun setup wizard";
            }

            try
            {
                // The gateway is looked up now rather than read from stored data, so the label
                // shows the saved address next to the network the phone is on at this moment.
                getGatewayIpAddress = Helpers.GatewayIpAddress.GetGatewayIpAddress();
            }
            catch (Exception ex)
            {
                getGatewayIpAddress = "ERROR: Rerun setup wizard";
            }

            Label whySetupPossiblyFailedLabel1 = new Label
            {
                FontSize = App.FontSizeLarge,
                Text = AppInfo.Name + " is unable to locate your router you setup during Setup Wizard.\n" +
                    "Searched for :-\n" +
                    " Router Type Cpde: " + getRouterTypeCode + "\n" +
                    " IP Address: " + getIpAddress + "\n" +
                    " Current Gateway IP Address: " + getGatewayIpAddress,

                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };
            // Each row follows the same pattern: add a RowDefinition, place the child at numRow,
            // then increment. After each step numRow equals the number of rows defined. The Auto
            // row added earlier holds this label at row 0.
            rootGrid.Children.Add(whySetupPossiblyFailedLabel1, 0, numRow);
            Grid.SetColumnSpan(whySetupPossiblyFailedLabel1, 6);
            numRow++;





            // RowDefinitions
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(buttonMargins) });


            // This label goes into row 1, whose height is the fixed buttonMargins value added just
            // above, not Auto.
            Label whySetupWizardFailedLabel3 = new Label()
            {
                Text = "There could be a number of reasons:-",
                FontSize = App.FontSizeLarge,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };
            rootGrid.Children.Add(whySetupWizardFailedLabel3, 0, numRow);
            Grid.SetColumnSpan(whySetupWizardFailedLabel3, 6);
            numRow++;


                // On iOS only, adds the 'Local Network' cause as item 1 plus a button that opens
                // the app settings. Both rows and the numItem increment are inside this block, so
                // on other platforms the next cause is numbered 1.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    Label youMustAllowLocationServicesThenLogoutThenInLabel2 = new Label()
                    {
                        Text = numItem + ". 'Local Network' permission access is denied.\n" +
                        AppInfo.Name + " requires 'Local Network' to operate and must be enabled to function.",
                        FontSize = App.FontSizeLarge,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                    };
                    rootGrid.Children.Add(youMustAllowLocationServicesThenLogoutThenInLabel2, 0, numRow);
                    Grid.SetColumnSpan(youMustAllowLocationServicesThenLogoutThenInLabel2, 6);
                    numRow++;
                    numItem = numItem + 1;

                rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(buttonMargins) });

                // Shares its handler with the Location Permission button, since both only open
                // this app's settings page.
                Button letsAddLocationServicesThenLogoutThenInButton3 = Styles.ControlStyles.StandardButton("Lets add Local Network");
                letsAddLocationServicesThenLogoutThenInButton3.Clicked += letsAddLocationServicesButton_Clicked;
                rootGrid.Children.Add(letsAddLocationServicesThenLogoutThenInButton3, 0, numRow);
                Grid.SetColumnSpan(letsAddLocationServicesThenLogoutThenInButton3, 6);
                numRow++;

            }

            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // This cause is item 2 on iOS and item 1 elsewhere. RouterDetails?.Model leaves the
            // model name out of the text when RouterDetails is null.
            Label whySetupWizardFailedLabel2 = new Label()
            {
                Text = numItem + ". This is not your Home WiFi network, You joined a different WiFi network and opened this app expecting it to work remotely?. " +
                    "WiFi Blocker does not currently support Remote Access as we feel this may be a security risk for customers we don't want to support.\n" +
                    "In addition you can get faster error reporting in this situation if you enable Location Permission for " + AppInfo.Name + ". " +
                    "Location Permission is required to get current WiFi connected name, and having access to this allows " + AppInfo.Name + " to check" +
                    " if you are connected to the correct WiFi network of your " + App.AppData.RouterDetails?.Model + " router quicker (if enabled). " +
                    AppInfo.Name + " never uses Location permission for any other reason.",
                FontSize = App.FontSizeLarge,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]

            };
            rootGrid.Children.Add(whySetupWizardFailedLabel2, 0, numRow);
            Grid.SetColumnSpan(whySetupWizardFailedLabel2, 6);
            numRow++;
            numItem = numItem + 1;



            // buttons
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(buttonMargins) });
            // Retry does not re-run detection on this page. Its handler replaces the whole main
            // page with the splash screen.
            Button letsRetryIveBeenSillyButton = Styles.ControlStyles.StandardButton("I've connected my Home WiFi, Retry");
            letsRetryIveBeenSillyButton.Clicked += letsRetryIveBeenSillyButton_Clicked;
            rootGrid.Children.Add(letsRetryIveBeenSillyButton, 0, numRow);
            Grid.SetColumnSpan(letsRetryIveBeenSillyButton, 6);
            numRow++;


            // buttons
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(buttonMargins) });
            Button letsAddLocationServicesButton = Styles.ControlStyles.StandardButton("Lets add Location Permission");
            letsAddLocationServicesButton.Clicked += letsAddLocationServicesButton_Clicked;
            rootGrid.Children.Add(letsAddLocationServicesButton, 0, numRow);
            Grid.SetColumnSpan(letsAddLocationServicesButton, 6);
            numRow++;




            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // From here the causes use a leading blank line and ' - ' instead of '. '. numItem
            // keeps counting: this is 3 on iOS and 2 elsewhere.
            Label whySetupWizardFailedLabel7 = new Label()
            {
                Text = "\n" + numItem + " - You have upgraded your router to a new model, or migrated your phone to a new model, and need to reset all data out and run setup for this new router or phone",
                FontSize = App.FontSizeLarge,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };
            rootGrid.Children.Add(whySetupWizardFailedLabel7, 0, numRow);
            Grid.SetColumnSpan(whySetupWizardFailedLabel7, 6);
            numRow++;
            numItem = numItem + 1;



            // buttons
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(buttonMargins) });
            // The router model is read again here and is blank in the button text when
            // RouterDetails is null.
            Button iveUpgradedMaRouterButton = Styles.ControlStyles.StandardButton("I have changed my " + App.AppData.RouterDetails?.Model + " router or migrated app to new phone");
            iveUpgradedMaRouterButton.Clicked += iveUpgradedMaRouterButton_Clicked;
            rootGrid.Children.Add(iveUpgradedMaRouterButton, 0, numRow);
            Grid.SetColumnSpan(iveUpgradedMaRouterButton, 6);
            numRow++;


            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            Label whySetupWizardFailedLabel5 = new Label()
            {
                Text = "\n" + numItem + " - This is my Home WiFi network, and somethings gone wrong. The WiFi I'm connected to is my home router I setup",
                FontSize = App.FontSizeLarge,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };
            rootGrid.Children.Add(whySetupWizardFailedLabel5, 0, numRow);
            Grid.SetColumnSpan(whySetupWizardFailedLabel5, 6);
            numRow++;
            numItem = numItem + 1;



            // buttons
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(buttonMargins) });
            Button thisIsMyWiFiButton = Styles.ControlStyles.StandardButton("This is my WIFI I setup on my " + App.AppData.RouterDetails?.Model + " router!");
            thisIsMyWiFiButton.Clicked += thisIsMyWiFiButton_Clicked;
            rootGrid.Children.Add(thisIsMyWiFiButton, 0, numRow);
            Grid.SetColumnSpan(thisIsMyWiFiButton, 6);
            numRow++;


            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Last numbered cause: 5 on iOS and 4 elsewhere, since each earlier cause label added
            // one.
            Label whySetupWizardFailedLabel4 = new Label()
            {
                Text = "\n" + numItem + " - You wish to add another router to control in addition to the previous routers setup",
                FontSize = App.FontSizeLarge,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };
            rootGrid.Children.Add(whySetupWizardFailedLabel4, 0, numRow);
            Grid.SetColumnSpan(whySetupWizardFailedLabel4, 6);
            numRow++;
            numItem = numItem + 1;


            // buttons
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(buttonMargins) });
            Button thisIsAnAdditionalRoute = Styles.ControlStyles.StandardButton("This is an additional router I want to control");
            thisIsAnAdditionalRoute.Clicked += thisIsAnAdditionalRouterButton_Clicked;
            rootGrid.Children.Add(thisIsAnAdditionalRoute, 0, numRow);
            Grid.SetColumnSpan(thisIsAnAdditionalRoute, 6);
            numRow++;


            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // A label holding only a newline adds blank space below the last button, so the button
            // does not sit flush with the bottom of the scroll area.
            Label whySetupWizardFailedLabel9 = new Label()
            {
                Text = "\n",
                FontSize = App.FontSizeLarge
            };

            rootGrid.Children.Add(whySetupWizardFailedLabel9, 0, numRow);
            Grid.SetColumnSpan(whySetupWizardFailedLabel9, 6);
            numRow++;


            // Contruct and Arrange Ui
            {
                
                
                
                // page margins
                Thickness marginLayout = new Thickness(20);

                // The 20-unit margin is set on the grid inside the ScrollView, so it scrolls with
                // the content. The ScrollView is needed because the rows together can be taller
                // than the screen.
                rootGrid.Margin = marginLayout;
                Content = new ScrollView { Content = rootGrid };
            }
        }

        private void RequestSupportButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ErrorPages.RequestSupportPage());
        }

        /// <summary>
        /// Opens this app's page in the device settings, where the user can grant Local Network or
        /// Location permission. This page is not rebuilt on return, so the user must retry to see
        /// any change.
        /// </summary>
        private void letsAddLocationServicesButton_Clicked(object sender, EventArgs e)
        {
            AppInfo.ShowSettingsUI();
        }

        private void letsRetryIveBeenSillyButton_Clicked(object sender, EventArgs e)
        {
            // Assigning MainPage drops the current navigation stack, including this page, and
            // starts again from the splash screen.
            Application.Current.MainPage = new SplashScreen();
        }

        private async void thisIsAnAdditionalRouterButton_Clicked(object sender, EventArgs e)
        {
            // Only informs the user; nothing is changed and no navigation happens.
            await DisplayAlert("Multiple Router Support", "We're adding multiple router support in a near future update. It is high priority feature on the backlogs. You can use the Upgrade/Changed to reset app data but you'll not keep any custom configuration", "OK");
        }

        private async void iveUpgradedMaRouterButton_Clicked(object sender, EventArgs e)
        {
            // PushAsync keeps this page underneath, so going back returns here. This needs the
            // page to be hosted in a NavigationPage.
            await Navigation.PushAsync(new SettingsPageAppData());
        }

        private async void thisIsMyWiFiButton_Clicked(object sender, EventArgs e)
        {
            // Pushed the same way as the settings page, so the extra-checks page can go back to
            // this list.
            await Navigation.PushAsync(new ErrorPages.ErrorCantConnectExtraChecksPage());
        }
    }
}
