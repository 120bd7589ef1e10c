/*
 * Contract with one method that starts router detection and returns nothing.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    public interface IRouterDetection
    {
        void DetectRouter();
    }
}
