/*
 * Body for a receipt verification call; every field, including excludeOldTransactions, is a
 * string.
 */
namespace WiFiController.Models.Azure
{
    public class AppleReceiptRequest
    {
        public string receiptData { get; set; }
        public string password { get; set; }
        public string excludeOldTransactions { get; set; }
    }
}
