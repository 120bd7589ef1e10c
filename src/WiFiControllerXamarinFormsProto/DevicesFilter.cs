/*
 * Enumerates the filter choices for a device list: all, active, blocked, inactive, scheduled, and
 * search results.
 */
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using WiFiControllerXamarinFormsProto;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiController.Models.Azure;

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
