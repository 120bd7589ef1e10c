using System;
using WiFiController.Models.Azure;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class SystemInfoHelper
    {
        /// <summary>
        /// Collects the app, phone and router details sent with support requests and the setup registration.
        /// </summary>
        /// <param name="includeLandingPage">Also read the router's landing page.</param>
        public static UserSystemInformation UserSystemInfoUpdate(bool includeLandingPage)
        {
            UserSystemInformation info = new UserSystemInformation
            {
                AppInstallId = App.AppInstallId,
                AppRestrictionsOrderId = App.RestrictOrderId,
                UserDeviceInfo = AppInfoHelpers.GetUserDevcieInfo(),
                UserRouterDetails = AppInfoHelpers.CaptureRouterInfo(),
                DeviceInfo_Platform = DeviceInfo.Platform.ToString()
            };

            try
            {
                info.UserAppInfo = new UserAppInfo
                {
                    AppName = AppInfo.Name,
                    AppInstallationId = App.AppInstallId,
                    PackageName = AppInfo.PackageName,
                    VersionString = AppInfo.VersionString,
                    IsFirstLaunchEver = VersionTracking.IsFirstLaunchEver,
                    IsFirstLaunchForCurrentVersion = VersionTracking.IsFirstLaunchForCurrentVersion,
                    IsFirstLaunchForCurrentBuild = VersionTracking.IsFirstLaunchForCurrentBuild,
                    CurrentBuild = VersionTracking.CurrentBuild,
                    CurrentVersion = VersionTracking.CurrentVersion,
                    PreviousBuild = VersionTracking.PreviousBuild,
                    FirstInstalledBuild = VersionTracking.FirstInstalledBuild,
                    VersionHistory = VersionTracking.VersionHistory,
                    PreviousVersion = VersionTracking.PreviousVersion
                };
            }
            catch (Exception)
            {
            }

            if (includeLandingPage)
            {
                try
                {
                    info.LandingPage = LandingPageHelper.RouterLandingPage(App.AppData.RouterDetails.IpAddress, App.AppData.RouterDetails.HttpType);
                    info.UserRouterDetails.LandingPage = info.LandingPage;
                }
                catch (Exception)
                {
                }
            }

            return info;
        }

        /// <summary>
        /// The same details as text for the My Info page and support emails.
        /// </summary>
        public static FormattedString UserSystemInfoUpdateFormatted()
        {
            UserSystemInformation info = UserSystemInfoUpdate(false);
            FormattedString formattedString = new FormattedString();

            AddSection(formattedString, "App");
            AddLine(formattedString, "Name", info.UserAppInfo.AppName);
            AddLine(formattedString, "Version", info.UserAppInfo.VersionString);
            AddLine(formattedString, "Build", info.UserAppInfo.CurrentBuild);
            AddLine(formattedString, "Install Id", info.AppInstallId);
            AddLine(formattedString, "Order Id", info.AppRestrictionsOrderId);

            AddSection(formattedString, "Device");
            AddLine(formattedString, "Platform", info.UserDeviceInfo.Platform);
            AddLine(formattedString, "Type", info.UserDeviceInfo.DeviceType);
            AddLine(formattedString, "Idiom", info.UserDeviceInfo.Idiom);
            AddLine(formattedString, "Manufacturer", info.UserDeviceInfo.Manufacturer);
            AddLine(formattedString, "Model", info.UserDeviceInfo.Model);
            AddLine(formattedString, "OS Version", info.UserDeviceInfo.VersionString);

            AddSection(formattedString, "Router");
            AddLine(formattedString, "Operator", info.UserRouterDetails.Operator);
            AddLine(formattedString, "Model", info.UserRouterDetails.Model);
            AddLine(formattedString, "Type", info.UserRouterDetails.RouterTypeCode);
            AddLine(formattedString, "Firmware", info.UserRouterDetails.FwVersion);
            AddLine(formattedString, "Devices", info.UserRouterDetails.DeviceCount.ToString());
            AddLine(formattedString, "WiFi Networks", info.UserRouterDetails.WirelessNetworksCount.ToString());

            return formattedString;
        }

        private static void AddSection(FormattedString formattedString, string title)
        {
            formattedString.Spans.Add(new Span { Text = "\n" + title + "\n", FontAttributes = FontAttributes.Bold });
        }

        private static void AddLine(FormattedString formattedString, string name, string value)
        {
            formattedString.Spans.Add(new Span { Text = name + ": " + (value ?? "") + "\n" });
        }
    }
}
