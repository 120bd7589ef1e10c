/*
 * Contract for showing a message as either a long or a short alert.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    public interface IToastMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
