/*
 * Opens the device mail composer with a prefilled support message. Each public entry picks a
 * ticket id: App.RestrictOrderId when set, otherwise App.AppInstallId. It then builds a subject
 * and body and hands them to SendEmail, which wraps Email.ComposeAsync. The entries are async
 * void, so callers cannot await them and get no result back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

using WiFiControllerXamarinFormsProto.Helpers;

namespace WiFiControllerXamarinFormsProto
{
    public class EmailHelper
    {
        public static async void SendSupportEmail()
        {
            // Example: an empty order id uses the install id, giving a subject ending
            // "(Ticket=<install id>)".
            string sTicketId = string.IsNullOrEmpty(App.RestrictOrderId) ? App.AppInstallId : App.RestrictOrderId;
            string sMessageBody = "Dear " + AppInfo.Name + " Support, \nMy issue is [ ..insert.. ]\n\n\n";
            // Appends the formatted system details after the user's placeholder text.
            sMessageBody += SystemInfoHelper.UserSystemInfoUpdateFormatted();
            await SendEmail(AppInfo.Name + " Support (Ticket=" + sTicketId + ")", sMessageBody, new List<string> { "support@app-support.example"});
        }

        public static async void SendSetupWizardBug(string setupWizardFailList)
        {
            string sTicketId = string.IsNullOrEmpty(App.RestrictOrderId) ? App.AppInstallId : App.RestrictOrderId;
            // Only this entry falls back further, to a random GUID, when both ids are empty, so
            // the subject always carries some ticket value.
            if (string.IsNullOrEmpty(sTicketId))
            {
                sTicketId = Guid.NewGuid().ToString();
            }

            string sMessageBody = "Dear " + AppInfo.Name + " Support, \nMy issue is [ ..insert.. ]\n\n";
            sMessageBody += setupWizardFailList;
            sMessageBody += "\n\n";
            sMessageBody += SystemInfoHelper.UserSystemInfoUpdateFormatted();
            // This subject uses fixed product text, where the other two entries use AppInfo.Name.
            await SendEmail("WiFi Blocker Support (Ticket=" + sTicketId + ")", sMessageBody, new List<string> { "support@app-support.example" });
        }

        /// <summary>
        /// Sends the caller's body exactly as given, with no system details appended.
        /// </summary>
        public static async void SendSupportEmail(string body)
        {
            string sTicketId = string.IsNullOrEmpty(App.RestrictOrderId) ? App.AppInstallId : App.RestrictOrderId;
            await SendEmail(AppInfo.Name + " Support (Ticket=" + sTicketId + ")", body, new List<string> { "support@app-support.example" });
        }

        public static async Task SendEmail(string subject, string body, List<string> recipients)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients,
                };
                // Both catch blocks swallow the error, so on failure the call just returns and the
                // user sees nothing.
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
            }
            catch (Exception)
            {
                // Some other exception occurred
            }
        }
    }
}
