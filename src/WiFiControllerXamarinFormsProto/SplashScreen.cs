/*
 * Shows a startup page with the app name, a spinner and network details, then decides on a
 * background thread which page becomes the application's main page. The constructor builds the
 * layout and starts RouterRouting with Task.Run. Routing goes from emulator mock data, through the
 * EULA, Wi-Fi and setup checks and controller restart and login, to purchase restore, the launch
 * counter and sync, and ends on a review prompt or the main page. Every MainPage change inside
 * routing is posted to the main thread, and the details label is rebuilt when a
 * "LaunchDataLoadedFromFile" message arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.HelperPages;
using Xamarin.Essentials;
using WiFiController.Localization.Resources;
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WiFiControllerXamarinFormsProto.InAppPurchaseHelpers;
using Plugin.InAppBilling;
using Plugin.StoreReview;
using System.Linq;

namespace WiFiControllerXamarinFormsProto
{
    public class SplashScreen : ContentPage
    {
        /// <summary>
        /// Kept as fields so the message handler and the constructor can both reach the labels
        /// after layout is built.
        /// </summary>
        Label currentWiFiSsid;
        Label currentOtherDetails;

        /// <summary>
        /// Initial details text; it holds the fallback gateway-only line when router data is not
        /// yet available.
        /// </summary>
        string syncText;

        public SplashScreen()
        {
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // The handler runs on the main thread because it changes a label's text, which may
            // only be done from the UI thread.
            MessagingCenter.Subscribe<object>(this, "LaunchDataLoadedFromFile", (sender) =>
            {
                MainThread.BeginInvokeOnMainThread(() => {
                try
                {
                currentOtherDetails.Text = " Gateway IP Address: " + GatewayIpAddress.GetGatewayIpAddress() + "\n" +
                String.Format(" {0}: {1} #{2}\n", AppResource.TextRouter,
                                           App.AppData.RouterDetails.Model, App.RouterResponse.RouterDetectionResponse.RouterTypeCode) +
                " " + AppResource.TextIpAddressv4 + ": " + App.AppData.RouterDetails.IpAddress;
                }
                catch (Exception)
                {
                    currentOtherDetails.Text = " Gateway IP Address: " + GatewayIpAddress.GetGatewayIpAddress();
                }
                                           });
            });

            string AppName = Xamarin.Essentials.AppInfo.Name;

            // On iOS 14 or later the SSID is not read, so App.WiFiSSID keeps whatever value it
            // already had; the same test at the label choice below hides the SSID line.
            if (!((DeviceInfo.Platform == DevicePlatform.iOS) && (DeviceInfo.Version >= new Version(14, 0, 0))))
            {
                App.WiFiSSID = WiFiInformation.GetCurrentWiFiSSID();
            }

            // One value drives width, height and both minimums, so the image stays a 250 square
            // and AspectFit scales the picture inside it.
            int splashImageSize = 250;

            Image splashImage = new Image
            {
                Source = "WiFiBlocker_RedIcon.png",
                WidthRequest = splashImageSize,
                HeightRequest = splashImageSize,
                MinimumHeightRequest = splashImageSize,
                MinimumWidthRequest = splashImageSize,
                Aspect = Aspect.AspectFit
            };


            ActivityIndicator indicator = new ActivityIndicator
            {
                IsEnabled = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                Color = (Color)Application.Current.Resources["AppRed"]
            };

            // Same text as the message handler; at construction time launch data may not be
            // loaded, so the fallback branch can be taken here.
            try
            {
                syncText = " Gateway IP Address: " + GatewayIpAddress.GetGatewayIpAddress() + "\n" +
                           String.Format(" {0}: {1} #{2}\n", AppResource.TextRouter,
                                                              App.AppData.RouterDetails.Model, App.RouterResponse.RouterDetectionResponse.RouterTypeCode) +
                           " " + AppResource.TextIpAddressv4 + ": " + App.AppData.RouterDetails.IpAddress;
            }
            catch (Exception )
            {
                syncText = " Gateway IP Address: " + GatewayIpAddress.GetGatewayIpAddress();
            }

            // iOS 14+ gets an empty label rather than none, so the layout below can list
            // currentWiFiSsid unconditionally.
            if (!((DeviceInfo.Platform == DevicePlatform.iOS) && (DeviceInfo.Version >= new Version(14, 0, 0))))
            {
                currentWiFiSsid = new Label
                {
                    Text = AppResource.TextWiFi + ": " + App.WiFiSSID,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)Application.Current.Resources["AppRed"],
                    FontSize = App.FontSizeMedium,
                    WidthRequest = 250,
                    MinimumWidthRequest = 250
                };
            }
            else
            {
                currentWiFiSsid = new Label
                {
                    Text = ""
                };
            }

            currentOtherDetails = new Label
            {
                Text = syncText,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["AppRed"],
                FontSize = App.FontSizeMedium
            };

            // The blank single-space labels act as vertical spacers above the image and before the
            // Wi-Fi line.
            StackLayout ip = new StackLayout
            {
                Children =
                {
                    new Label { Text = " "},
                    new Label { Text = " "},
                    new Label { Text = " "},
                    splashImage,
                    new Label {Text = AppName, HorizontalOptions =  LayoutOptions.CenterAndExpand, TextColor = (Color)Application.Current.Resources["AppRed"], FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, FontSize = 30, WidthRequest = 250, MinimumWidthRequest = 250},
                    new Label {Text = AppResource.TextSyncing + "...", HorizontalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["AppRed"], FontSize = App.FontSizeLarge, WidthRequest = 250, MinimumWidthRequest = 250},
                    indicator,
                    new Label { Text = " "},
                    currentWiFiSsid,
                    currentOtherDetails
                }
            };

            Content = ip;

            // Keeping the screen on is attempted on the main thread, and any failure is ignored so
            // it cannot stop startup.
            MainThread.BeginInvokeOnMainThread(() => {
                try
                {
                    DeviceDisplay.KeepScreenOn = true;
                }
                catch (Exception) {  }
            });

            // Routing runs off the UI thread so the splash stays responsive while it does blocking
            // work such as WaitAll and synchronous results.
            Task.Run(() => RouterRouting());
        }

        /// <summary>
        /// Each branch that schedules a page then returns; when RestartController or IsLoginSuccess
        /// reports false, routing returns without setting a page here.
        /// </summary>
        private void RouterRouting()
        {
            // Font scale is stored before any later page is created, so pages built afterwards can
            // read it.
            App.FontScaleInformation = DependencyService.Resolve<IFontScaleInfo>().GetFontScale();

            // Emulator path: stored data is loaded first, and mock devices and networks fill only
            // empty collections, so loaded data wins over mocks.
            if (App.IsEmulator)
            {
                try
                {
                    FileHelper.LoadAppData();
                }
                catch (Exception) { }

                if (App.AppData.AllKnownDevices.Count == 0)
                {
                    App.AppData.AllKnownDevices = AppDataHelper.DeviceDetailsMockData(App.AppData);
                }
                if (App.AppData.RouterDetails.WirelessNetworks.Count == 0)
                {
                    App.AppData.RouterDetails.WirelessNetworks = WirelessNetwork.WiFiDetailsMockData();
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new MainPageCS();
                });

                return;

            }


            // Version tracking is recorded on every real launch before preferences are read.
            DoVersionInfo();
            GetAppPreferencies();

            App.UserDeviceInfo = AppInfoHelpers.GetUserDevcieInfo();

            // The wizard flag starts true and is cleared only once the setup-complete key is
            // found.
            App.IsSetupWizardActive = true;


            // Only the presence of the EULA key is tested, not its value.
            if (!Preferences.ContainsKey(AppPreferencies.EULA_ACCEPTED))
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new NavigationPage(new SetupEulaAcceptPage()) { BackgroundColor = (Color)Application.Current.Resources["backgroundColor"] };
                });

                return;
            }

            //This code really shouldnt ever happen. But adding in just in case.
            if (!ConnectivityHelper.IsWifiConnected())
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new NavigationPage(new ErrorNoWiFiPage()) { BackgroundColor = (Color)Application.Current.Resources["backgroundColor"] };
                });

                return;
            }

            // Without the setup-complete key the user is sent to gateway input, except on iOS
            // where an older install is migrated instead.
            if (!Preferences.ContainsKey(AppPreferencies.SETUPCOMPLETE))
            {
                // Setup is not complete, so we need to run the setup wizard
                App.IsSetupWizardActive = true;

                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    // The trailing slash lets the marker file name be appended directly.
                    string pathToDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/";

                    // Migration runs once: only when the migration key is absent and the old
                    // marker file exists; afterwards routing falls through to the normal launch
                    // path instead of returning.
                    if (!Preferences.ContainsKey(AppPreferencies.IOSMIGRATIONTOVER3) && FileHelper.FileExists(pathToDocuments + "RouterSetupComplete.txt"))
                    {
                        FileHelper.MigrateiOSPre30();
                    }
                    else
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Application.Current.MainPage = new NavigationPage(new SetupInputGatewayInfoPage()) { BackgroundColor = (Color)Application.Current.Resources["backgroundColor"] };
                        });

                        return;
                    }
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage = new NavigationPage(new SetupInputGatewayInfoPage()) { BackgroundColor = (Color)Application.Current.Resources["backgroundColor"] };
                    });

                    return;
                }
            }

            App.IsSetupWizardActive = false;

            try
            {
                // A false result ends routing; an exception is only logged and routing continues
                // to the login check.
                if (!App.RestartController())
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Loading App Data fucked up. Need to sus out exception details = {ex}");
            }

            if (!App.IsLoginSuccess())
            {
                return;
            }

            // Purchase restore, the launch counter increment and, off the simulator, the sync run
            // concurrently; WaitAll blocks this background thread until all finish, and a failure
            // in any of them surfaces as an exception that is swallowed.
            if (App.IsBlockingIAP)
            {
                List<Task> tasks = new List<Task>();

                var iapGetRestorePurchases = Task.Run(() => GetRestorePurchases());
                tasks.Add(iapGetRestorePurchases);

                var increaseLaunchCounter = Task.Run(() =>
               {
                   // The async increment is waited on synchronously inside the task, so the task
                   // completes only after App.LaunchCounter is set.
                   int newLaunchCounterValue = AppLaunchCounter.IncrementLaunchCounter().GetAwaiter().GetResult();

                   App.LaunchCounter = newLaunchCounterValue;

                   return newLaunchCounterValue;
               });

                tasks.Add(increaseLaunchCounter);

                try
                {
                    if (!App.IsSimulator)
                    {
                        var checkWiFiSyncVariables = Task.Run(() =>
                        {
                            App.Controller.SyncLaunch();
                        });

                        tasks.Add(checkWiFiSyncVariables);
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    Task.WaitAll(tasks.ToArray());
                }
                catch (Exception)
                {

                }
            }
            else
            {
                // Here the counter task is started but not waited on, while SyncLaunch runs
                // synchronously on this thread.
                try
                {
                    Task.Run(() =>
                   {
                       int newLaunchCounterValue = AppLaunchCounter.IncrementLaunchCounter().GetAwaiter().GetResult();

                       App.LaunchCounter = newLaunchCounterValue;

                       return newLaunchCounterValue;
                   });

                    App.Controller.SyncLaunch();
                }
                catch (Exception)
                {

                }
            }

            try
            {
                // Marking the user's own device as always allowed is attempted, and any error is
                // ignored.
                App.SetUsersDeviceAlwaysAllowed();
            }
            catch (Exception)
            {
            }

            // A review prompt appears on launches whose counter is an exact multiple of the
            // constant; a counter of 0 also passes this test.
            if (App.LaunchCounter % AppSpecifics.APP_PROMPT_REVIEW_EVERY_X_LAUNCH_FOR_NEW_RELEASE == 0)
            {
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // On Android the review page replaces the main page for this launch.
                        Xamarin.Forms.Application.Current.MainPage = new RateReviewAppPage();
                    });
                }
                else if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    // On iOS the native review request is started without awaiting it, and the
                    // main page is shown straight away.
                    _ = CrossStoreReview.Current.RequestReview(false);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage = new MainPageCS();
                    });
                }
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new MainPageCS();
                });
            }
        }
        /// <summary>
        /// Records the current app version in Xamarin.Essentials version tracking.
        /// </summary>
        private void DoVersionInfo()
        {
            VersionTracking.Track();
        }
        /// <summary>
        /// Secure storage reads are blocked on with Result, and SecureStorage returns null for a
        /// missing key, so both values can be null.
        /// </summary>
        private void GetAppPreferencies()
        {
            App.IsMacAddressMask = Preferences.Get(AppPreferencies.MASK_MACADDRESS, false);
            App.IsSetupPComplete = SecureStorage.GetAsync(AppPreferencies.PURCHASE_TOKEN_RESTRICTIONS).Result;
            App.RestrictOrderId = SecureStorage.GetAsync(AppPreferencies.RESTRICT_ORDERID).Result;
        }
        /// <summary>
        /// This will check to see if the store shares any purchases onto this device,
        /// if it does then it needs to be "restored"
        /// </summary>
        async Task<bool> GetRestorePurchases()
        {
            try
            {
                // Restore is attempted only when store information is obtained successfully.
                if (await InAppPurchaseHelper.DoIAPGetInfoAsync())
                {

                    // An empty or null stored purchase token means no purchase is known locally,
                    // which selects the forced restore.
                    if (String.IsNullOrEmpty(App.IsSetupPComplete))
                    {
                        // There was no IAP found on this device , DO A FORCED RESTORE
                        await InAppPurchaseHelper.DoIAPRestore(true);
                    }
                    else
                    {
                        // Restore the purchase for a syncing.
                        await InAppPurchaseHelper.DoIAPRestore(false);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any store exception is written to debug output, and the method then reports
                // false.
                System.Diagnostics.Debug.WriteLine($"Exception {ex}");
            }

            return false;
        }
    }
}
