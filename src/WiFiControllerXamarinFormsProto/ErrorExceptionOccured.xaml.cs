/*
 * Shows a fixed error page, titled Exception Occured, that holds one centred message label
 * coloured from the app's shared resources.
 */
using System;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
	public class ErrorExceptionOccured : ContentPage
	{
		public ErrorExceptionOccured()
		{
			Title = "Exception Occured";
			BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
			StackLayout l = new StackLayout()
			{
				Children =
				{
					new Label()
					{
						// CenterAndExpand lets the label take the spare vertical space, so it sits
						// mid-page.
						Text = "Exception Occured ... Report, Continue/Retry",
						HorizontalOptions = LayoutOptions.Center,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
					}
				}
			};
			Content = l;
		}
	}
}
