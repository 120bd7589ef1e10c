/*
 * Wraps a single string, blockType, in its own class.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronBlockedType
    {
        public string blockType { get; set; }
    }
}
