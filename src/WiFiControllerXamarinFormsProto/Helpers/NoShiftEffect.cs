using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class NoShiftEffect : RoutingEffect
    {
        public NoShiftEffect() : base("MyCompany.NoShiftEffect") { }
    }
}
