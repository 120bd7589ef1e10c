/*
 * Contract returning the gateway and device IP addresses, both as strings.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    public interface IGatewayIpAddress
    {
        string GetGatewayIpAddress();
        string GetDeviceIpAddress();
    }
}
