/*
 * Shows one wireless network's SSID and passphrase and a QR code that encodes them, offers a share
 * button, and copies the passphrase to the clipboard each time the page appears. The constructor
 * builds the code image and a single-column grid; `OnAppearing` handles the clipboard copy.
 */
using System;
using System.IO;
using System.Net.Http;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using WiFiController.Models.RouterModels;

using WiFiControllerXamarinFormsProto.HelperPages;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.Interfaces;
using WiFiControllerXamarinFormsProto.Styles;
using WiFiController.Localization.Resources;
using Plugin.StoreReview;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// Detail page pushed from `WiFiPage` for one selected `WirelessNetwork`.
    /// </summary>
    public class WiFiPageCredentials : ContentPage
    {
        WirelessNetwork _wirelessNetwork;
        /// <summary>
        /// Stays null if building the code fails, which leaves the image cell empty.
        /// </summary>
        public ImageSource BarcodeImageSource { get; set; }

        public WiFiPageCredentials(WirelessNetwork wirelessNetwork)
        {
            _wirelessNetwork = wirelessNetwork;
            Title = AppResource.TextWiFiCredentials; // "WiFi Credentials";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            var barcodeService = DependencyService.Resolve<IBarcodeService>();
            // Shares the network held in `_wirelessNetwork`, the one passed to the constructor.
            ToolbarItems.Add(new ToolbarItem("Share", "settingsShare.png", () => { ShareHelper.ShareWiFi(_wirelessNetwork); return; }));

            string TextToEncode;
            try
            {
                // encode control characters other than last semicolon
                string zSSID = wirelessNetwork.Ssid.Replace("\"","\\\"").Replace(";", "\\;").Replace(",", "\\,").Replace(":", "\\:");
                // A null `Ssid` or `Passphrase` throws here; the catch logs it and the page shows
                // the labels without a code.
                string zPass = wirelessNetwork.Passphrase.Replace("\"", "\\\"").Replace(";", "\\;").Replace(",", "\\,").Replace(":", "\\:");
                // Builds the "WIFI:" QR payload with S (SSID), T (security, fixed to WPA), P
                // (password) and H (hidden, fixed to false). For example, SSID "a;b" with password
                // "x:y" becomes "WIFI:S:a\;b;T:WPA;P:x\:y;H:false;".
                TextToEncode = "WIFI:S:"+ zSSID +";T:WPA;P:"+ zPass+ ";H:false;";

                // The code is drawn as a square three quarters of the screen width; at a width of
                // 400 that gives 300 by 300.
                System.IO.Stream stream = barcodeService.ConvertImageStream(TextToEncode, (int)(App.ScreenWidth * 0.75), (int)(App.ScreenWidth * 0.75));
                BarcodeImageSource = ImageSource.FromStream(() => stream);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Viewing Wifi credentials failed with {ex}");
            }

            var image = new Image { Source = BarcodeImageSource };
            var background = new BoxView { BackgroundColor = Color.White };

            Grid grid = new Grid();
            int gridRow = 0;

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // The fourth row's fixed height equals the code's side length, so the image fills it;
            // the three rows above size to their labels.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(App.ScreenWidth * 0.75, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // The title and detail are both empty, so this row holds only the margin and the
            // formatted text's default height.
            Label labelInstruction = new Label()
            {
                Margin = 5,
                 FormattedText = GridCellFormattedTextHelper.TitleDetail("", App.FontSizeLarge, "", App.FontSizeMedium),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };

            grid.Children.Add(labelInstruction, 0, gridRow);
            gridRow++;
            Label labelSsid = new Label()
            {
                Margin = 5,
                FormattedText = GridCellFormattedTextHelper.TitleDetail(wirelessNetwork.Ssid, App.FontSizeLarge, "Wireless Network", App.FontSizeMedium),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };

            grid.Children.Add(labelSsid, 0, gridRow);
            gridRow++;
            Label labelPassword = new Label()
            {
                Margin = 5,
                FormattedText = GridCellFormattedTextHelper.TitleDetail(wirelessNetwork.Passphrase, App.FontSizeLarge, "Wireless Password", App.FontSizeMedium),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };

            grid.Children.Add(labelPassword, 0, gridRow);
            gridRow++;

            // The white box and the code share a cell, so the code is drawn on white whatever the
            // page background is.
            grid.Children.Add(background, 0, gridRow);
            grid.Children.Add(image, 0, gridRow);
            gridRow++;
            grid.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            Content = new ScrollView { Content = grid };
        }
        /// <summary>
        /// Copies the passphrase and shows a toast on every appearance, including returns from
        /// pages pushed on top. Exceptions thrown synchronously here are swallowed so that showing
        /// the page is not interrupted.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
            Clipboard.SetTextAsync(_wirelessNetwork.Passphrase);
            DependencyService.Resolve<IToastMessage>().LongAlert("WiFi Password Copied to Clipboard");
            }
             catch (Exception)
            {
                
            }
        }
    }
}
