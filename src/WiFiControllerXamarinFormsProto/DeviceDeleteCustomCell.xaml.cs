/*
 * Builds a list row for a network device in code: a grid showing the device name, IP address,
 * formatted MAC address, a manufacturer or "Delete" caption and two tinted status icons. Callers
 * set the bindable properties, and the computed getters turn them into icon file names and tint
 * colours taken from the application's resource dictionary. The labels and images are filled only
 * in OnBindingContextChanged, which reads the property values at that moment. The row therefore
 * shows whatever was set when its binding context last changed to a non-null value. When Hide is
 * true the row shows a red delete layout instead of the status icons.
 */
using Core.Effects;
using System;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class DeviceDeleteCustomCell : ViewCell
    {
        /// <summary>
        /// The default values given here are what the getters return until a value is set or bound.
        /// </summary>
        public static readonly BindableProperty DeviceNameProperty = BindableProperty.Create(nameof(DeviceName), typeof(string), typeof(DeviceCustomCell), "Name Holder");
        public static readonly BindableProperty DeviceNameDisplayNameProperty = BindableProperty.Create(nameof(DeviceNameDisplayName), typeof(string), typeof(DeviceCustomCell), "Name Holder");
        public static readonly BindableProperty DeviceIpAddressProperty = BindableProperty.Create(nameof(DeviceIpAddress), typeof(string), typeof(DeviceCustomCell), "Ip Address");
        public static readonly BindableProperty MacAddressProperty = BindableProperty.Create(nameof(MacAddress), typeof(string), typeof(DeviceCustomCell), "Mac Address");
        /// <summary>
        /// The default is Wireless, so a cell with no wire type set shows the Wi-Fi icon.
        /// </summary>
        public static readonly BindableProperty WireTypeProperty = BindableProperty.Create(nameof(WireType), typeof(WireType), typeof(DeviceCustomCell), WireType.Wireless);
        public static readonly BindableProperty ConnectedProperty = BindableProperty.Create(nameof(Connected), typeof(bool), typeof(DeviceCustomCell), false);
        public static readonly BindableProperty HideProperty = BindableProperty.Create(nameof(Hide), typeof(bool), typeof(DeviceCustomCell), false);
        /// <summary>
        /// The default is Unrestrict, so an unset cell gets the unlocked icon variants and the link
        /// colour when connected.
        /// </summary>
        public static readonly BindableProperty RestrictModeProperty = BindableProperty.Create(nameof(RestrictMode), typeof(RestrictMode), typeof(DeviceCustomCell), RestrictMode.Unrestrict);

        public static readonly BindableProperty DeviceManufacturerProperty = BindableProperty.Create(nameof(DeviceManufacturer), typeof(String), typeof(DeviceCustomCell), "Unknown");

        public static readonly BindableProperty DeviceOrderProperty = BindableProperty.Create(nameof(DeviceOrder), typeof(int), typeof(DeviceCustomCell), 1000);

        public static readonly BindableProperty UnblockableProperty = BindableProperty.Create(nameof(Unblockable), typeof(bool), typeof(DeviceCustomCell), false);

        /// <summary>
        /// The default Schedule is created once when the class initializes, so every cell without
        /// its own schedule shares that same instance.
        /// </summary>
        public static readonly BindableProperty ScheduleAssignedProperty = BindableProperty.Create(nameof(ScheduleAssigned), typeof(Schedule), typeof(DeviceCustomCell), new Schedule());

        /// <summary>
        /// These controls are created in the constructor and refilled by hand in
        /// OnBindingContextChanged; none of them is bound to the properties.
        /// </summary>
        private Label nameLabel;
        private Label ipAddressLabel;
        private Label macAddressLabel;
        private Label manufacturerLabel;
        private Image image1;
        private Image image2;

        public string DeviceName
        {
            get => (string)GetValue(DeviceNameProperty);
            set => SetValue(DeviceNameProperty, value);
        }
        public string DeviceNameDisplayName
        {
            get => (string)GetValue(DeviceNameDisplayNameProperty);
            set => SetValue(DeviceNameDisplayNameProperty, value);
        }
        public string DeviceIpAddress
        {
            get => (string)GetValue(DeviceIpAddressProperty);
            set => SetValue(DeviceIpAddressProperty, value);
        }
        public string MacAddress
        {
            get => (string)GetValue(MacAddressProperty);
            set => SetValue(MacAddressProperty, value);
        }
        public RestrictMode RestrictMode
        {
            get => (RestrictMode)GetValue(RestrictModeProperty);
            set => SetValue(RestrictModeProperty, value);
        }

        public WireType WireType
        {
            get => (WireType)GetValue(WireTypeProperty);
            set => SetValue(WireTypeProperty, value);
        }

        public string DeviceManufacturer
        {
            get => (string)GetValue(DeviceManufacturerProperty);
            set => SetValue(DeviceManufacturerProperty, value);
        }

        public bool Connected
        {
            get => (bool)GetValue(ConnectedProperty);
            set => SetValue(ConnectedProperty, value);
        }

        public bool Hide
        {
            get => (bool)GetValue(HideProperty);
            set => SetValue(HideProperty, value);
        }

        public bool Unblockable
        {
            get => (bool)GetValue(UnblockableProperty);
            set => SetValue(UnblockableProperty, value);
        }
        public int DeviceOrder
        {
            get => (int)GetValue(DeviceOrderProperty);
            set => SetValue(DeviceOrderProperty, value);
        }
        public Schedule ScheduleAssigned
        {
            get => (Schedule)GetValue(ScheduleAssignedProperty);
            set => SetValue(ScheduleAssignedProperty, value);
        }
        /// <summary>
        /// Unblockable takes priority over any schedule. An empty string means no icon, and
        /// OnBindingContextChanged then clears image1 rather than adding a tint.
        /// </summary>
        public string Image1ImageFile
        {
            get
            {
                if (Unblockable)
                {
                    return "iconAlwaysAllowed.png";
                }
                if (ScheduleAssigned is null)
                {
                    return "";
                }
                if (string.IsNullOrEmpty(ScheduleAssigned.Name))
                {
                    return "";
                }
                else
                {
                    return "iconScheduled.png";
                }
            }
        }
        /// <summary>
        /// Follows the same precedence as Image1ImageFile. For a named, enabled schedule the
        /// controller decides: active gives AppRed, inactive gives LinkColor, and an exception from
        /// the check also gives AppRed. A disabled schedule gives AppGray. Example: Unblockable
        /// false, a schedule with a name, enabled, reported active, gives AppRed.
        /// </summary>
        public Color Image1Color
        {
            get
            {
                if (Unblockable)
                {
                    return (Color)Application.Current.Resources["LinkColor"];
                }
                if (ScheduleAssigned is null)
                {
                    return Color.Transparent;
                }
                if (string.IsNullOrEmpty(ScheduleAssigned.Name))
                {
                    return Color.Transparent;
                }
                if (ScheduleAssigned.Enabled)
                {
                    try
                    {
                        if (App.Controller.IsScheduleActive(ScheduleAssigned))
                        {
                            return (Color)Application.Current.Resources["AppRed"];
                        }
                        else
                        {
                            return (Color)Application.Current.Resources["LinkColor"];
                        }
                    }
                    catch (Exception)
                    {
                        return (Color)Application.Current.Resources["AppRed"]; ;
                    }
                }
                else
                {
                    return (Color)Application.Current.Resources["AppGray"];
                }
            }
        }
        /// <summary>
        /// Any value other than Wired, including the default Wireless, gets a Wi-Fi icon; Block
        /// selects the locked variant. Example: Wired with Block gives iconWiredNetworkLocked.png.
        /// </summary>
        public string WireTypeImageFile
        {
            get
            {
                if (WireType == WireType.Wired)
                {
                    if(RestrictMode == RestrictMode.Block)
                    {
                        return "iconWiredNetworkLocked.png";
                    }
                    return "iconWiredNetwork.png";
                }
                else
                {
                    if (RestrictMode == RestrictMode.Block)
                    {
                        return "iconWiFiFilledLock.png";
                    }
                    return "iconWiFiFilled.png";
                }
            }
        }
        /// <summary>
        /// Connection is checked first, so a disconnected device is gray even when blocked; only a
        /// connected, blocked device is red.
        /// </summary>
        public Color WireTypeImageColor
        {
            get
            {
                if (!Connected)
                {
                    return (Color)Application.Current.Resources["AppGray"];
                }
                if (RestrictMode == RestrictMode.Block)
                {
                    return (Color)Application.Current.Resources["AppRed"];
                }
                return (Color)Application.Current.Resources["LinkColor"];
            }
        }

        public DeviceDeleteCustomCell()
        {
            // Both icons use the same 30-unit size, and the minimum requests stop the layout from
            // shrinking them below it.
            var imageSize = 30;
            image1 = new Image()
            {
                WidthRequest = imageSize,
                HeightRequest = imageSize,
                MinimumHeightRequest = imageSize,
                MinimumWidthRequest = imageSize,
                Aspect = Aspect.AspectFit,

                HorizontalOptions = LayoutOptions.End,
            };
            image2 = new Image()
            {
                WidthRequest = imageSize,
                HeightRequest = imageSize,
                MinimumHeightRequest = imageSize,
                MinimumWidthRequest = imageSize,
                Aspect = Aspect.AspectFit,

                HorizontalOptions = LayoutOptions.End,
            };

            var grid = new Grid { BackgroundColor = (Color)Application.Current.Resources["backgroundColor"] };
            // Star heights 2:1:1 give the name row half the cell height and the IP and MAC rows a
            // quarter each.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });//Row 0
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });//Row 1
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });//Row 2


            // Star widths 3,1,1,1,1,1 total 8 shares, so the name column gets 3/8 of the width and
            // each other column 1/8.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }); //The Name
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            nameLabel = new Label
            {
                FontSize = App.FontSizeLarge,
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                VerticalTextAlignment = TextAlignment.Center,
            };
            ipAddressLabel = new Label
            {
                FontSize = App.FontSizeMedium,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
            };
            macAddressLabel = new Label
            {
                FontSize = App.FontSizeMedium,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],

            };
            manufacturerLabel = new Label()
            {
                FontSize = App.FontSizeMedium,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            // Children.Add takes column then row. The three text labels span columns 0 to 3,
            // leaving columns 4 and 5 to the icons.
            grid.Children.Add(nameLabel, 0, 0);
            Grid.SetColumnSpan(nameLabel, 4);
            grid.Children.Add(ipAddressLabel, 0, 1);
            Grid.SetColumnSpan(ipAddressLabel, 4);
            grid.Children.Add(macAddressLabel, 0, 2);
            Grid.SetColumnSpan(macAddressLabel, 4);
            // The manufacturer shares row 2 with the MAC address from column 1 onward; end
            // alignment and tail truncation keep it right-aligned and cut long names.
            grid.Children.Add(manufacturerLabel, 1, 2);
            Grid.SetColumnSpan(manufacturerLabel, 6);
            // image1 starts at column 4 and image2 at column 5, both end-aligned, so the wire-type
            // icon sits at the right edge.
            grid.Children.Add(image1, 4, 0);
            Grid.SetColumnSpan(image1, 2);
            grid.Children.Add(image2, 5, 0);
            Grid.SetColumnSpan(image2, 2);

            grid.Margin = 8;
            View = grid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context leaves the previous texts and icons in place.
            if (this.BindingContext != null)
            {
                // Each pass adds new TintImageEffect instances, so clearing first keeps one tint
                // per image when the cell receives another context; without it tints would pile
                // up.
                image1.Effects.Clear();
                image2.Effects.Clear();

                nameLabel.Text = DeviceNameDisplayName;
                ipAddressLabel.Text = DeviceIpAddress;
                // The MAC address goes through Common.MacAddressDisplay and then
                // MacAddressHelper.DisplayMacAddress before display.
                macAddressLabel.Text = MacAddressHelper.DisplayMacAddress(Common.MacAddressDisplay(MacAddress));
                // Delete mode replaces the manufacturer caption with red "Delete", removes the
                // status icon and shows a red delete icon.
                if (Hide)
                {
                    manufacturerLabel.Text = "Delete";
                    manufacturerLabel.TextColor = (Color)Application.Current.Resources["AppRed"];
                    image1.Source = "";
                    image2.Source = "delete.png";
                    image2.Effects.Add(new TintImageEffect() { TintColor = (Color)Application.Current.Resources["AppRed"] });
                    // Returning here skips the manufacturer text and status icons, so Image1Color
                    // and App.Controller are not consulted in delete mode.
                    return;
                }
                manufacturerLabel.Text = DeviceManufacturer;
                // A manufacturer equal to App.AppData.RandomMacAddress is shown in red. The else
                // branch must reset the colour, because the delete layout or an earlier pass may
                // have left it red.
                if(DeviceManufacturer == App.AppData.RandomMacAddress)
                {
                    manufacturerLabel.TextColor = (Color)Application.Current.Resources["AppRed"];
                }
                else
                {
                    manufacturerLabel.TextColor = (Color)Application.Current.Resources["TextSecondaryColor"];
                }
                // The getter is read once into a local so the name check and the assigned source
                // use the same value.
                var image1Name = Image1ImageFile;
                if (!string.IsNullOrEmpty(image1Name))
                {
                    image1.Source = image1Name;
                    image1.Effects.Add(new TintImageEffect() { TintColor = Image1Color });
                }
                else
                {
                    // Clearing the source drops an icon left from a previous context when the new
                    // device has no schedule icon.
                    image1.Source = "";
                }

                // image2 always gets a wire-type icon here, tinted by connection and block state.
                var image2Name = WireTypeImageFile;
                image2.Source = image2Name;
                image2.Effects.Add(new TintImageEffect() { TintColor = WireTypeImageColor });
            }
        }
    }
}
