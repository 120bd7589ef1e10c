/*
 * Builds two snapshot objects for reporting: one from the router details, device list and
 * detection response held on App, and one from the Xamarin.Essentials DeviceInfo of the phone.
 * Each method catches every exception and returns a default-constructed object instead, so callers
 * always get a non-null result but may find its fields unset.
 */
using System;
using WiFiController.Models.Azure;
using Xamarin.Essentials;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class AppInfoHelpers
    {
        public static UserRouterDetails CaptureRouterInfo()
        {
            // Any null along the App.AppData or App.RouterResponse chains, for example before a
            // router has been detected, throws here and lands in the catch.
            try
            {
                return new UserRouterDetails
                {
                    Operator = App.AppData.RouterDetails.Operator,
                    Model = App.AppData.RouterDetails.Model,
                    RouterTypeCode = App.RouterResponse.RouterDetectionResponse.RouterTypeCode.ToString(),
                    DeviceCount = App.AppData.AllKnownDevices.Count,
                    WirelessNetworksCount = App.AppData.RouterDetails.WirelessNetworks.Count,
                    FwVersion = App.AppData.RouterDetails.FwVersion
                };
            }
            catch (Exception ex)
            {
                return new UserRouterDetails();
            }
        }

        public static UserDeviceInfo GetUserDevcieInfo()
        {
            try
            {
                return new UserDeviceInfo
                {
                    Platform = DeviceInfo.Platform.ToString(),
                    DeviceType = DeviceInfo.DeviceType.ToString(),
                    Idiom = DeviceInfo.Idiom.ToString(),
                    Manufacturer = DeviceInfo.Manufacturer.ToString(),
                    Model = DeviceInfo.Model.ToString(),
                    Version = DeviceInfo.Version.ToString(),
                    VersionString = DeviceInfo.VersionString.ToString()
                };
            }
            catch (Exception ex)
            {
                return new UserDeviceInfo();
            }
        }
    }
}
