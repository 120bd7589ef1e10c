/*
 * Holds an HTTP status code along with the response body and the headers, each kept as a single
 * string.
 */
using System.Net;

namespace WiFiController.Models.RouterDetection
{
    public class RouterDetectionRequest
    {
        public HttpStatusCode HttpStatusCode { get; set; }
        public string Content { get; set; }
        public string Headers { get; set; }
    }
}
