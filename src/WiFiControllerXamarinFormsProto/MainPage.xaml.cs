/*
 * Builds the app's main screen as a bottom tab bar: each tab is a NavigationPage wrapping a
 * content page, and the Block (restrictions) tab is left out when the detected router type is
 * RouterTypeCode.Orbi. Colors come from application resources, and the router type is read from
 * App.RouterResponse, which must already be set when this page is constructed. A
 * CurrentPageChanged handler resets every tab icon to its default image, then sets the filled
 * image for the selected tab, found by its position in Children.
 */
using System;
using WiFiController.Models;
using WiFiController.Models.RouterDetection;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using TabbedPage = Xamarin.Forms.TabbedPage;

namespace WiFiControllerXamarinFormsProto
{
    public class MainPageCS : TabbedPage
    {

        public MainPageCS()
        {
            this.HeightRequest = App.ScreenHeight;
            // Android only: keeps up to five neighbouring pages alive offscreen, allows swiping
            // between tabs without the smooth scroll animation, and puts the tab bar at the
            // bottom.
            this.On<Android>().SetOffscreenPageLimit(5).SetIsSwipePagingEnabled(true).SetIsSmoothScrollEnabled(false).SetToolbarPlacement(ToolbarPlacement.Bottom);


            // These casts fail at construction if a resource key is missing or does not hold a
            // Color.
            this.UnselectedTabColor = (Color)Application.Current.Resources["UnselectedTabColor"];
            this.SelectedTabColor = (Color)Application.Current.Resources["SelectedTabColor"];

            // Home starts with its filled icon because it is the first tab and so the one selected
            // at startup.
            var navigationPageHome = new NavigationPage(new HomePage2CS())
            {
                IconImageSource = "tabHomeFilled.png",
                Title = "Home",
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
            };


            var navigationPageDevices = new NavigationPage(new DevicesPage())
            {
                IconImageSource = "tabDevices2.png",
                Title = "Devices",
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
            };

            var navigationPagePeople = new NavigationPage(new PeoplePage())
            {
                IconImageSource = "tabPeople.png",
                Title = "People",
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
            };

            // Keeps the variable assigned in every case; for Orbi it stays an empty page and is
            // never added to Children.
            var navigationPageRestrictions = new NavigationPage();
            if (App.RouterResponse.RouterDetectionResponse.RouterTypeCode != RouterTypeCode.Orbi)
            {
                navigationPageRestrictions = new NavigationPage(new RestrictionsPageCS2())
                {
                    IconImageSource = "tabRestrictions.png",
                    Title = "Block",
                    BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
                };
            }

            var navigationPageSettings = new NavigationPage(new SettingsPage())
            {
                IconImageSource = "tabSettings.png",
                Title = "Config",
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
            };

            // Large titles are an iOS-only setting, and the restrictions page is skipped for Orbi
            // because it is not shown there.
            if (Device.RuntimePlatform == Device.iOS)
            {
                navigationPageHome.On<iOS>().SetPrefersLargeTitles(true);
                navigationPageDevices.On<iOS>().SetPrefersLargeTitles(true);
                navigationPagePeople.On<iOS>().SetPrefersLargeTitles(true);
                if (App.RouterResponse.RouterDetectionResponse.RouterTypeCode != RouterTypeCode.Orbi)
                {
                    navigationPageRestrictions.On<iOS>().SetPrefersLargeTitles(true);
                }
                navigationPageSettings.On<iOS>().SetPrefersLargeTitles(true);
            }

            // The order of these adds fixes the indices the switch below relies on: without Orbi,
            // Home=0, Devices=1, People=2, Block=3, Config=4; with Orbi, Config moves to 3.
            this.Children.Add(navigationPageHome);
            this.Children.Add(navigationPageDevices);
            this.Children.Add(navigationPagePeople);
            if (App.RouterResponse.RouterDetectionResponse.RouterTypeCode != RouterTypeCode.Orbi)
            {
                this.Children.Add(navigationPageRestrictions);
            }
            this.Children.Add(navigationPageSettings);

            this.Effects.Add(new WiFiControllerXamarinFormsProto.Helpers.NoShiftEffect());

            // The handler closes over the local page variables, so it can change their icons
            // directly on every tab switch.
            this.CurrentPageChanged += (sender, e) =>
            {
                // Position of the newly selected tab, which matches the order the tabs were added
                // above.
                int i = this.Children.IndexOf(this.CurrentPage);
                if (App.RouterResponse.RouterDetectionResponse.RouterTypeCode != RouterTypeCode.Orbi)
                {


                    // Resetting every icon first means only the newly selected tab shows a filled
                    // image.
                    navigationPageHome.IconImageSource = "tabHome.png";
                    navigationPageDevices.IconImageSource = "tabDevices2.png";
                    navigationPagePeople.IconImageSource = "tabPeople.png";
                    navigationPageRestrictions.IconImageSource = "tabRestrictions.png";
                    navigationPageSettings.IconImageSource = "tabSettings.png";

                    // Devices and People are given the same images as the reset, so their icons
                    // look unchanged when selected.
                    switch (i)
                    {
                        case 0:
                            navigationPageHome.IconImageSource = "tabHomeFilled.png";
                            break;
                        case 1:
                            navigationPageDevices.IconImageSource = "tabDevices2.png";
                            break;
                        case 2:
                            navigationPagePeople.IconImageSource = "tabPeople.png";
                            break;
                        case 3:
                            navigationPageRestrictions.IconImageSource = "tabRestrictionsFilled.png";
                            break;
                        case 4:
                            navigationPageSettings.IconImageSource = "tabSettingsFilled.png";
                            break;
                    }
                }
                else
                {

                    // Same reset as above but without the restrictions tab, which is not in
                    // Children in this branch.
                    navigationPageHome.IconImageSource = "tabHome.png";
                    navigationPageDevices.IconImageSource = "tabDevices2.png";
                    navigationPagePeople.IconImageSource = "tabPeople.png";
                    navigationPageSettings.IconImageSource = "tabSettings.png";

                    switch (i)
                    {
                        case 0:
                            navigationPageHome.IconImageSource = "tabHomeFilled.png";
                            break;
                        case 1:
                            navigationPageDevices.IconImageSource = "tabDevices2.png";
                            break;
                        case 2:
                            navigationPagePeople.IconImageSource = "tabPeople.png";
                            break;
                        // With the Block tab left out, tapping the fourth tab (Config) gives index
                        // 3.
                        case 3:
                            navigationPageSettings.IconImageSource = "tabSettingsFilled.png";
                            break;
                    }
                }


            };
        }
    }
}
