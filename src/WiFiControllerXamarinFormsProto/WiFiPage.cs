/*
 * Shows the router's wireless networks in a list and lets the user open one to see its
 * credentials. The constructor builds the layout once, choosing by network count, platform version
 * and location permission. The refresh toolbar button checks that the phone is on the expected
 * WiFi, then reloads the networks on a background task and returns to the main thread to update
 * the list. When location permission is missing, a prompt under the list lets the user request it
 * and then reloads the main page. The `listView` and `refreshToolbar` fields are shared between
 * the constructor and the refresh path.
 */
using System;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using WiFiControllerXamarinFormsProto.Styles;
using WiFiControllerXamarinFormsProto.Interfaces;
using WiFiControllerXamarinFormsProto.Helpers;
using System.Threading.Tasks;
using WiFiControllerXamarinFormsProto.HelperPages;
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using WiFiController.Localization.Resources;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// Page listing `App.AppData.RouterDetails.WirelessNetworks`; tapping a row pushes a
    /// `WiFiPageCredentials` page for that network.
    /// </summary>
    public class WiFiPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor and rebound after each refresh, so it must exist before
        /// `GetWiFiDetailsUpdate` runs.
        /// </summary>
        ListView listView;
        /// <summary>
        /// Disabled when tapped and re-enabled only at the end of a refresh, which stops a second
        /// refresh from starting while one is running.
        /// </summary>
        ToolbarItem refreshToolbar;
        /// <summary>
        /// Assigned only on the non-iOS-14 path when location permission is not granted; it holds
        /// the permission explanation and the request button.
        /// </summary>
        StackLayout wifiNameUnknown;
        public WiFiPage()
        {
            Title = "My WiFi Networks";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            // The icon size scales with screen width and font scale; for example, a width of 400
            // and a scale of 1.2 give 400 / 10 * 1.2 = 48.
            double imageSize = App.ScreenWidth / 10;
            imageSize *= App.FontScaleInformation;

            // The lambda disables its own toolbar item before refreshing; `GetWiFiDetailsUpdate`
            // turns it back on when it finishes.
            refreshToolbar = new ToolbarItem("Refresh", "refresh.png", () =>
            {
                refreshToolbar.IsEnabled = false;
                GetWiFiDetailsUpdate();
                return;
            });
            ToolbarItems.Add(refreshToolbar);

            // Each cell property is bound by name to the matching property of the item, so a
            // renamed `WirelessNetwork` member would leave that cell field empty.
            DataTemplate cellTemplate = new DataTemplate(typeof(WirelessNetworkCustomCell));
            cellTemplate.SetBinding(WirelessNetworkCustomCell.NameProperty, "Name");
            cellTemplate.SetBinding(WirelessNetworkCustomCell.EnabledProperty, "Enabled");
            cellTemplate.SetBinding(WirelessNetworkCustomCell.SsidProperty, "Ssid");
            cellTemplate.SetBinding(WirelessNetworkCustomCell.SsidBroadcastProperty, "SsidBroadcast");
            cellTemplate.SetBinding(WirelessNetworkCustomCell.PassphraseProperty, "Passphrase");
            cellTemplate.SetBinding(WirelessNetworkCustomCell.SecurityProperty, "Security");
            cellTemplate.SetBinding(WirelessNetworkCustomCell.WirelessNetworkTypeProperty, "WirelessNetworkType");
            listView = new ListView
            {
                ItemTemplate = cellTemplate,
            };

            // Binds to the list object held at construction time; a refresh later replaces that
            // object, so `ItemsSource` has to be set again then.
            listView.ItemsSource = App.AppData.RouterDetails.WirelessNetworks;
            listView.HasUnevenRows = true;
            listView.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            // Selection opens the credentials page; the handler clears the selection afterwards.
            listView.ItemSelected += ListView_ItemSelected;
            listView.SeparatorVisibility = SeparatorVisibility.None;
            listView.Footer = "";

            // With no networks the page shows only a message and returns before the permission
            // check, so `listView` is never placed in the layout. A later refresh can put it back.
            if (App.AppData.RouterDetails.WirelessNetworks.Count == 0)
            {
                var label = new Label
                {
                    Text = "No WiFi Networks detected. Try refresh",
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = App.FontSizeLarge,
                    TextColor = (Color)Application.Current.Resources["TextPrimaryColor"]};
                StackLayout layout = new StackLayout();
                layout.Padding = new Thickness(0, 20, 0, 0);
                layout.Children.Add(label);
                Content = layout;
                return;
            }
           
            // Blocks the constructor until the permission status is known, because the layout
            // chosen below depends on it.
            PermissionStatus status = Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>().GetAwaiter().GetResult();
            // Only iOS 14 and later take this branch; every other platform or version falls to the
            // permission prompt branch below.
            if ((DeviceInfo.Platform == DevicePlatform.iOS) && (DeviceInfo.Version >= new Version(14, 0, 0)))
            {
                // On this path a status other than Granted shows the bare list, while Granted adds
                // the text about disabling location under the list.
                if (status != PermissionStatus.Granted)
                { 
                Content = listView;
                } else
                {
                    Label label1 = new Label
                    {
                        // iOS 14 : please control from iOS Setting Page
                        Text = "Location Permissions for  " + AppInfo.Name + " if no longer required. You can disable Location permissions for the app. Previous versions used this info to get current SSID the app is running on to check matches that of your WiFi Router to alert you to change networks to control your WiFi if this was not the current WiFi connected.\n" +
                        "in latest OS version we are unable to obtain the WiFi name therefore app does not require location.\n" +
                        "The app will not longer auto detect your WiFi and prompt you to change. You should check you are on your Home WiFi Router prior to using WiFi blocker. We may re-introduce this in future release to auto connect to the correct WiFiIn mean time, disable Location permission in Settings app.\n",
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                        FontSize = App.FontSizeMedium
                    };

                    StackLayout layout = new StackLayout();
                    layout.Children.Add(listView);
                    layout.Children.Add(label1);
                    // The empty label adds blank space below the message.
                    layout.Children.Add(new Label() { Text = "" });
                    Content = layout;
                }
            } else { 
                // A status other than Granted adds an explanation and a button that requests
                // location permission under the list.
                if (status != PermissionStatus.Granted) 
                {
                    var erroricon = new Image
                    {
                        Source = "error_outline_black_48dp.png",
                        WidthRequest = imageSize,
                        MinimumWidthRequest = imageSize,
                        HeightRequest = imageSize,
                        MinimumHeightRequest = imageSize,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFit
                    };
                    // Tints the error icon with the `AppRed` resource colour.
                    erroricon.Effects.Add(new Core.Effects.TintImageEffect() { TintColor = (Color)Application.Current.Resources["AppRed"] });

                    Label label = new Label
                    {
                        Text = "Enable Location Permissions for  " + AppInfo.Name + " to increase error checking reliablity and security within the app. Location permission allows the app to get the current conneected SSID WiFi name. The app checks this against above WiFi networks listed from your Router. This ensures fast error if not on your private WiFi",
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                        FontSize = App.FontSizeMedium
                    };
                    Label label1 = new Label
                    {
                        Text = "Your Location is not used by " + AppInfo.Name + ", nor is Locatoin or WiFi name passed to any remote server or third parties. ",
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                        FontAttributes = FontAttributes.Bold,
                        FontSize = App.FontSizeMedium
                    };

                    Button button = Styles.ControlStyles.StandardButton("Allow Access to Location", App.FontSizeLarge);

                    // The handler requests the permission and then replaces the application's main
                    // page.
                    button.Clicked += AllowAccessButton_Clicked;

                    // Places the icon beside the bold privacy text, with 20 units of padding
                    // below.
                    StackLayout innerLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { erroricon, label1},
                        Padding = new Thickness(0,0,0,20)
                    };

                    wifiNameUnknown = new StackLayout()
                    {
                        Margin = 20,
                        Children = 
                        {
                            label,
                            button,
                            innerLayout
                        }
                    };

                    StackLayout layout = new StackLayout();
                    layout.Children.Add(listView);
                    layout.Children.Add(wifiNameUnknown);
                    layout.Children.Add(new Label() { Text = "" });
                    Content = layout;
                } else
                {
                    Content = listView;
                }
            }
        }

        /// <summary>
        /// Resolves the location-when-in-use status, asking the user only when that can still help.
        /// Granted returns at once. Denied on iOS shows a settings reminder and returns Denied
        /// without asking, as the inline comment explains. Every other case may first show a
        /// rationale alert, then returns the result of the system request.
        /// </summary>
        public async Task<PermissionStatus> CheckAndRequestLocationPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            if (status == PermissionStatus.Granted)
                return status;

            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Prompt the user to turn on in settings
                // On iOS once a permission has been denied it may not be requested again from the application
                await DisplayAlert("", "Permission Required: Action required! - Please visit iOS settings app, and locate " + AppInfo.Name + " app, and enable Location (while in use) permission. ", "ok");
                return status;
            }

            // The rationale alert is informational only; the request below runs whether or not it
            // was shown.
            if (Permissions.ShouldShowRationale<Permissions.LocationWhenInUse>())
            {
                // Prompt the user with additional information as to why the permission is needed
                await DisplayAlert("", "The app requires Location permissions (when in use) to allow the App to get the current WiFi name your phone running the app is connected to. The WiFi name is required to check the app is running only on your WiFi the initial setup was performed on, otherwise problems exist when opening the app on different networks. Location or WiFi name info is not sent external.", "ok");
            }

            status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();

            return status;
        }

        /// <summary>
        /// Reports the resulting status, then reads the current SSID into `App.WiFiSSID` whatever
        /// that status is. It then swaps the main page for a new `MainPageCS`, so this page is
        /// discarded. Any exception, including one from the permission calls, is shown in an alert
        /// instead of propagating out of the `async void` handler.
        /// </summary>
        async void AllowAccessButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PermissionStatus status = await CheckAndRequestLocationPermission();
                await DisplayAlert("", "Permission: " + status.ToString(), "ok");

                App.WiFiSSID = WiFiInformation.GetCurrentWiFiSSID();
                // move back to main page
                MainPageCS mainPage = new MainPageCS();
                Application.Current.MainPage = mainPage;
            }
            catch (Exception ex)
            {
                await DisplayAlert("", $"Permission: Error requesting permission={ex}", "ok");
            }
        }

        /// <summary>
        /// Setting `SelectedItem` to null below raises `ItemSelected` again with a null item, and
        /// the early return handles that second call. Clearing the selection also lets the same row
        /// be tapped again later.
        /// </summary>
        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (ListView)sender;
            if (listView.SelectedItem == null)
            {
                return;
            }
            var wirelessNetwork = (WirelessNetwork)listView.SelectedItem;
            await Navigation.PushAsync(new WiFiPageCredentials(wirelessNetwork));
            listView.SelectedItem = null;
            return;
        }
        /// <summary>
        /// Opens credentials for the selected item without a null check or clearing the selection.
        /// </summary>
        async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var wirelessNetwork = (WirelessNetwork)((ListView)sender).SelectedItem;
            await Navigation.PushAsync(new WiFiPageCredentials(wirelessNetwork));
            return;
        }
        /// <summary>
        /// Opens the credentials page for the first network; `First()` throws
        /// `InvalidOperationException` when the list is empty.
        /// </summary>
        async void Button_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new WiFiPageCredentials(App.AppData.RouterDetails.WirelessNetworks.First()));
            return;
        }

        /// <summary>
        /// Refreshes the network list from the router. If the phone is not on the expected WiFi, it
        /// returns early and replaces the main page with an error page, leaving the toolbar item
        /// disabled on this discarded page. Otherwise the router call runs on a separate task so
        /// the UI thread is not blocked. Each UI change is posted back to the main thread.
        /// </summary>
        void GetWiFiDetailsUpdate()
        {
            // check if wifi correct void out if not
            if (!ConnectivityHelper.IsMyWifi())
            {
            Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            new Task(() =>
            {
                // Created before the `try` so both the success path and the catch path can dismiss
                // the same popup.
                PopupOverlay popupOverlay = new PopupOverlay("Refreshing Wireless Info...", "Please Wait");
                try
                {
                    MainThread.BeginInvokeOnMainThread(() => { Navigation.ShowPopup(popupOverlay); });

                    // The router call replaces the stored list with a new object; the saved data
                    // then reflects the refreshed networks.
                    App.AppData.RouterDetails.WirelessNetworks= App.Controller.GetWirelessNetworksCurrent();
                    FileHelper.SaveRouterDataVoidAsync();

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        popupOverlay.PopupDismiss();
                        try
                        {
                            // Clearing `ItemsSource` before assigning it again makes the
                            // `ListView` rebuild from the new list, even if the reference happens
                            // to match.
                            listView.ItemsSource = null;
                        } catch (Exception)
                        {
                        }
                        try
                        {
                            listView.ItemsSource = App.AppData.RouterDetails.WirelessNetworks;
                            // A null `Parent` means the list was never shown (the no-networks
                            // layout), so once networks exist the page switches to the bare list.
                            if (listView.Parent == null && App.AppData.RouterDetails.WirelessNetworks.Count > 0)
                                Content = listView;
                        } catch (Exception)
                        {
                        }
                        refreshToolbar.IsEnabled = true;
                    });
                }
                catch (SystemException)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        popupOverlay.PopupDismiss();
                        listView.ItemsSource = null;
                        listView.ItemsSource = App.AppData.RouterDetails.WirelessNetworks;
                        refreshToolbar.IsEnabled = true;
                    });
                }
            }).Start();
        }
    }
}
