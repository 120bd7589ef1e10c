/*
 * Contains only an empty constructor and holds no state.
 */
namespace WiFiController.Models.RouterModels
{
    public class KeywordFilter
    {
        public KeywordFilter()
        {

        }
    }
}
