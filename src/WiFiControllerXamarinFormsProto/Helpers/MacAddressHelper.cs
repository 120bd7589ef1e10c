using System.Text.RegularExpressions;
using WiFiController.Models.Helpers;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class MacAddressHelper
    {
        public static string DisplayMacAddress(string macAddress)
        {
            if (!App.IsMacAddressMask || string.IsNullOrEmpty(macAddress) || !Common.IsMacAddress(macAddress))
            {
                return macAddress;
            }

            return Regex.Replace(macAddress, "[0-9A-Fa-f]", "X");
        }
    }
}
