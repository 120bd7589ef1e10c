using WiFiControllerXamarinFormsProto.Services;
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using WiFiControllerXamarinFormsProto;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiController.Models.Azure;
using WiFiController.Shared;
using WiFiControllerXamarinFormsProto.CoreData;

namespace WiFiControllerXamarinFormsProto
{
    public enum DevicesFilter
    {
        All,
        Active,
        Blocked,
        Inactive,
        Scheduled,
        Search,
    }
}
