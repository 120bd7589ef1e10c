/*
 * Wraps a single string property, CurProduct, and nothing else.
 */
namespace WiFiController.Router.RouterH
{
    public class HitronOperator
    {
        public string CurProduct { get; set; }
    }
}
