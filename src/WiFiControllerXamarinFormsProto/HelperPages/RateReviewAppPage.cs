/*
 * Asks the user to rate or review the app from a centred card with two buttons. Either button
 * replaces the application's root page with a new main page. The rate button first calls the
 * shared review-request helper, and the other button skips that call.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

using WiFiControllerXamarinFormsProto.Styles;
using Core.Effects;

namespace WiFiControllerXamarinFormsProto.HelperPages
{
	public class RateReviewAppPage : ContentPage
	{
		public RateReviewAppPage()
		{
			Title = ""; 
		    BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

			Label labelTitle = new Label
			{
				Text = "We want your feedback!",
				TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
				FontSize = 30,
				HorizontalTextAlignment = TextAlignment.Center
			};
			Image imageRate = new Image() { Source = "settingsRating.png" };
			// Tints the icon with the secondary text colour, the same colour as the detail text.
			imageRate.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
			

			Label labelDetail = new Label
			{
				Text = "Ratings and Reviews help us improve and update this app. Positive reviews remind us we're going in the right direction, and give us a boost. Negative feedback makes us pull our socks up more and address your issues. Help us improve " + AppInfo.Name + " and spend 30 seconds to provide your improtant feedback" ,
				FontSize = 18,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
			};
			

			Button feedbackButton = ControlStyles.StandardButton("Rate or Review App", 21);
			feedbackButton.Clicked += FeedbackButton_Clicked;
			Button laterButton = ControlStyles.StandardButton("Pester me later", 21);
			laterButton.Clicked += LaterButton_Clicked;


			// The "later" button sits above the feedback button, and a one-space label separates
			// each pair of controls.
			Content = new StackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(16, 8, 16, 8),
				Children =
				{
					labelTitle,
					imageRate,
					labelDetail,
					new Label(){ Text = " " },

					laterButton,
					new Label(){Text = " " },

					feedbackButton,
				}
			};
		}

		private void LaterButton_Clicked(object sender, EventArgs e)
		{
				// Assigning MainPage replaces the whole root, dropping this page and any
				// navigation stack, so back navigation cannot return here. The assignment is
				// queued on the main thread, which Xamarin.Forms requires for changes to the
				// visible page.
				MainThread.BeginInvokeOnMainThread(() =>
				{
					Application.Current.MainPage = new MainPageCS();

				});
			
		}

		private void FeedbackButton_Clicked(object sender, EventArgs e)
		{

			// The review request is made first, then the page switches to the main page whatever
			// the outcome of that request.
			WiFiControllerXamarinFormsProto.Helpers.AppStoreReview.RequestAppStoreReviewNow();

			MainThread.BeginInvokeOnMainThread(() =>
			{
				Application.Current.MainPage = new MainPageCS();

			});
		}
	}
}
