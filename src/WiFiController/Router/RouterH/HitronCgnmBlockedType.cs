/*
 * Wraps a single string, blockType, matching HitronBlockedType.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronCgnmBlockedType
    {
        public string blockType { get; set; }
    }
}
