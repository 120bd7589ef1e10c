/*
 * Stores the language choice and maps LanguageOption values to culture names. AppLanguageSettings
 * only holds values; LanguageSupport lists every option and translates one into a culture string,
 * returning "AUTO" both for Auto and for any value without its own case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WiFiController.Models.RouterModels
{
    public class AppLanguageSettings
    {
        public LanguageOption LanguageSelection { get; set; }
        /// <summary>
        /// Nothing in this class keeps it in step with LanguageSelection; it changes only when
        /// assigned.
        /// </summary>
        public string LanguageCultureInfo { get; set; }
        public bool MaskMacAddress { get; set; }
    }

    public class LanguageSupport
    {
        /// <summary>
        /// Includes Auto; Enum.GetValues orders results by underlying value, and each call builds a
        /// new list.
        /// </summary>
        public static List<LanguageOption> SupportedLanguages()
        {
            return Enum.GetValues(typeof(LanguageOption)).Cast<LanguageOption>().ToList();
        }

        /// <summary>
        /// Example: English gives "en-GB" and Arabic the neutral "ar". An undefined cast value
        /// falls to default, so it and Auto both yield "AUTO" and cannot be told apart from the
        /// result.
        /// </summary>
        public static string LanguageOptionToCultureInfo(LanguageOption languageOption)
        {
            switch (languageOption)
            {
                case LanguageOption.Arabic:
                    return "ar";
                case LanguageOption.Auto:
                    return "AUTO";
                case LanguageOption.Danish:
                    return "da-DK";
                case LanguageOption.Dutch:
                    return "nl-NL";
                case LanguageOption.English:
                    return "en-GB";
                case LanguageOption.French:
                    return "fr-FR";
                case LanguageOption.German:
                    return "de-DE";
                case LanguageOption.Hungarian:
                    return "hu-HU";
                case LanguageOption.Italian:
                    return "it-IT";
                case LanguageOption.Japanese:
                    return "ja-JP";
                case LanguageOption.Polish:
                    return "pl-PL";
                case LanguageOption.Spanish:
                    return "es-ES"; 
                default:
                    return "AUTO";
            }
        }
    }
}
