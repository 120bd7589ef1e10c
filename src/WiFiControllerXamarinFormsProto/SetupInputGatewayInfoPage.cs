/*
 * Builds the router setup screen, prefilling an address entry with the value from GatewayIpAddress
 * and offering an Http, Https or Auto picker. The same controls are ordered differently per
 * platform: on Android the router icon comes first, and elsewhere it comes last. Tapping Find
 * Router writes the entered address and chosen scheme into the shared App.RouterConfig. It then
 * replaces the app's main page with SearchingForRouterPage inside a new NavigationPage.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using Syncfusion.Licensing;
using WiFiController.Localization.Resources;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.HelperPages;
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.ValueConverters;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using WiFiController.Models.RouterModels;
using Core.Effects;


namespace WiFiControllerXamarinFormsProto
{
	public class SetupInputGatewayInfoPage : ContentPage
	{
        private Entry _IpAddressEntry;
        private Button _runDetectRouterButton;
        private Picker _httpTypePicker;
        /// <summary>
        /// The order matters because the click handler maps index 1 to Https. Auto at index 2, and
        /// an empty selection at index -1, are both saved as Http.
        /// </summary>
        private List<string> HttpSelection = new List<string>() { "Http", "Https", "Auto" };


        public SetupInputGatewayInfoPage()
        {
            Title ="Router Setup";

            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Read once when the page is built. The entry shows this value, but the user may
            // overwrite it before tapping Find Router.
            string gateWayIPAddress = GatewayIpAddress.GetGatewayIpAddress();

            var label1 = new Label
            {
                Text = "Auto Detected Gateway Ip Address",
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = 21
            };

            var label2 = new Label
            {
                Text = "Http Type",
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = 21
            };


            _httpTypePicker = new Picker
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 100,
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                ItemsSource = HttpSelection,
                SelectedItem = "Http",
                FontSize = 21,
                BackgroundColor = (Color)Application.Current.Resources["CellBackground"],
            };

            Image _detectIcon = new Image
            {
                HeightRequest = 150,
                MinimumHeightRequest = 150,
                WidthRequest = 150,
                MinimumWidthRequest = 150,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Source = "router.png"
            };

            // The tint effect recolours the router image with the AppGray resource.
            _detectIcon.Effects.Add(new TintImageEffect()
            {
                TintColor = (Color)Application.Current.Resources["AppGray"]
            });



            // MaxLength caps the input at 40 characters, but no format check is made here.
            // Whatever text is present is copied into RouterConfig as is.
            _IpAddressEntry = new Entry
            {
                Text = gateWayIPAddress,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = 40,
                FontSize = 21,
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                BackgroundColor = (Color)Application.Current.Resources["CellBackground"],
                Placeholder = "Enter Ip Address",
                PlaceholderColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };

            // A horizontal stack that holds only the entry, so the entry can fill the width of its
            // row.
            StackLayout _IpAddressEntryAndChangeIpLabelStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { _IpAddressEntry }
            };


            _runDetectRouterButton = ControlStyles.StandardButton("Find Router", 19);
            _runDetectRouterButton.Clicked += _detectRouterButton_Clicked;


            // Only the first spacer uses this instance. Every later spacer is a new Label object.
            Label _emptyLabel = new Label { Text = " " };


            var _mainStacklayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10, 5, 10, 5)
            };

            // The same controls appear in both branches. The router icon sits at the top on
            // Android and at the bottom on other platforms, and the spacing labels follow it.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                _mainStacklayout.Children.Add(_detectIcon);
                _mainStacklayout.Children.Add(_emptyLabel);
                _mainStacklayout.Children.Add(label1);
                _mainStacklayout.Children.Add(new Label { Text = " " });
                _mainStacklayout.Children.Add(_IpAddressEntryAndChangeIpLabelStackLayout);
                _mainStacklayout.Children.Add(new Label { Text = " " });
                _mainStacklayout.Children.Add(label2);
                _mainStacklayout.Children.Add(_httpTypePicker);
                _mainStacklayout.Children.Add(new Label { Text = " " });
                _mainStacklayout.Children.Add(_runDetectRouterButton);
                _mainStacklayout.Children.Add(new Label { Text = " " });
            }
            else
            {
                _mainStacklayout.Children.Add(label1);
                _mainStacklayout.Children.Add(_emptyLabel);
                _mainStacklayout.Children.Add(_IpAddressEntryAndChangeIpLabelStackLayout);
                _mainStacklayout.Children.Add(new Label { Text = " " });
                _mainStacklayout.Children.Add(label2);
                _mainStacklayout.Children.Add(_httpTypePicker);
                _mainStacklayout.Children.Add(new Label { Text = " " });
                _mainStacklayout.Children.Add(_runDetectRouterButton);
                _mainStacklayout.Children.Add(new Label { Text = " " });
                _mainStacklayout.Children.Add(_detectIcon);
                _mainStacklayout.Children.Add(new Label { Text = " " });
            }
            Content = _mainStacklayout;
        }

        /// <summary>
        /// Only calls the base method, so the detected address is not refreshed when the page
        /// reappears.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void _detectRouterButton_Clicked(object sender, EventArgs e)
        {
            // The button is disabled so that repeated taps do nothing. It is never enabled again,
            // because the page is replaced at the end of this handler.
            _runDetectRouterButton.IsEnabled = false;
            App.RouterConfig.IpAddressv4 = _IpAddressEntry.Text;
            // For example, choosing Https (index 1) stores HttpType.Https, while choosing Http
            // (index 0) or Auto (index 2) stores HttpType.Http.
            App.RouterConfig.HttpType = _httpTypePicker.SelectedIndex == 1? HttpType.Https : HttpType.Http;

            // The search page is wrapped in a fresh NavigationPage, so it can push further pages,
            // while this setup page is dropped together with its old stack.
            var _globalTabbedPage = new NavigationPage(new SearchingForRouterPage())
            {
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
            };
            Application.Current.MainPage = _globalTabbedPage;
        }
    }
}
