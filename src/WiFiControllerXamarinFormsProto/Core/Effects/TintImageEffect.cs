/*
 * Shared routing effect that carries a tint colour to the platform effect registered under its id.
 */
using Xamarin.Forms;

namespace Core.Effects
{
    public class TintImageEffect : RoutingEffect
    {
        public const string GroupName = "MyCompany";
        public const string Name = "TintImageEffect";

        public Color TintColor { get; set; }

        /// <summary>
        /// The id is GroupName and Name joined by a dot, so platform effect registrations must
        /// match it exactly.
        /// </summary>
        public TintImageEffect() : base($"{GroupName}.{Name}") { }
    }
    
}
