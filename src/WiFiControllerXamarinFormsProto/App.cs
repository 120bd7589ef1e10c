using System;
using System.Linq;
using System.Net.Security;
using Xamarin.Forms;
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WifiController;
using System.Threading.Tasks;
using WiFiControllerXamarinFormsProto.Interfaces;
using WiFiControllerXamarinFormsProto.Helpers;
using System.Net;
using Xamarin.Essentials;
using System.Collections.Generic;
using WiFiController.Models.Helpers;
using Color = Xamarin.Forms.Color;
using Device = Xamarin.Forms.Device;
using AppTheme = WiFiControllerXamarinFormsProto.Interfaces.AppTheme;

namespace WiFiControllerXamarinFormsProto
{
    public class App : Application
    {
        /// <summary>
        /// Gets or sets the application installation unique identifier.
        /// </summary>
        /// <value>
        /// The application installation unique identifier.
        /// </value>
        public static string AppInstallId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is setup wizard active.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is setup wizard active; otherwise, <c>false</c>.
        /// </value>
        public static bool IsSetupWizardActive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty schedule crud.
        /// Flag to indicate that there has been a change to the day set for a dive
        /// </summary>
        // Flag to indicate that there has been a change to the day set for a dive
        /// <value>
        ///   <c>true</c> if this instance is dirty schedule crud; otherwise, <c>false</c>.
        /// </value>
        public static bool IsDirtyScheduleCrud { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty people crud.
        /// Used when device moved to a new person, old person needs an update
        /// </summary>
        // Used when device moved to a new person, old person needs an update
        /// <value>
        ///   <c>true</c> if this instance is dirty people crud; otherwise, <c>false</c>.
        /// </value>
        public static bool IsDirtyPeopleCrud { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty people crud apply router.
        /// Used to force an update of people list
        /// </summary>
        // Used to force an update of people list
        /// <value>
        ///   <c>true</c> if this instance is dirty people crud apply router; otherwise, <c>false</c>.
        /// </value>
        public static bool IsDirtyPeopleCrudApplyRouter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty device details.
        /// Is Device details dirty
        /// </summary>
        // Is Device details dirty
        /// <value>
        ///   <c>true</c> if this instance is dirty device details; otherwise, <c>false</c>.
        /// </value>
        public static bool IsDirtyDeviceDetails { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty schedule changed.
        /// Has the schedule been changed (and not applied to the router)
        /// </summary>
        // Has the schedule been changed (and not applied to the router)
        /// <value>
        ///   <c>true</c> if this instance is dirty schedule changed; otherwise, <c>false</c>.
        /// </value>
        public static bool IsDirtyScheduleChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is secure storage supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is secure storage supported; otherwise, <c>false</c>.
        /// </value>
        public static bool IsSecureStorageSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is setup p complete.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is setup p complete; otherwise, <c>false</c>.
        /// </value>
        public static string IsSetupPComplete { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is blocking iap.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is blocking iap; otherwise, <c>false</c>.
        /// </value>
        public static bool IsBlockingIAP { get; set; } = false;

        /// <summary>
        /// Gets or sets the filter people.
        /// </summary>
        /// <value>
        /// The filter people.
        /// </value>
        public static string FilterPeople { get; set; }

        /// <summary>
        /// Gets or sets the application installation 1d.
        /// </summary>
        /// <value>
        /// The application installation 1d.
        /// </value>
        public static string AppInstall1d { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is application local only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is application local only; otherwise, <c>false</c>.
        /// </value>
        public static bool IsAppLocalOnly { get; set; } = false;

        /// <summary>
        /// Gets a value indicating whether [allow any network].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow any network]; otherwise, <c>false</c>.
        /// </value>
        public static bool AllowAnyNetwork { get; } = false;

        /// <summary>
        /// Gets a value indicating whether this instance is simulator.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is simulator; otherwise, <c>false</c>.
        /// </value>
        public static bool IsSimulator { get; } = false;

        /// <summary>
        /// Gets a value indicating whether this instance is emulator.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is emulator; otherwise, <c>false</c>.
        /// </value>
        public static bool IsEmulator { get; } = false;

        // Nuget Referenced Singles:
        /// <summary>
        /// The controller
        /// </summary>
        public static Controller Controller;

        /// <summary>
        /// The controller interface
        /// </summary>
        public static IControllerInterface _controllerInterface;

        /// <summary>
        /// The controller wi fi blocker
        /// </summary>
        public static Controller_WiFiBlocker Controller_WiFiBlocker;

        /// <summary>
        /// The router response
        /// </summary>
        public static WiFiController.Models.RouterDetection.RouterResponse RouterResponse;

        /// <summary>
        /// Gets a value indicating whether this instance is connected loose.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected loose; otherwise, <c>false</c>.
        /// </value>
        public static bool IsConnectedLoose { get; set; }


        /// <summary>
        /// Gets the network access.
        /// </summary>
        /// <value>
        /// The network access.
        /// </value>
        public static NetworkAccess NetworkAccess { get; set; }
        /// <summary>
        /// Gets the connection profiles.
        /// </summary>
        /// <value>
        /// The connection profiles.
        /// </value>
        public static IEnumerable<ConnectionProfile> ConnectionProfiles { get; set; }

        /// <summary>
        /// The myAppIAPInventory Object has details relating to Apps In App Purchases and their Status.
        /// </summary>
        /// <value>
        /// The MyAppIAP inventory.
        /// </value>
        public static InAppPurchaseHelpers.IAPInventory MyAppIAPInventory { get; set; }

    

        /// <summary>
        /// Gets or sets the restrict order identifier - for debugging IAP.
        /// </summary>
        /// <value>
        /// The restrict order identifier.
        /// </value>
        public static string RestrictOrderId { get; set; }

        /// <summary>
        /// The Device Name when Set
        /// </summary>
        // The Device Name when Set
        /// <value>
        /// The name of the device.
        /// </value>
        public static string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the name of the wi fi SSID.
        /// </summary>
        /// <value>
        /// The name of the wi fi SSID.
        /// </value>
        public static string WiFiSSID { get; set; }

        /// <summary>
        /// Gets or sets the application data.
        /// </summary>
        /// <value>
        /// The application data.
        /// </value>
        public static AppData AppData { get; set; }

        /// <summary>
        /// The Language Settings for Interfaces
        /// </summary>
        // The Language Settings for Interfaces
        /// <value>
        /// My application language settings.
        /// </value>
        public static WiFiController.Models.RouterModels.AppLanguageSettings MyAppLanguageSettings { get; set; }

        /// <summary>
        /// Gets or sets the font scale information.
        /// The Scale as reported by the device for the text sizing.
        /// </summary>
        // The Scale as reported by the device for the text sizing.
        /// <value>
        /// The font scale information.
        /// </value>
        public static double FontScaleInformation { get; set; }

        /// <summary>
        /// Gets or sets the launch counter.
        /// Keep track of Application launches
        /// </summary>
        // Keep track of Application launches
        /// <value>
        /// The launch counter.
        /// </value>
        public static int LaunchCounter { get; set; }

        /// <summary>
        /// Gets or sets the user device information.
        /// contains unique device ids saved in a backup directory
        /// </summary>
        // contains unique device ids saved in a backup directory
        /// <value>
        /// The user device information.
        /// </value>
        public static WiFiController.Models.Azure.UserDeviceInfo UserDeviceInfo { get; set; }

        /// <summary>
        /// Gets the look up color resource.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static Color LookupColor(string key)
        {
            try
            {
                // https://forums.xamarin.com/discussion/34574/accessing-resource-programmatically
                object color;
                var found = Application.Current.Resources.TryGetValue(key, out color);
                return (Color)color;
            }
            catch
            {
                return Color.White;
            }
        }

       public static AppTheme AppTheme { get; set; }

        /// <summary>
        /// Gets or sets the height of the screen.
        /// </summary>
        /// <value>
        /// The height of the screen.
        /// </value>
        public static int ScreenHeight { get; set; }

        /// <summary>
        /// Gets or sets the width of the screen.
        /// </summary>
        /// <value>
        /// The width of the screen.
        /// </value>
        public static int ScreenWidth { get; set; }

        /// <summary>
        /// Gets or sets the size of the font large.
        /// </summary>
        /// <value>
        /// The size of the font large.
        /// </value>
        public static double FontSizeLarge { get; set; }

        /// <summary>
        /// Gets or sets the size of the font medium.
        /// </summary>
        /// <value>
        /// The size of the font medium.
        /// </value>
        public static double FontSizeMedium { get; set; }

        /// <summary>
        /// Gets or sets the router configuration.
        /// </summary>
        /// <value>
        /// The router configuration.
        /// </value>
        public static RouterConfig RouterConfig { get; set; } = new RouterConfig();

        /// <summary>
        /// Gets or sets the initial login result.
        /// </summary>
        /// <value>
        /// The initial login result.
        /// </value>
        public WiFiController.Models.RouterModels.InitialLoginResult InitialLoginResult { get; set; }

        /// <summary>
        /// Gets or sets the LCLT queue task scheduler.
        /// </summary>
        /// <value>
        /// The LCLT queue task scheduler.
        /// </value>
        public static LimitedConcurrencyLevelTaskScheduler LcltQueueTaskScheduler { get; set; }

        /// <summary>
        /// Gets or sets the queue tasks.
        /// </summary>
        /// <value>
        /// The queue tasks.
        /// </value>
        public static System.Collections.Generic.List<Task> QueueTasks { get; set; }

        /// <summary>
        /// Gets or sets the queue task factory.
        /// </summary>
        /// <value>
        /// The queue task factory.
        /// </value>
        public static TaskFactory QueueTaskFactory { get; set; }


        /// <summary>
        /// Gets the tablet margin.
        /// </summary>
        /// <value>
        /// The tablet margin.
        /// </value>
        public static int TabletMargin { get; } = 10;

        /// <summary>
        /// Gets or sets the cancel token source.
        /// </summary>
        /// <value>
        /// The cancel token source.
        /// </value>
        public static System.Threading.CancellationTokenSource CancelTokenSource { get; set; }

        /// <summary>
        /// Gets a value indicating whether [current is reliability mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [current is reliability mode]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsReliabilityMode { get; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether [Hide Mac Addresses].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Hide Mac Addresses]; otherwise, <c>false</c>.
        /// </value>
        public static bool IsMacAddressMask { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        public App()
        {
            AppLogger.LogInfo("App Started");

            SetTheme(false);

            //Initialize In App Purchase Inventory
            MyAppIAPInventory = new InAppPurchaseHelpers.IAPInventory();

            // Get Last Language Preference into in app memory
            if (Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.Android)
            {
                Helpers.Localize.LanguageSet();
                DoBackgroundSyncQueue();
            }

            // Network connectivity detection
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // Dynamic Sizing of the Fonts accessible by title
            if (Device.Idiom == TargetIdiom.Phone)
            {
                FontSizeLarge = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                FontSizeMedium = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
            else
            {
                FontSizeLarge = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                FontSizeMedium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }

            MainPage = new SplashScreen(); 
        }

        #region App Lifecycle

        /// <summary>
        /// Sets the theme.
        /// </summary>
        /// <param name="theme">The theme.</param>
        /// <param name="restartApp">if set to <c>true</c> [restart application].</param>
        public static void SetTheme(AppTheme theme, bool restartApp)
        {
            // Switching OS theme does not correctly change Xamarin resource handling
            // We have to manually set the theme and resource handling to assign Auto push
            // from the OS to be used in our app
            // https://docs.microsoft.com/en-us/xamarin/essentials/app-information?tabs=android%2Cwindows
            if (theme == AppTheme.Auto)
            {
                if (AppInfo.RequestedTheme == Xamarin.Essentials.AppTheme.Dark)
                {
                    theme = AppTheme.Dark;
                }
                else
                {
                    theme = AppTheme.Light;
                }
            }

            switch (theme)
            {
                case AppTheme.Dark:
                    Application.Current.Resources = new Styles.DarkTheme();
                    AppTheme = AppTheme.Dark;
                    break;
                case AppTheme.Light:
                    Application.Current.Resources = new Styles.WhiteTheme();
                    AppTheme = AppTheme.Light;
                    break;
            }

            Preferences.Set(AppPreferencies.APP_THEME, theme.ToString());

            // If the Platfrom is Android notify the theme change and restart if indicated
            if (restartApp && Device.RuntimePlatform == "Android")
            {
                DependencyService.Get<IAppEnvironment>().OnThemeChanged(AppTheme);
            }
        }

        /// <summary>
        /// Sets the theme.
        /// </summary>
        /// <param name="restartApp">if set to <c>true</c> [restart application].</param>
        public static void SetTheme(bool restartApp)
        {
            AppTheme theme;

            try
            {
                theme = (AppTheme)Enum.Parse(typeof(AppTheme),
                    Preferences.Get(AppPreferencies.APP_THEME_PREFERENCE, Interfaces.AppTheme.Auto.ToString()));
            }
            catch (Exception)
            {
                theme = AppTheme.Auto; // default
                Preferences.Set(AppPreferencies.APP_THEME_PREFERENCE, AppTheme.Auto.ToString());
            }

            SetTheme(theme, restartApp);
        }

        /// <summary>
        /// Currents the theme.
        /// </summary>
        /// <returns></returns>
        public static AppTheme CurrentTheme()
        {
            AppTheme theme;

            try
            {
                theme = (AppTheme)Enum.Parse(typeof(AppTheme),
                    Preferences.Get(AppPreferencies.APP_THEME_PREFERENCE, Interfaces.AppTheme.Auto.ToString()));
            }
            catch (Exception)
            {
                theme = AppTheme.Auto; // default
            }

            if (theme == AppTheme.Auto)
            {
                try
                {
                    theme = DependencyService.Get<IAppEnvironment>().GetOperatingSystemTheme();
                }
                catch (Exception)
                {
                }
            }

            return theme;
        }

        /// <summary>
        /// Does the background synchronize queue.
        /// </summary>
        private void DoBackgroundSyncQueue()
        {
            LcltQueueTaskScheduler = new LimitedConcurrencyLevelTaskScheduler(1);
            QueueTasks = new List<Task>();
            QueueTaskFactory = new TaskFactory(LcltQueueTaskScheduler);
            CancelTokenSource = new System.Threading.CancellationTokenSource();
        }

        /// <summary>
        /// Handles the ConnectivityChanged event of the Connectivity control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ConnectivityChangedEventArgs"/> instance containing the event data.</param>
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            NetworkAccess = e.NetworkAccess;
            ConnectionProfiles = e.ConnectionProfiles;

            // automatically refresh when connectivity is obtained 
            if (ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                try
                {
                    DependencyService.Resolve<IToastMessage>().LongAlert("WiFi Connected, Retrying Sync...");
                }
                catch (Exception) { }
                IsConnectedLoose = true;

                MainPage = new SplashScreen();
            }
            else
            {
                try
                {
                    DependencyService.Resolve<IToastMessage>().LongAlert("WiFi Loss, Check WiFi Connection...");
                }
                catch (Exception) { }
                IsConnectedLoose = false;
                MainPage = new ErrorNoWiFiPage();
            }
        }

        /// <summary>
        /// Called when [start].
        /// </summary>
        protected override void OnStart()
        {
            if (IsSetupWizardActive)
            {
                return;
            }

            try
            {
                // Handle when your app starts
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Called when [sleep].
        /// </summary>
        protected override void OnSleep()
        {
            if (IsSetupWizardActive)
            {
                return;
            }

            // Handle when your app sleeps
            Controller?.Logout();

            // Save Any Data Change No Matter What
            if (AppData != null)
            {
                FileHelper.SaveDeviceData();
                FileHelper.SaveProfileData();
                FileHelper.SaveScheduleData();
                FileHelper.SaveRouterDataVoidAsync();
            }

            // Reset Only on Sleep
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) => errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Called when [resume].
        /// </summary>
        protected override void OnResume()
        {
            if (IsSetupWizardActive)
            {
                return;
            }

            // Hack: due to sleeping device
            try
            {
                System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true;
            }
            catch (Exception) { }

            try
            {
                IsLoginSuccess();
            }
            catch (SystemException)
            {
            }
        }

        #endregion

        /// <summary>
        /// Sets the users device always allowed.
        /// </summary>
        public static void SetUsersDeviceAlwaysAllowed()
        {
            var deviceNameUp = DeviceNameInfo.GetDeviceName();

            if (deviceNameUp.IsIpAddress())
            {
                for (int i = 0; i < AppData.AllKnownDevices.Count; i++)
                {
                    try
                    {
                        if (deviceNameUp == AppData.AllKnownDevices[i].DeviceIpAddress)
                        {
                            AppData.AllKnownDevices[i].Unblockable = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                DeviceName = Controller.GetRouterFormattedDeviceName(deviceNameUp);

                for (int i = 0; i < AppData.AllKnownDevices.Count; i++)
                {
                    try
                    {
                        if (DeviceName.ToUpper() == AppData.AllKnownDevices[i].DeviceName.ToUpper())
                        {
                            AppData.AllKnownDevices[i].Unblockable = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the controller.
        /// </summary>
        public static bool RestartController()
        {
            try
            {
                if (IsSetupWizardActive)
                {
                    AppData = new AppData();
                    AppData.RouterDetails.IpAddress = RouterConfig.IpAddressv4;
                    AppData.RouterDetails.HttpType = RouterConfig.HttpType;
                    RouterResponse = new WiFiController.Models.RouterDetection.RouterResponse();
                }
                else
                {
                    FileHelper.LoadAppData();
                    try
                    {
                        if (!ConnectivityHelper.IsMyWifi())
                        {
                            MainThread.BeginInvokeOnMainThread(() => 
                            { 
                                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage())
                                { 
                                    BackgroundColor = (Color)Application.Current.Resources["backgroundColor"], 
                                }; 
                            });

                            return false;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Send(new object(), "LaunchDataLoadedFromFile");
                    });
                }
            }
            catch (Exception ex)
            {
                AppData = new AppData();
                AppData.RouterDetails.IpAddress = RouterConfig.IpAddressv4;
                AppData.RouterDetails.HttpType = RouterConfig.HttpType;
                if (string.IsNullOrEmpty(RouterConfig.IpAddressv4))
                {
                    IsSetupWizardActive = true;
                    Preferences.Remove(AppPreferencies.SETUPCOMPLETE);
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        
                        Application.Current.MainPage = new NavigationPage(new SetupInputGatewayInfoPage());
                        try
                        {
                            DependencyService.Resolve<IToastMessage>().LongAlert("Something went fubar ... " +
                                                                                 $"lost IP Address!? Raise Bug with Support!. Exception {ex}");
                        }
                        catch (Exception) { }
                    });

                    return false;
                }
            }

            try
            {
                if(RouterResponse == null || RouterResponse.RouterDetectionResponse == null ||
                   RouterResponse.RouterDetectionResponse.RouterTypeCode ==
                   WiFiController.Models.RouterDetection.RouterTypeCode.Unknown)
                {
                    WiFiControllerXamarinFormsProto.RouterDetection routerDetection =
                        new WiFiControllerXamarinFormsProto.RouterDetection();
                        
                    routerDetection.DetectRouter();

                    if (RouterResponse == null || RouterResponse.RouterDetectionResponse == null ||
                        RouterResponse.RouterDetectionResponse.RouterTypeCode ==
                        WiFiController.Models.RouterDetection.RouterTypeCode.Unknown)
                    {
                        throw new Exception("Router Not Detected");
                    }

                    FileHelper.SaveRouterDetectionData();
                }


                // Initialize with Controller interface with AppData
                Controller_WiFiBlocker = new Controller_WiFiBlocker(AppData);

                // Sets the router interface to be used in the app
                _controllerInterface = Controller_WiFiBlocker.Init(RouterResponse.RouterDetectionResponse);
                AppData.RouterDetails.RouterStatus = WiFiController.Models.RouterDetection.RouterStatus.Online;

                // Initializes the App's Controller used in the UI logic - must have the correct Router Interface already set.
                Controller = new Controller(AppData, _controllerInterface);
            }
            catch (Exception ex)
            {
                ex.Message.Contains("ServiceUnavailable");

                if (IsSetupWizardActive)
                {
                    if (ex.ToString().Contains("Router Not Detected"))
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                            { 
                                Application.Current.MainPage = new NavigationPage(new ErrorRouterNotDetectedPageSetupWizard())
                                { 
                                    BackgroundColor = (Color)Application.Current.Resources["backgroundColor"], 
                                }; 
                            }
                        );

                        return false;
                    }
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Application.Current.MainPage = new NavigationPage(new ErrorRouterNotDetectedPageSetupComplete());
                        }
                    );

                    return false;
                }

                MainThread.BeginInvokeOnMainThread(() => 
                    {
                        System.Console.WriteLine($"Issue Restarting Controller: Exception={ex}"); 
                        Application.Current.MainPage = new NavigationPage(new ErrorRouterNotDetectedPageSetupWizard())
                        {
                            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"],
                        }; 
                    }
                );

                return false;
            }
          
            return true;
        }

        /// <summary>
        /// Determines whether [is login success].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is login success]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsLoginSuccess()
        {
            try
            {
                var lr = Controller.Login();

                if (lr.LoginResultStatus == WiFiController.Models.RouterModels.LoginResultStatus.Success)
                {
                    IsConnectedLoose = true;
                    return true;
                } 
                else if (lr.LoginResultStatus == WiFiController.Models.RouterModels.LoginResultStatus.AnotherAdminSessionInUse)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage = new NavigationPage(new ErrorRouterAnotherSession())
                        {
                            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"],
                        };
                    });

                    return false;
                }
                else if (lr.LoginResultStatus == WiFiController.Models.RouterModels.LoginResultStatus.SetupRequired)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Application.Current.MainPage = new NavigationPage(new ErrorRouterSetupRequied())
                        {
                            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"],
                        };
                    });

                    return false;
                }
            }
            catch (Exception) { }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage = new NavigationPage(new LoginPageCS())
                {
                    BackgroundColor = (Color)Application.Current.Resources["backgroundColor"],
                };
            });

            IsConnectedLoose = false;

            return false;
        }
    }
}
