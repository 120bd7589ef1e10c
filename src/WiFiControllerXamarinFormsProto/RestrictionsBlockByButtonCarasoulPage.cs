/*
 * Builds a swipeable carousel holding one RestrictionsBlockByButtonPage for each user group.
 */
using Xamarin.Forms;
using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto
{
    public class RestrictionsBlockByButtonCarasoulPage : CarouselPage
    {
        public RestrictionsBlockByButtonCarasoulPage ()
        {
            var device = Device.RuntimePlatform;
            Thickness carouselThickness;
            if ((device == Device.iOS) || (device == Device.Android)) {
                carouselThickness = new Thickness (0, 40, 0, 0);
            }

            // Pages are added in the UsersGroups order, and an empty group list yields an empty
            // carousel.
            foreach (DeviceGroups tabPage in App.AppData.UsersGroups) {
                this.Children.Add (new RestrictionsBlockByButtonPage (tabPage));
            }

        }

    }
}
