using System.Collections.Generic;

namespace WiFiController.Models.Azure
{
    public class iOS_Receipt
    {
        public string bundle_id { get; set; }
        public string application_version { get; set; }
        public List<AppleInAppReceipt> in_app { get; set; }
    }
}
