/*
 * Builds one list cell for a named group of devices: a card with an avatar, the group name and
 * three image buttons that block, unblock or schedule the whole group, plus optional detail rows
 * for the group's schedule and each device. Bound properties name the group, and most other state
 * is read back from App.AppData by that name. A button tap checks the purchase and the network,
 * marks the group and the cell with an in-progress GroupAction, and redraws through UpdateUi,
 * which disables taps and pulses the tapped image. It then calls Helpers.WiFiControl.RestrictGroup
 * inside a Task. Detail rows are appended to the same grid in OnBindingContextChanged, created
 * once and refreshed by the two UpdateDeviceViewData overloads.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using WiFiController.Models.RouterModels;
using WiFiController.Models.Helpers;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.UI.Views;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// A ViewCell whose view is a rounded Frame around one 7-column Grid. The first four rows form
    /// the card, and detail rows are appended below them when App.FilterPeople is "Detail". The
    /// INavigation passed in is used only to push the group editing page when the card is tapped.
    /// </summary>
    public class PeopleCustomCellGrid : ViewCell
    {
        Label? personNameLabel;
        INavigation MyNavigation;
        ActivityIndicator? restrictionActivity;
        Image? scheduleImage;
        Image? pauseImage;
        Image? playImage;
        AvatarView? avatarView;
        /// <summary>
        /// The three tap recognizers are kept as fields so UpdateUi can detach them while an action
        /// runs and reattach the same instances when the group is idle again.
        /// </summary>
        TapGestureRecognizer? scheduleImageTapped;
        TapGestureRecognizer? pauseImageTapped;
        TapGestureRecognizer? playImageTapped;
        /// <summary>
        /// Set by the first pulse loop that starts and checked by all three, so at most one pulse
        /// loop runs in this cell at a time.
        /// </summary>
        bool isAnimating;

        /// <summary>
        /// Guard against appending the device rows or the schedule rows a second time when the
        /// binding context changes again, since each population call adds new grid rows.
        /// </summary>
        bool isDevicesGridPopulated;
        bool isScheduleGridPopulated;
        /// <summary>
        /// The single grid holds both the card and any detail rows; the Populate methods append
        /// rows to its end.
        /// </summary>
        Grid? grid;
        Label? ProfileScheduleLabel;
        Image? ProfileScheduleImage;
        CircleImage? sundayButton;
        CircleImage? mondayButton;
        CircleImage? tuesdayButton;
        CircleImage? wednesdayButton;
        CircleImage? thursdayButton;
        CircleImage? fridayButton;
        CircleImage? satButton;
        Label? sundayLabel;
        Label? mondayLabel;
        Label? tuesdayLabel;
        Label? wednesdayLabel;
        Label? thursdayLabel;
        Label? fridayLabel;
        Label? satLabel;
        Label? scheduleRestrictTimeLabel;

        /// <summary>
        /// Side length of one of the seven grid columns. It is also the height of each card row
        /// and, scaled by 0.6 or 0.7, the size of spacers and small icons.
        /// </summary>
        double widthOfCell;

        /// <summary>
        /// One entry per device row, in the order the rows were created. OnBindingContextChanged
        /// refreshes entry i from Devices[i], so this order has to match Devices.
        /// </summary>
        List<PeopleDeviceCustomCellGridRowItem> DevicesViews { get; set; }

        public DeviceGroups DeviceGroup
        {
            get
            {
                // Looks the group up by Name on every read. List.Find returns null when no group
                // matches, which is why ResetGroupActionToIdle tests for null.
                return App.AppData.UsersGroups.Find(m => m.Name == Name);
            }
        }

        /// <summary>
        /// All eight bindable properties default to two-way binding. Name reads as "Name Holder"
        /// until a binding sets it.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindableProperty.Create("Name", typeof(string), typeof(PeopleCustomCellGrid), "Name Holder", defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// The default List and Schedule are each built once when these static fields initialise,
        /// so every cell that never receives a value reads the same instance.
        /// </summary>
        public static readonly BindableProperty AssignedDevicesProperty = BindableProperty.Create("AssignedDevices", typeof(List<string>), typeof(PeopleCustomCellGrid), new List<string>(), BindingMode.TwoWay);
        public static readonly BindableProperty ScheduleAssignedProperty = BindableProperty.Create("ScheduleAssigned", typeof(Schedule), typeof(PeopleCustomCellGrid), new Schedule(), BindingMode.TwoWay);
        /// <summary>
        /// GroupOrder defaults to 1000 and GroupAction to Idle. IsStockImage defaults to false,
        /// which makes the avatar show initials.
        /// </summary>
        public static readonly BindableProperty GroupOrderProperty = BindableProperty.Create("GroupOrder", typeof(int), typeof(PeopleCustomCellGrid), 1000, BindingMode.TwoWay);
        public static readonly BindableProperty HappyPictureLocationProperty = BindableProperty.Create("HappyPictureLocation", typeof(string), typeof(PeopleCustomCellGrid), "", BindingMode.TwoWay);
        public static readonly BindableProperty SadPictureLocationProperty = BindableProperty.Create("SadPictureLocation", typeof(string), typeof(PeopleCustomCellGrid), "", BindingMode.TwoWay);
        public static readonly BindableProperty GroupActionProperty = BindableProperty.Create("GroupAction", typeof(GroupAction), typeof(PeopleCustomCellGrid), GroupAction.Idle, BindingMode.TwoWay);
        public static readonly BindableProperty IsStockImageProperty = BindableProperty.Create("IsStockImage", typeof(bool), typeof(PeopleCustomCellGrid), false, BindingMode.TwoWay);

        public bool IsStockImage
        {
            get { return (bool)GetValue(IsStockImageProperty); }
            set { SetValue(IsStockImageProperty, value); }
        }


        /// <summary>
        /// Set by someone else, Name of the group we are dealing with
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Bound Set by someone else, List of mac addresses, we are joining together in to a list of devices
        /// </summary>
        public List<string> AssignedDevices
        {
            get { return (List<string>)GetValue(AssignedDevicesProperty); }
            set { SetValue(AssignedDevicesProperty, value); }
        }

        /// <summary>
        /// Resolves AssignedDevices into device details through App.AppData on each read, so every
        /// Devices access in OnBindingContextChanged repeats that lookup.
        /// </summary>
        public List<DeviceDetails> Devices
        {
            get { return App.AppData.GetAllKnownDevices(AssignedDevices); }
        }


        /// <summary>
        /// Bound Set by someone else, get or set the current schedule assigned to this resrictions
        /// </summary>
        public Schedule ScheduleAssigned
        {
            get { return (Schedule)GetValue(ScheduleAssignedProperty); }
            set { SetValue(ScheduleAssignedProperty, value); }
        }


        public int GroupOrder
        {
            get { return (int)GetValue(GroupOrderProperty); }
            set { SetValue(GroupOrderProperty, value); }
        }

        public GroupAction GroupAction
        {
            get { return (GroupAction)GetValue(GroupActionProperty); }
            set { SetValue(GroupActionProperty, value); }
        }


        public string HappyPictureLocation
        {
            get { return (string)GetValue(HappyPictureLocationProperty); }
            set { SetValue(HappyPictureLocationProperty, value); }
        }

        public string SadPictureLocation
        {
            get { return (string)GetValue(SadPictureLocationProperty); }
            set { SetValue(SadPictureLocationProperty, value); }
        }


        /// <summary>
        /// Determine overall group restrict mode
        /// </summary>
        public RestrictMode RestrictMode
        {
            // Recomputed from App.AppData by group name on every read rather than stored in the
            // cell.
            get { return App.AppData.GroupGetOverallRestrictMode(this.Name); }
        }


        /// <summary>
        /// Determine if any devices in group, are scheduled, and that scheduler on app is user scheduler
        /// </summary>
        public bool IsUserScheduled
        {
            // True only when the router's scheduler type is ScheduleType.Router and the assigned
            // schedule has a non-empty name. ScheduleAssigned must not be null here, which holds
            // for the bindable default.
            get { return (App.AppData.RouterDetails.SchedulerType == ScheduleType.Router && !String.IsNullOrEmpty(this.ScheduleAssigned.Name));}
        }

        /// <summary>
        /// Colours for the daily schedule's day circles: the On set marks days included in the
        /// schedule's Days flags, the Off set the rest. They are read from application resources
        /// when the cell is constructed, so those resource keys must exist by then.
        /// </summary>
        Color colorPrimaryOn = (Color)Application.Current.Resources["AppRed"];
        Color colorSecondaryOn = (Color)Application.Current.Resources["LinkColor"];
        Color colorPrimaryTextOn = Color.White;

        readonly Color colorPrimaryOff = (Color)Application.Current.Resources["AppGray"];
        readonly Color colorSecondaryOff = (Color)Application.Current.Resources["LinkColor"];
        readonly Color colorPrimaryTextOff = Color.White;

        /// <summary>
        /// Builds the whole card once. Nothing here depends on the bound values, which arrive later
        /// through OnBindingContextChanged.
        /// </summary>
        public PeopleCustomCellGrid(INavigation navigation)
        {
            DevicesViews = new List<PeopleDeviceCustomCellGridRowItem>();
            MyNavigation = navigation;
            Color cellLabelColor = (Color)Application.Current.Resources["TextPrimaryColor"];
            Color linkcolor = (Color)Application.Current.Resources["LinkColor"];

            Color CellBackground = (Color)Application.Current.Resources["CellBackground"];

            var frame = new Frame { VerticalOptions = LayoutOptions.Start, CornerRadius = 20, BackgroundColor = CellBackground, Margin = new Thickness(16) };

            grid = new Grid();

            // Splits the screen width, less 100 units, into seven columns, then scales the result
            // by the font factor. For example, a width of 400 at scale 1 gives 300 / 7 ≈ 42.9 per
            // column; at scale 1.2 it becomes about 51.4.
            widthOfCell = (App.ScreenWidth - 100) / 7;
            widthOfCell = widthOfCell * App.FontScaleInformation;
            //Rows 4 , profile and buttons
            grid.RowDefinitions.Add(new RowDefinition { Height = this.widthOfCell });
            // Four fixed rows, each one column width high. The avatar fills all four rows, the
            // name the first two and the action buttons the fourth.
            grid.RowDefinitions.Add(new RowDefinition { Height = this.widthOfCell });
            grid.RowDefinitions.Add(new RowDefinition { Height = this.widthOfCell });
            grid.RowDefinitions.Add(new RowDefinition { Height = this.widthOfCell });
            // Every column gets the same star weight, so the seven columns share the card width
            // equally whatever widthOfCell is.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(this.widthOfCell, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(this.widthOfCell, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(this.widthOfCell, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(this.widthOfCell, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(this.widthOfCell, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(this.widthOfCell, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(this.widthOfCell, GridUnitType.Star) });

            personNameLabel = new Label { FontAttributes = FontAttributes.Bold, FontSize = 25, TextColor = cellLabelColor, HorizontalTextAlignment = TextAlignment.Center };

            scheduleImage = new Image()
            {
                Source = "scheduleBtn.png",
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = widthOfCell,
                HeightRequest = widthOfCell,
                MinimumHeightRequest = widthOfCell,
                MinimumWidthRequest = widthOfCell
            };
            // The handler forwards to ScheduleImageBtn_Clicked. The recognizer is attached here so
            // taps work before UpdateUi first runs.
            scheduleImageTapped = new TapGestureRecognizer();
            scheduleImageTapped.Tapped += (s, e) =>
            {
                this.ScheduleImageBtn_Clicked(s, e);
            };
            scheduleImage.GestureRecognizers.Add(scheduleImageTapped);


            pauseImage = new Image()
            {
                Source = "pauseBtn.png",
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = widthOfCell,
                HeightRequest = widthOfCell,
                MinimumHeightRequest = widthOfCell,
                MinimumWidthRequest = widthOfCell
            };
            pauseImageTapped = new TapGestureRecognizer();
            pauseImageTapped.Tapped += (s, e) =>
            {
                this.PauseImageBtn_Clicked(s, e);
            };
            pauseImage.GestureRecognizers.Add(pauseImageTapped);

            playImage = new Image()
            {
                Source = "playBtn.png",
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = widthOfCell,
                HeightRequest = widthOfCell,
                MinimumHeightRequest = widthOfCell,
                MinimumWidthRequest = widthOfCell
            };
            playImageTapped = new TapGestureRecognizer();
            playImageTapped.Tapped += (s, e) =>
            {
                this.PlayImageBtn_Clicked(s, e);
            };
            playImage.GestureRecognizers.Add(playImageTapped);


            // Created already spinning. UpdateUi decides whether it shows by toggling IsVisible,
            // and it sets the spinner's colour for each action.
            restrictionActivity = new ActivityIndicator() { IsRunning = true };

            // A size of four columns matches the 4x4 span the avatar gets below.
            avatarView = new AvatarView() { Aspect = Aspect.AspectFit, Size = widthOfCell * 4, BorderColor = linkcolor };

            grid.Children.Add(avatarView, 0, 0);
            Grid.SetColumnSpan(avatarView, 4);
            Grid.SetRowSpan(avatarView, 4);

            // A tap on the card frame opens the edit page for DeviceGroup, which is null when no
            // group has this Name.
            TapGestureRecognizer tapGestureRecognizerPerson = new TapGestureRecognizer();
            tapGestureRecognizerPerson.Tapped += (s, e) =>
            {
                //Launch page
                this.MyNavigation.PushAsync(new PeoplePageCrud(this.DeviceGroup, false, false));
            };

            // Added after the avatar in the same cells, so the spinner draws over the avatar while
            // an action is running.
            grid.Children.Add(restrictionActivity, 0, 0);
            Grid.SetColumnSpan(restrictionActivity, 4);
            Grid.SetRowSpan(restrictionActivity, 4);

            // The name sits to the right of the avatar, across the last three columns and the top
            // two rows. Row 2 of these columns stays empty.
            grid.Children.Add(personNameLabel, 4, 0);
            Grid.SetColumnSpan(personNameLabel, 3);
            Grid.SetRowSpan(personNameLabel, 2);

            // The action buttons share the bottom card row: schedule in column 4, pause in 5 and
            // play in 6.
            grid.Children.Add(pauseImage, 5, 3);
            grid.Children.Add(playImage, 6, 3);
            grid.Children.Add(scheduleImage, 4, 3);

            frame.GestureRecognizers.Add(tapGestureRecognizerPerson);

            frame.Content = grid;
            this.View = frame;

        }

        /// <summary>
        /// Redraws the three action buttons from two inputs. When GroupAction is Idle, the given
        /// restrictMode picks the tints; otherwise the running GroupAction does, and taps are
        /// disabled. Callers pass the mode to show, which can differ from the group's computed
        /// RestrictMode while a change is pending.
        /// </summary>
        void UpdateUi(RestrictMode restrictMode)
        {
            // Effects are cleared first because each branch adds a new tint effect. Without this
            // step, tints from earlier calls would stack on the images.
            scheduleImage.Effects.Clear();
            pauseImage.Effects.Clear();
            playImage.Effects.Clear();

            if (this.GroupAction == GroupAction.Idle)
            {
                restrictionActivity.IsVisible = false;
                // The Contains checks keep a recognizer from being added twice, which would run
                // its handler twice per tap.
                if (!scheduleImage.GestureRecognizers.Contains(scheduleImageTapped))
                {
                    scheduleImage.GestureRecognizers.Add(scheduleImageTapped);
                }
                if (!pauseImage.GestureRecognizers.Contains(pauseImageTapped))
                {
                    pauseImage.GestureRecognizers.Add(pauseImageTapped);
                }
                if (!playImage.GestureRecognizers.Contains(playImageTapped))
                {
                    playImage.GestureRecognizers.Add(playImageTapped);
                }
                // In the idle state the button for the current mode is coloured and the others are
                // gray. Mixed, where the group has no single mode, leaves all three gray.
                switch (restrictMode)
                {
                    case RestrictMode.Block:

                        scheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
                        playImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });

                        break;

                    case RestrictMode.Schedule:

                        // Red when App.Controller reports the assigned schedule as currently
                        // active, the link colour when it is not.
                        Color scheduleImageColor = App.Controller.IsScheduleActive(ScheduleAssigned) ? (Color)Application.Current.Resources["AppRed"] : (Color)Application.Current.Resources["LinkColor"];
                        scheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = scheduleImageColor });
                        pauseImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });

                        break;

                    case RestrictMode.Unrestrict:
                        scheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGreen"] });

                        break;

                    case RestrictMode.Mixed:
                        scheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });

                        break;
                }
            }
            else
            {
                // While an action is in progress the buttons lose their tap recognizers, so a
                // second tap cannot start another RestrictGroup call until the cell returns to
                // Idle.
                scheduleImage.GestureRecognizers.Remove(scheduleImageTapped);
                pauseImage.GestureRecognizers.Remove(pauseImageTapped);
                playImage.GestureRecognizers.Remove(playImageTapped);

                // Each in-progress action colours the spinner, tints its own button and starts the
                // matching pulse loop. A GroupAction value not listed here only removes taps and
                // shows the spinner.
                switch (this.GroupAction)
                {
                    case GroupAction.Blocking:
                        this.restrictionActivity.Color = (Color)Application.Current.Resources["AppRed"];
                        scheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
                        playImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        StartAnimationBlockAsync();
                        break;

                    case GroupAction.Scheduling:
                        this.restrictionActivity.Color = (Color)Application.Current.Resources["LinkColor"];
                        Color scheduleImageColor = App.Controller.IsScheduleActive(ScheduleAssigned) ? (Color)Application.Current.Resources["AppRed"] : (Color)Application.Current.Resources["LinkColor"];
                        scheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = scheduleImageColor });
                        pauseImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        StartAnimationScheduleAsync();
                        break;

                    // The pulse starts before the tints are added. The order has no visible effect
                    // because the loop waits 200 ms before its first fade.
                    case GroupAction.Unblocking:
                        this.restrictionActivity.Color = (Color)Application.Current.Resources["AppGreen"];
                        StartAnimationUnrestrictAsync();
                        scheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        pauseImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
                        playImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGreen"] });
                        break;
                }
                restrictionActivity.IsVisible = true;
                // While busy, the avatar source is set from the group's state through the helper,
                // whichever avatar style was chosen at binding.
                avatarView.Source = Helpers.DeviceGroupHelper.PersonIsHappyOrSadSourceImage(this.DeviceGroup);
            }
        }

        /// <summary>
        /// Returns the cell to Idle on the main thread. It clears the in-progress action on the
        /// shared group record, if one still matches Name, and on the cell, then redraws with the
        /// group's current RestrictMode. That redraw hides the spinner and reattaches the tap
        /// recognizers. Changing GroupAction also ends any pulse loop at its next check.
        /// </summary>
        void ResetGroupActionToIdle()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                var group = this.DeviceGroup;
                if (group != null)
                {
                    group.GroupAction = GroupAction.Idle;
                }
                this.GroupAction = GroupAction.Idle;
                this.UpdateUi(this.RestrictMode);
            });
        }

        /// <summary>
        /// Handles the play button. After the purchase and Wi-Fi checks, it marks the group as
        /// Unblocking, redraws, and asks Helpers.WiFiControl.RestrictGroup to set the group to
        /// RestrictMode.Unrestrict.
        /// </summary>
        void PlayImageBtn_Clicked(object sender, EventArgs e)
        {
            // When IAP blocking is on and restrictions have not been purchased, the tap is ignored
            // with no feedback.
            if (App.IsBlockingIAP && !App.MyAppIAPInventory.IsRestrictionsPurchased)
            {
                return;
            }
            // When the phone is not on the expected Wi-Fi, the app's main page is replaced by the
            // error page and nothing is sent to the router.
            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            // The router call runs inside a started Task rather than directly in the tap handler.
            // Every UI change inside it goes through MainThread.BeginInvokeOnMainThread.
            var task = new Task(() =>
            {
                try
                {
                    // Marks the group record and the cell as Unblocking before the UI update is
                    // queued, so UpdateUi sees a non-idle GroupAction and disables the buttons.
                    int i = App.AppData.UsersGroups.FindIndex(m => m.Name == this.Name);
                    if (i >= 0)
                    {
                        App.AppData.UsersGroups[i].GroupAction = GroupAction.Unblocking;
                        this.GroupAction = GroupAction.Unblocking;
                    }
                    // UpdateUi already starts the unrestrict pulse for Unblocking. This second
                    // start returns at once because isAnimating is set.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        this.UpdateUi(RestrictMode.Unrestrict);
                        StartAnimationUnrestrictAsync();
                    });

                    // If no group matched, i is -1 and this indexer throws
                    // ArgumentOutOfRangeException, a SystemException, so the catch below returns
                    // the cell to Idle. Exceptions that do not derive from SystemException are not
                    // caught here.
                    Helpers.WiFiControl.RestrictGroup(App.AppData.UsersGroups[i], RestrictMode.Unrestrict);
                }
                catch (System.SystemException)
                {
                    //return the cell to idle
                    ResetGroupActionToIdle();
                }
            });
            task.Start();


        }

        /// <summary>
        /// Pulses the play button while GroupAction stays Unblocking. Each cycle waits 200 ms,
        /// fades out over 250 ms, waits 200 ms and fades back in over 250 ms, about 900 ms in all.
        /// The condition is checked only between cycles, so the image always ends fully visible.
        /// Being async void, it returns nothing the caller can await.
        /// </summary>
        async void StartAnimationUnrestrictAsync()
        {
            if (!isAnimating)
            {
                isAnimating = true;
                while (this.GroupAction == GroupAction.Unblocking)
                {
                    await Task.Delay(200);
                    await playImage.FadeTo(0, 250);
                    await Task.Delay(200);
                    await playImage.FadeTo(1, 250);
                }
            }
        }
        /// <summary>
        /// The same pulse as the play button, applied to the pause button while GroupAction stays
        /// Blocking.
        /// </summary>
        async void StartAnimationBlockAsync()
        {
            if (!isAnimating)
            {
                isAnimating = true;
                while (this.GroupAction == GroupAction.Blocking)
                {
                    await Task.Delay(200);
                    await pauseImage.FadeTo(0, 250);
                    await Task.Delay(200);
                    await pauseImage.FadeTo(1, 250);
                }
            }
        }
        /// <summary>
        /// The same pulse, applied to the schedule button while GroupAction stays Scheduling.
        /// </summary>
        async void StartAnimationScheduleAsync()
        {
            if (!isAnimating)
            {
                isAnimating = true;
                while (this.GroupAction == GroupAction.Scheduling)
                {
                    await Task.Delay(200);
                    await scheduleImage.FadeTo(0, 250);
                    await Task.Delay(200);
                    await scheduleImage.FadeTo(1, 250);
                }
            }
        }



        /// <summary>
        /// Same flow as PlayImageBtn_Clicked, except that it marks the group Blocking, draws the
        /// Block state and asks RestrictGroup for RestrictMode.Block.
        /// </summary>
        void PauseImageBtn_Clicked(object sender, EventArgs e)
        {
            if (App.IsBlockingIAP && !App.MyAppIAPInventory.IsRestrictionsPurchased)
            {
                return;
            }
            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            var task = new Task(() =>
            {
                try
                {
                    int i = App.AppData.UsersGroups.FindIndex(m => m.Name == this.Name);
                    if (i >= 0)
                    {
                        App.AppData.UsersGroups[i].GroupAction = GroupAction.Blocking;
                        this.GroupAction = GroupAction.Blocking;
                    }
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        this.UpdateUi(RestrictMode.Block);
                        StartAnimationBlockAsync();
                    });
                    // Runs after the UI update has only been queued, so the router request can
                    // start before the main thread has redrawn the buttons.
                    Helpers.WiFiControl.RestrictGroup(App.AppData.UsersGroups[i], RestrictMode.Block);
                }
                catch (System.SystemException)
                {
                    //return the cell to idle
                    ResetGroupActionToIdle();
                }
            });
            task.Start();

        }

        /// <summary>
        /// Same flow again for scheduling: the group becomes Scheduling, the schedule button pulses
        /// and RestrictGroup receives RestrictMode.Schedule.
        /// </summary>
        void ScheduleImageBtn_Clicked(object sender, EventArgs e)
        {
            if (App.IsBlockingIAP && !App.MyAppIAPInventory.IsRestrictionsPurchased)
            {
                return;
            }
            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            var task = new Task(() =>
            {
                try
                {

                    int i = App.AppData.UsersGroups.FindIndex(m => m.Name == this.Name);
                    if (i >= 0)
                    {
                        App.AppData.UsersGroups[i].GroupAction = GroupAction.Scheduling;
                        this.GroupAction = GroupAction.Scheduling;
                    }
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        this.UpdateUi(RestrictMode.Schedule);
                        StartAnimationScheduleAsync();
                    });
                    Helpers.WiFiControl.RestrictGroup(App.AppData.UsersGroups[i], RestrictMode.Schedule);
                }
                catch (System.SystemException)
                {
                    //return the cell to idle
                    ResetGroupActionToIdle();
                }

            });
            task.Start();
        }



        /// <summary>
        /// Fills the cell from the bound values whenever a new binding context arrives: the name,
        /// the button tints, the avatar, which buttons show and, in detail mode, the schedule and
        /// device rows. Because cells can be rebound, row creation is guarded by the populated
        /// flags, while text, images and tints are refreshed on every call.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            //if our bound data run through conversion process and displays scheduled, allowed, or restricted

            if (this.BindingContext != null)
            {
                personNameLabel.Text = Name;

                // Uses the group's computed mode. When GroupAction is not Idle, UpdateUi follows
                // the running action instead.
                UpdateUi(this.RestrictMode);

                // A non-stock avatar shows initials from Name with no image. A stock avatar shows
                // the group's image as chosen by the helper.
                if (!IsStockImage)
                {
                    avatarView.Source = "";
                    avatarView.Text = Common.GetInitials(Name); ;
                    avatarView.BorderColor = Color.Transparent;
                }
                else
                {
                    avatarView.Source = Helpers.DeviceGroupHelper.PersonIsHappyOrSadSourceImage(this.DeviceGroup);                    
                    avatarView.BorderColor = Color.Transparent;
                    // The fill colour behind a stock image is transparent on Android and AppGray
                    // on other platforms.
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        avatarView.Color = Color.Transparent;
                    }
                    else
                    {
                        avatarView.Color = (Color)Application.Current.Resources["AppGray"];
                    }

                }

                // With firewall-rule blocking, all three action buttons are hidden, so the card
                // offers no actions in that mode.
                if (App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules)
                {
                    scheduleImage.IsVisible = false;
                    pauseImage.IsVisible = false;
                    playImage.IsVisible = false;
                }
                else
                {
                    // The schedule button shows only when a named schedule is assigned and the
                    // group has at least one known device. Pause and play need at least one
                    // device.
                    if (!string.IsNullOrEmpty(this.ScheduleAssigned.Name))
                    {
                        if (this.Devices.Count == 0)
                        {
                            scheduleImage.IsVisible = false;
                        }
                        else
                        {
                            scheduleImage.IsVisible = true;
                        }
                    }
                    else
                    {
                        scheduleImage.IsVisible = false;
                    }
                    if (Devices.Count == 0)
                    {
                        pauseImage.IsVisible = false;
                        playImage.IsVisible = false;
                    }
                    else
                    {
                        pauseImage.IsVisible = true;
                        playImage.IsVisible = true;
                    }
                }


                // Detail rows are built only when App.FilterPeople equals "Detail"; other filter
                // values keep the compact four-row card.
                if (App.FilterPeople == "Detail")
                {
                    if (!string.IsNullOrEmpty(this.ScheduleAssigned.Name))
                    {
                        // A spacer row goes in before the schedule rows. The schedule rows
                        // themselves are built once, then refreshed from ScheduleAssigned on each
                        // binding.
                        this.PopulateBlankGrid(grid);
                        if (!isScheduleGridPopulated)
                        {
                            this.PopulateScheduleGrid(grid, this.ScheduleAssigned);
                        }
                        UpdateDeviceViewData(this.ScheduleAssigned);
                    }
                    if (Devices.Count > 0)
                    {
                        // The first population adds one spacer row, then one row per device in
                        // Devices order. PopulateDeviceGrid sets the flag, so later bindings skip
                        // this step.
                        if (!isDevicesGridPopulated)
                        {
                            this.PopulateBlankGrid(grid);
                            for (int i = 0; i < Devices.Count; i++)
                            {
                                this.PopulateDeviceGrid(grid, Devices[i]);
                            }
                        }
                        // Refreshes each row from the device at the same index. This relies on
                        // DevicesViews holding at least Devices.Count entries, in the same order
                        // as Devices.
                        if (this.DevicesViews.Count != 0)
                        {
                            for (int i = 0; i < Devices.Count; i++)
                            {
                                this.UpdateDeviceViewData(this.DevicesViews[i], Devices[i]);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Add a blank row to the grid to use  up space
        /// </summary>
        void PopulateBlankGrid(Grid gridData)
        {
            // The new row's index is the row count before adding, so the spacer always lands below
            // every existing row. For example, on the bare four-row card the spacer becomes row 4.
            int row = gridData.RowDefinitions.Count;
            // The spacer height is 60% of a column, about 25.7 units when widthOfCell is 42.9.
            gridData.RowDefinitions.Add(new RowDefinition { Height = this.widthOfCell * .6 });
            gridData.Children.Add(new Label { Text = " " }, 0, row);
        }

        /// <summary>
        /// populate the grid with the data.
        /// </summary>
        void PopulateDeviceGrid(Grid gridData, DeviceDetails device)
        {
            // Set before the row is built. OnBindingContextChanged checks this flag so it does not
            // append the device rows twice.
            this.isDevicesGridPopulated = true;

            // Each device row keeps its own new DeviceDetails built from the passed device, plus
            // the views that UpdateDeviceViewData fills later. Image1 holds the schedule or
            // always-allowed icon and Image2 the connection icon. Both icons are squares 0.7 of a
            // column wide.
            PeopleDeviceCustomCellGridRowItem gridLabels = new PeopleDeviceCustomCellGridRowItem
            {
                Device = new DeviceDetails(device),

                Image1 = new Image() { WidthRequest = this.widthOfCell * .7, HeightRequest = this.widthOfCell * .7, MinimumHeightRequest = this.widthOfCell * .7, MinimumWidthRequest = this.widthOfCell * .7, Aspect = Aspect.AspectFit, VerticalOptions = LayoutOptions.Center },
                Image2 = new Image() { WidthRequest = this.widthOfCell * .7, HeightRequest = this.widthOfCell * .7, MinimumHeightRequest = this.widthOfCell * .7, MinimumWidthRequest = this.widthOfCell * .7, Aspect = Aspect.AspectFit, VerticalOptions = LayoutOptions.Center },

                DeviceNameLabel = new Label { FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], VerticalTextAlignment = TextAlignment.Center }
            };

            // Same append rule as the spacer: the row count before adding is the index of the new
            // device row.
            int row = gridData.RowDefinitions.Count;

            gridData.RowDefinitions.Add(new RowDefinition { Height = this.widthOfCell });
            gridData.Children.Add(gridLabels.DeviceNameLabel, 0, row);
            // The device name spans columns 0 to 4, leaving the last two columns for the two
            // icons.
            Grid.SetColumnSpan(gridLabels.DeviceNameLabel, 5);
            gridData.Children.Add(gridLabels.Image1, 5, row);
            gridData.Children.Add(gridLabels.Image2, 6, row);

            // Entries are appended in creation order, which is the index order that
            // OnBindingContextChanged pairs with Devices.
            this.DevicesViews.Add(gridLabels);
        }


        /// <summary>
        /// populate the grid with the data.
        /// </summary>
        void PopulateScheduleGrid(Grid gridData, Schedule schedule)
        {
            // Builds the schedule header row, then, depending on the router's scheduler mode,
            // either an Hourly heading row or the Daily time and weekday rows. Modes other than
            // these two get only the header row. This must run before
            // UpdateDeviceViewData(Schedule), which writes to the views created here.
            this.isScheduleGridPopulated = true;

            int row = gridData.RowDefinitions.Count;

            ProfileScheduleImage = new Image() { WidthRequest = this.widthOfCell * .7, HeightRequest = this.widthOfCell * .7, MinimumHeightRequest = this.widthOfCell * .7, MinimumWidthRequest = this.widthOfCell * .7, Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

            ProfileScheduleLabel = new Label { FontSize = App.FontSizeLarge, FontAttributes = FontAttributes.Bold, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], VerticalTextAlignment = TextAlignment.Center };


            // The header row is star-sized rather than a fixed column height, so it takes its
            // share of any extra grid height.
            gridData.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridData.Children.Add(ProfileScheduleImage, 0, row);

            gridData.Children.Add(ProfileScheduleLabel, 1, row);
            Grid.SetColumnSpan(ProfileScheduleLabel, 6);

            // row now points at the next row to be added, below the header.
            row++;

            // If the scheduler is set to use hours, then we need to display this differently.
            if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.Hourly)
            {

                // Start the row that we are going to insert.
                gridData.RowDefinitions.Add(new RowDefinition { Height = this.widthOfCell });

                // Use a label to explain table below
                var label = new Label { Text = "Weekly Hourly Matrix", TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontSize = App.FontSizeLarge };
                // Hourly mode only places this heading; this method creates no hourly matrix
                // views.
                gridData.Children.Add(label, 0, row);
                Grid.SetColumnSpan(label, 6);

                row++;
            }

            else if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.Daily)
            {
                // Start the row that we are going to insert.
                gridData.RowDefinitions.Add(new RowDefinition { Height = this.widthOfCell });

                // Kept as a field because UpdateDeviceViewData writes the allow or deny time range
                // into it. It spans all seven columns.
                scheduleRestrictTimeLabel = new Label() { VerticalOptions = LayoutOptions.Center, FontSize = App.FontSizeLarge, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"] };
                gridData.Children.Add(this.scheduleRestrictTimeLabel, 0, row);
                Grid.SetColumnSpan(scheduleRestrictTimeLabel, 7);
                row++;

                // Start the row that we are going to insert.
                gridData.RowDefinitions.Add(new RowDefinition { Height = this.widthOfCell });

                // Setup Circles and text labels for week
                sundayButton = this.DayButtonStandard();
                // There is one circle per weekday, Sunday first, each from the same factory. They
                // start identical and are coloured later from the schedule's Days flags.
                mondayButton = this.DayButtonStandard();
                tuesdayButton = this.DayButtonStandard();
                wednesdayButton = this.DayButtonStandard();
                thursdayButton = this.DayButtonStandard();
                fridayButton = this.DayButtonStandard();
                satButton = this.DayButtonStandard();
                // The labels carry one- or two-letter day names. Tuesday and Thursday both read
                // "T", while "Su" and "Sa" tell the weekend days apart.
                sundayLabel = this.DayLabelStandard("Su");
                mondayLabel = this.DayLabelStandard("M");
                tuesdayLabel = this.DayLabelStandard("T");
                wednesdayLabel = this.DayLabelStandard("W");
                thursdayLabel = this.DayLabelStandard("T");
                fridayLabel = this.DayLabelStandard("F");
                satLabel = this.DayLabelStandard("Sa");

                //buttons of days of the week
                gridData.Children.Add(this.sundayButton, 0, row);
                // The circles fill columns 0 to 6 of the weekday row, with Sunday in column 0.
                gridData.Children.Add(this.mondayButton, 1, row);
                gridData.Children.Add(this.tuesdayButton, 2, row);
                gridData.Children.Add(this.wednesdayButton, 3, row);
                gridData.Children.Add(this.thursdayButton, 4, row);
                gridData.Children.Add(this.fridayButton, 5, row);
                gridData.Children.Add(this.satButton, 6, row);

                //labels of days of the week
                gridData.Children.Add(this.sundayLabel, 0, row);
                // Each label is added after its circle in the same cell, so the letter draws on
                // top of the circle.
                gridData.Children.Add(this.mondayLabel, 1, row);
                gridData.Children.Add(this.tuesdayLabel, 2, row);
                gridData.Children.Add(this.wednesdayLabel, 3, row);
                gridData.Children.Add(this.thursdayLabel, 4, row);
                gridData.Children.Add(this.fridayLabel, 5, row);
                gridData.Children.Add(this.satLabel, 6, row);

                row++;
            }


        }

        /// <summary>
        /// Shared style for the weekday letters: bold, centred, medium font and primary text
        /// colour. UpdateDeviceViewData later sets the text colour again.
        /// </summary>
        Label DayLabelStandard(string text)
        {
            return new Label { Text = text, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold };
        }
        /// <summary>
        /// Every weekday circle starts from the same image with a thin dark blue border. The
        /// schedule update then tints it and replaces the border colour.
        /// </summary>
        CircleImage DayButtonStandard()
        {
            return new CircleImage() { BorderColor = Color.DarkBlue, BorderThickness = 1, Source = "amberCircle.png", Aspect = Aspect.AspectFit };
        }

        /// <summary>
        /// Refreshes the schedule header and, in Daily mode, the time range text and weekday
        /// circles from schedule. PopulateScheduleGrid must have created these views first, under
        /// the same scheduler mode.
        /// </summary>
        void UpdateDeviceViewData(Schedule schedule)
        {
            ProfileScheduleLabel.Text = schedule.Name;
            ProfileScheduleImage.Source = "iconScheduled.png";
            // An enabled schedule shows red when active and the link colour when not, and red also
            // if the activity check throws. A disabled schedule is gray.
            if (schedule.Enabled)
            {
                try
                {
                    if (App.Controller.IsScheduleActive(schedule))
                    {
                        ProfileScheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
                    }
                    else
                    {
                        ProfileScheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["LinkColor"] });
                    }
                }
                catch (Exception)
                {
                    ProfileScheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
                }
            }
            else
            {
                ProfileScheduleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
            }
            if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.Daily)
            {
                // Hours and minutes are padded to two digits. For example, a start of 7:05 and an
                // end of 21:30 with range blocking gives "Denied Access   07:05 to 21:30"; the
                // extra spaces come from the leading pad.
                string startTimeString = "  " + schedule.StartTime.Hours.ToString("00") + ":" + schedule.StartTime.Minutes.ToString("00");
                string endTimeString = " to " + schedule.EndTime.Hours.ToString("00") + ":" + schedule.EndTime.Minutes.ToString("00");
                // The router setting decides whether the range is read as blocked time or allowed
                // time; the same times are shown either way.
                if (App.AppData.RouterDetails.ScheduleRestrictTime == ScheduleRestrictTime.TimeRangeIsBlocking)
                {
                    scheduleRestrictTimeLabel.Text = "Denied Access " + startTimeString + endTimeString;
                }
                else
                {
                    scheduleRestrictTimeLabel.Text = "Allow Access " + startTimeString + endTimeString;
                }

                // Each weekday is tested on its own flag. Days in the schedule get the AppRed
                // tint, while the others get the AppGray tint. Border and text colours resolve to
                // the same link colour and white in both cases, so only the tint tells them apart.
                if (schedule.Days.HasFlag(DaysOfWeek.Sunday))
                {
                    sundayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = this.colorPrimaryOn });
                    sundayButton.BorderColor = this.colorSecondaryOn;
                    sundayLabel.TextColor = this.colorPrimaryTextOn;
                }
                else
                {
                    sundayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = this.colorPrimaryOff });
                    sundayButton.BorderColor = this.colorSecondaryOff;
                    sundayLabel.TextColor = this.colorPrimaryTextOff;
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Monday))
                {
                    mondayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = colorPrimaryOn });
                    mondayButton.BorderColor = this.colorSecondaryOn;
                    mondayLabel.TextColor = this.colorPrimaryTextOn;
                }
                else
                {
                    mondayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = this.colorPrimaryOff });
                    mondayButton.BorderColor = this.colorSecondaryOff;
                    mondayLabel.TextColor = this.colorPrimaryTextOff;
                }

                if (schedule.Days.HasFlag(DaysOfWeek.Tuesday))
                {
                    tuesdayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = colorPrimaryOn });
                    tuesdayButton.BorderColor = this.colorSecondaryOn;
                    tuesdayLabel.TextColor = this.colorPrimaryTextOn;
                }
                else
                {
                    tuesdayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = this.colorPrimaryOff });
                    tuesdayButton.BorderColor = this.colorSecondaryOff;
                    tuesdayLabel.TextColor = this.colorPrimaryTextOff;
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Wednesday))
                {
                    wednesdayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = this.colorPrimaryOn });
                    wednesdayButton.BorderColor = this.colorSecondaryOn;
                    wednesdayLabel.TextColor = this.colorPrimaryTextOn;
                }
                else
                {
                    wednesdayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = this.colorPrimaryOff });
                    wednesdayButton.BorderColor = this.colorSecondaryOff;
                    wednesdayLabel.TextColor = this.colorPrimaryTextOff;
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Thursday))
                {
                    thursdayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = colorPrimaryOn });
                    thursdayButton.BorderColor = this.colorSecondaryOn;
                    thursdayLabel.TextColor = this.colorPrimaryTextOn;
                }
                else
                {
                    thursdayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = this.colorPrimaryOff });
                    thursdayButton.BorderColor = this.colorSecondaryOff;
                    thursdayLabel.TextColor = this.colorPrimaryTextOff;
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Friday))
                {
                    fridayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = colorPrimaryOn });
                    fridayButton.BorderColor = this.colorSecondaryOn;
                    fridayLabel.TextColor = this.colorPrimaryTextOn;
                }
                else
                {
                    fridayButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = this.colorPrimaryOff });
                    fridayButton.BorderColor = this.colorSecondaryOff;
                    fridayLabel.TextColor = this.colorPrimaryTextOff;
                }
                if (schedule.Days.HasFlag(DaysOfWeek.Saturday))
                {
                    satButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = colorPrimaryOn });
                    satButton.BorderColor = this.colorSecondaryOn;
                    satLabel.TextColor = this.colorPrimaryTextOn;
                }
                else
                {
                    satButton.Effects.Add(new Core.Effects.TintImageEffect { TintColor = this.colorPrimaryOff });
                    satButton.BorderColor = this.colorSecondaryOff;
                    satLabel.TextColor = this.colorPrimaryTextOff;
                }
            }
        }

        /// <summary>
        /// Fills one device row: the name, a connection icon in Image2 and a schedule or
        /// always-allowed marker in Image1, each tinted from the device's state.
        /// </summary>
        void UpdateDeviceViewData(PeopleDeviceCustomCellGridRowItem deviceCellGridItem, DeviceDetails device)
        {
            deviceCellGridItem.DeviceNameLabel.Text = device.DeviceNameDisplayOnly;

            // Image2 uses wired or Wi-Fi artwork, with the lock variant when the device is in
            // Block mode.
            if (device.WireType == WireType.Wired)
            {
                if (device.RestrictMode == RestrictMode.Block)
                {
                    deviceCellGridItem.Image2.Source = "iconWiredNetworkLocked.png";
                }
                else
                {
                    deviceCellGridItem.Image2.Source = "iconWiredNetwork.png";
                }

            }
            else
            {

                if (device.RestrictMode == RestrictMode.Block)
                {
                    deviceCellGridItem.Image2.Source = "iconWiFiFilledLock.png";
                }
                else
                {
                    deviceCellGridItem.Image2.Source = "iconWiFiFilled.png";
                }

            }

            // Offline devices are gray whatever their mode. Connected blocked devices are red, and
            // other connected devices use the link colour.
            if (!device.Connected)
            {
                deviceCellGridItem.Image2.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
            }
            else if (device.RestrictMode == RestrictMode.Block)
            {
                deviceCellGridItem.Image2.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
            }
            else
            {
                deviceCellGridItem.Image2.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["LinkColor"] });
            }

            // Choosing Image1's icon: always-allowed devices get their own icon. Devices in
            // Schedule mode, or with a named schedule assigned, get the scheduled icon. A missing
            // or unnamed schedule gives no icon.
            string imageToDisplay = "";
            if (device.Unblockable)
            {
                imageToDisplay = "iconAlwaysAllowed.png";
            }
            else
            {
                if (device.RestrictMode == RestrictMode.Schedule)
                {
                    imageToDisplay = "iconScheduled.png";
                }
                else if (device.ScheduleAssigned == null)
                {
                    imageToDisplay = "";
                }
                else if (string.IsNullOrEmpty(device.ScheduleAssigned.Name))
                {
                    imageToDisplay = "";
                }
                else
                {
                    imageToDisplay = "iconScheduled.png";
                }
            }

            Color deviceTint = (Color)Application.Current.Resources["LinkColor"];
            // Always-allowed devices keep the link colour whatever their schedule.
            if (device.Unblockable)
            {
                deviceTint = (Color)Application.Current.Resources["LinkColor"];
            }
            else
            {
                // Tint rules for Image1: no schedule or an unnamed one gives a transparent tint. A
                // device in Schedule mode is red while its schedule is active and the link colour
                // otherwise, with red also when the check throws. A named schedule under any other
                // mode is gray. For example, a device in Block mode with a named schedule shows
                // the scheduled icon in gray.
                if (device.ScheduleAssigned == null)
                {
                    deviceTint = Color.Transparent;
                }
                else if (string.IsNullOrEmpty(device.ScheduleAssigned.Name))
                {
                    deviceTint = Color.Transparent;
                }
                else if (device.RestrictMode == RestrictMode.Schedule)
                {
                    try
                    {
                        if (App.Controller.IsScheduleActive(device.ScheduleAssigned))
                        {
                            deviceTint = (Color)Application.Current.Resources["AppRed"];
                        }
                        else
                        {
                            deviceTint = (Color)Application.Current.Resources["LinkColor"];
                        }
                    }
                    catch (Exception)
                    {
                        deviceTint = (Color)Application.Current.Resources["AppRed"];
                    }
                }
                else if (device.RestrictMode != RestrictMode.Schedule)
                {
                    deviceTint = (Color)Application.Current.Resources["AppGray"];
                }
                else if (device.ScheduleAssigned.Enabled)
                {
                    try
                    {
                        if (App.Controller.IsScheduleActive(device.ScheduleAssigned))
                        {
                            deviceTint = (Color)Application.Current.Resources["AppRed"];
                        }
                        else
                        {
                            deviceTint = (Color)Application.Current.Resources["LinkColor"];
                        }
                    }
                    catch (Exception)
                    {
                        deviceTint = (Color)Application.Current.Resources["AppRed"];
                    }
                }
                else
                {
                    deviceTint = (Color)Application.Current.Resources["AppGray"];
                }
            }
            // Image1 is only touched when an icon was chosen. With no icon, its earlier source and
            // tint effects stay as they were.
            if (!String.IsNullOrEmpty(imageToDisplay))
            {
                deviceCellGridItem.Image1.Source = imageToDisplay;
                deviceCellGridItem.Image1.Effects.Add(new Core.Effects.TintImageEffect { TintColor = deviceTint });
            }

        }

    }

}
