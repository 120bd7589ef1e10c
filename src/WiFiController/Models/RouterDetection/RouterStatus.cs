/*
 * Lists router states, numbered zero through eight in declaration order.
 */
namespace WiFiController.Models.RouterDetection
{
    public enum RouterStatus
    {
        /// <summary>
        /// This is zero, so a default or unset RouterStatus reads as Unknown.
        /// </summary>
        Unknown = 0,
        Unsupported,
        Available,
        NoResponse,
        RouterNotFound,
        Unavailable,
        Offline,
        Online,
        Modified
    }
}
