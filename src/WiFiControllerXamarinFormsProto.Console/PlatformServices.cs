// The platform services the app resolves through DependencyService, as the Android/iOS heads provide them, for this machine.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using RestSharp;
using WiFiController.Models.Azure;
using WiFiController.Models.RouterDetection;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using AppTheme = WiFiControllerXamarinFormsProto.Interfaces.AppTheme;

namespace WiFiControllerXamarinFormsProto.ConsoleHead
{
    /// <summary>The head's settings: from arguments (--gateway, --ssid, --cloud, --data, --iap) or environment variables (WIFICONTROLLER_GATEWAY, ...).</summary>
    public class HeadSettings
    {
        public string Gateway { get; set; } = "127.0.0.1:8097";
        public string Ssid { get; set; } = "HomeNet";
        public string Cloud { get; set; } = "http://127.0.0.1:8090/";
        public string DataFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WiFiController");
        // the build that sells the restrictions in the app store (App.IsBlockingIAP), "on" or "off"
        public bool BlockingIap { get; set; }

        public static HeadSettings Read(string[] args)
        {
            var settings = new HeadSettings();
            settings.Gateway = Value(args, "gateway") ?? settings.Gateway;
            settings.Ssid = Value(args, "ssid") ?? settings.Ssid;
            settings.Cloud = Value(args, "cloud") ?? settings.Cloud;
            settings.DataFolder = Value(args, "data") ?? settings.DataFolder;
            settings.BlockingIap = Value(args, "iap") == "on";
            return settings;
        }

        static string Value(string[] args, string name)
        {
            int i = Array.IndexOf(args, "--" + name);
            if (i >= 0 && i + 1 < args.Length)
            {
                return args[i + 1];
            }
            string env = Environment.GetEnvironmentVariable("WIFICONTROLLER_" + name.ToUpperInvariant());
            return string.IsNullOrEmpty(env) ? null : env;
        }
    }

    public static class PlatformServices
    {
        /// <summary>Points the app at the settings and registers the services, as a head does before creating App.</summary>
        public static void Register(HeadSettings settings, TextWriter output)
        {
            // what an Android head's manifest says (the names the app's own MyAppInfoData knows)
            AppInfo.Name = "WiFi Blocker";
            AppInfo.PackageName = "com.example.wifiblocker";
            FileSystem.AppDataDirectory = settings.DataFolder;
            // the screen in device-independent units, as the Android head's MainActivity sets it from its display metrics
            App.ScreenWidth = 411;
            App.ScreenHeight = 891;
            App.IsBlockingIAP = settings.BlockingIap;
            AppStatics.IxveVioCloud = settings.Cloud;
            DependencyService.RegisterSingleton<IGatewayIpAddress>(new GatewayIpAddressService(settings.Gateway));
            DependencyService.RegisterSingleton<IDeviceNameInfo>(new DeviceNameInfoService());
            DependencyService.RegisterSingleton<IWiFiInformation>(new WiFiInformationService(settings.Ssid));
            DependencyService.RegisterSingleton<IRouterDetection>(new RouterDetectionService());
            DependencyService.RegisterSingleton<IToastMessage>(new ToastMessageService(output));
            DependencyService.RegisterSingleton<IAppEnvironment>(new AppEnvironmentService());
            DependencyService.RegisterSingleton<ILocalize>(new LocalizeService());
            DependencyService.RegisterSingleton<IFontScaleInfo>(new FontScaleInfoService());
            DependencyService.RegisterSingleton<IBarcodeService>(new BarcodeService());
            DependencyService.RegisterSingleton<IInAppBillingVerifyPurchase>(new VerifyPurchaseService());
        }
    }

    public class GatewayIpAddressService : IGatewayIpAddress
    {
        readonly string gateway;

        public GatewayIpAddressService(string gateway)
        {
            this.gateway = gateway;
        }

        public string GetGatewayIpAddress() => gateway;

        public string GetDeviceIpAddress() => "127.0.0.1";
    }

    public class DeviceNameInfoService : IDeviceNameInfo
    {
        public string GetDeviceName() => Environment.MachineName;
    }

    public class WiFiInformationService : IWiFiInformation
    {
        readonly string ssid;

        public WiFiInformationService(string ssid)
        {
            this.ssid = ssid;
        }

        public string GetCurrentWiFiSSID() => ssid;

        public bool IsLocationRequired() => false;

        public bool IsBlockingIapAlreadyOwned() => false;
    }

    /// <summary>
    /// Reads the router's landing page at App.RouterConfig and asks the cloud (api/RouterDetection) which router it is;
    /// the answer goes to App.RouterResponse. No answer leaves it as it was.
    /// </summary>
    public class RouterDetectionService : IRouterDetection
    {
        public void DetectRouter()
        {
            try
            {
                RouterDetectionRequest landingPage = ReadLandingPage(App.RouterConfig.IpAddressv4, App.RouterConfig.HttpType);
                if (landingPage.HttpStatusCode != HttpStatusCode.OK)
                {
                    return;
                }

                var cloudRequest = new RouterDetectionRequestCloud
                {
                    RouterDetectionRequest = landingPage,
                    UserAppAndDeviceInfo = new UserAppAndDeviceInfo
                    {
                        UserDeviceInfo = AppInfoHelpers.GetUserDevcieInfo(),
                        UserAppInfo = SystemInfoHelper.UserSystemInfoUpdate(false).UserAppInfo
                    }
                };

                RestClient client = new RestClient(AppStatics.IxveVioCloud);
                RestRequest request = new RestRequest($"api/RouterDetection", Method.POST, DataFormat.Xml);
                request.RequestFormat = RestSharp.DataFormat.Json;
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");

                request.AddBody(cloudRequest);
                var response = client.Execute(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return;
                }

                App.RouterResponse = new RouterResponse
                {
                    RouterStatus = RouterStatus.Online,
                    RouterDetectionResponse = JsonConvert.DeserializeObject<RouterDetectionResponse>(response.Content)
                };
            }
            catch (Exception)
            {
            }
        }

        static RouterDetectionRequest ReadLandingPage(string routerIpAddress, HttpType httpType)
        {
            using (var httpClient = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(15) })
            {
                httpClient.BaseAddress = new Uri(httpType.ToString().ToLower() + "://" + routerIpAddress);
                var response = httpClient.GetAsync("/").Result;
                return new RouterDetectionRequest
                {
                    HttpStatusCode = response.StatusCode,
                    Headers = response.Headers.ToString() + response.Content.Headers.ToString(),
                    Content = response.Content.ReadAsStringAsync().Result
                };
            }
        }
    }

    public class ToastMessageService : IToastMessage
    {
        readonly TextWriter output;

        public ToastMessageService(TextWriter output)
        {
            this.output = output;
        }

        public void LongAlert(string message) => output.WriteLine("[toast] " + message);

        public void ShortAlert(string message) => output.WriteLine("[toast] " + message);
    }

    public class AppEnvironmentService : IAppEnvironment
    {
        public AppTheme GetOperatingSystemTheme() => AppInfo.RequestedTheme == Xamarin.Essentials.AppTheme.Dark ? AppTheme.Dark : AppTheme.Light;

        // a phone recolours its status bar here; a terminal has none
        public void OnThemeChanged(AppTheme theme)
        {
        }
    }

    /// <summary>As the Android head's: the phone's own locale (the one the head started with); SetLocale sets the app's threads.</summary>
    public class LocalizeService : ILocalize
    {
        readonly CultureInfo phoneCulture = CultureInfo.CurrentUICulture;

        public CultureInfo GetCurrentCultureInfo() => phoneCulture;

        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
            CultureInfo.CurrentCulture = ci;
            CultureInfo.CurrentUICulture = ci;
        }
    }

    public class FontScaleInfoService : IFontScaleInfo
    {
        public double GetFontScale() => 1.0;
    }

    /// <summary>A terminal shows no pictures: the "image" is the encoded text itself.</summary>
    public class BarcodeService : IBarcodeService
    {
        public Stream ConvertImageStream(string text, int width = 300, int height = 130) => new MemoryStream(Encoding.UTF8.GetBytes(text));
    }

    /// <summary>Hands a store receipt to the cloud's receipt check, as the app's MyAzureClientHelper does.</summary>
    public class VerifyPurchaseService : IInAppBillingVerifyPurchase
    {
        public Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null)
        {
            var receipt = new GoogleReceiptInfo
            {
                packageName = AppInfo.PackageName,
                productId = productId,
                orderId = transactionId,
                signature = signature,
                Data = signedData,
                AppInstallId = App.AppInstallId
            };
            return Task.Run(() => MyAzureClientHelper.VerifyPurchaseGoogleReceipt(receipt, out string message));
        }
    }
}
