/*
 * Pairs a router status with a detection response.
 */
namespace WiFiController.Models.RouterDetection
{
    public class RouterResponse
    {
        public RouterResponse()
        {
            // Creating this here means a new instance never starts with a null detection response,
            // though the setter can still replace it with null.
            RouterDetectionResponse = new RouterDetectionResponse();
        }
        public RouterStatus RouterStatus { get; set; }

        public RouterDetectionResponse RouterDetectionResponse { get; set; }
    }
}
