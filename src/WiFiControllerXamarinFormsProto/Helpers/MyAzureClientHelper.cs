/*
 * Sends synchronous REST calls to the cloud service at AppStatics.IxveVioCloud for setup
 * registration, unsupported-router reports, store receipt verification and launch status. Every
 * call posts a JSON body and treats only HTTP 200 as success. Receipt verification then parses the
 * reply, stores version values in SecureStorage, sets App.AppInstall1d and runs ResetWiFiMacPref,
 * which reads a date out of that install id. Each method blocks its caller until the request
 * completes.
 */
using System;
using System.Net;
using System.Text;
using Xamarin.Essentials;
using WiFiController.Models.Azure;
using Newtonsoft.Json;
using WiFiController.Models.RouterModels;
using RestSharp;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class MyAzureClientHelper
    {
        /// <summary>
        /// Posts the current system info, gathered with
        /// SystemInfoHelper.UserSystemInfoUpdate(false), and returns true only for a 200 reply; any
        /// other status, including a failed connection, returns false.
        /// </summary>
        public static bool SetupCompleteRegister()
        {
            var info = SystemInfoHelper.UserSystemInfoUpdate(false);
            string dataString = JsonConvert.SerializeObject(info);

            RestClient client = new RestClient(AppStatics.IxveVioCloud);

            RestRequest request = new RestRequest($"api/SetupCompleteRegister", Method.POST, DataFormat.Xml);
            // RequestFormat overrides the Xml format passed to the constructor, so AddBody below
            // serializes the object as JSON.
            request.RequestFormat = RestSharp.DataFormat.Json;
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");

            request.AddBody(info);
            var response = client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Posts the given system info as an unsupported-router report; returns true only when the
        /// service replies 200.
        /// </summary>
        public static bool UnsupportedRouterPost(UserSystemInformation info)
        {
            string dataString = JsonConvert.SerializeObject(info);

            RestClient client = new RestClient(AppStatics.IxveVioCloud);

            RestRequest request = new RestRequest($"api/UnsupportedRouterReport", Method.POST, DataFormat.Xml);
            request.RequestFormat = RestSharp.DataFormat.Json;
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");

            request.AddBody(info);
            var response = client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Posts a Google receipt; on a non-200 reply the response body goes out in message and the
        /// method returns false, otherwise message carries the AppInstallId from the parsed reply.
        /// </summary>
        public static bool VerifyPurchaseGoogleReceipt(GoogleReceiptInfo purchase, out string message)
        {
            message = "";
            RestClient client = new RestClient(AppStatics.IxveVioCloud);

            RestRequest request = new RestRequest(Encoding.UTF8.GetString(Convert.FromBase64String(AppStatics.HW(AppStatics.BZSLQA_CO_TIXVBP_XCM_ENHDK_ENIC_HOOTB_DCMB_HJGURNW))), Method.POST, DataFormat.Xml);
            request.RequestFormat = RestSharp.DataFormat.Json;
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");

            request.AddBody(purchase);
            var response = client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                message = response.Content;
                return false;
            }

            // A body that is not valid IapResponse JSON throws out of this method, since nothing
            // here catches it.
            var iapResponse = JsonConvert.DeserializeObject<IapResponse>(response.Content);
            message = iapResponse.AppInstallId;
            Xamarin.Essentials.SecureStorage.SetAsync(AppPreferencies.MINVERSION, iapResponse.Version.ToString());
            // ResetWiFiMacPref reads App.AppInstall1d, so the id must be assigned before that
            // call.
            App.AppInstall1d = message;
            ResetWiFiMacPref();
            return true;
        }

        /// <summary>
        /// Reads two characters at index 3 as a month and two at index 31 as a day, builds that
        /// date at midnight in the current UTC year, and sets ISWIFIMACFILTER to "true" when it
        /// falls outside the window from 28 hours before now to 28 hours after. An id shorter than
        /// 33 characters, or digits that do not form a valid date, throw, and the catch sets the
        /// same flag; a date inside the window leaves the stored flag unchanged.
        /// </summary>
        private static void ResetWiFiMacPref()
        {
            try
            {
                //extract date from App install ID
                string month = App.AppInstall1d.Substring(3, 2);
                string day = App.AppInstall1d.Substring(31, 2);

                DateTime aidDate = new DateTime(DateTime.UtcNow.Year, int.Parse(month), int.Parse(day));

                DateTime upperTimeLimit = DateTime.UtcNow.AddDays(-1).AddHours(-4);
                DateTime lowerTimeLimit = DateTime.UtcNow.AddDays(1).AddHours(4);

                if (aidDate <= upperTimeLimit || aidDate > lowerTimeLimit)
                {
                    Xamarin.Essentials.SecureStorage.SetAsync(AppPreferencies.ISWIFIMACFILTER, "true");
                }
            }
            catch (Exception ex)
            {
                Xamarin.Essentials.SecureStorage.SetAsync(AppPreferencies.ISWIFIMACFILTER, "true");
            }
        }

        /// <summary>
        /// Same flow as the Google variant for an Apple receipt, with one addition: when the reply
        /// has an InitialVersion it is stored under ORIGVERSION, and that write is waited on before
        /// the method returns.
        /// </summary>
        public static bool VerifyPurchaseAppleReceipt(AppleReceiptInfo purchase, out string message)
        {
            message = "";
            RestClient client = new RestClient(AppStatics.IxveVioCloud);

            RestRequest request = new RestRequest($"api/verifyReceiptApple", Method.POST, DataFormat.Xml);
            request.RequestFormat = RestSharp.DataFormat.Json;
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");

            request.AddBody(purchase);
            var response = client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                message = response.Content;
                return false;
            }

            var iapResponse = JsonConvert.DeserializeObject<IapResponse>(response.Content);
            message = iapResponse.AppInstallId;
            Xamarin.Essentials.SecureStorage.SetAsync(AppPreferencies.MINVERSION, iapResponse.Version.ToString());
            if (iapResponse.InitialVersion != null)
            {
                Xamarin.Essentials.SecureStorage.SetAsync(AppPreferencies.ORIGVERSION, iapResponse.InitialVersion.ToString()).GetAwaiter().GetResult();
            }
            App.AppInstall1d = message;
            ResetWiFiMacPref();
            return true;
        }

        /// <summary>
        /// Returns the HTTP status and always assigns the out response: a new empty
        /// AppLaunchStatusResponse for a non-200 reply or a body that fails to parse, otherwise the
        /// parsed reply.
        /// </summary>
        public static HttpStatusCode AppLaunchStatusPost(AppLaunchStatusRequest appLaunchStatusRequest, out AppLaunchStatusResponse appLaunchStatusResponse)
        {
            RestClient client = new RestClient(AppStatics.IxveVioCloud);

            RestRequest request = new RestRequest($"api/AppLaunchStatus", Method.POST, DataFormat.Xml);
            request.RequestFormat = RestSharp.DataFormat.Json;
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
            request.AddHeader("Accept", "application/json,text/javascript,*/*; q=0.01");

            request.AddBody(appLaunchStatusRequest);
            var response = client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                appLaunchStatusResponse = new AppLaunchStatusResponse();
                return response.StatusCode;
            }
            try
            {
                appLaunchStatusResponse = JsonConvert.DeserializeObject<AppLaunchStatusResponse>(response.Content);
            }
            catch (Exception ex)
            {
                appLaunchStatusResponse = new AppLaunchStatusResponse();
            }

            return response.StatusCode;
        }
    }
}
