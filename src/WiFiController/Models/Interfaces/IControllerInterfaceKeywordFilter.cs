/*
 * Contract for a keyword filter that can be switched on through Enabled or Enable and given
 * KeywordFilter entries.
 */
using WiFiController.Models.RouterModels;

namespace WiFiController.Models.Interfaces
{
    public interface IControllerInterfaceKeywordFilter
    {
        bool Enabled { get; set; }
        void Enable(bool enable);
        void AddKeyword(KeywordFilter keywordFilter);
    }
}
