/*
 * Shape of a receipt verification reply: a numeric status, plus a receipt with bundle, version and
 * date strings and the list of in-app purchases.
 */
using System.Collections.Generic;

namespace WiFiController.Models.Azure
{
    public class AppleReceiptVerifyResponse
    {
        /// <summary>
        /// Compare this with the AppleStatus enum, where 0 is Success.
        /// </summary>
        public int status { get; set; }
        public AppleReceiptRespmseInfo receipt { get; set; }
    }

    public class AppleReceiptRespmseInfo
    {
        public AppleReceiptRespmseInfo()
        {
            // A newly built receipt gets a list it can enumerate or add to at once.
            in_app = new List<AppleInAppReceipt>();
        }
        public string bundle_id { get; set; }
        public string application_version { get; set; }
        public List<AppleInAppReceipt> in_app { get; set; }
        public string original_application_version { get; set; }
        public string receipt_creation_date { get; set; }
        public string expiration_date { get; set; }
    }
}
