/*
 * Fetches a router's landing page with a blocking HTTP GET of "/". The URL is built from the
 * HttpType enum name as the scheme plus the router's IP address. It returns the content headers,
 * the body and the "StatusCode, ReasonPhrase" text, separated by blank lines.
 */
using System;
using System.Net.Http;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class LandingPageHelper
    {
        public static String RouterLandingPage(String routerIpAddress, HttpType httpType)
        {                        
            HttpClient client = new HttpClient();
            string tempUrl = httpType.ToString().ToLower() + "://" + routerIpAddress;
            string responseString = "";
            String headerDetails = "";
            string responseStatus = "";

            // Redirects are followed, so the returned page, headers and status belong to the final
            // response after any redirect.
            var handler = new HttpClientHandler { AllowAutoRedirect = true };
            using (HttpClient httpClient = new HttpClient(handler))
            {
                httpClient.BaseAddress = new Uri(tempUrl);
                tempUrl = String.Format("{0}://{1}", httpType, routerIpAddress);
                httpClient.BaseAddress = new Uri(tempUrl);
                // .Result blocks the calling thread until the response arrives. Connection
                // failures surface as an AggregateException rather than as a returned status.
                var response = httpClient.GetAsync("/").Result;
                headerDetails = response.Content.Headers.ToString();
                responseString = (response.Content.ReadAsStringAsync().Result).ToString();
                responseStatus = String.Format("{0}, {1}", response.StatusCode, response.ReasonPhrase);

                using (HttpContent content = response.Content)
                {
                    var mycontent2 = content.ReadAsStringAsync().Result;
                }
            }
            // For example, a 200 response gives "<headers>\n\n<html>\n\nOK, OK".
            return headerDetails + "\n\n" + responseString + "\n\n" + responseStatus;

        }
    }
}
