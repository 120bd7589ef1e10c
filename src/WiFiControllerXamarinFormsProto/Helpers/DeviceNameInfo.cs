/*
 * Gets the device name from the platform implementation of IDeviceNameInfo registered with
 * DependencyService; any failure, such as no registered implementation, returns the literal
 * "Error" instead of throwing.
 */
using System;
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.Forms;


namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class DeviceNameInfo
    {
        public static string GetDeviceName()
        {
            try
            {
                return DependencyService.Resolve<IDeviceNameInfo>().GetDeviceName();
            }
            catch (Exception ex)
            {
                return "Error";
            }
        }
    }
}
