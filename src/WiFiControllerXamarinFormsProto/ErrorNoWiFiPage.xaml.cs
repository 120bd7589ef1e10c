/*
 * Shows a static error screen telling the user the device has no WiFi connection. Everything is
 * built once in the constructor: a tinted image and two centered labels stacked in the middle of
 * the page. Colors come from the application's shared resource dictionary, so the page follows
 * whatever theme values those entries hold.
 */
using Core.Effects;
using ImageCircle.Forms.Plugin.Abstractions;
using WiFiController.Localization.Resources;
using WiFiController.Models;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WiFiControllerXamarinFormsProto
{
    public class ErrorNoWiFiPage : ContentPage
    {
        /// <summary>
        /// The only runtime value in the text is DeviceInfo.Platform, which is placed into the
        /// second label so the message names the platform the app is running on.
        /// </summary>
        public ErrorNoWiFiPage()
        {

            // The title is two localized resource strings joined by a single space, so it follows
            // the current culture.
            Title = AppResource.TextNo + " " + AppResource.TextWiFi;
            // The indexer returns an object, so the unboxing cast needs the "backgroundColor"
            // entry to hold a Color; any other type throws InvalidCastException.
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Minimum and requested sizes are both 320, and AspectFit scales the artwork to fit
            // inside that 320 x 320 box without cropping or stretching.
            Image errorNoWiFiImage = new Image()
            {
                Source = "NoWiFi_500x.png",
                HorizontalOptions = LayoutOptions.Center,
                // We define fixed width/height, 
                HeightRequest = 320,
                WidthRequest = 320,
                // minimum width/height helps to resize image on all platforms.
                MinimumHeightRequest = 320,
                MinimumWidthRequest = 320,
                Aspect = Aspect.AspectFit
            };
            // The tint uses the same TextPrimaryColor resource as both labels, so the image and
            // the text always share one color.
            errorNoWiFiImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });


            // Build the page.
            this.Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    errorNoWiFiImage,
                    new Label
                    {
                        Text = "No WiFi Connection",
                        HorizontalOptions = LayoutOptions.Center,
                        FontSize = 20,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                        MinimumWidthRequest = 150,
                        HorizontalTextAlignment = TextAlignment.Center
                    },
                    new Label
                    {
                        Text = "Connect to your Routers WiFi\n\n" +
                               "Possible causes: \n" +
                               "Airplane mode is enabled, \n" +
                               "This " + DeviceInfo.Platform + " WiFi connection is not connected to your router, \n" +
                               "The Router has been rebooted, or \n" +
                               "Guest WiFi toggled on/off",
                        HorizontalOptions = LayoutOptions.Center,
                        FontSize = 20,                     
                        TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                        MinimumWidthRequest = 150,
                        HorizontalTextAlignment = TextAlignment.Center
                    }

                }
            };

        }

    }
}
