/*
 * Draws one row of the connected-devices list. Bindable properties hold the device's data. The
 * constructor builds a grid with four labels and two icons, sized differently on phones and on
 * other idioms. OnBindingContextChanged copies the current property values into those views and
 * gets icon files and tint colors from the computed properties. The shown code has no
 * property-changed callbacks, so the labels and icons change only when the binding context
 * changes, not when a single property changes later.
 */
using System;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using Xamarin.Forms;
using Core.Effects;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// Device Cell contains UI declaration for each
    /// row in the connected devices list on the main page
    /// </summary>
    public class DeviceCustomCell : ViewCell
    {
        public static readonly BindableProperty DeviceNameProperty = BindableProperty.Create(
            propertyName: "DeviceName",
            returnType: typeof(string),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: "Name Holder",
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// This is the text the name label shows. It is compared case-insensitively with
        /// Common.UnknownDeviceName to choose a red or primary text color. When nothing is bound,
        /// it shows the default "Name Holder".
        /// </summary>
        public static readonly BindableProperty DeviceNameDisplayOnlyProperty = BindableProperty.Create(
            propertyName: "DeviceNameDisplayOnly",
            returnType: typeof(string),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: "Name Holder",
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty DeviceIpAddressProperty = BindableProperty.Create(
            propertyName: "DeviceIpAddress",
            returnType: typeof(string),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: "Ip Address",
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty MacAddressProperty = BindableProperty.Create(
            propertyName: "MacAddress",
            returnType: typeof(string),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: "Mac Address",
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Only Wired selects the wired icons. Every other value, including the default Unknown,
        /// gets the WiFi icons.
        /// </summary>
        public static readonly BindableProperty WireTypeProperty = BindableProperty.Create(
            propertyName: "WireType",
            returnType: typeof(WireType),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: WireType.Unknown,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Affects only the connection icon's tint. When false, the tint is gray whatever the
        /// restriction.
        /// </summary>
        public static readonly BindableProperty ConnectedProperty = BindableProperty.Create(
            propertyName: "Connected",
            returnType: typeof(bool),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Block switches the connection icon to its locked variant and tints it red. Schedule is
        /// the only mode in which the status icon's tint depends on whether the schedule is active.
        /// </summary>
        public static readonly BindableProperty RestrictModeProperty = BindableProperty.Create(
            propertyName: "RestrictMode",
            returnType: typeof(RestrictMode),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: RestrictMode.Unrestrict,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty DeviceManufacturerProperty = BindableProperty.Create(
            propertyName: "DeviceManufacturer",
            returnType: typeof(string),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: "Unknown",
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty DeviceOrderProperty = BindableProperty.Create(
            propertyName: "DeviceOrder",
            returnType: typeof(Int32),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: 1000,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Takes precedence over any schedule: an unblockable device always shows the
        /// always-allowed icon in the link color.
        /// </summary>
        public static readonly BindableProperty UnblockableProperty = BindableProperty.Create(
            propertyName: "Unblockable",
            returnType: typeof(bool),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The default Schedule object is created once, in the static initializer, so every cell
        /// without a bound value shares that one instance. A schedule whose Name is null or empty
        /// counts as no schedule.
        /// </summary>
        public static readonly BindableProperty ScheduleAssignedProperty = BindableProperty.Create(
            propertyName: "ScheduleAssigned",
            returnType: typeof(Schedule),
            declaringType: typeof(DeviceCustomCell),
            defaultValue: new Schedule(),
            defaultBindingMode: BindingMode.OneWay);

        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        public string DeviceNameDisplayOnly
        {
            get { return (string)GetValue(DeviceNameDisplayOnlyProperty); }
            set { SetValue(DeviceNameDisplayOnlyProperty, value); }
        }

        public string DeviceIpAddress
        {
            get { return (string)GetValue(DeviceIpAddressProperty); }
            set { SetValue(DeviceIpAddressProperty, value); }
        }

        public string MacAddress
        {
            get { return (string)GetValue(MacAddressProperty); }
            set { SetValue(MacAddressProperty, value); }
        }

        public RestrictMode RestrictMode
        {
            get { return (RestrictMode)GetValue(RestrictModeProperty); }
            set { SetValue(RestrictModeProperty, value); }
        }

        public WireType WireType
        {
            get { return (WireType)GetValue(WireTypeProperty); }
            set { SetValue(WireTypeProperty, value); }
        }

        public string DeviceManufacturer
        {
            get { return (string)GetValue(DeviceManufacturerProperty); }
            set { SetValue(DeviceManufacturerProperty, value); }
        }

        public bool Connected
        {
            get { return (bool)GetValue(ConnectedProperty); }
            set { SetValue(ConnectedProperty, value); }
        }

        public bool Unblockable
        {
            get { return (bool)GetValue(UnblockableProperty); }
            set { SetValue(UnblockableProperty, value); }
        }

        public int DeviceOrder
        {
            get { return (int)GetValue(DeviceOrderProperty); }
            set { SetValue(DeviceOrderProperty, value); }
        }

        public Schedule ScheduleAssigned
        {
            get { return (Schedule)GetValue(ScheduleAssignedProperty); }
            set { SetValue(ScheduleAssignedProperty, value); }
        }

        /// <summary>
        /// Checks run in priority order: unblockable first, then a missing schedule, then an
        /// unnamed one. An empty string means no status icon, and OnBindingContextChanged then
        /// clears the image. For example, Unblockable true with a named schedule still gives the
        /// always-allowed icon.
        /// </summary>
        public string Image1ImageFile
        {
            get
            {
                if (this.Unblockable)
                {
                    return "iconAlwaysAllowed.png";
                }

                if (ScheduleAssigned == null)
                    return "";

                if (String.IsNullOrEmpty(ScheduleAssigned.Name))
                    return "";

                return "iconScheduled.png";
            }
        }

        /// <summary>
        /// Uses the same precedence as Image1ImageFile, so a cell whose icon file is empty gets
        /// Transparent here. With a named schedule, only Schedule mode asks App.Controller whether
        /// it is active: red if active, link color if not. Any other mode, such as Block with a
        /// named schedule, gives the scheduled icon in gray.
        /// </summary>
        public Color Image1Color
        {
            get
            {
                if (this.Unblockable)
                {
                    return (Color)Application.Current.Resources["LinkColor"];
                }

                if (ScheduleAssigned == null)
                    return Color.Transparent;

                if (String.IsNullOrEmpty(ScheduleAssigned.Name))
                    return Color.Transparent;

                if (RestrictMode == RestrictMode.Schedule)
                {
                    // If the activity check throws, the exception is swallowed and the icon is
                    // tinted gray, so a failed check cannot stop the row from drawing.
                    try
                    {
                        if (App.Controller.IsScheduleActive(ScheduleAssigned))
                            return (Color)Application.Current.Resources["AppRed"];
                        else
                            return (Color)Application.Current.Resources["LinkColor"];
                    }
                    catch (Exception)
                    {
                        return (Color)Application.Current.Resources["AppGray"];
                    }
                }
                else
                    return (Color)Application.Current.Resources["AppGray"];
            }
        }

        /// <summary>
        /// Four results: wired or wireless, each with a locked variant when RestrictMode is Block.
        /// Connected is not consulted here, only in the tint.
        /// </summary>
        public string WireTypeImageFile
        {
            get
            {
                if (this.WireType == WireType.Wired)
                {
                    if (this.RestrictMode == RestrictMode.Block)
                        return "iconWiredNetworkLocked.png";

                    return "iconWiredNetwork.png";
                }

                if (this.RestrictMode == RestrictMode.Block)
                    return "iconWiFiFilledLock.png";

                return "iconWiFiFilled.png";
            }
        }

        public Color WireTypeImageColor
        {
            get
            {
                // Connected is tested before RestrictMode, so a disconnected device in Block mode
                // shows gray, not red.
                if (!Connected)
                    return (Color)Application.Current.Resources["AppGray"]; // unknown state, return gray
                else if (this.RestrictMode == RestrictMode.Block)
                    return (Color)Application.Current.Resources["AppRed"]; // locked, already paused.  Return red.
                else
                    return (Color)Application.Current.Resources["LinkColor"]; // unlocked, not paused.  Return blue link color.

            }
        }

        /// <summary>
        /// These views are created once, in the constructor. OnBindingContextChanged rewrites their
        /// Text, TextColor, Source and effects each time the context changes.
        /// </summary>
        private Label nameLabel;
        private Label ipAddressLabel;
        private Label macAddressLabel;
        private Label manufacturerLabel;

        /// <summary>
        /// image1 shows the status icon (always allowed or scheduled), and image2 shows the
        /// connection-type icon.
        /// </summary>
        private Image image1;
        private Image image2;

        public DeviceCustomCell() : base()
        {
            // On phones, both icons get a fixed 30-unit square. On other idioms, their size is
            // left to the grid, with an 8-unit margin, and they later span two rows.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                int deviceImageSize = 30;
                this.image1 = new Image
                {
                    WidthRequest = deviceImageSize,
                    HeightRequest = deviceImageSize,
                    MinimumHeightRequest = deviceImageSize,
                    MinimumWidthRequest = deviceImageSize,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.End,
                }; ;
                this.image2 = new Image
                {
                    WidthRequest = deviceImageSize,
                    HeightRequest = deviceImageSize,
                    MinimumHeightRequest = deviceImageSize,
                    MinimumWidthRequest = deviceImageSize,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.End,
                };
            }
            else
            {
                this.image1 = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = 8,
                }; ;
                this.image2 = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = 8,
                };
            }

            // Rows are weighted 2:1:1, so the name row gets half the height. The eight columns
            // total 10 stars: column 0 takes 3/10 of the width and each of the others 1/10.
            var container = new Grid()
            {
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"],
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                }
            };

            this.nameLabel = new Label()
            {
                FontSize = App.FontSizeLarge,
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                VerticalTextAlignment = TextAlignment.Center,
            };
            this.ipAddressLabel = new Label()
            {
                FontSize = App.FontSizeMedium,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
            };
            this.macAddressLabel = new Label()
            {
                FontSize = App.FontSizeMedium,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
            };
            this.manufacturerLabel = new Label()
            {
                FontSize = App.FontSizeMedium,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.End,
            };

            // Children.Add takes the column first, then the row. The name, IP and MAC labels start
            // in column 0 and span four columns, 60% of the width. In the bottom row, the
            // manufacturer label covers columns 1–6, right-aligned and tail-truncated, so it sits
            // in the same columns as the MAC label. image1 covers columns 4–5 and image2 columns
            // 5–6 of the top row.
            container.Children.Add(nameLabel, 0, 0);
            Grid.SetColumnSpan(nameLabel, 4);
            container.Children.Add(ipAddressLabel, 0, 1);
            Grid.SetColumnSpan(ipAddressLabel, 4);
            container.Children.Add(macAddressLabel, 0, 2);
            Grid.SetColumnSpan(macAddressLabel, 4);
            container.Children.Add(manufacturerLabel, 1, 2);
            Grid.SetColumnSpan(manufacturerLabel, 6);
            container.Children.Add(image1, 4, 0);
            Grid.SetColumnSpan(image1, 2);
            container.Children.Add(image2, 5, 0);
            Grid.SetColumnSpan(image2, 2);

            if (Device.Idiom == TargetIdiom.Phone)
            {
                container.Margin = 8;
            }
            else
            {
                container.Margin = 16;
                // On non-phone idioms, the icons also extend into the IP row, so they have two
                // rows of height to scale into.
                Grid.SetRowSpan(image1, 2);
                Grid.SetRowSpan(image2, 2);
            }

            View = container;
        }

        /// <summary>
        /// Fills the views from the bound properties and picks the icons.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context leaves the views as they were instead of reading defaults into them.
            if (this.BindingContext is null)
                return;
            // Clearing first matters: without it, each rebinding would add another TintImageEffect
            // to the same image, stacking one tint per context change.
            this.image1.Effects.Clear();
            this.image2.Effects.Clear();

            this.nameLabel.Text = this.DeviceNameDisplayOnly;
            // ToLower on both sides makes the unknown-name match case-insensitive, so an unnamed
            // device stands out in red.
            this.nameLabel.TextColor = this.DeviceNameDisplayOnly.ToLower() == Common.UnknownDeviceName.ToLower()
                ? (Color)Application.Current.Resources["AppRed"]
                : (Color)Application.Current.Resources["TextPrimaryColor"];
            this.ipAddressLabel.Text = this.DeviceIpAddress;
            // The raw MAC goes through Common.MacAddressDisplay and then
            // MacAddressHelper.DisplayMacAddress before it is shown.
            this.macAddressLabel.Text = Helpers.MacAddressHelper.DisplayMacAddress(Common.MacAddressDisplay(this.MacAddress));
            this.manufacturerLabel.Text = this.DeviceManufacturer;
            // An exact, case-sensitive comparison with App.AppData.RandomMacAddress, unlike the
            // name check. On a match, the manufacturer text turns red; otherwise the secondary
            // color is set back, since the label may still hold red from an earlier context.
            if (this.DeviceManufacturer == App.AppData.RandomMacAddress)
            {
                manufacturerLabel.TextColor = (Color)Application.Current.Resources["AppRed"];
            }
            else
            {
                manufacturerLabel.TextColor = (Color)Application.Current.Resources["TextSecondaryColor"];
            }

            // Reads the computed file once, so the schedule and unblockable checks do not run
            // twice.
            var image1File = Image1ImageFile;

            if (!String.IsNullOrEmpty(image1File))
            {
                this.image1.Source = image1File;
                this.image1.Effects.Add(new TintImageEffect
                {
                    TintColor = this.Image1Color,
                });
            }
            else
            {
                // An empty source removes the icon left from a previous context. No tint effect is
                // added here, and the effects were already cleared above.
                this.image1.Source = "";
            }

            // The connection icon always gets a file and a tint, since WireTypeImageFile never
            // returns empty.
            this.image2.Source = this.WireTypeImageFile;
            this.image2.Effects.Add(new TintImageEffect
            {
                TintColor = this.WireTypeImageColor,
            });
        }
    }
}
