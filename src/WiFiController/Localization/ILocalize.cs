using System.Globalization;

namespace WiFiController.Localization
{
    /// <summary>
    /// Interface for localization.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        /// <summary>
        /// Takes no argument, so each implementation picks the locale to apply.
        /// </summary>
        void SetLocale();
    }
}
