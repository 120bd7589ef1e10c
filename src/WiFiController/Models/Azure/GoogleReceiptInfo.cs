/*
 * Google Play purchase record laid out like AppleReceiptInfo, except that orderId takes the place
 * of transactionId; it is sent with the install id, router details and device details.
 */
namespace WiFiController.Models.Azure
{
    public class GoogleReceiptInfo
    {
        public string packageName { get; set; }
        /// <summary>
        /// Nullable values tell a missing field apart from false or zero.
        /// </summary>
        public bool? acknowledged { get; set; }
        public string orderId { get; set; }
        public string productId { get; set; }
        public string developerPayload { get; set; }
        public long? purchaseTime { get; set; }
        public int? purchaseState { get; set; }
        public string purchaseToken { get; set; }
        public int? purchaseType { get; set; }
        public string signature { get; set; }
        public string Data { get; set; }
        public string AppInstallId { get; set; }
        public UserRouterDetails RouterDetails { get; set; }
        public UserDeviceInfo DeviceInfo { get; set; }
    }
}
