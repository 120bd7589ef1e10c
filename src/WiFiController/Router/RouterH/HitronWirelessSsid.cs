namespace WiFiController.Router.RouterH
{
    public class HitronWirelessSsid : Hitron_WiFiInfo
    {
    }

    public class HitronCgnm2250WirelessSsid : Hitron_WiFiInfo
    {
    }
}
