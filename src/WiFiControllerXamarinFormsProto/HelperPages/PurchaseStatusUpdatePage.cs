/*
 * Shows the outcome of an in-app purchase as a full page. Three constructors take a purchase
 * result, a billing exception, or any other exception, and each picks title text from it. Each
 * then lays out the same stack: title, tinted image, a line naming the state or error, a blank
 * spacer, and a Continue button. Continue replaces the application's main page rather than
 * popping. That discards the whole navigation stack, including this page.
 */
using System;
using Core.Effects;
using Plugin.InAppBilling;
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.HelperPages
{
    public class PurchaseStatusUpdatePage : ContentPage
    {
        /// <summary>
        /// Only the field matching the constructor that ran is assigned; the other two stay null.
        /// </summary>
        InAppBillingPurchase _myPurchase;
        InAppBillingPurchaseException _myPurchaseException;
        Exception _myGenericException;
        Label titleLabel;
        Label detailLabel;
        public PurchaseStatusUpdatePage(InAppBillingPurchase purchase)
        {
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            _myPurchase = purchase;

            // Only Purchased, Restored and FreeTrial get the thank-you text.
            switch (purchase.State)
            {
                case PurchaseState.Purchased:
                case PurchaseState.Restored:
                case PurchaseState.FreeTrial:
                    titleLabel = new Label() { Text = "Thanks you for your Purchase!", FontSize = 30, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] };
                    detailLabel = new Label() { Text = "Enjoy your purchase", FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] };
                    break;
                // In-progress states such as Purchasing, Deferred and PaymentPending are grouped
                // with failures. They show the same issue text as Canceled or Failed.
                case PurchaseState.Canceled:
                case PurchaseState.Refunded:
                case PurchaseState.Purchasing:
                case PurchaseState.Failed:
                case PurchaseState.Deferred:
                case PurchaseState.PaymentPending:
                case PurchaseState.Unknown:
                    titleLabel = new Label() { Text = "Purchase Issue!", FontSize = 30, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] };
                    detailLabel = new Label() { Text = $"Issue with purchase. Unable to unlock Restrictions at this time. Please try again later. {AppInfo.Name} will try restore purchases automatically on launch and when internet available", FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] };
                    break;
            }

            // Formatting an enum with {0} prints its name, so a restored purchase shows "Purchase
            // State: Restored".
            var stateInformation = new Label() { Text = string.Format("Purchase State: {0}", purchase.State), FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] };

            var myImage = new Image { Source = "purchase.png" };
            // The effect recolours the image with the primary text colour, so the icon follows the
            // theme's text colour rather than the PNG's own colours.
            myImage.Effects.Add(new TintImageEffect() { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });

            var continueButton = ControlStyles.StandardButton("Continue", 21);
            continueButton.Clicked += ContinueButton_Clicked;

            // The Label whose text is a single space is a vertical spacer between the state line
            // and the Continue button.
            Content = new StackLayout
            {
                Padding = new Thickness(16, 8, 16, 8),
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    titleLabel,
                    myImage,
                    stateInformation,
                    new Label() { Text = " " },
                    continueButton,
                }
            };
        }
        /// <summary>
        /// Used when the billing call throws. The switch chooses the title from the error code.
        /// </summary>
        public PurchaseStatusUpdatePage(InAppBillingPurchaseException purchase)
        {
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            _myPurchaseException = purchase;

            switch (purchase.PurchaseError)
            {
                // AlreadyOwned is the only error shown as a success, titled "Purchase Restored!",
                // because the item is already held by the user.
                case PurchaseError.AlreadyOwned:
                    titleLabel = new Label() { Text = "Purchase Restored!", FontSize = 30, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] };
                    detailLabel = new Label() { Text = "Enjoy your purchase", FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] };
                    break;
                // Every other listed error, including UserCancelled, shows the generic issue text.
                case PurchaseError.BillingUnavailable:
                case PurchaseError.DeveloperError:
                case PurchaseError.ItemUnavailable:
                case PurchaseError.GeneralError:
                case PurchaseError.UserCancelled:
                case PurchaseError.AppStoreUnavailable:
                case PurchaseError.PaymentNotAllowed:
                case PurchaseError.PaymentInvalid:
                case PurchaseError.InvalidProduct:
                case PurchaseError.ProductRequestFailed:
                case PurchaseError.RestoreFailed:
                case PurchaseError.ServiceUnavailable:
                case PurchaseError.NotOwned:
                    titleLabel = new Label() { Text = "Purchase Issue!", FontSize = 30, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] };
                    detailLabel = new Label() { Text = $"Issue with purchase. Unable to unlock Restrictions at this time. Please try again later. {AppInfo.Name} will try restore purchases automatically on launch and when internet available", FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] };
                    break;
            }

            // Here the state line uses the secondary text colour, whereas the purchase constructor
            // uses the primary colour.
            var stateInformation = new Label() { Text = string.Format("Purchase Error: {0}", purchase.PurchaseError), FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] };

            var myImage = new Image { Source = "purchase.png" };
            myImage.Effects.Add(new TintImageEffect() { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });

            var continueButton = ControlStyles.StandardButton("Continue", 21);
            continueButton.Clicked += ContinueButton_Clicked;

            Content = new StackLayout
            {
                Padding = new Thickness(16, 8, 16, 8),
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    titleLabel,
                    myImage,
                    stateInformation,
                    new Label() { Text = " " },
                    continueButton,
                }
            };
        }
        /// <summary>
        /// Fallback for any exception that is not a billing exception. It has no switch, so the
        /// title is always "Purchase Error!".
        /// </summary>
        public PurchaseStatusUpdatePage(Exception purchase)
        {
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            _myGenericException = purchase;

            titleLabel = new Label() { Text = "Purchase Error!", FontSize = 30, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] };
            detailLabel = new Label() { Text = $"Issue with purchase. Unable to unlock Restrictions at this time. Please try again later. {AppInfo.Name} will try restore purchases automatically on launch and when internet available", FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] };

            // String concatenation treats a null Message as empty. string.Format prints a null
            // InnerException as nothing, giving "Exception=" on the second line.
            var stateInformation = new Label() { Text = "Purchase Error: An error occured. Error message=" + purchase.Message +
                "\n" + string.Format("Exception={0}", purchase.InnerException), FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] };

            var myImage = new Image { Source = "purchase.png" };
            myImage.Effects.Add(new TintImageEffect() { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });

            var continueButton = ControlStyles.StandardButton("Continue", 21);
            continueButton.Clicked += ContinueButton_Clicked;

            Content = new StackLayout
            {
                Padding = new Thickness(16, 8, 16, 8),
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    titleLabel,
                    myImage,
                    stateInformation,
                    new Label() { Text = " " },
                    continueButton,
                }
            };
        }
        /// <summary>
        /// This handler is shared by all three constructors.
        /// </summary>
        private void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // Setting MainPage drops every page on the current stack, so Back cannot return to
            // this page.
            Application.Current.MainPage = new MainPageCS();
        }
    }
}
