/*
 * Shows a static, scrollable help page about devices that use randomised WiFi MAC addresses, which
 * defeat router controls that work by address, and about how to switch that feature off on each
 * platform. The constructor builds every text block as a local string and weaves in the app name
 * from AppInfo.Name. It then stacks the blocks in reading order as headings and bodies, with two
 * screenshots. Image sizes come from App.ScreenWidth, which is read once at construction, so they
 * do not follow later size changes. The page stores nothing and has no handlers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

using WiFiControllerXamarinFormsProto.Styles;
using System.Linq;
using Xamarin.CommunityToolkit.Effects;

namespace WiFiControllerXamarinFormsProto.HelperPages
{
	public class RandomMacFilterDeviceHelpPage : ContentPage
	{
		public RandomMacFilterDeviceHelpPage ()
		{
			// Both screenshots request this full width and take their heights as fractions of it.
			// A width of 400 gives a devices screenshot 160 high (0.4) and a settings screenshot
			// 240 high (0.6).
			int screenWidth = App.ScreenWidth;

			Title = "Random MAC Address Help";
			BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

			// The texts come in heading and body pairs. In the layout, headings get the large,
			// bold, primary-colour style and bodies the medium, secondary-colour style.
			string strHeader1 = "The Radnom MAC address problem:";
			string strDetail1 = "Mobile devices latest operaring systems add a privacy feature to hide your real devices identify by setting a 'Random MAC Address' for all Wireless networks.\nThis is designed to stop Retail tracking you while shopping (Which is great!).\nHowever on your own private home network this is not needed, additionally this setting causes all Router parental controls or security systems a headache as your device or your kids devices will show on your router as a random device with no easy way to identify each device. Router parental controls almost always use MAC Address filtering to pause/schedule/unpause.\nSo you see the problem, you can pause your kids device, next time they connect they get new address and are unblocked as treated as a new device.\nIf you see a random device it could be your own device running the " + AppInfo.Name + " app. You could end up blocking yourself which can cause other problems (see 'Don't Block yourself from your own WiFi' problem).\n";
			string strHeader2 = "Solution:";
			// Each body is a single Label, so its lettered and numbered lists depend on the
			// embedded \n line breaks.
			string strDetail2 = "The solution is to identify any devices with a Random MAC address from the app's Devices page, and track the physical device down, and visit all devices with this setting and set to 'Privacy - Use device MAC'. This will \na) identify the device better with manufacturer info and hostname saving you scratching your head trying to locate your kids device on your router,\nb) keep the device with the same address always, so devices that are pause/unpaused/scheduled stick and\nc) avoid you blocking your own device from your WiFi by accident, causing potential headache\nd) help identify when there are strange devices hijacking your WiFi\nNOTE: Disabling Random MAC address feature and using 'Use Device MAC' is per WiFi network, so you should only do this for your Private networks.\nNOTE+: Maybe don't inform the kids what you're up to when setting this on their device as its a workaround they can use to bypass access rules\n";
			string strHeader3 = "Recommended Action:";
			// The devices-list screenshot referred to here is placed directly below this text in
			// the layout.
			string strDetail3 = "Locate devices with Random MAC Address set\nIn " + AppInfo.Name + " devices page, potential devices with Random MAC address are highlighted with 'Random MAC Address?' (image1). You are best checking each physical device as other potential devices with Random MAC addresses might show up with the same name but different MAC addreses.";
			// The trailing blank lines separate this lead-in from the per-platform headings that
			// follow.
			string strDetail3b = "Then on each physical device with a Random MAC address:\n\n";
			
			// Each platform heading begins with \n, which gives it a blank line above inside its
			// own label.
			string strWifiPrivateWLan = "\nFor iOS Devices...\n";
			string strWifiPrivateWLanDetail = "1. Open the iOS 'Settings' app\n2. Navigate 'Wi-Fi / WLan'\n3. Select <your private> WiFi\n4. Select 'Advanced'\n5. Toggle 'Private Address' to off (see image)\n";


			string strWifiPrivateWLanAndroid = "\nFor Android Devices...\n";
			// The settings screenshot is the only image after the step lists. It comes after these
			// Android steps, so it sits below both the iOS and Android instructions that point to
			// an image.
			string strWifiPrivateWLanDetailAndroid = "1. Open the Android 'Settings' app\n2. Navigate 'Network & internet'\n3. Select 'WiFi'\n4. Select <your private> WiFi\n5. Select 'Advanced'\n6. Select 'Privacy'\n7. Select 'Use device MAC' (see image)";

			string strWifiPrivateWLanWindows = "\nFor Windows 10 Devices...\n";
			string strWifiPrivateWLanDetailWindows = "1. Open Start Menu and go to Settings\n2. Click on Network and Internet\n3. In the left panel, click on Wi-Fi\n4. In the right panel, go to Manage Wi-Fi Settings\n5. Under Random hardware addresses, select Off\n\n";

			// This line is shown at body size but bold and in the primary colour, so it stands out
			// from the numbered steps without looking like a new heading.
			string strWifiPrivateWLanFinish = "Repeat above steps for each home private WiFi network (i.e. if you have 2.4Ghz and 5Ghz networks with different names or more than one WiFi router, repeat for each)\n";

			// The app name is joined in at run time, so the heading follows whatever name the
			// platform reports.
			string strHeaderAppFix = "Then in " + AppInfo.Name + " App:";
			// Step 3 depends on the device now being listed under its real address, which only
			// holds after the platform steps above have been done.
			string strDetailAppFix = "\n1. Visit Device list and refresh, checking device now shows correctly,\n2. Delete random MAC address devices to tidy up your device list from Device Details.\n3. Last but definitly not least, If this is your Android device runniing " + AppInfo.Name + ", Visit Restrictions 'Always Allowed' and ensure your now correctly identified device is ticked\n\nYour devices on your Home network should all now be easier identified and Router parental controls working correctly.\n";


			// StartAndExpand pins the stack to the top of the scroll area. The children below
			// appear in exactly the order given, so reordering them changes the reading order of
			// the help text. Both images use AspectFit, which scales each picture to fit inside
			// its requested box without cropping.
			StackLayout stacklayoutNotifications = new StackLayout
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				Children =
				{
					new Label()
					{
						Text = strHeader1,
						FontSize = App.FontSizeLarge,
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontAttributes = FontAttributes.Bold
					},
					new Label()
					{
						Text = strDetail1,
						FontSize = App.FontSizeMedium,
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
					},
					new Label()
					{
						Text = strHeader2,
						FontSize = App.FontSizeLarge,
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontAttributes = FontAttributes.Bold
					},
					new Label()
					{
						Text = strDetail2,
						FontSize = App.FontSizeMedium,
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
					},
					new Label()
					{
						Text = strHeader3,
						FontSize = App.FontSizeLarge,
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontAttributes = FontAttributes.Bold
					},
					new Label()
					{
						Text = strDetail3,
						FontSize = App.FontSizeMedium,
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
					},
					new Image
					{
						Margin = new Thickness( 0, 5, 0, 5),
						Source="RandomMACAddressDevices.png",
						VerticalOptions = LayoutOptions.FillAndExpand,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						HeightRequest=screenWidth*0.4,
						WidthRequest=(double)screenWidth,
						MinimumWidthRequest=(double)screenWidth,
						Aspect=Aspect.AspectFit
					},
					new Label()
					{
						Text = strDetail3b,
						FontSize = App.FontSizeMedium,
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
						MinimumWidthRequest=150
					},
					new Label()
					{
						Text = strWifiPrivateWLan,
						FontSize = App.FontSizeLarge,
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontAttributes = FontAttributes.Bold
					},
					new Label()
					{
						Text = strWifiPrivateWLanDetail,
						FontSize = App.FontSizeMedium,
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
						MinimumWidthRequest=150
					},
					new Label()
					{
						Text = strWifiPrivateWLanAndroid,
						FontSize = App.FontSizeLarge,
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontAttributes = FontAttributes.Bold
					},
					new Label()
					{
						Text = strWifiPrivateWLanDetailAndroid,
						FontSize = App.FontSizeMedium,
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
						MinimumWidthRequest=150
					},
					new Image
					{
						Source="RandomMACAddressSettings.png",
						VerticalOptions = LayoutOptions.FillAndExpand,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						HeightRequest=screenWidth*0.6,
						WidthRequest=(double)screenWidth,
						MinimumWidthRequest=(double)screenWidth,
						Aspect=Aspect.AspectFit
					},
					new Label()
					{
						Text = strWifiPrivateWLanWindows,
						FontSize = App.FontSizeLarge,
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontAttributes = FontAttributes.Bold
					},
					new Label()
					{
						Text = strWifiPrivateWLanDetailWindows,
						FontSize = App.FontSizeMedium,
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
						MinimumWidthRequest=150
					},
					new Label()
					{
						Text = strWifiPrivateWLanFinish,
						FontSize = App.FontSizeMedium,
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontAttributes = FontAttributes.Bold
					},
					new Label()
					{
						Text = strHeaderAppFix,
						FontSize = App.FontSizeLarge,
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontAttributes = FontAttributes.Bold
					},
					new Label()
					{
						Text = strDetailAppFix,
						FontSize = App.FontSizeMedium,
						TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
						MinimumWidthRequest=150
					},

				}
			};
			// The combined text and images can be taller than the screen. The ScrollView, padded
			// by 16 on every side, lets the user reach the later steps.
			Content = new ScrollView { Padding = new Thickness(16, 16, 16, 16), Content = stacklayoutNotifications };
		}

	}

}
