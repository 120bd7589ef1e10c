/*
 * Declares an empty internal class, ControllerHitronDtos, with no members.
 */
namespace WiFiController.Router.RouterH
{
    class ControllerHitronDtos
    {
    }
}
