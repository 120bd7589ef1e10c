/*
 * Declares an empty internal class with no members, like ControllerHitronDtos.
 */
namespace WiFiController.Router.RouterH
{
    class ControllerHitronDtosCgnm
    {
    }
}
