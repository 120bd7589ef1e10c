/*
 * Opens the platform share sheet through Xamarin.Essentials Share with prefilled text. The text is
 * either a caller-supplied promotion message or a network's SSID and passphrase. ShareText holds
 * the one awaited call, and the two async void wrappers fill in the subject and title.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

using WiFiControllerXamarinFormsProto.Helpers;

using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto
{
    public class ShareHelper
    {
        public static async Task ShareText(string text, string subject = "Check this new App out!", string title = "Check this new App out!")
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = text,
                Subject = subject,
                Title = title
            });
        }

        public static async void ShareUs(string text)
        {
            await ShareText(text, "Check this new App out!", "Check this new App out!");
        }

        /// <summary>
        /// Puts the SSID and passphrase on separate lines. Example: SSID "Home" with passphrase
        /// "abc12345" shares "WiFi: Home" then "Passphrase: abc12345".
        /// </summary>
        public static async void ShareWiFi(WirelessNetwork wirlessNetwork)
        {
            await ShareText("WiFi: " + wirlessNetwork.Ssid + "\nPassphrase: " + wirlessNetwork.Passphrase, "WiFi Credentials", "WiFi Join");
        }
    }
}
