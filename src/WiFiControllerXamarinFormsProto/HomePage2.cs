/*
 * Builds a tabbed-home dashboard page as one scrolling five-column grid, with a row each for WiFi
 * credentials, devices, people, router, and, when the router supports them, guest WiFi and
 * bitrate. The constructor appends rows in a fixed order, and each row's image and labels share
 * one tap recognizer that opens a detail page or switches tab. OnAppearing refreshes the counts
 * and router status from App state each time the page is shown, and may add an in-app purchase row
 * that could not be built earlier. When internet stats are available, a timer polls bitrate every
 * few seconds and writes the totals back to the UI thread; OnAppearing, OnDisappearing and the
 * purchase flow start and stop that timer.
 */
using System;
using System.Timers;
using Forms = Xamarin.Forms;
using System.Threading.Tasks;
using System.Diagnostics;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiController.Models.RouterDetection;
using Xamarin.Essentials;
using WiFiController.Models.RouterModels;
using WiFiController.Models;
using WiFiControllerXamarinFormsProto.InAppPurchaseHelpers;
using Plugin.InAppBilling;
using WiFiControllerXamarinFormsProto.InternetStats;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// Home screen content page; every row lives in the single grid field and is built by one
    /// Populate method.
    /// </summary>
    internal class HomePage2CS : Forms.ContentPage
    {
        // UI
        Forms.Label labelWifiLeft, labelWifiRight, labelDevicesLeft, labelPeopleLeft, labelRouter, labelRouterRight, labelGuestWiFiLeft, labelBitrateGraph;
        Forms.Switch wifiGuestToggleSwitch;
        Forms.Image imageWiFi, imageDevices, imagePeople, imageRouter, imageGuestWiFi, imageBitrateGraph;
        /// <summary>
        /// Set once Populate_InAppPurchases_Buy finds both the product list and the unlock product,
        /// so OnAppearing stops retrying and never adds a second purchase row.
        /// </summary>
        bool iapPopulatedCheck = false;
        /// <summary>
        /// Polling period for the bitrate timer; it is multiplied by 1000 because the timer
        /// interval is in milliseconds.
        /// </summary>
        private double TimeIntervalSecs { get; set; } = 5; //5 Secs
        /// <summary>
        /// Created only when internet stats are available, so each use of it is guarded by the same
        /// IsInternetStatsAvailable check.
        /// </summary>
        Timer timer;
        Forms.Grid grid;
        /// <summary>
        /// Side length of each row's icon and also the fixed height of most rows, so icons fill
        /// their row.
        /// </summary>
        double widthOfImage;

        public int RateToBits = 1000;

        public HomePage2CS()
        {
            // The page title comes from the app name reported by Xamarin.Essentials.
            Title = Xamarin.Essentials.AppInfo.Name;
            BackgroundColor = (Forms.Color)Forms.Application.Current.Resources["backgroundColor"];

            // This flag decides whether the bitrate row is added and whether the timer is created
            // further down.
            App.AppData.RouterDetails.IsInternetStatsAvailable = false;  //Set netgear router to this setting for first trial
            //Init grid
            grid = new Forms.Grid();

            // The star widths below add up to 7 (1+2+1+1+2), so a seventh of the screen width
            // matches the image column; for example, a width of 700 gives 100.
            widthOfImage = App.ScreenWidth / 7;
            // Scaling by the font factor keeps rows tall enough for larger text; with a width of
            // 700 and a factor of 1.2 the rows become 120 high.
            widthOfImage = widthOfImage * App.FontScaleInformation;

            //Define columns
            grid.ColumnDefinitions.Add(new Forms.ColumnDefinition { Width = new Forms.GridLength(1, Forms.GridUnitType.Star) }); //image
            // The column weights are 1,2,1,1,2; labels span several columns, and the switch or buy
            // button sits in the last column, index 4.
            grid.ColumnDefinitions.Add(new Forms.ColumnDefinition { Width = new Forms.GridLength(2, Forms.GridUnitType.Star) }); //info
            grid.ColumnDefinitions.Add(new Forms.ColumnDefinition { Width = new Forms.GridLength(1, Forms.GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new Forms.ColumnDefinition { Width = new Forms.GridLength(1, Forms.GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new Forms.ColumnDefinition { Width = new Forms.GridLength(2, Forms.GridUnitType.Star) }); //switch

            // Rows are appended in call order because each Populate method takes the current row
            // count as its row index, so reordering these calls reorders the screen.
            Populate_WiFiCredentials();
            Populate_Devices();
            Populate_People();
            Populate_Router();
            Populate_GuestWiFi();
            Populate_BitrateInfo();

            //INAPP purchases message
            if (App.IsBlockingIAP == true) { //try and populate only if unlocked
                // Builds the purchase row only when purchases are gating features; if the store
                // data is not ready yet, OnAppearing tries again.
                Populate_InAppPurchases_Buy();
            }

            grid.RowSpacing = 15;
            var scrollView = new Forms.ScrollView
            {
                Content = grid,
                Padding = new Forms.Thickness(16, 8, 16, 8),
            };

            Content = scrollView;

            // The timer is attached here, not started by a page event, but its first tick comes
            // only after one full interval; Timer_Elapsed then keeps it going.
            if (App.AppData.RouterDetails.IsInternetStatsAvailable == true) {
                Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

                timer = new Timer();
                // 5 seconds becomes 5000 ms.
                timer.Interval = TimeIntervalSecs * 1000; //in milliseconds
                timer.Enabled = true;
                timer.Elapsed += Timer_Elapsed;
            }
        }

        void Populate_WiFiCredentials()
        {
            // The new row's index equals the number of rows before the add, so the children below
            // go into the row just created.
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new Forms.RowDefinition { Height = new Forms.GridLength(widthOfImage, Forms.GridUnitType.Absolute) });

            labelWifiLeft = new Forms.Label
            {
                Margin = 5,
                FormattedText = GridCellFormattedTextHelper.TitleDetail(
                    WiFiController.Localization.Resources.AppResource.TextWiFi, App.FontSizeLarge, "Credentials", App.FontSizeMedium),
                VerticalOptions = Forms.LayoutOptions.Center
            };

            // On iOS 14 and later the right-hand label shows blank spaces instead of App.WiFiSSID;
            // on other platforms it shows the stored SSID.
            var connectedWiFi = "       ";
            if ((DeviceInfo.Platform == DevicePlatform.iOS) && (DeviceInfo.Version >= new Version(14, 0, 0)))
            {
                connectedWiFi = "       ";
            }
            else
            {
                connectedWiFi = App.WiFiSSID;
            }
            labelWifiRight = new Forms.Label
            {
                Text = connectedWiFi,
                FontSize = App.FontSizeLarge,
                FontAttributes = Forms.FontAttributes.Bold,
                VerticalOptions = Forms.LayoutOptions.Center,
                HorizontalTextAlignment = Forms.TextAlignment.Center,
            };
            // Long SSIDs are cut off at the end so they stay on one line within the fixed row
            // height.
            labelWifiRight.LineBreakMode = Forms.LineBreakMode.TailTruncation;

            imageWiFi = new Forms.Image
            {
                Source = "menu_wifiIcon_RealBlue.png",
                WidthRequest = widthOfImage,
                HeightRequest = widthOfImage,
                MinimumHeightRequest = widthOfImage,
                MinimumWidthRequest = widthOfImage,
                VerticalOptions = Forms.LayoutOptions.Center,
                Aspect = Forms.Aspect.AspectFit
            };
            // Tablets and other non-phone idioms get an extra margin around the icon.
            if (Forms.Device.Idiom != (Forms.TargetIdiom.Phone))
            {
                imageWiFi.Margin = App.TabletMargin;
            }

            var tapGestureRecognizer = new Forms.TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            // Pushes the WiFi page on this page's navigation stack; the push is not awaited, so
            // only exceptions thrown synchronously reach the empty catch.
            tapGestureRecognizer.Tapped += (sender, args) =>
            {
                try
                {
                    Navigation.PushAsync(new WiFiPage());
                }
                catch (Exception) { }
            };

            // The same recognizer goes on the icon and both labels so a tap anywhere on the row
            // does the same thing.
            imageWiFi.GestureRecognizers.Add(tapGestureRecognizer);
            labelWifiLeft.GestureRecognizers.Add(tapGestureRecognizer);
            labelWifiRight.GestureRecognizers.Add(tapGestureRecognizer);

            grid.Children.Add(imageWiFi, 0, row); //column, row
            grid.Children.Add(labelWifiLeft, 1, row); //column, row
            grid.Children.Add(labelWifiRight, 2, row); //column, row
            // The SSID spans columns 2 to 4, the rest of the row.
            Forms.Grid.SetColumnSpan(labelWifiRight, 3);

        }

        void Populate_Devices()
        {
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new Forms.RowDefinition { Height = new Forms.GridLength(widthOfImage, Forms.GridUnitType.Absolute) });

            labelDevicesLeft = new Forms.Label
            {
                Margin = 5,
                VerticalTextAlignment = Forms.TextAlignment.Center
            };

            imageDevices = new Forms.Image { Source = "menu_devicesIcon_Green.png", VerticalOptions = Forms.LayoutOptions.Center, Aspect = Forms.Aspect.AspectFit };
            if (Forms.Device.Idiom != (Forms.TargetIdiom.Phone))
            {
                imageDevices.Margin = App.TabletMargin;
            }

            var tapGestureRecognizer = new Forms.TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            tapGestureRecognizer.Tapped += (sender, args) =>
            {
                try
                {
                    // Expects this page to sit in a navigation page inside a tabbed page; if it
                    // does not, the cast gives null, the next line throws, and the empty catch
                    // turns the tap into a no-op.
                    var tabbed = this.Parent.Parent as Forms.TabbedPage;
                    // Tab index 1 is taken to be the devices tab; an index out of range is also
                    // swallowed.
                    tabbed.CurrentPage = tabbed.Children[1];
                }
                catch (Exception) { }
            };

            imageDevices.GestureRecognizers.Add(tapGestureRecognizer);
            labelDevicesLeft.GestureRecognizers.Add(tapGestureRecognizer);

            grid.Children.Add(imageDevices, 0, row); //column, row
            grid.Children.Add(labelDevicesLeft, 1, row); //column, row
            // The text is filled in by OnAppearing, so counts refresh every time the page is
            // shown, not only at construction.
            Forms.Grid.SetColumnSpan(labelDevicesLeft, 4);

        }
        void Populate_People()
        {
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new Forms.RowDefinition { Height = new Forms.GridLength(widthOfImage, Forms.GridUnitType.Absolute) });

            labelPeopleLeft = new Forms.Label
            {
                Margin = 5,
                VerticalTextAlignment = Forms.TextAlignment.Center
            };

            imagePeople = new Forms.Image { Source = "menu_PeopleIcon_Orange.png", VerticalOptions = Forms.LayoutOptions.Center, Aspect = Forms.Aspect.AspectFit };
            if (Forms.Device.Idiom != (Forms.TargetIdiom.Phone))
            {
                imagePeople.Margin = App.TabletMargin;
            }

            var tapGestureRecognizer = new Forms.TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            tapGestureRecognizer.Tapped += (sender, args) =>
            {
                try
                {
                    var tabbed = this.Parent.Parent as Forms.TabbedPage;
                    // Same lookup as the devices row, but switching to tab index 2.
                    tabbed.CurrentPage = tabbed.Children[2];
                }
                catch (Exception) { }
            };

            imagePeople.GestureRecognizers.Add(tapGestureRecognizer);
            labelPeopleLeft.GestureRecognizers.Add(tapGestureRecognizer);

            grid.Children.Add(imagePeople, 0, row); //column, row
            grid.Children.Add(labelPeopleLeft, 1, row); //column, row
            Forms.Grid.SetColumnSpan(labelPeopleLeft, 4);
        }

        void Populate_Router()
        {
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new Forms.RowDefinition { Height = new Forms.GridLength(widthOfImage, Forms.GridUnitType.Absolute) });

            labelRouter = new Forms.Label
            {
                Margin = 5,
                FormattedText = GridCellFormattedTextHelper.TitleDetail(WiFiController.Localization.Resources.AppResource.TextRouter, App.FontSizeLarge, "Router settings", App.FontSizeMedium),
                VerticalTextAlignment = Forms.TextAlignment.Center
            };

            // Starts as "Online" until OnAppearing replaces it with the block-all state or the
            // router's status name.
            labelRouterRight = new Forms.Label
            {
                Text = "Online",
                FontSize = App.FontSizeLarge,
                FontAttributes = Forms.FontAttributes.Bold,
                VerticalOptions = Forms.LayoutOptions.Center,
                HorizontalTextAlignment = Forms.TextAlignment.Center
            };

            imageRouter = new Forms.Image { Source = "menu_routerIcon_Blue.png", VerticalOptions = Forms.LayoutOptions.Center, Aspect = Forms.Aspect.AspectFit };
            if (Forms.Device.Idiom != (Forms.TargetIdiom.Phone))
            {
                imageRouter.Margin = App.TabletMargin;
            }

            var tapGestureRecognizer = new Forms.TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            tapGestureRecognizer.Tapped += (sender, args) =>
            {
                try
                {
                    Navigation.PushAsync(new RouterPage());
                }
                catch (Exception) { }
            };

            imageRouter.GestureRecognizers.Add(tapGestureRecognizer);
            labelRouter.GestureRecognizers.Add(tapGestureRecognizer);
            labelRouterRight.GestureRecognizers.Add(tapGestureRecognizer);

            grid.Children.Add(imageRouter, 0, row); //column, row
            grid.Children.Add(labelRouter, 1, row); //column, row
            // The router title takes columns 1 and 2, leaving columns 3 and 4 for the status text.
            Forms.Grid.SetColumnSpan(labelRouter, 2);

            grid.Children.Add(labelRouterRight, 3, row); //column, row
            Forms.Grid.SetColumnSpan(labelRouterRight, 2);
        }

        void Populate_BitrateInfo()
        {
            // Without internet stats no bitrate row is added and labelBitrateGraph stays null;
            // Timer_Elapsed is the only code that updates it, and the timer exists only under this
            // same flag.
            if (App.AppData.RouterDetails.IsInternetStatsAvailable == true) {
                int row = grid.RowDefinitions.Count;
                grid.RowDefinitions.Add(new Forms.RowDefinition { Height = new Forms.GridLength(widthOfImage, Forms.GridUnitType.Absolute) });

                imageBitrateGraph = new Forms.Image { Source = "upDownIcon.png", VerticalOptions = Forms.LayoutOptions.Center, Aspect = Forms.Aspect.AspectFit };
                if (Forms.Device.Idiom != (Forms.TargetIdiom.Phone))
                {
                    imageBitrateGraph.Margin = App.TabletMargin;
                }

                // Shows zero placeholders until the first timer tick with data replaces them.
                labelBitrateGraph = new Forms.Label
                {
                    Margin = 5,
                    FormattedText = GridCellFormattedTextHelper.TitleDetail(
                    "Bitrate", App.FontSizeLarge, "0.00 Kbps up, 0.00 Kbps down", App.FontSizeMedium),
                    VerticalTextAlignment = Forms.TextAlignment.Center
                };


                var gestureRecognizer = new Forms.TapGestureRecognizer();
                gestureRecognizer.NumberOfTapsRequired = 1;

                gestureRecognizer.Tapped += (sender, args) =>
                {
                    try
                    {
                        Navigation.PushAsync(new NetStatsCurrentPage());
                    }
                    catch (Exception ex)
                    {
                        // Unlike the other rows, a failure here is shown to the user as an alert
                        // with the exception text.
                        DisplayAlert("Alert", String.Format("Exception {0}", ex), "Cancel");
                    }
                };

                imageBitrateGraph.GestureRecognizers.Add(gestureRecognizer);
                labelBitrateGraph.GestureRecognizers.Add(gestureRecognizer);

                grid.Children.Add(imageBitrateGraph, 0, row); //column, row
                grid.Children.Add(labelBitrateGraph, 1, row); //column, row
                Forms.Grid.SetColumnSpan(labelBitrateGraph, 4);
            }
        }

        void Populate_GuestWiFi()
        {
            // The guest row only exists on routers that report a guest network, so
            // wifiGuestToggleSwitch and its label stay null otherwise.
            if (App.AppData.RouterDetails.IsGuestNetworkAvailable == true)
            {
                int row = grid.RowDefinitions.Count;
                grid.RowDefinitions.Add(new Forms.RowDefinition { Height = new Forms.GridLength(widthOfImage, Forms.GridUnitType.Absolute) });

                labelGuestWiFiLeft = new Forms.Label
                {
                    Margin = 5,
                    FormattedText = GridCellFormattedTextHelper.TitleDetail(
                    WiFiController.Localization.Resources.AppResource.TextGuest, App.FontSizeLarge, "", App.FontSizeMedium),
                    VerticalTextAlignment = Forms.TextAlignment.Center
                };

                imageGuestWiFi = new Forms.Image { Source = "menu_wifiIcon_Green.png", VerticalOptions = Forms.LayoutOptions.Center, Aspect = Forms.Aspect.AspectFit };
                if (Forms.Device.Idiom != (Forms.TargetIdiom.Phone))
                {
                    imageGuestWiFi.Margin = App.TabletMargin;
                }

                wifiGuestToggleSwitch = new Forms.Switch
                {
                    VerticalOptions = Forms.LayoutOptions.Center,
                    HorizontalOptions = Forms.LayoutOptions.EndAndExpand
                };

                //Set current value of toggle
                try
                {
                    // Shows the cached guest state; if reading the cache throws, the catch shows
                    // it off and disabled.
                    wifiGuestToggleSwitch.IsToggled = App.AppData.RouterDetails.GuestNetworkEnabledCache;
                    wifiGuestToggleSwitch.IsEnabled = true;
                }
                catch (Exception) //Catch incase there is an error, make wifi toggle switch not settable
                {
                    wifiGuestToggleSwitch.IsToggled = false;
                    wifiGuestToggleSwitch.IsEnabled = false;
                }

                //Turn off only if locked currently.  otherwise keep as is
                if (App.IsBlockingIAP == true)
                {
                    // While purchases gate features, toggling works only once the restrictions
                    // unlock has been bought.
                    wifiGuestToggleSwitch.IsEnabled = App.MyAppIAPInventory.IsRestrictionsPurchased; //Only allow Guest WiFi to be toggled if purchased
                }
                else //turned of functionality on app, enable this switch again
                {
                    wifiGuestToggleSwitch.IsEnabled = true;
                }

                // The handler is attached after the initial value is set, so loading the cached
                // state does not send a change to the router.
                wifiGuestToggleSwitch.Toggled += WifiGuestToggleSwitch_Toggled;

                grid.Children.Add(imageGuestWiFi, 0, row); //column, row
                grid.Children.Add(labelGuestWiFiLeft, 1, row); //column, row
                Forms.Grid.SetColumnSpan(labelGuestWiFiLeft, 3);
                grid.Children.Add(wifiGuestToggleSwitch, 4, row); //column, row
            }

        }

        void Populate_InAppPurchases_Buy()
        {
            // Store data may not have loaded yet; returning without setting iapPopulatedCheck lets
            // OnAppearing try again later.
            if (App.MyAppIAPInventory.InAppProductsAvailableFromAppStore == null)
            {
                return;
            }

            if (App.MyAppIAPInventory.RestrictionsUnlockedProduct == null)
            {
                return;
            }

            // Set before the purchased check, so an already-bought unlock also ends the retries
            // without adding a row.
            iapPopulatedCheck = true;

            //unlock resrictions
            if (!App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(App.MyAppIAPInventory.RestrictionsUnlockedProduct.ProductId))
            {
                int row = grid.RowDefinitions.Count;
                // Auto height lets the two-line purchase text decide the row height instead of
                // widthOfImage.
                grid.RowDefinitions.Add(new Forms.RowDefinition { Height = new Forms.GridLength(1, Forms.GridUnitType.Auto) });

                var tapGestureRecognizer = new Forms.TapGestureRecognizer();
                tapGestureRecognizer.NumberOfTapsRequired = 1;
                // Tapping the icon or text starts the same purchase as the buy button.
                tapGestureRecognizer.Tapped += async (sender, args) =>
                {
                    await iapClicked(App.MyAppIAPInventory.RestrictionsUnlockedProduct);
                };

                Forms.Image imageIAPPrice = new Forms.Image { Source = "menu_blockAllIcon_Red.png" };
                if (Forms.Device.Idiom != (Forms.TargetIdiom.Phone))
                {
                    imageIAPPrice.Margin = App.TabletMargin;
                }
                imageIAPPrice.GestureRecognizers.Add(tapGestureRecognizer);

                string labelShortStr = "";

                // The wording depends on two things: whether scheduling runs on the router or in
                // the app, and whether a guest network exists; any other combination falls through
                // to the basic text.
                if ((App.AppData.RouterDetails.SchedulerType == ScheduleType.Router) && (App.AppData.RouterDetails.IsGuestNetworkAvailable))
                {
                    labelShortStr = "Pause, Play and Schedule any devices, toggle Guest WiFi";
                }
                else if ((App.AppData.RouterDetails.SchedulerType == ScheduleType.Router) && (!App.AppData.RouterDetails.IsGuestNetworkAvailable))
                {
                    labelShortStr = "Pause, Play and Schedule devices";
                }
                else if ((App.AppData.RouterDetails.SchedulerType == ScheduleType.App) && (App.AppData.RouterDetails.IsGuestNetworkAvailable))
                {
                    labelShortStr = "Pause, Play and toggle Guest WiFi";
                }
                else
                {
                    labelShortStr = "Pause and Play Devices";
                }
                Forms.Label labelIAPPriceLeft = new Forms.Label
                {
                    Margin = 5,
                    FormattedText = GridCellFormattedTextHelper.TitleDetail(
                        labelShortStr, App.FontSizeLarge, "single payment", App.FontSizeMedium),
                    VerticalTextAlignment = Forms.TextAlignment.Center
                };
                labelIAPPriceLeft.GestureRecognizers.Add(tapGestureRecognizer);

                // The button shows the store's localized price of the unlock product.
                Forms.Button iapBuyButton = new Forms.Button
                {
                    Text = App.MyAppIAPInventory.RestrictionsUnlockedProduct.LocalizedPrice,
                    VerticalOptions = Forms.LayoutOptions.Center,
                    BackgroundColor = Forms.Color.Green,
                    TextColor = Forms.Color.White,
                    FontSize = App.FontSizeLarge
                };
                iapBuyButton.Clicked += async (s, e) =>
                {
                    await iapClicked(App.MyAppIAPInventory.RestrictionsUnlockedProduct);
                };

                grid.Children.Add(imageIAPPrice, 0, row); //column, row
                grid.Children.Add(labelIAPPriceLeft, 1, row); //column, row
                Forms.Grid.SetColumnSpan(labelIAPPriceLeft, 3);
                grid.Children.Add(iapBuyButton, 4, row); //column, row
            }

            return;
        }

        async Task iapClicked(InAppBillingProduct itemToPurchase)
        {
            // The timer only exists when stats are available, so it is stopped under the same
            // check; it stays stopped through the purchase flow until OnAppearing starts it again.
            if (App.AppData.RouterDetails.IsInternetStatsAvailable == true) {
                timer.Stop();
            }
            // All purchase handling, including failures, is left to InAppPurchaseHelper.
            await InAppPurchaseHelper.DoIAPPurchase(itemToPurchase);

            return;
        }

        /// <summary>
        /// Static because it uses only the event value and global helpers, not this page's fields.
        /// </summary>
        static void WifiGuestToggleSwitch_Toggled(object sender, Forms.ToggledEventArgs e)
        {
            // Router changes are sent only while on the user's own network; otherwise the whole
            // app is replaced by the error page.
            if (ConnectivityHelper.IsMyWifi() == false) //Not on correct WiFi, hop back to home page error message
            {
                Forms.Application.Current.MainPage = new Forms.NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            // e.Value is the switch's new state: true turns the guest WiFi on, false turns it off.
            WiFiControl.SetGuestWiFi(e.Value);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Retries the purchase row on each appearance until store data was available once.
            if ((App.IsBlockingIAP == true) && (iapPopulatedCheck == false))
            { //try and populate only if unlocked
                Populate_InAppPurchases_Buy();
            }

            // The WiFi check and page swap run on the main thread; the count and status updates
            // below run before it and do not wait for it.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (ConnectivityHelper.IsMyWifi() == false) //Not on correct WiFi, hop back to home page error message
                {
                    // The SSID turns red before the main page is replaced, and gray while on the
                    // correct network.
                    labelWifiRight.TextColor = (Forms.Color)Forms.Application.Current.Resources["AppRed"];
                    Forms.Application.Current.MainPage = new Forms.NavigationPage(new ErrorNotYourWiFiPage());
                    return;
                }
                else
                {
                    labelWifiRight.TextColor = (Forms.Color)Forms.Application.Current.Resources["AppGray"];
                }
            });

            // Text reads like "Devices" over "3 Active, 2 Inactive", using the controller's
            // current counts and localized words.
            labelDevicesLeft.FormattedText = GridCellFormattedTextHelper.TitleDetail(
                WiFiController.Localization.Resources.AppResource.TestDevices, App.FontSizeLarge, App.Controller.ActiveDevicesCount + " " + WiFiController.Localization.Resources.AppResource.TextActive + ", " + App.Controller.InactiveDevicesCount + " " + WiFiController.Localization.Resources.AppResource.TextInactive, App.FontSizeMedium);

            labelPeopleLeft.FormattedText = GridCellFormattedTextHelper.TitleDetail(
                WiFiController.Localization.Resources.AppResource.TextPeople, App.FontSizeLarge, App.Controller.ActivePeopleCount + " " + WiFiController.Localization.Resources.AppResource.TextActive + ", " + App.Controller.InactivePeopleCount + " " + WiFiController.Localization.Resources.AppResource.TextInactive, App.FontSizeMedium);

            // Block-all takes priority over the router status, but only if the router supports it.
            if ((App.AppData.RouterDetails.IsBlockAllAvailable == true) && (App.AppData.BlockAllStatus == true))
            {
                labelRouterRight.Text = "All Blocked";
                labelRouterRight.TextColor = (Forms.Color)Forms.Application.Current.Resources["AppRed"];
            }
            else
            {
                // Online uses the theme's primary text color, Modified uses green, and every other
                // status uses red.
                switch (App.AppData.RouterDetails.RouterStatus)
                {
                    case RouterStatus.Online:
                        labelRouterRight.TextColor = (Forms.Color)Forms.Application.Current.Resources["TextPrimaryColor"];
                        break;
                    case RouterStatus.Modified:
                        labelRouterRight.TextColor = Forms.Color.Green;
                        break;
                    default:
                        labelRouterRight.TextColor = (Forms.Color)Forms.Application.Current.Resources["AppRed"];
                        break;
                }

                // The status is shown by its enum name, so RouterStatus.Modified shows as
                // "Modified" in green.
                labelRouterRight.Text = App.AppData.RouterDetails.RouterStatus.ToString();
            }

            // Resumes polling whenever the page is visible again, including after a purchase flow
            // stopped it.
            if (App.AppData.RouterDetails.IsInternetStatsAvailable == true) {
                timer.Start();
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Polling stops while the page is hidden; any exception from stopping is ignored.
            if (App.AppData.RouterDetails.IsInternetStatsAvailable == true) {
                try
                {
                    timer.Stop();
                }
                catch (Exception)
                { }
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping first means a slow tick cannot overlap the next one; the timer starts again
            // at the end only if no early return happens.
            timer.Stop();

            // Same network check as the guest toggle; on the wrong network the app shows the error
            // page and polling is not restarted.
            if (ConnectivityHelper.IsMyWifi() == false) //Not on correct WiFi, hop back to home page error message
            {
                Forms.Application.Current.MainPage = new Forms.NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            // InternetBitrateSnapshot is called each tick, and its result count decides whether
            // the label is updated; the values themselves are then read from
            // App.AppData.NetStatsBitrate.
            if (App.Controller.InternetBitrateSnapshot().Count > 0)
            {

                // These defaults are used when a total cannot be read, for example when a list is
                // empty and index 0 throws, which the empty catch swallows.
                string bitrateDLTotalText = "0.0 Kbps";
                string bitrateULTotalText = "0.0 Kbps";
                try
                {
                    // Download total is the sum of the first guest, internet and media samples.
                    double dlKbps = App.AppData.NetStatsBitrate.DlDataGuest[0].Kbps + App.AppData.NetStatsBitrate.DlDataInternet[0].Kbps + App.AppData.NetStatsBitrate.DlDataMedia[0].Kbps;
                    // Totals above 1000 Kbps are divided by 1024 and shown in Mbps: 2048 Kbps
                    // shows as "2 Mbps", while exactly 1000 stays "1000 Kbps".
                    bitrateDLTotalText = (dlKbps > 1000) ? string.Format("{0} Mbps", (dlKbps / 1024)) : string.Format("{0} Kbps", dlKbps);
                }
                catch (Exception) { }

                try
                {
                    // Upload total is the sum of the first sample of the guest, default,
                    // real-time, background and prioritized lists.
                    double ulKbps = App.AppData.NetStatsBitrate.UpDataGuest[0].Kbps + App.AppData.NetStatsBitrate.UpDataDefault[0].Kbps + App.AppData.NetStatsBitrate.UpDataRealTime[0].Kbps + App.AppData.NetStatsBitrate.UpDataBackground[0].Kbps + App.AppData.NetStatsBitrate.UpDataPrioritized[0].Kbps;
                    bitrateULTotalText = (ulKbps > 1000) ? string.Format("{0} Mbps", (ulKbps / 1024)) : string.Format("{0} Kbps", ulKbps);
                }
                catch (Exception) { }

                // Timer events run on a background thread, so the label is changed on the main
                // thread; the bitrate line becomes the title and "Bitrate" the detail.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    labelBitrateGraph.FormattedText = GridCellFormattedTextHelper.TitleDetail(
                    bitrateULTotalText + " up, " + bitrateDLTotalText + " down", App.FontSizeLarge, "Bitrate", App.FontSizeMedium);
                });
            }

            // Restarting here gives a full interval after each finished tick, not a fixed
            // schedule.
            timer.Start();
        }
    }
}
