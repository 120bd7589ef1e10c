/*
 * Shown when the router turned away the app's login because another admin session holds it. A
 * toolbar retry action rebuilds the app from SplashScreen. The body is a horizontal header with a
 * title beside a red-tinted router image, followed by an explanatory label that inserts
 * AppInfo.Name. All of it sits in a ScrollView so the long text can be scrolled on small screens.
 */
using Core.Effects;
using WiFiController.Localization.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WiFiControllerXamarinFormsProto
{
    public class ErrorRouterAnotherSession : ContentPage
    {
        public ErrorRouterAnotherSession()
        {
            Title = "Another session active";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // The image size is derived from the screen width and font scale, and the image gets
            // twice this value. For example, a width of 350 with scale 1.0 gives 350 / 7 = 50, so
            // the image is 100 × 100.
            double imageTitleSize = App.ScreenWidth / 7;
            imageTitleSize *= App.FontScaleInformation;

            // RETRY BUTTON
            ToolbarItems.Add(new ToolbarItem(AppResource.TextRetrySetup, "retry.png", () =>
            {
                // Same recovery as the other error pages: MainPage is replaced with a new
                // SplashScreen, dropping this page and its stack.
                Application.Current.MainPage = new SplashScreen();
            }));

            // ROUTER ERROR IMAGE
            Image errorRouterAnotherSessionImage = new Image()
            {
                Source = "router.png",
                // We define a fixed height/width, 
                HeightRequest = imageTitleSize * 2,
                MinimumHeightRequest = imageTitleSize * 2,
                WidthRequest = imageTitleSize * 2,
                MinimumWidthRequest = imageTitleSize * 2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit
            };
            // The "AppRed" resource must hold a Color for this cast. It colors the router image to
            // mark the error, in contrast to the secondary text color used by the labels.
            errorRouterAnotherSessionImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });

            // HEADER TITLE
            Label headerTitle = new Label()
            {
                Text = "Another Admin session active on router",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 30,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };


            // HEADER IMAGE SPLIT
            StackLayout headerStackLayoutImageHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                    {
                        headerTitle,
                        errorRouterAnotherSessionImage
                    }
            };

            // Build the page.
            this.Content =
                  new ScrollView()
                  {
                      Content = new StackLayout
                      {
                          Padding = new Thickness(16, 8, 16, 8),
                          Children =
                          {
                              headerStackLayoutImageHeader,
                              new Label
                              {
                                  Text = "\n" + AppInfo.Name + " detected your router current login session got rejected as another client has the admin session active.\n\n" +
                                  "Most routers only allow one active 'admin' login session on the routers web portal.\n\n" +
                                  "Logout any other web browser sessions or other App instances connecting to your router then retry.\n\n" +
                                  AppInfo.Name + " logs out its session on closing the app.\n" + 
                                  "If multiple users are using " + AppInfo.Name + ", " +
                                  "get into routine of closing the app when finished with session.\n\n",
                                  HorizontalOptions = LayoutOptions.Center,
                                  VerticalOptions = LayoutOptions.Start,
                                  FontSize = 20,
                                  TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                              },
                              new Label
                              {
                                  Text = ""
                              }
                          }
                      }
                  };
        }
    }
}
