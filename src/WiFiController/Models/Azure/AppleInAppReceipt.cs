namespace WiFiController.Models.Azure
{
    public class AppleInAppReceipt
    {
        public string quantity { get; set; }
        public string product_id { get; set; }
        public string transaction_id { get; set; }
        public string original_transaction_id { get; set; }
        public string purchase_date { get; set; }
        public string original_purchase_date { get; set; }
    }
}
