/*
 * Interface language choices; Auto comes first, so it is the default value 0.
 */
namespace WiFiController.Models.RouterModels
{
    public enum LanguageOption
    {
        Auto,
        English,
        French,
        German,
        Spanish,
        Hungarian,
        Italian,
        Japanese,
        Dutch,
        Polish,
        Danish,
        Arabic
    }
}
