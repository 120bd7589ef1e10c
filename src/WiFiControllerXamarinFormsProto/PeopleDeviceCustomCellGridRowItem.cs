/*
 * Groups one row's name label, two images and the DeviceDetails it shows, with no behavior.
 */
using System.Dynamic;
using WiFiController.Models.RouterModels;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class PeopleDeviceCustomCellGridRowItem
    {
        public Label DeviceNameLabel { get; set; }
        public Image Image1 { get; set; }
        public Image Image2 { get; set; }
        public DeviceDetails Device { get; set; }
    }
}
