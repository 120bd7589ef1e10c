/*
 * Contract for router administration: reboot, factory reset, admin password change, DHCP check and
 * interface language. RouterTime reads the time zone when called with no argument and sets it when
 * given one.
 */
using WiFiController.Models.RouterModels;

namespace WiFiController.Models.Interfaces
{
    public interface IControllerInterfaceAdmin
    {
        bool Reboot();
        bool FactoryReset();
        bool AdminPasswordChange(string oldPassword, string newPassword);
        bool IsDhcpEnabled();
        string Language();
        bool SetLanguage(string language);
        TimeZoneInfo RouterTime();
        void RouterTime(TimeZoneInfo timeZoneInfo);
    }
}
