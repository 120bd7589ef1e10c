using System;
using System.Globalization;
using System.Threading;
using WiFiController.Localization.Resources;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class Localize
    {
        /// <summary>
        /// Applies the language last chosen in Settings (Auto when never chosen).
        /// </summary>
        public static void LanguageSet()
        {
            LanguageSet(GetCurrentCultureInfoFromDevice());
        }

        /// <summary>
        /// Stores the language choice and switches the app's strings and the thread cultures to it.
        /// </summary>
        public static void LanguageSet(LanguageOption languageOption)
        {
            Preferences.Set(AppPreferencies.LANGUAGE, languageOption.ToString());

            ILocalize localize = DependencyService.Get<ILocalize>();
            string cultureName = LanguageSupport.LanguageOptionToCultureInfo(languageOption);
            CultureInfo ci;

            if (cultureName == "AUTO")
            {
                ci = localize != null ? localize.GetCurrentCultureInfo() : CultureInfo.InstalledUICulture;
            }
            else
            {
                ci = new CultureInfo(cultureName);
            }

            AppResource.Culture = ci;
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            localize?.SetLocale(ci);
        }

        /// <summary>
        /// The language choice stored on this device.
        /// </summary>
        public static LanguageOption GetCurrentCultureInfoFromDevice()
        {
            LanguageOption languageOption;
            if (!Enum.TryParse(Preferences.Get(AppPreferencies.LANGUAGE, ""), out languageOption))
            {
                languageOption = LanguageOption.Auto;
            }

            return languageOption;
        }
    }
}
