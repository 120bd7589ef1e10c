/*
 * Shows a blocking notice that the installed app is older than a required minimum version, and
 * offers an Update button that opens the app's store listing. The constructor reads that minimum
 * version from secure storage and builds the whole layout. The button's handler is the only other
 * code path.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

using WiFiControllerXamarinFormsProto.Styles;
using Plugin.StoreReview;
using Core.Effects;

using WiFiControllerXamarinFormsProto.Helpers;

namespace WiFiControllerXamarinFormsProto.ErrorPages
{
    public class ErrorMinimumVersionFailPage : ContentPage
	{
        private Label titleLabel;
        private Label detailLabel;

		public ErrorMinimumVersionFailPage ()
		{			

            // The value is read synchronously so it can go into the detail text while the
            // constructor runs. If nothing is stored under the key, the result is null and the
            // concatenation shows an empty version.
            string strMinversion = SecureStorage.GetAsync(AppPreferencies.MINVERSION).GetAwaiter().GetResult();


            titleLabel = new Label
            {
                Text = "App Update required!",
                FontSize = 30,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"]
            };
            detailLabel = new Label
            {
                Text = AppInfo.Name + " requires updating to at least version " + strMinversion + " to receive a critical required update",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };
            Label labelExtra = new Label
            {
                Text = "Please upgrade to the latest version of " + AppInfo.Name + ", then restart " + AppInfo.Name,
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };
            Image imageUpdate = new Image() { Source = "settingsVersion.png" };
			// The tint effect gives the icon the same colour as the title text.
			imageUpdate.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });

            Button buttonInstall = ControlStyles.StandardButton("Update");
            buttonInstall.Clicked += ContinueButton_Clicked;

            // VerticalOptions Center keeps the whole group centred on screen, and the label
            // holding a single space separates the button from the text.
            StackLayout stacklayoutControls = new StackLayout
            {
                Padding = new Thickness(16, 8, 16, 8),
                VerticalOptions = LayoutOptions.Center,
                Children =
				{
					titleLabel,
					detailLabel,
					imageUpdate,
					labelExtra,
					new Label(){Text=" "},


					buttonInstall
				}
            };
            Content = stacklayoutControls;
		}

        private void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // Opens the store page for a fixed package identifier written here, not one read from
            // the running app.
            CrossStoreReview.Current.OpenStoreListing("com.veltaza.wifiblocker"); 
		}
	}
}
