/*
 * Verification reply holding the receipt, an integer status and the environment name.
 */
namespace WiFiController.Models.Azure
{
    public class iOSReceiptInfo
    {
        public iOS_Receipt receipt { get; set; }
        public int status { get; set; }
        public string environment { get; set; }
    }
}
