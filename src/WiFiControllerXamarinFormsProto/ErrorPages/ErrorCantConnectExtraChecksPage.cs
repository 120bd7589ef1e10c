/*
 * Builds a scrollable troubleshooting page for when the router cannot be detected: a long label of
 * numbered tips, then buttons that open the router's admin page over HTTP or HTTPS and buttons
 * that reach support by email or website. The constructor builds every control and wires each
 * button to its handler. The page keeps no state of its own. The two router-page handlers read the
 * stored router address from the shared App.AppData, and fall back to the device's gateway address
 * when building that URL throws.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

using WiFiControllerXamarinFormsProto.Styles;
using WiFiController.Localization.Resources;

namespace WiFiControllerXamarinFormsProto.ErrorPages
{
	public class ErrorCantConnectExtraChecksPage : ContentPage
	{
		public ErrorCantConnectExtraChecksPage()
		{
			Title = "Some things to try";
			// Colours are looked up by key in the application's resource dictionary, and that
			// indexer throws on a missing key, so these keys must exist before this page is built.
			BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

		
			// This button is built by hand with the link colour rather than the shared standard
			// style, so it looks different from the HTTP button placed above it.
			Button buttonRouterWebsiteHttps = new Button { Text = "My Router Web Interface (HTTPS)", TextColor = (Color)Application.Current.Resources["LinkColor"] };
			buttonRouterWebsiteHttps.Clicked += RouterWebHttpsButton_Clicked;
			Button buttonRouterWebsiteHttp = ControlStyles.StandardButton("My Router Web Interface (HTTP)");
			buttonRouterWebsiteHttp.Clicked += RouterWebHttpButton_Clicked;

			Button buttonEmailSupport = ControlStyles.StandardButton("Support: support@routerhelp.example"); 
			buttonEmailSupport.Clicked += SupportEmailButton_Clicked;
			Button buttonWebsiteSupport = ControlStyles.StandardButton("Support: www.routerhelp.example/support");
			buttonWebsiteSupport.Clicked += SupportWebsiteButton_Clicked;


		                            
			// Starts empty so that on Android nothing is added to the tips. On every other
			// platform it becomes tip v), which asks the user to keep the app on WiFi only,
			// followed by the closing advice to contact support.
			string strAndroidSufffix = "";
			if (Device.RuntimePlatform != Device.Android) {
				strAndroidSufffix = "v) Ensure you are on WiFi connection only. You should restrict " + AppInfo.Name + " app to WiFi only. \nVisit iOS Settings -> Mobile Data -> and deselect Mobile Data for " + AppInfo.Name + ". This will force the app to run on WiFi only. This is required when your WiFi signal is weak, that this app does not attempt to comminicate over Mobile Cell networks. Change setting then Retry Setup.\n\nIf none of the above work, please email support and inlude your Router make and model.";
			}

			Label labelTitle = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Start,
					FontSize = App.FontSizeLarge,
					TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
					Text = "We cannot detect your router.  Your router might need configured before " + AppInfo.Name + " can detect your router. \n\nTypical Configuration options to try :-\n\ni)  Try rebooting your router. Rebooting your router can re-enable your Admin control pages on your router and can help\nPower cycle and allow up to 5 minutes for your router to reboot, then Retry Setup.\n\nii) Ensure your router is running the latest firmware. check your router's online support pages. Upgrade your router to its latest firmware then Retry Setup.\n\niii) Ensure you're not running on the Guest network of your WiFi router. Change to the primary WiFi network of your router then Retry Setup.\n\niv) Ensure your router has been setup successfully. If your router requires setup (setting admin credentials, WiFi network names ) please do this first on your router, (usually your routers setup wizard exists at your routers admin webpage) then Retry Setup. Some routers from ISPs get upgraded randomly and can reset your router back to defaults.\n\n" + strAndroidSufffix
				};
			// Labels with empty text act as vertical spacers between the tip text, the router-page
			// group and the support group.
			StackLayout stacklayoutControls = new StackLayout
			{
				Children =
				{
					labelTitle,
					new Label(){ Text = ""},
					new Label
					{
						Text = "YOUR ROUTERS ADMIN WEB PAGE:-",
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
						HorizontalOptions = LayoutOptions.Center,
					},
					buttonRouterWebsiteHttp,
					buttonRouterWebsiteHttps,
					new Label(){ Text = ""},
					new Label
					{
						Text = AppResource.TextSupport.ToUpper(),
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
						HorizontalOptions = LayoutOptions.Center,
					},
					buttonEmailSupport,
					buttonWebsiteSupport,
					new Label(){ Text = ""}
				}
			};
				
			// The tip text can be taller than the screen, and the ScrollView keeps the buttons
			// below it reachable.
			Content = new ScrollView() { 
				Padding = new Thickness(16, 8, 16, 8),
				Content = stacklayoutControls 
			};

		}

		private void RouterWebHttpButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				Helpers.BrowserHelper.BrowserOpenAsync("http://" + App.AppData.RouterDetails.IpAddress);

			}
			catch (Exception)
			{
				string strRouteFull = Helpers.GatewayIpAddress.GetGatewayIpAddress();
				Helpers.BrowserHelper.BrowserOpenAsync("http://" + strRouteFull);
			}
		}
		private void RouterWebHttpsButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				Helpers.BrowserHelper.BrowserOpenAsync("https://" + App.AppData.RouterDetails.IpAddress);
			}

			catch (Exception)
			{
				string strRouteFull = Helpers.GatewayIpAddress.GetGatewayIpAddress();
				Helpers.BrowserHelper.BrowserOpenAsync("https://" + strRouteFull);
			}
		}

		private void SupportWebsiteButton_Clicked(object sender, EventArgs e)
		{
			Helpers.BrowserHelper.BrowserOpenAsync("https://www.routerhelp.example/support");
		}
		private void SupportEmailButton_Clicked(object sender, EventArgs e)
		{
			// Leaves composing and sending the support email to EmailHelper.
			EmailHelper.SendSupportEmail();
		}

	}

}
