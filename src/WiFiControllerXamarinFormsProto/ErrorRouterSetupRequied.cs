/*
 * Page shown when the router must be configured before the app can control it. It explains the
 * steps in a long label. Two buttons open the router admin page over HTTP or HTTPS at
 * App.AppData.RouterDetails.IpAddress. A toolbar Retry item replaces the app's main page with a
 * new SplashScreen, which starts the flow again.
 */
using System;

using WiFiController.Localization.Resources;
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class ErrorRouterSetupRequied : ContentPage
    {
        public ErrorRouterSetupRequied()
        {
            Title = AppResource.TextRouterDetectionFailed;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Icon unit is one seventh of the screen width times the font scale. Example: width
            // 700 and scale 1.0 give 100, so the router image requests 200 by 200.
            double rewSize = App.ScreenWidth / 7;
            rewSize *= App.FontScaleInformation;

            // Setting MainPage, rather than pushing a page, drops this page entirely and restarts
            // from the splash screen.
            ToolbarItems.Add(new ToolbarItem(AppResource.TextRetrySetup, "retry.png", () =>
            {
                Application.Current.MainPage = new SplashScreen();
            }, ToolbarItemOrder.Default, 0));

            Image routerImage = new Image
            {
                Source = "router.png",
                HeightRequest = rewSize * 2,
                MinimumHeightRequest = rewSize * 2,
                WidthRequest = rewSize * 2,
                MinimumWidthRequest = rewSize * 2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit,
            };
            // The router icon is tinted with the AppRed resource, which must exist in the
            // application resources.
            routerImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });

            // The HTTPS button is created first, but the layout below places the HTTP button above
            // it.
            Button buttonRouterWebHttps = ControlStyles.StandardButton("My Router Web Interface (HTTPS)");
            buttonRouterWebHttps.Clicked += RouterWebHttpsButton_Clicked;
            Button buttonRouterWebHttp = ControlStyles.StandardButton("My Router Web Interface (HTTP)");
            buttonRouterWebHttp.Clicked += RouterWebHttpButton_Clicked;


            Label labelSubHeader = new Label
            {
                Text = "Your router needs configured first",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 30,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
            };

            StackLayout stackSubHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    labelSubHeader,
                    routerImage
                }
            };

            StackLayout stackLayout = new StackLayout
            {
                Padding = new Thickness(16, 8, 16, 8),
                Children =
                {
                    stackSubHeader,

                    new Label
                    {
                        Text = "Your Router requires setup.  Your router needs configured before " + AppInfo.Name + " can drive your router. \n\nThe app detected your router needs configured first :-\n\nBrowse to your routers web page and configure Lanugage and Admin Passwords, then logout then Retry Setup.\n\nTake note of the Admin passowrd if you change passwords, as the Admin/Settings password is requied by the App to control your router. Its best to change to a non default password and one you remember. If you forget your password you would need to factory reset your router to regain control.\n\nNote that most routers only support http protocol and web browsers will report its insecure. Just proceed through any warnings around insecure http.",
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Start,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                    },
                    new Label
                    {
                        Text = "YOUR ROUTERS ADMIN WEB PAGE:-",
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                    },
                    buttonRouterWebHttp,
                    buttonRouterWebHttps,
                    new Label{ Text="" }
                }
            };

            // The ScrollView lets the long instruction text scroll when it is taller than the
            // screen.
            Content = new ScrollView { Content = stackLayout };
        }

        /// <summary>
        /// Requires App.AppData.RouterDetails to be set when clicked. The address is taken at click
        /// time, not when the page is built.
        /// </summary>
        void RouterWebHttpButton_Clicked(object sender, EventArgs e)
        {
            Helpers.BrowserHelper.BrowserOpenAsync("http://" + App.AppData.RouterDetails.IpAddress);
        }

        void RouterWebHttpsButton_Clicked(object sender, EventArgs e)
        {
            Helpers.BrowserHelper.BrowserOpenAsync("https://" + App.AppData.RouterDetails.IpAddress);
        }
    }
}
