/*
 * A list cell that shows one wireless network as a Wi-Fi icon, a title with detail text, and the
 * network type on the right. Bindable properties with defaults hold the values bound from each
 * item. The constructor builds a one-row, three-column grid once. OnBindingContextChanged writes
 * the current property values into the labels and tints the icon, so a reused cell always shows
 * the item it is bound to.
 */
using Core.Effects;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiController.Models.RouterModels;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    class WirelessNetworkCustomCell : ViewCell
    {
		/// <summary>
		/// Each bindable property stores its value through GetValue and SetValue, and the default
		/// given here applies until a binding sets it.
		/// </summary>
		public static readonly BindableProperty NameProperty = BindableProperty.Create("Name", typeof(string), typeof(WirelessNetworkCustomCell), "Name Holder");
		public string Name { get { return (string)GetValue(NameProperty); } set { SetValue(NameProperty, value); } }
		public static readonly BindableProperty EnabledProperty = BindableProperty.Create("Enabled", typeof(bool), typeof(WirelessNetworkCustomCell), true);
		public bool Enabled { get { return (bool)GetValue(EnabledProperty); } set { SetValue(EnabledProperty, value); } }
		public static readonly BindableProperty SsidProperty = BindableProperty.Create("Ssid", typeof(string), typeof(WirelessNetworkCustomCell), "SSID");
		public string Ssid { get { return (string)GetValue(SsidProperty); } set { SetValue(SsidProperty, value); } }
		public static readonly BindableProperty SsidBroadcastProperty = BindableProperty.Create("SsidBroadcast", typeof(bool), typeof(WirelessNetworkCustomCell), true);
		public bool SsidBroadcast { get { return (bool)GetValue(SsidBroadcastProperty); } set { SetValue(SsidBroadcastProperty, value); } }
		public static readonly BindableProperty PassphraseProperty = BindableProperty.Create("Passphrase", typeof(string), typeof(WirelessNetworkCustomCell), "Passphrase");
		public string Passphrase { get { return (string)GetValue(PassphraseProperty); } set { SetValue(PassphraseProperty, value); } }
		public static readonly BindableProperty SecurityProperty = BindableProperty.Create("Security", typeof(string), typeof(DeviceCustomCell), "Security");
		public string Security { get { return (string)GetValue(SecurityProperty); } set { SetValue(SecurityProperty, value); } }
		public static readonly BindableProperty WirelessNetworkTypeProperty = BindableProperty.Create("WirelessNetworkType", typeof(WirelessNetworkType), typeof(DeviceCustomCell), WirelessNetworkType.Primary);
		public WirelessNetworkType WirelessNetworkType { get { return (WirelessNetworkType)GetValue(WirelessNetworkTypeProperty); } set { SetValue(WirelessNetworkTypeProperty, value); } }

		Label networkLabel;
		Label networkRightLabel;
		Image imageWiFiNetwork;

		public WirelessNetworkCustomCell()
		{
			var grid = new Grid()
			{
				BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
			};


			// The icon is a tenth of the screen width scaled by the font scale; for example, a
			// width of 400 with a scale of 1.5 gives a 60 by 60 icon.
			double imageWidth = (App.ScreenWidth / 10);
			imageWidth *= App.FontScaleInformation;

			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			// Star widths of 1, 4 and 2 split the row into sevenths: the icon gets 1/7, the name
			// text 4/7 and the type text 2/7.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

			imageWiFiNetwork = new Image {
				Source = "iconWiFiFilled.png",
				WidthRequest = imageWidth,
				HeightRequest = imageWidth,
				MinimumHeightRequest = imageWidth,
				MinimumWidthRequest = imageWidth,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};

			networkLabel = new Label
			{
				Margin = 5,
				VerticalOptions = LayoutOptions.Center,
			};

			networkRightLabel = new Label
			{
				Margin = 5,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.End
			};

			grid.Children.Add(imageWiFiNetwork, 0, 0);
			grid.Children.Add(networkLabel, 1, 0);
			grid.Children.Add(networkRightLabel, 2, 0);

			grid.Margin = 16;
			View = grid;
		}

		/// <summary>
		/// This overrides the presentation of the cell based on the type of connection. 
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// A null context is skipped, so the labels and icon keep whatever they showed before.
			if (BindingContext != null)
			{
				// Effects are cleared before one tint is added, so a reused cell keeps a single
				// tint instead of stacking one per rebind.
				imageWiFiNetwork.Effects.Clear();
				// The ?? "" guards keep a null Ssid or Name from reaching the formatting helper,
				// which shows the SSID large above the name in a medium font.
				networkLabel.FormattedText = GridCellFormattedTextHelper.TitleDetail(Ssid ?? "", App.FontSizeLarge, Name ?? "", App.FontSizeMedium);
				// The right column shows the enum name of the network type as its title, with an
				// empty detail line.
				networkRightLabel.FormattedText = GridCellFormattedTextHelper.TitleDetail(WirelessNetworkType.ToString() ?? "", App.FontSizeLarge, "", App.FontSizeMedium);

				if (Enabled)
				{
					// Enabled networks get the link colour and disabled ones the gray colour, both
					// read from the application resources.
					imageWiFiNetwork.Effects.Add(new TintImageEffect { TintColor = ((Color)Application.Current.Resources["LinkColor"]) });

				}
				else
				{
					imageWiFiNetwork.Effects.Add(new TintImageEffect { TintColor = ((Color)Application.Current.Resources["AppGray"]) });
				}
			}
		}
    }
}
