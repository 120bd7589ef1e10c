/*
 * Builds a scrolling help page of warnings shown before the app is used. Each warning is a bold
 * heading in the primary text colour followed by a paragraph in the secondary colour. A button in
 * the middle pushes the random-MAC-address help page onto the navigation stack. All colours are
 * read by key from the application's resource dictionary, so those keys must exist when the page
 * is constructed. All layout happens once, in the constructor. The click handler is the only
 * behaviour after that.
 */
using System;
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.HelperPages
{
    public class BeforeYouUseAppHelpPage : ContentPage
    {
        public BeforeYouUseAppHelpPage()
        {
            Title = "Before using " + AppInfo.Name;
            // The resource indexer throws if the key is missing, and the cast throws if the stored
            // value is not a Color.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            int screenWidth = App.ScreenWidth;

            // The leading newline puts a blank line between the page's bold intro label and this
            // first heading.
            var blockYouselfInstructions = "\nDon't block yourself!";
            var blockYouselfInstructions2 = $"Hold off pausing/scheduling/blocking any devices until you're sure your device is ticked under 'Always Allowed'.\nSome routers only block the interenet side of traffic, others block devices from WiFi. If the later, and you block yourself, you'll not be able to unblock yourself without either connecting as a different device and unblocking yourself through the routers web admin page, or factory resetting your router.";

            var howToIdentifyDevice = "How to identify your device easily";
            var howToIdentifyDevice2 = $"If your device running {AppInfo.Name} on has 'Random MAC address' setting enabled for your private WiFi network, you may find it difficult identifying your device.\nFor that reason you're best disabling Random MAC address setting for your Private WiFi network. See detailed guide...";
            var randomMacAddressNavButton = ControlStyles.StandardButton("Random MAC address issues and how to avoid them");
            // The handler is attached once here and never removed, so it lives as long as the
            // button does.
            randomMacAddressNavButton.Clicked += RandomMacAddressNavButton_Clicked;

            var nativelySupportedInformation = "Not all routers are natively supported";
            var nativelySupportedInformation2 = $"There are 1000's of routers around, at present we only support around 100, and each router needs programmed in to work native. So please don't be too disapointed if this does not detect your router. If we're unable to detect your router, we'll be notified of your router model, and you can request support through email also, and we'll aim to update the app with native support for your router. You can setup parental controls through your routers web page in the mean time if native support not added. We provide link to your routers landing page.\nIf you choose to rate 1* the app as it doesn't detect your router and not supported native yet :(, PLEASE at least include your router make and model as thats more helpful review :)";

            // The order of Children is the on-screen order. The button sits directly under the
            // paragraph that mentions the detailed guide.
            var BeforeYouUseAppPage = new StackLayout { Children = {
                    new Label { Text = "Before using " + AppInfo.Name + " please take note of the following!", FontAttributes = Xamarin.Forms.FontAttributes.Bold, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] },
                    new Label { Text = blockYouselfInstructions, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = Xamarin.Forms.FontAttributes.Bold },
                    new Label { Text = blockYouselfInstructions2, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] },
                    new Label { Text = howToIdentifyDevice, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = Xamarin.Forms.FontAttributes.Bold },
                    new Label { Text = howToIdentifyDevice2, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] },
                    randomMacAddressNavButton,
                    new Label { Text = nativelySupportedInformation, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = Xamarin.Forms.FontAttributes.Bold },
                    new Label { Text = nativelySupportedInformation2, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] },
                }
            };

            // The StackLayout is wrapped in a ScrollView because the long paragraphs can be taller
            // than the screen. The ScrollView adds 16 units of padding on every side.
            Content = new ScrollView
            {
                Padding = new Thickness(16, 16, 16, 16),
                Content = BeforeYouUseAppPage
            };
        }

        /// <summary>
        /// Opens the random MAC address guide on top of this page, so Back returns here.
        /// </summary>
        private void RandomMacAddressNavButton_Clicked(object sender, EventArgs e)
        {
            // PushAsync works only if this page is hosted in a NavigationPage. The returned task
            // is not awaited, so the handler returns before the transition finishes.
            Navigation.PushAsync(new RandomMacFilterDeviceHelpPage());
        }
    }
}
