/*
 * Device categories, from computers and consoles to printers, cameras, storage, phones, set-top
 * boxes, plugs and bulbs; values count up from 0.
 */
namespace WiFiController.Models.RouterModels
{
    public enum DeviceKind
    {
        Computer,
        GamingConsole,
        Printer,
        SatelliteReceiver,
        SetTopBox,
        Camera,
        NAS,
        VoIPATAiPhone,
        VideoCamera,
        Server,
        Router,
        SmartPhone,
        IPTVSTB,
        PS3,
        Wii,
        Xbox,
        CellPhone,
        Plug,
        Bulb
    }
}
