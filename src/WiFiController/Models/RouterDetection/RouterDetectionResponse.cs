/*
 * Carries a router type code plus three plain string fields: an install id, a model and an
 * operator.
 */
namespace WiFiController.Models.RouterDetection
{
    public class RouterDetectionResponse
    {
        public RouterTypeCode RouterTypeCode { get; set; }

        public string AppInstallId { get; set; }
        public string Model { get; set; }

        public string Operator { get; set; }
    }
}
