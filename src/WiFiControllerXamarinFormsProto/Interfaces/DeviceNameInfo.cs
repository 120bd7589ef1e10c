/*
 * Contract that returns the device's name as a string.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    public interface IDeviceNameInfo
    {
        string GetDeviceName();
    }
}
