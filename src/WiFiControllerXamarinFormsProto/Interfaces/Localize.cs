/*
 * Contract to read the current culture and to set a new locale.
 */
namespace WiFiControllerXamarinFormsProto.Interfaces
{
    using System.Globalization;

    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
