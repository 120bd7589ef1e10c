/*
 * Shows the first-run agreement screen with a welcome text, three buttons that each open a
 * document page, a disabled accept button and two support buttons. Each document button sets its
 * own viewed flag, checks whether all three flags are now set, and then pushes its page. The flags
 * can be set in any order, and the accept button is enabled and recoloured only once all three are
 * true. Accepting saves the acceptance through FileHelper and replaces the whole main page with
 * SplashScreen. A separate routine checks, explains and requests the when-in-use location
 * permission before Button_OnClicked reads the current WiFi name.
 */
using System.Runtime.CompilerServices;
using System;

using Syncfusion.Licensing;
using WiFiController.Localization.Resources;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ValueConverters;
using Xamarin.Forms;
using WiFiController.Models.RouterModels;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using WiFiControllerXamarinFormsProto.HelperPages;
using System.Threading.Tasks;

namespace WiFiControllerXamarinFormsProto
{
    public class SetupEulaAcceptPage : ContentPage
    {
        /// <summary>
        /// Each of the three viewed flags is set only by its matching document button and is never
        /// reset, so opening a document again changes nothing further.
        /// </summary>
        private bool termsViewed;
        private bool ppViewed;
        private bool beforeYouUseViewed;
        /// <summary>
        /// Kept as a field because the document handlers enable and recolour it after the
        /// constructor has finished.
        /// </summary>
        private Button acceptAndContinueButton;

        public SetupEulaAcceptPage()
        {
            Title = @"Terms & Privacy Policy Agreement";

            // Colours are looked up by key in the application resources and cast to Color, so each
            // of these keys must hold a Color value.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            var welcomeLabel = new Label()
            {
                Text = AppResource.TextWelcome.ToUpper(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
            };

            var agreeToLabel = new Label()
            {
                Text = $"Before we continue, you must read our 'Terms and Conditions', 'Privacy Policy', and 'Before you use {AppInfo.Name}'. Only if you agree to them, Accept and Continue",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = 16,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };

            var termsButton = ControlStyles.StandardButton(AppResource.TextTermsAndConditions);
            termsButton.Clicked += OnTermsButtonClicked;

            var privacyButton = ControlStyles.StandardButton(AppResource.TextPrivacyPolicy);
            privacyButton.Clicked += OnPrivacyButtonClicked;

            var beforeUseButton = ControlStyles.StandardButton($"Before you use {AppInfo.Name}");
            beforeUseButton.Clicked += OnBeforeYouUseClicked;


            acceptAndContinueButton = ControlStyles.StandardButton(AppResource.TextAcceptAndContinue);
            acceptAndContinueButton.Clicked += OnAcceptButtonClicked;
            // The button starts disabled and light grey. The LinkColor text set in the handlers is
            // what marks it as ready.
            acceptAndContinueButton.IsEnabled = false;
            acceptAndContinueButton.TextColor = Xamarin.Forms.Color.LightGray;

            var supportEmailButton = ControlStyles.StandardButton("Support: support@routerhelp.example");
            supportEmailButton.Clicked += SupportEmailButton_Clicked; 
             
            var supportWebsiteButton = ControlStyles.StandardButton("Support: www.routerhelp.example/support");
            supportWebsiteButton.Clicked += SupportWebsiteButton_Clicked;

            // On a simulator or emulator, acceptance is allowed at once without viewing the
            // documents. The text stays light grey here, because only the document handlers change
            // the colour.
            if (App.IsSimulator || App.IsEmulator)
            {
                acceptAndContinueButton.IsEnabled = true;
            }


            StackLayout stack = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Children = {
                    welcomeLabel,
                    agreeToLabel,
                    termsButton,
                    privacyButton,
                    beforeUseButton,
                    acceptAndContinueButton,
                    supportEmailButton,
                    supportWebsiteButton
                }
            };

            // The ScrollView lets all eight stacked children stay reachable when they are taller
            // than the screen.
            Content = new ScrollView() { Content = stack };
        }

        /// <summary>
        /// Requests the permission first, shows the resulting status in an alert, and then stores
        /// the WiFi name in App.WiFiSSID whatever that status was.
        /// </summary>
        async void Button_OnClicked(object sender, EventArgs e)
        {
            var status = await CheckAndRequestLocationPermission();
            await DisplayAlert("",$"Permission (Location while in use): {status}","ok");
            App.WiFiSSID = WiFiInformation.GetCurrentWiFiSSID();
        }

        /// <summary>
        /// Returns Granted at once if the permission is already held. On iOS a Denied status is not
        /// requested again: the user is told to enable it in Settings and Denied is returned. In
        /// every other case an explanation is shown first if the platform says a rationale is due,
        /// and then the system request's result is returned.
        /// </summary>
        public async Task<PermissionStatus> CheckAndRequestLocationPermission()
        {
            var status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();


            if (status == PermissionStatus.Granted)
            {
                return status;
            }

            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                await DisplayAlert("", $"Permission Required: Action required! - Please visit iOS settings app, and locate {AppInfo.Name} app, and enable Location (while in use) permission. ", "ok");
                return status;
            }

            if (Xamarin.Essentials.Permissions.ShouldShowRationale<Xamarin.Essentials.Permissions.LocationWhenInUse>())
            {
                await DisplayAlert("","The app requires Location permissions (when in use) to allow the App to get the current WiFi name your phone running the app is connected to. "+
                                      "The WiFi name is required to check the app is running only on your WiFi the initial setup was performed on, otherwise problems exist when "+
                                      "opening the app on different networks. Location or WiFi name info is not sent external.", "ok");
            }

            // Reached for any status other than Granted, and for Denied only when the platform is
            // not iOS.
            status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            return status;
        }
        
        private void SupportWebsiteButton_Clicked(object sender, EventArgs e)
        {
            BrowserHelper.BrowserOpenAsync("https://www.routerhelp.example/support");
        }

        private void SupportEmailButton_Clicked(object sender, EventArgs e)
        {
            
            EmailHelper.SendSupportEmail();

        }

        private void OnBeforeYouUseClicked(object sender, EventArgs e)
        {
            beforeYouUseViewed = true;

            // The same three-flag check is repeated in each document handler, so whichever button
            // is clicked last enables acceptance. The flag is set before the check so that this
            // click counts.
            if (termsViewed && ppViewed && beforeYouUseViewed)
            {
                acceptAndContinueButton.IsEnabled = true;
                acceptAndContinueButton.TextColor = (Xamarin.Forms.Color)Application.Current.Resources["LinkColor"];
            }

            // The page is pushed after the check, so the accept button is already enabled when the
            // user navigates back.
            Navigation.PushAsync(new BeforeYouUseAppHelpPage());
        }

        private void OnTermsButtonClicked(object sender, EventArgs e)
        {
            termsViewed = true;

            if (termsViewed && ppViewed && beforeYouUseViewed)
            {
                acceptAndContinueButton.IsEnabled = true;
                acceptAndContinueButton.TextColor = (Xamarin.Forms.Color)Application.Current.Resources["LinkColor"];
            }

            Navigation.PushAsync(new SettingsPageTermsConditions());
        }

        private void OnPrivacyButtonClicked(object sender, EventArgs e)
        {
            ppViewed = true;

            if (termsViewed && ppViewed && beforeYouUseViewed)
            {
                acceptAndContinueButton.IsEnabled = true;
                acceptAndContinueButton.TextColor = (Xamarin.Forms.Color)Application.Current.Resources["LinkColor"];
            }

            Navigation.PushAsync(new SettingsPagePrivacy());
        }

        private void OnAcceptButtonClicked(object sender, EventArgs e)
        {
            // The button is disabled before saving, so later taps cannot save again or build a
            // second SplashScreen.
            acceptAndContinueButton.IsEnabled = false;
            FileHelper.SaveEulaAccepted();
            // Assigning MainPage discards this page and its navigation stack instead of pushing on
            // top, so there is no way back to the agreement.
            Application.Current.MainPage = new SplashScreen();
        }
    }
}
