/*
 * Shows a "searching" screen with a spinner, the current Wi-Fi name and the router IP, then runs
 * router detection on a background task. The detection step restarts the controller and may send
 * the user to a page for entering gateway details. Otherwise it attempts the initial login and
 * replaces the app's main page according to the result. All navigation out of the background work
 * goes through MainThread.BeginInvokeOnMainThread. Any exception thrown during detection swaps the
 * main page for the router-not-detected error wizard.
 */
using System;
using System.Threading.Tasks;
using WiFiController.Models.RouterModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiController;
using WiFiController.Models.RouterDetection;

namespace WiFiControllerXamarinFormsProto
{
    public class SearchingForRouterPage : ContentPage
    {
        ActivityIndicator activityIndicator;
        Label foundRouter;
        Label wifiNameLabel;
        Label ipAddressNameLabel;

        public SearchingForRouterPage()
        {
            Title = "Searching for Router";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            //Label
            foundRouter = new Label();
            foundRouter.Text = "Searching...";
            foundRouter.HorizontalOptions = LayoutOptions.CenterAndExpand;
            foundRouter.FontSize = 20;
            foundRouter.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"];

            wifiNameLabel = new Label();
            wifiNameLabel.Text = "WiFi: " + App.WiFiSSID;
            wifiNameLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            wifiNameLabel.FontSize = 20;
            wifiNameLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"];

            ipAddressNameLabel = new Label();
            // Reads App.WiFiSSID and App.RouterConfig.IpAddressv4 once at construction, so these
            // labels are not updated if those values change while the page is shown.
            ipAddressNameLabel.Text = "IP Address: " + App.RouterConfig.IpAddressv4;
            ipAddressNameLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            ipAddressNameLabel.FontSize = 20;
            ipAddressNameLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"];


            activityIndicator = new ActivityIndicator
            {
                IsEnabled = true,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                Color = (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"]
            };

            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center
            };

            #region Add controls to panels
            stackLayout.Children.Add(foundRouter);
            stackLayout.Children.Add(activityIndicator);
            stackLayout.Children.Add(wifiNameLabel);
            stackLayout.Children.Add(ipAddressNameLabel);

            Content = stackLayout;

            #endregion

            //task
            var thread = new System.Threading.Tasks.Task(() =>
            {
                // DetectRouterOperation runs off the UI thread, so its exceptions are caught here
                // rather than reaching the page.
                try { DetectRouterOperation(); }
                catch (Exception)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // Replacing MainPage discards the current navigation stack, so the user
                        // cannot go back to this searching page.
                        App.Current.MainPage = new NavigationPage(new ErrorRouterNotDetectedPageSetupWizard());
                    });

                }
            });
            
            // The task is created cold and only scheduled here, so the constructor returns
            // immediately and the page renders while detection runs.
            thread.Start();

        }

        /// <summary>
        /// Runs on the background task, so every UI change is marshalled to the main thread. It
        /// returns without navigating if the controller restart reports failure, which leaves this
        /// page on screen.
        /// </summary>
        private void DetectRouterOperation()
        {
            //Abort app if the restart of controller fails
            if (!App.RestartController())
                return;

            /*
             * Allow any network rules added mid 2021 requesting user typed in the router IP address
             * #we dont want to keep scanning for a missing router if it is a mobile hot spot not matching one of the networks in the json files
             */
            if (!App.AllowAnyNetwork && string.IsNullOrEmpty(App.AppData.RouterDetails.IpAddress))
            {
                // Reached when only listed networks are allowed and no router IP is stored.
                // Detection stops here and asks the user for the gateway instead.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    App.Current.MainPage = new NavigationPage(new SetupInputGatewayInfoPage());
                });
                return; //drop out of routine
            }


            // Blocks the background task, not the UI, for 2000 ms, and only for the MySky4Now2T
            // router type.
            if (App.RouterResponse.RouterDetectionResponse.RouterTypeCode == RouterTypeCode.MySky4Now2T)
                System.Threading.Tasks.Task.Delay(2000).GetAwaiter().GetResult();


            var result = App.Controller.InitialLogin();

            // The four listed results all lead to LoginPageCS, including the ones that still need
            // credentials. Any other result only raises an alert and leaves this page showing.
            switch (result)
            {
                case InitialLoginResult.RequirePassword:
                case InitialLoginResult.RequireUsernamePassword:
                case InitialLoginResult.RequirePasswordAndWpsKey:
                case InitialLoginResult.Success:
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        App.Current.MainPage = new NavigationPage(new LoginPageCS()) { BackgroundColor = (Color)Application.Current.Resources["backgroundColor"] };
                    });
                    break;

                default:
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("Invalid Login Type", "Initial Login returned unknown type", "Ok");
                    });
                    break;
            }
        }
    }
}
