/*
 * Named codes for receipt verification replies, to match against the integer status field of
 * AppleReceiptVerifyResponse.
 */
namespace WiFiController.Models.Azure
{
    public enum AppleStatus
    {
        Success = 0,
        BadJson = 21000,
        BadData = 21002,
        NotAuthenticated = 21003,
        BadSecret = 21004,
        NotAvailable = 21005,
        Expired = 21006,
        TestEnvironment = 21007,
        ProductionEnvironment = 21008,
        Unathorized = 21010,
        InternalError = 21100
    }
}
