/*
 * Builds a support page for when the router type cannot be detected. It shows a header with a
 * red-tinted router image, buttons that open support web pages in a browser, and a button that
 * sends a support email. Each time the page appears, a background task gathers system information
 * and hands it to the main thread. The email handler then attaches that text if it is ready and
 * sends a plain email otherwise. The systemInfo and activityIndicator fields are shared between
 * that task's callbacks and the click handler.
 */
using System;
using System.Threading.Tasks;
using WiFiControllerXamarinFormsProto;
using Core.Effects;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace WiFiControllerXamarinFormsProto.ErrorPages
{
    public class RequestSupportPage : ContentPage
    {
        /// <summary>
        /// Stays null until a gathering run succeeds, and is written only on the main thread.
        /// </summary>
        FormattedString systemInfo;
        /// <summary>
        /// Kept in a field so the email handler can read, and the gathering callbacks clear, its
        /// running state.
        /// </summary>
        ActivityIndicator activityIndicator;

        public RequestSupportPage()
        {
            Title = AppInfo.Name + " Support";
            // The resource indexer throws if a key is missing, so every color key used here must
            // exist in the application resources before the page is built.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // The local and the field refer to the same control, so the initializer configures the
            // shared instance.
            var activityIndicator = this.activityIndicator = new ActivityIndicator
            {
                IsRunning = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false
            };
            // The header image scales with screen width and the user's font scale. On a
            // 350-unit-wide screen at scale 1, actionSize is 50 and the image requests 100 by 100.
            double actionSize = App.ScreenWidth / 7;
            actionSize *= App.FontScaleInformation;

            // Header - Router Image & Text
            var actionSizeX2 = actionSize * 2;
            var routerImg = new Image
            {
                Source = "router.png",
                HeightRequest = actionSizeX2,
                MinimumHeightRequest = actionSizeX2,
                WidthRequest = actionSizeX2,
                MinimumWidthRequest = actionSizeX2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Aspect = Aspect.AspectFit
            };
            routerImg.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });

            var headerText = new Label()
            {
                Text = "Unable to detect router type",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 30,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"]
            };

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    headerText,
                    routerImg
                }
            };

            // The variable names do not match their handlers: this button sends the email, and
            // supportLink opens the support site.
            var supportWebsiteButton = WiFiControllerXamarinFormsProto.Styles.ControlStyles
                    .StandardButton("Support: support@netguard-app.example");
            supportWebsiteButton.Clicked += SupportEmailButton_Clicked;

            var supportLink = WiFiControllerXamarinFormsProto.Styles.ControlStyles
                    .StandardButton("Support: www.netguard-app.example/support");
            supportLink.Clicked += SupportWebsiteButton_Clicked;

            var supportChekForOther = WiFiControllerXamarinFormsProto.Styles.ControlStyles
                    .StandardButton("Supported & Recommended Routers");
            supportChekForOther.Clicked += SupportedBestRoutersAvailable_Clicked;

            var contentstack = new StackLayout()
            {
                Padding = new Thickness(16, 8, 16, 8),
                Children =
                {
                    header,
                    new Label
                    {
                        Text = "Support Website",
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                    },
                    supportChekForOther,
                    supportLink,
                    new Label
                    {
                        Text = "Email Support",
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
                    },
                    supportWebsiteButton,
                }
            };

            Content = contentstack;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Gathering runs off the UI thread so the page appears without waiting. It reruns on
            // every appearance and replaces the earlier result when it finishes.
            new Task(() =>
            {
                GetSystemInfo();
            }).Start();
        }

        void SupportedBestRoutersAvailable_Clicked(object sender, EventArgs e)
        {
            BrowserHelper.BrowserOpenAsync("https://www.netguard-app.example/supported-routers");
        }

        void SupportWebsiteButton_Clicked(object sender, EventArgs e)
        {
            BrowserHelper.BrowserOpenAsync("https://www.netguard-app.example/support");
        }

        void SupportEmailButton_Clicked(object sender, EventArgs e)
        {
            // Falls back to an email without system details while the indicator is marked running
            // or no result has arrived yet.
            if (activityIndicator.IsRunning || systemInfo == null)
                EmailHelper.SendSupportEmail();
            else
                EmailHelper.SendSupportEmail(systemInfo.ToString());
        }

        void GetSystemInfo()
        {
            try
            {
                // Runs on the background task. The result is passed to the main thread because the
                // click handler reads systemInfo on the UI thread and the indicator is a UI
                // control.
                FormattedString gatheredInfo = SystemInfoHelper.UserSystemInfoUpdateFormatted();
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    systemInfo = gatheredInfo;
                    activityIndicator.IsRunning = false;
                });
            }
            catch (SystemException)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    activityIndicator.IsRunning = false;
                });
            }
        }
    }
}
