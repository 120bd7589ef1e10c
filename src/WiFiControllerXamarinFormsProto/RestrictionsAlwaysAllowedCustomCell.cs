/*
 * Builds a list row for a device that shows its name, IP address, MAC address and manufacturer
 * stacked vertically, with an optional icon on the right. A list's DataTemplate binds item fields
 * to the cell's bindable properties. When the cell receives a new binding context,
 * OnBindingContextChanged copies those property values into the labels and the image. The labels
 * are not bound themselves, so a later change to a property does not reach the screen until the
 * binding context changes again.
 */
using System;
using Xamarin.Forms;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto
{
    public class RestrictionsAlwaysAllowedCustomCell : ViewCell
    {
        #region Private Variables

        /// <summary>
        /// Created once in the constructor; afterwards only their Text, TextColor and Source are
        /// changed, in OnBindingContextChanged.
        /// </summary>
        readonly Label nameLabel;
        readonly Label ipAddressLabel;
        readonly Label macAddressLabel;
        readonly Label deviceManufacurer;
        readonly Image alwaysAllowedImage;

        #endregion

        #region Public Variables

        /// <summary>
        /// The last argument of each BindableProperty.Create is the default value, which the
        /// property holds until a binding supplies one; here it is "Name Holder".
        /// </summary>
        public static readonly BindableProperty DeviceNameDisplayOnlyProperty =
               BindableProperty.Create("DeviceNameDisplayOnly", typeof(string), typeof(RestrictionsAlwaysAllowedCustomCell), "Name Holder");

        public string DeviceNameDisplayOnly
        {
            get { return (string)GetValue(DeviceNameDisplayOnlyProperty); }
            set { SetValue(DeviceNameDisplayOnlyProperty, value); }
        }

        public static readonly BindableProperty DeviceNameProperty =
              BindableProperty.Create("DeviceName", typeof(string), typeof(RestrictionsAlwaysAllowedCustomCell), "Name Holder");

        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        public static readonly BindableProperty DeviceIpAddressProperty=
                    BindableProperty.Create("DeviceIpAddress", typeof(string), typeof(RestrictionsAlwaysAllowedCustomCell), "Ip Address");

        public string DeviceIpAddress
        {
            get { return (string)GetValue(DeviceIpAddressProperty); }
            set { SetValue(DeviceIpAddressProperty, value); }
        }
      
        public static readonly BindableProperty MacAddressProperty =
           BindableProperty.Create("MacAddress", typeof(string), typeof(RestrictionsAlwaysAllowedCustomCell), "Mac Address");

        public string MacAddress
        {
            get { return (string)GetValue(MacAddressProperty); }
            set { SetValue(MacAddressProperty, value); }
        }

        public static readonly BindableProperty DeviceManufacturerProperty =
          BindableProperty.Create("DeviceManufacturer", typeof(string), typeof(RestrictionsAlwaysAllowedCustomCell), "Unknown");

        public string DeviceManufacturer
        {
            get { return (string)GetValue(DeviceManufacturerProperty); }
            set { SetValue(DeviceManufacturerProperty, value); }
        }

        /// <summary>
        /// Feeds AlwaysAllowedImage; the default is false, so a row shows no icon unless the bound
        /// item sets it.
        /// </summary>
        public static readonly BindableProperty UnblockableProperty =
          BindableProperty.Create("Unblockable", typeof(bool), typeof(RestrictionsAlwaysAllowedCustomCell), false);

        public bool Unblockable
        {
            get { return (bool)GetValue(UnblockableProperty); }
            set { SetValue(UnblockableProperty, value); }
        }

        /// <summary>
        /// Not a bindable property: it derives a file name from Unblockable at the moment it is
        /// read, so the icon only follows Unblockable when OnBindingContextChanged reads it. True
        /// gives the icon file name; false gives an empty string.
        /// </summary>
        public string AlwaysAllowedImage
        {
            get
            {
                if (Unblockable == true)
                    return "iconAlwaysAllowed.png";

                else
                    return "";
            }
        }
        #endregion

        #region Constructor

        public RestrictionsAlwaysAllowedCustomCell()
        {
            // One value serves as both the requested and the minimum width and height, so the
            // layout is asked to keep the icon at 45 by 45 even in a tight row.
            var imageSize = 45;

            // Colors are looked up in the application resource dictionary, whose indexer throws
            // when a key is missing, so these keys must exist before any cell is built. All four
            // labels request the same fixed width of 400.
            nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = 20,
                WidthRequest = 400,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start
            };

            ipAddressLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400
            };

            macAddressLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400
            };

            deviceManufacurer = new Label
            {
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 400
            };

            StackLayout layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { nameLabel, ipAddressLabel, macAddressLabel, deviceManufacurer }
            };
         
            alwaysAllowedImage = new Image
            {
                WidthRequest = imageSize,
                HeightRequest = imageSize,
                MinimumHeightRequest = imageSize,
                MinimumWidthRequest = imageSize,              
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
            };

            // The text column sits on the left and the icon is pushed to the end and centered
            // vertically; Thickness(10, 5, 10, 5) is left, top, right, bottom.
            var layoutContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { layout, alwaysAllowedImage },
                Padding = new Thickness(10, 5, 10, 5)
            };

            View = layoutContainer;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs when the cell receives a new item; the template's bindings have already set the
        /// properties by then, so their current values are read here.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // With no item, the controls keep their previous text, color and icon.
            if (BindingContext != null)
            {

                nameLabel.Text = DeviceNameDisplayOnly;
                ipAddressLabel.Text = DeviceIpAddress;
                // The MAC is shown through Common.MacAddressDisplay rather than as the raw bound
                // string.
                macAddressLabel.Text = Common.MacAddressDisplay(MacAddress);
                deviceManufacurer.Text = DeviceManufacturer;
                // A manufacturer text that contains App.AppData.RandomMacAddress as a substring is
                // painted in the AppRed resource color.
                if (DeviceManufacturer.Contains(App.AppData.RandomMacAddress))
                {
                    deviceManufacurer.TextColor = (Color)Application.Current.Resources["AppRed"];
                }

                // Assigning a string converts implicitly to a file image source, using the name
                // AlwaysAllowedImage returns.
                alwaysAllowedImage.Source = AlwaysAllowedImage;
               
            }
        }
        #endregion
    }
}
