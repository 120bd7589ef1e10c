/*
 * Shows a fixed 300×150 popup with two lines of text around a running activity indicator. The user
 * cannot close it by tapping outside, so callers must close it with PopupDismiss.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.HelperPages
{
    public class PopupOverlay : Popup
    {
        public PopupOverlay(string message1, string message2)
        {
            this.Size = new Size(300, 150);

            this.Content = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["CellBackground"],
                Children = {
                    new Label { Text = message1 ?? "",VerticalOptions = LayoutOptions.CenterAndExpand,HorizontalOptions=LayoutOptions.CenterAndExpand,TextColor =(Color)Application.Current.Resources["TextPrimaryColor"]},
                    new ActivityIndicator{ IsRunning = true, Color=(Color)Application.Current.Resources["TextPrimaryColor"]},
                    new Label { Text = message2 ?? "", VerticalOptions = LayoutOptions.CenterAndExpand,HorizontalOptions=LayoutOptions.CenterAndExpand,TextColor =(Color)Application.Current.Resources["TextPrimaryColor"]},
                }
            };
            // With light dismiss off, the popup stays up until code dismisses it.
            this.IsLightDismissEnabled = false;
        }

        public void PopupDismiss()
        {
            // Passes the popup itself as the dismissal result, so anyone awaiting the popup's
            // result gets this instance back.
            this.Dismiss(this);
        }
    }
}
