/*
 * Renders one row of a device list as a name label plus three tappable images that schedule, block
 * or unblock that device's network access. It keeps the images' tints, tap handlers and pulsing
 * animation in step with the device's restriction state. Values arrive through bindable
 * properties, and OnBindingContextChanged copies them into the views and calls UpdateButtons, the
 * one place that picks tints and turns taps on or off. A tap marks the action in progress on the
 * cell and on the matching App.AppData.AllKnownDevices entry, then calls WiFiControl.Restrict on a
 * background task. A per-MAC MessagingCenter message returns the cell to Idle when the action
 * completes, while a SystemException during the request runs RestoreIdleState instead.
 */
using Core.Effects;
using System;
using System.Threading.Tasks;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// ViewCell whose view tree is built in code; each public bindable property is declared one-way
    /// with a placeholder default.
    /// </summary>
    public class RestrictionsBlockDeviceCustomCell : ViewCell
    {
        /// <summary>
        /// Text shown in the name label. OnBindingContextChanged also compares it with the shared
        /// unknown-device name, ignoring case, to choose the label color.
        /// </summary>
        public static readonly BindableProperty DeviceNameDisplayOnlyProperty = BindableProperty.Create("DeviceNameDisplayOnly", typeof(string), typeof(RestrictionsBlockDeviceCustomCell), "Name Holder", BindingMode.OneWay, propertyChanged: null);
        public string DeviceNameDisplayOnly
        {
            get { return (string)GetValue(DeviceNameDisplayOnlyProperty); }
            set { SetValue(DeviceNameDisplayOnlyProperty, value); }
        }

        /// <summary>
        /// Bound next to DeviceNameDisplayOnly; the label in this cell reads DeviceNameDisplayOnly,
        /// not this value.
        /// </summary>
        public static readonly BindableProperty DeviceNameProperty = BindableProperty.Create("DeviceName", typeof(string), typeof(RestrictionsBlockDeviceCustomCell), "Name Holder", BindingMode.OneWay, propertyChanged: null);
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        public static readonly BindableProperty DeviceIpAddressProperty = BindableProperty.Create("DeviceIpAddress", typeof(string), typeof(RestrictionsBlockDeviceCustomCell), "Ip Address", BindingMode.OneWay, propertyChanged: null);
        public string DeviceIpAddress
        {
            get { return (string)GetValue(DeviceIpAddressProperty); }
            set { SetValue(DeviceIpAddressProperty, value); }
        }

        /// <summary>
        /// Identifies the device. Click handlers find its AllKnownDevices entry by comparing
        /// upper-cased MACs, and it is the suffix of the completion message name.
        /// OnBindingContextChanged treats the default "Mac Address" as meaning no real device is
        /// bound yet.
        /// </summary>
        public static readonly BindableProperty MacAddressProperty = BindableProperty.Create("MacAddress", typeof(string), typeof(RestrictionsBlockDeviceCustomCell), "Mac Address", BindingMode.OneWay, propertyChanged: null);
        public string MacAddress
        {
            get { return (string)GetValue(MacAddressProperty); }
            set { SetValue(MacAddressProperty, value); }
        }

        public static readonly BindableProperty WireTypeProperty = BindableProperty.Create("WireType", typeof(WireType), typeof(RestrictionsBlockDeviceCustomCell), WireType.Unknown, BindingMode.OneWay, propertyChanged: null);
        public WireType WireType
        {
            get { return (WireType)GetValue(WireTypeProperty); }
            set { SetValue(WireTypeProperty, value); }
        }

        public static readonly BindableProperty ConnectedProperty = BindableProperty.Create("Connected", typeof(bool), typeof(RestrictionsBlockDeviceCustomCell), false, BindingMode.OneWay, propertyChanged: null);
        public bool Connected
        {
            get { return (bool)GetValue(ConnectedProperty); }
            set { SetValue(ConnectedProperty, value); }
        }

        /// <summary>
        /// Last known restriction state of the device. UpdateButtons uses it for tints when idle,
        /// and RestoreIdleState falls back to it after a failed request, since a tap changes the
        /// tints but never this property.
        /// </summary>
        public static readonly BindableProperty RestrictModeProperty = BindableProperty.Create("RestrictMode", typeof(RestrictMode), typeof(RestrictionsBlockDeviceCustomCell), RestrictMode.Unrestrict, BindingMode.OneWay, propertyChanged: null);
        public RestrictMode RestrictMode
        {
            get { return (RestrictMode)GetValue(RestrictModeProperty); }
            set { SetValue(RestrictModeProperty, value); }
        }

        public static readonly BindableProperty DeviceManufacturerProperty = BindableProperty.Create("DeviceManufacturer", typeof(string), typeof(RestrictionsBlockDeviceCustomCell), "Unknown", BindingMode.OneWay, propertyChanged: null);
        public string DeviceManufacturer
        {
            get { return (string)GetValue(DeviceManufacturerProperty); }
            set { SetValue(DeviceManufacturerProperty, value); }
        }

        /// <summary>
        /// When true, ScheduleImageColor returns LinkColor before any schedule checks are made.
        /// </summary>
        public static readonly BindableProperty UnblockableProperty = BindableProperty.Create("Unblockable", typeof(bool), typeof(RestrictionsBlockDeviceCustomCell), false, BindingMode.OneWay, propertyChanged: null);
        public bool Unblockable
        {
            get { return (bool)GetValue(UnblockableProperty); }
            set { SetValue(UnblockableProperty, value); }
        }

        /// <summary>
        /// The default Schedule instance is created once, when the property is registered, so every
        /// unbound cell shares it. An empty Name on the bound schedule is what hides the schedule
        /// image.
        /// </summary>
        public static readonly BindableProperty ScheduleAssignedProperty = BindableProperty.Create("ScheduleAssigned", typeof(Schedule), typeof(RestrictionsBlockDeviceCustomCell), new Schedule(), BindingMode.OneWay, propertyChanged: null);
        public Schedule ScheduleAssigned
        {
            get { return (Schedule)GetValue(ScheduleAssignedProperty); }
            set { SetValue(ScheduleAssignedProperty, value); }
        }

        /// <summary>
        /// Idle, or the action in progress (Blocking, Unblocking, Scheduling). UpdateButtons uses
        /// it to choose between enabling taps and showing an in-progress pulse, and each animation
        /// loop runs only while it keeps its matching value.
        /// </summary>
        public static readonly BindableProperty DeviceDetailsActionProperty = BindableProperty.Create("DeviceDetailsAction", typeof(DeviceDetailsAction), typeof(RestrictionsBlockDeviceCustomCell), DeviceDetailsAction.Idle, BindingMode.OneWay, propertyChanged: null);
        public DeviceDetailsAction DeviceDetailsAction
        {
            get { return (DeviceDetailsAction)GetValue(DeviceDetailsActionProperty); }
            set { SetValue(DeviceDetailsActionProperty, value); }
        }

        Label nameLabel;

        Image scheduleImage;

        Image pauseImage;

        Image playImage;

        /// <summary>
        /// Recognizers are kept in fields so UpdateButtons can detach them during an action and
        /// reattach the same instances once idle.
        /// </summary>
        TapGestureRecognizer scheduleImageTapped;
        TapGestureRecognizer pauseImageTapped;
        TapGestureRecognizer playImageTapped;

        /// <summary>
        /// A single flag shared by all three animations, so only one pulse loop is started at a
        /// time. The loops never clear it; the completion handlers and RestoreIdleState do.
        /// </summary>
        private bool isAnimating;

        /// <summary>
        /// Returns an icon name only for RestrictMode.Schedule; every other mode yields an empty
        /// string.
        /// </summary>
        public string ScheduleImageFile
        {
            get
            {
                if (RestrictMode == RestrictMode.Schedule)
                {
                    return "iconWiFiFilled.png";
                }
                return "";
            }
        }

        /// <summary>
        /// Checks run in order. Unblockable gives LinkColor, and a null schedule or one with an
        /// empty name gives Transparent. An enabled schedule is AppRed while IsScheduleActive
        /// reports it active and LinkColor otherwise. A disabled schedule, or an exception from
        /// IsScheduleActive, gives AppGray.
        /// </summary>
        public Color ScheduleImageColor
        {
            get
            {
                if (Unblockable)
                    return (Color)App.Current.Resources["LinkColor"];
                else if (ScheduleAssigned == null)
                    return Color.Transparent;
                else if (String.IsNullOrEmpty(ScheduleAssigned.Name))
                    return Color.Transparent;
                else if (ScheduleAssigned.Enabled == true)
                {
                    try
                    {
                        if (App.Controller.IsScheduleActive(ScheduleAssigned))
                        {
                            return (Color)App.Current.Resources["AppRed"];
                        }
                        else
                        {
                            return (Color)App.Current.Resources["LinkColor"];
                        }
                    }
                    catch (Exception)
                    {
                        return (Color)App.Current.Resources["AppGray"];
                    }

                }
                else
                    return (Color)App.Current.Resources["AppGray"];  
            }
        }

        /// <summary>
        /// Builds the view tree once; bound values reach the views later, in
        /// OnBindingContextChanged.
        /// </summary>
        public RestrictionsBlockDeviceCustomCell()
        {
            Grid grid = new Grid();
            this.isAnimating = false;

            // Icon edge scales with screen width and font scale: on a 360-unit-wide screen 360 / 9
            // = 40, and with a font scale of 1.2 the icons are 48 square. The minimum size
            // requests use the same value.
            double IMAGE_SIZE = App.ScreenWidth / 9;
            IMAGE_SIZE *= App.FontScaleInformation;


            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // Star widths 6:1:1:1 split the row into ninths, so the name takes 6/9 and each icon
            // column 1/9. This matches the ScreenWidth / 9 icon size before font scaling and
            // before the 20-unit margin.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


            // Text here is the property default; OnBindingContextChanged overwrites it once a real
            // device is bound.
            nameLabel = new Label
            {
                Text = DeviceNameDisplayOnly,
                TextColor = (Color)App.Current.Resources["TextPrimaryColor"],
                FontSize = App.FontSizeLarge,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center
            };

            scheduleImage = new Image
            {
                Source = "scheduleBtn.png",
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = IMAGE_SIZE,
                HeightRequest = IMAGE_SIZE,
                MinimumHeightRequest = IMAGE_SIZE,
                MinimumWidthRequest = IMAGE_SIZE
            };

            // Each image gets its own recognizer, which forwards sender and args unchanged to the
            // matching click handler.
            scheduleImageTapped = new TapGestureRecognizer();
            scheduleImageTapped.Tapped += (s, e) =>
            {
                ScheduleImageBtn_Clicked(s, e);
            };
            scheduleImage.GestureRecognizers.Add(scheduleImageTapped);

            pauseImage = new Image
            {
                Source = "pauseBtn.png",
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = IMAGE_SIZE,
                HeightRequest = IMAGE_SIZE,
                MinimumHeightRequest = IMAGE_SIZE,
                MinimumWidthRequest = IMAGE_SIZE
            };

            pauseImageTapped = new TapGestureRecognizer();
            pauseImageTapped.Tapped += (s, e) =>
            {
                PauseImageBtn_Clicked(s, e);
            };
            pauseImage.GestureRecognizers.Add(pauseImageTapped);

            playImage = new Image
            {
                Source = "playBtn.png",
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = IMAGE_SIZE,
                HeightRequest = IMAGE_SIZE,
                MinimumHeightRequest = IMAGE_SIZE,
                MinimumWidthRequest = IMAGE_SIZE
            };

            playImageTapped = new TapGestureRecognizer();
            playImageTapped.Tapped += (s, e) =>
            {
                PlayImageBtn_Clicked(s, e);
            };
            playImage.GestureRecognizers.Add(playImageTapped);

            // Column order is name, schedule, pause (block), play (unblock).
            grid.Children.Add(nameLabel, 0, 0);
            grid.Children.Add(scheduleImage, 1, 0);
            grid.Children.Add(pauseImage, 2, 0);
            grid.Children.Add(playImage, 3, 0);

            grid.Margin = 20;
            View = grid;
        }

        /// <summary>
        /// Unblocks the device. When App.IsBlockingIAP is set and restrictions are not purchased,
        /// the tap is silently ignored. When ConnectivityHelper.IsMyWifi returns false, the whole
        /// MainPage is replaced with ErrorNotYourWiFiPage and no request is made.
        /// </summary>
        void PlayImageBtn_Clicked(object sender, EventArgs e)
        {
            if (App.IsBlockingIAP)
            {
                if (!App.MyAppIAPInventory.IsRestrictionsPurchased)
                    return;
            }

            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            // Setting Unblocking before UpdateButtons sends it down the non-idle branch, which
            // detaches all three taps, tints play green and starts the pulse. The explicit
            // StartAnimationUnrestrictAsync call that follows finds isAnimating already true and
            // returns.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                DeviceDetailsAction = DeviceDetailsAction.Unblocking;
                UpdateButtons(WiFiController.Models.RouterModels.RestrictMode.Unrestrict);

                StartAnimationUnrestrictAsync();
            });

            // The pending action is also written to the shared device entry, matched by
            // case-insensitive MAC, so it is recorded in app data and not only in this cell's
            // property.
            int appDataIndex = App.AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == this.MacAddress.ToUpper());
            App.AppData.AllKnownDevices[appDataIndex].DeviceDetailsAction = DeviceDetailsAction.Unblocking;

            // The request runs on a task started explicitly below. Inside it, the completion
            // subscription is first posted to the main thread, then Restrict is called with the
            // matching entry and RestrictMode.Unrestrict.
            Task task = new Task(() =>
            {
                try
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // The message name carries the MAC, so only this device's completion
                        // reaches this cell. The handler unsubscribes itself so it fires once,
                        // returns the cell to Idle, redraws with the mode carried in the message
                        // and clears isAnimating. The pulse loop then stops after its current
                        // cycle.
                        MessagingCenter.Subscribe<object, DeviceDetails>(this, "DeviceRestrictionsCompleted_" + MacAddress, (senderMessage, arg) =>
                        {
                            MessagingCenter.Unsubscribe<object, DeviceDetails>(this, "DeviceRestrictionsCompleted_" + MacAddress);
                            DeviceDetailsAction = DeviceDetailsAction.Idle;
                            UpdateButtons(arg.RestrictMode);

                            isAnimating = false;

                        });
                    });

                    WiFiControl.Restrict(App.AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == this.MacAddress.ToUpper()), WiFiController.Models.RouterModels.RestrictMode.Unrestrict);
                }
                catch (SystemException)
                {
                    // Only SystemException-derived failures are handled. The shared entry is reset
                    // to Idle and the cell is restored on the main thread.
                    App.AppData.AllKnownDevices[appDataIndex].DeviceDetailsAction = DeviceDetailsAction.Idle;
                    MainThread.BeginInvokeOnMainThread(RestoreIdleState);
                }

            });

            task.Start();
        }

        /// <summary>
        /// Same flow as PlayImageBtn_Clicked, but with the Blocking action, the pause image pulsing
        /// red, and RestrictMode.Block passed to Restrict.
        /// </summary>
        void PauseImageBtn_Clicked(object sender, EventArgs e)
        {
            if (App.IsBlockingIAP)
            {
                if (!App.MyAppIAPInventory.IsRestrictionsPurchased)
                    return;
            }

            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {

                DeviceDetailsAction = DeviceDetailsAction.Blocking;
                UpdateButtons(WiFiController.Models.RouterModels.RestrictMode.Block);
                StartAnimationBlockAsync();
            });

            int appDataIndex = App.AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == this.MacAddress.ToUpper());
            App.AppData.AllKnownDevices[appDataIndex].DeviceDetailsAction = DeviceDetailsAction.Blocking;

            Task task = new Task(() =>
            {
                try
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Subscribe<object, DeviceDetails>(this, "DeviceRestrictionsCompleted_" + MacAddress, (senderMessage, arg) =>
                        {
                            MessagingCenter.Unsubscribe<object, DeviceDetails>(this, "DeviceRestrictionsCompleted_" + MacAddress);
                            DeviceDetailsAction = DeviceDetailsAction.Idle;
                            UpdateButtons(arg.RestrictMode);

                            isAnimating = false;
                        });
                    });

                    // Find repeats the MAC match so the device entry itself, not its index, is
                    // passed to Restrict.
                    WiFiControl.Restrict(App.AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == this.MacAddress.ToUpper()), WiFiController.Models.RouterModels.RestrictMode.Block);

                }
                catch (SystemException)
                {
                    App.AppData.AllKnownDevices[appDataIndex].DeviceDetailsAction = DeviceDetailsAction.Idle;
                    MainThread.BeginInvokeOnMainThread(RestoreIdleState);
                }

            });

            task.Start();
        }

        /// <summary>
        /// Same flow again with Scheduling and RestrictMode.Schedule. The schedule icon's tint
        /// depends on whether IsScheduleActive reports ScheduleAssigned as active.
        /// </summary>
        void ScheduleImageBtn_Clicked(object sender, EventArgs e)
        {
            if (App.IsBlockingIAP)
            {
                if (!App.MyAppIAPInventory.IsRestrictionsPurchased)
                    return;
            }

            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                DeviceDetailsAction = DeviceDetailsAction.Scheduling;
                UpdateButtons(WiFiController.Models.RouterModels.RestrictMode.Schedule);

                StartAnimationScheduleAsync();
            });

            int appDataIndex = App.AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == this.MacAddress.ToUpper());
            App.AppData.AllKnownDevices[appDataIndex].DeviceDetailsAction = DeviceDetailsAction.Scheduling;

            Task task = new Task(() =>
            {
                try
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Subscribe<object, DeviceDetails>(this, "DeviceRestrictionsCompleted_" + MacAddress, (senderMessage, arg) =>
                        {
                            MessagingCenter.Unsubscribe<object, DeviceDetails>(this, "DeviceRestrictionsCompleted_" + MacAddress);
                            DeviceDetailsAction = DeviceDetailsAction.Idle;
                            UpdateButtons(arg.RestrictMode);

                            isAnimating = false;
                        });
                    });

                    WiFiControl.Restrict(App.AppData.AllKnownDevices.Find(m => m.MacAddress.ToUpper() == this.MacAddress.ToUpper()), WiFiController.Models.RouterModels.RestrictMode.Schedule);

                }
                catch (SystemException)
                {
                    App.AppData.AllKnownDevices[appDataIndex].DeviceDetailsAction = DeviceDetailsAction.Idle;
                    MainThread.BeginInvokeOnMainThread(RestoreIdleState);
                }
            });

            task.Start();

        }

        /// <summary>
        /// Failure path. It drops any pending completion subscription so a late message no longer
        /// reaches the cell, goes Idle, and redraws from the RestrictMode property. A tap never
        /// changes that property, so the tints return to their state before the tap.
        /// </summary>
        private void RestoreIdleState()
        {
            MessagingCenter.Unsubscribe<object, DeviceDetails>(this, "DeviceRestrictionsCompleted_" + MacAddress);
            DeviceDetailsAction = DeviceDetailsAction.Idle;
            UpdateButtons(RestrictMode);
            isAnimating = false;
        }

        /// <summary>
        /// Rebuilds the icon state from scratch; effects are cleared first so tints never stack.
        /// </summary>
        private void UpdateButtons(RestrictMode restrictMode)
        {
            scheduleImage.Effects.Clear();
            pauseImage.Effects.Clear();
            playImage.Effects.Clear();

            // Idle: taps are reattached, with Contains checks so no recognizer is added twice, and
            // the tints show the given mode. Mixed leaves all three icons gray.
            if (DeviceDetailsAction == DeviceDetailsAction.Idle)
            {
                if(!scheduleImage.GestureRecognizers.Contains(scheduleImageTapped))
                    scheduleImage.GestureRecognizers.Add(scheduleImageTapped);
                if (!pauseImage.GestureRecognizers.Contains(pauseImageTapped))
                    pauseImage.GestureRecognizers.Add(pauseImageTapped);
                if (!playImage.GestureRecognizers.Contains(playImageTapped))
                    playImage.GestureRecognizers.Add(playImageTapped);

                switch (restrictMode)
                {
                    case WiFiController.Models.RouterModels.RestrictMode.Block:
                        scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppRed"] });
                        playImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        break;

                    case WiFiController.Models.RouterModels.RestrictMode.Schedule:
                        // The schedule icon is AppRed while the assigned schedule is active and
                        // LinkColor while it is not, the same split ScheduleImageColor makes.
                        Color scheduleColor = App.Controller.IsScheduleActive(ScheduleAssigned) ? (Color)App.Current.Resources["AppRed"] : (Color)App.Current.Resources["LinkColor"];
                        scheduleImage.Effects.Add(new TintImageEffect { TintColor = scheduleColor });
                        pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        break;

                    case WiFiController.Models.RouterModels.RestrictMode.Unrestrict:
                        scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGreen"] });
                        break;

                    case WiFiController.Models.RouterModels.RestrictMode.Mixed:
                        scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        break;
                };
            }
            else
            {
                // During an action every tap is detached, so another tap cannot start a second
                // request until the cell is Idle again. Remove simply returns false if the
                // recognizer is already absent.
                scheduleImage.GestureRecognizers.Remove(scheduleImageTapped);
                pauseImage.GestureRecognizers.Remove(pauseImageTapped);
                playImage.GestureRecognizers.Remove(playImageTapped);

                // Each action case tints the icons as its target mode would and starts the
                // matching pulse. Starting is a no-op while any pulse loop is already running.
                switch (DeviceDetailsAction)
                {
                    
                    case DeviceDetailsAction.Blocking:
                        scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppRed"] });
                        playImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        StartAnimationBlockAsync();
                        break;
                    case DeviceDetailsAction.Scheduling:
                        Color scheduleColor = App.Controller.IsScheduleActive(ScheduleAssigned) ? (Color)App.Current.Resources["AppRed"] : (Color)App.Current.Resources["LinkColor"];
                        scheduleImage.Effects.Add(new TintImageEffect { TintColor = scheduleColor });
                        pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        StartAnimationScheduleAsync();
                        break;

                    case DeviceDetailsAction.Unblocking:
                        scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new TintImageEffect { TintColor = (Color)App.Current.Resources["AppGreen"] });
                        StartAnimationUnrestrictAsync();
                        break;
                }
            }
        }

        /// <summary>
        /// Runs when the cell is bound or rebound; this is where bound values first reach the
        /// views.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // The MAC still holds its default text, so no real device is bound yet and the
                // views are left unchanged.
                if (MacAddress == "Mac Address")
                {
                    return;
                }

                nameLabel.Text = DeviceNameDisplayOnly;
                // Unknown devices get their name drawn in AppRed; both sides are lower-cased
                // before comparing.
                nameLabel.TextColor = DeviceNameDisplayOnly.ToLower() == WiFiController.Models.Helpers.Common.UnknownDeviceName.ToLower() ? (Color)App.Current.Resources["AppRed"] : (Color)App.Current.Resources["TextPrimaryColor"];

                UpdateButtons(RestrictMode);

                // The schedule image is shown only when the assigned schedule has a name.
                if (!String.IsNullOrEmpty(ScheduleAssigned.Name))
                {
                    scheduleImage.IsVisible = true;
                }
                else
                {
                    scheduleImage.IsVisible = false;
                }

                // When the bound state shows an action in progress, UpdateButtons above has
                // already detached the taps and started the pulse. This subscription lets the cell
                // leave that state when the device's completion message arrives.
                if (DeviceDetailsAction != DeviceDetailsAction.Idle)
                    MessagingCenter.Subscribe<object, DeviceDetails>(this, "DeviceRestrictionsCompleted_" + MacAddress, (senderMessage, arg) =>
                    {
                        MessagingCenter.Unsubscribe<object, DeviceDetails>(this, "DeviceRestrictionsCompleted_" + MacAddress);
                        DeviceDetailsAction = DeviceDetailsAction.Idle;
                        UpdateButtons(arg.RestrictMode);

                        this.isAnimating = false;
                    });
            }
        }

        /// <summary>
        /// Pulses the play icon: each cycle waits 200 ms, fades out, waits 200 ms, then fades back
        /// in. The loop condition is checked only between cycles, so the icon ends fully visible.
        /// Callers do not wait on this async void method, and the isAnimating guard keeps repeated
        /// calls from starting parallel loops.
        /// </summary>
        private async void StartAnimationUnrestrictAsync()
        {
            if (this.isAnimating == false)
            {
                this.isAnimating = true;
                while (DeviceDetailsAction == DeviceDetailsAction.Unblocking)
                {
                    await Task.Delay(200);
                    await playImage.FadeTo(0);
                    await Task.Delay(200);
                    await playImage.FadeTo(1);
                }
            }
        }

        /// <summary>
        /// Same pulse for the pause icon, running while the action stays Blocking.
        /// </summary>
        private async void StartAnimationBlockAsync()
        {
            if (this.isAnimating == false)
            {
                this.isAnimating = true;
                // isAnimating stays true when the loop ends; only the completion handler or
                // RestoreIdleState resets it.
                while (DeviceDetailsAction == DeviceDetailsAction.Blocking)
                {
                    await Task.Delay(200);
                    await pauseImage.FadeTo(0);
                    await Task.Delay(200);
                    await pauseImage.FadeTo(1);
                }
            }
        }

        /// <summary>
        /// Same pulse for the schedule icon, running while the action stays Scheduling.
        /// </summary>
        private async void StartAnimationScheduleAsync()
        {
            if (this.isAnimating == false)
            {
                this.isAnimating = true;
                while (DeviceDetailsAction == DeviceDetailsAction.Scheduling)
                {
                    await Task.Delay(200);
                    await scheduleImage.FadeTo(0);
                    await Task.Delay(200);
                    await scheduleImage.FadeTo(1);
                }
            }
        }
    }
}
