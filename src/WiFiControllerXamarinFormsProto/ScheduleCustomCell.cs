/*
 * Renders one schedule as a rounded card in a list, and the constructor builds a different grid
 * layout depending on the router's scheduler mode (Hourly, Daily or DifferentTimesPerDay) and on
 * whether its blocking mode is FirewallRules. The cell exposes two-way bindable properties. When
 * its binding context changes, OnBindingContextChanged copies those property values into the
 * labels, tints the day circles and sets the enable switch. Flipping the switch runs
 * ScheduleEnableSwitch_Toggled, which checks the Wi-Fi connection, sends the change to the router
 * on a background task behind a popup, saves several data files, and puts the switch and label
 * back if any step throws. The widget fields are shared between the constructor and the later
 * methods, so the scheduler mode read at construction must still hold when the cell is bound.
 */
using System;
using System.Collections.Generic;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using Core.Effects;
using WiFiControllerXamarinFormsProto.HelperPages;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// ViewCell whose View is a Frame wrapping a Grid. Which widget fields get created, and which
    /// stay null, depends on the modes read in the constructor, so later code checks the same modes
    /// before touching them.
    /// </summary>
    public class ScheduleCustomCell : ViewCell
    {
        /// <summary>
        /// Bold title showing Name; created in every layout.
        /// </summary>
        Label scheduleNameValue;
        /// <summary>
        /// Shows "Enabled" or "Disabled". It is created in every mode but placed in the grid only
        /// when the blocking mode is not FirewallRules. Its text is set on binding and again after
        /// each switch attempt.
        /// </summary>
        Label enabledLabel;
        /// <summary>
        /// Holds "Denied Access" or "Allow Access"; exists only in the Daily and
        /// DifferentTimesPerDay layouts.
        /// </summary>
        Label scheduleRestrictTimeLabel;
        /// <summary>
        /// The "From … To …" line; created only in Daily mode.
        /// </summary>
        private Label scheduleFromToLabel;
        /// <summary>
        /// Null when the blocking mode is FirewallRules. Its Toggled handler is never attached in
        /// the constructor, only in OnBindingContextChanged.
        /// </summary>
        private Switch scheduleEnableSwitch;
        /// <summary>
        /// Fixed caption used only in the Hourly layout.
        /// </summary>
        private Label scheduleTimeSummaryLabel;
        /// <summary>
        /// Height of each absolute row: App.ScreenWidth divided by eight, then scaled by the font
        /// scale. For example, a width of 400 at scale 1.25 gives 50 × 1.25 = 62.5.
        /// </summary>
        private double widthOfCell;
        /// <summary>
        /// Day circles; they stay null in Hourly mode. Whether a day is on is shown by the tint
        /// effect added to each one.
        /// </summary>
        CircleImage sundayButton, mondayButton, tuesdayButton, wednesdayButton, thursdayButton, fridayButton, satButton;
        /// <summary>
        /// Day letters layered over the circles; Tuesday and Thursday both use "T".
        /// </summary>
        Label sundayLabel, mondayLabel, tuesdayLabel, wednesdayLabel, thursdayLabel, fridayLabel, satLabel;
        /// <summary>
        /// Per-day time and allowance text, created only in DifferentTimesPerDay mode.
        /// </summary>
        Label sundayRowLabel, mondayRowLabel, tuesdayRowLabel, wednesdayRowLabel, thursdayRowLabel, fridayRowLabel, satRowLabel;

        /// <summary>
        /// The CLR properties below wrap the static BindableProperty fields. Each getter casts
        /// whatever the property store holds, so a binding must supply a value of the matching type
        /// or the cast throws.
        /// </summary>
        public int Id
        {
            get
            {
                return (int)GetValue(IdProperty);
            }
            set
            {
                SetValue(IdProperty, value);
            }
        }

        public string Name
        {
            get
            {
                return (string)GetValue(NameProperty);
            }
            set
            {
                SetValue(NameProperty, value);
            }
        }

        public string NameInternal
        {
            get
            {
                return (string)GetValue(NameInternalProperty);
            }
            set
            {
                SetValue(NameInternalProperty, value);
            }
        }

        public string Description
        {
            get
            {
                return (string)GetValue(DescriptionProperty);
            }
            set
            {
                SetValue(DescriptionProperty, value);
            }
        }

        public bool Enabled
        {
            get
            {
                return (bool)GetValue(EnabledProperty);
            }
            set
            {
                SetValue(EnabledProperty, value);
            }
        }

        public ScheduleType ScheduleType
        {
            get
            {
                return (ScheduleType)GetValue(ScheduleTypeProperty);
            }
            set
            {
                SetValue(ScheduleTypeProperty, value);
            }
        }

        /// <summary>
        /// Only Hours and Minutes are displayed, so seconds and days are dropped from the text.
        /// </summary>
        public TimeSpan StartTime
        {
            get
            {
                return (TimeSpan)GetValue(StartTimeProperty);
            }
            set
            {
                SetValue(StartTimeProperty, value);
            }
        }


        public TimeSpan EndTime
        {
            get
            {
                return (TimeSpan)GetValue(EndTimeProperty);
            }
            set
            {
                SetValue(EndTimeProperty, value);
            }
        }

        /// <summary>
        /// Flags value tested per day with HasFlag in Daily mode; it defaults to Friday alone.
        /// </summary>
        public DaysOfWeek Days
        {
            get
            {
                return (DaysOfWeek)GetValue(DaysProperty);
            }
            set
            {
                SetValue(DaysProperty, value);
            }
        }


        public bool IsBlockAlwaysSchedule
        {
            get
            {
                return (bool)GetValue(IsBlockAlwaysScheduleProperty);
            }
            set
            {
                SetValue(IsBlockAlwaysScheduleProperty, value);
            }
        }

        /// <summary>
        /// In DifferentTimesPerDay mode, indices 0 to 6 are read as Sunday through Saturday, so the
        /// bound list needs at least seven entries. With the empty default list, indexing throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public List<ScheduleWeekDaysDifferent> DaysOfTheWeekScheduleInfo
        {
            get
            {
                return (List<ScheduleWeekDaysDifferent>)GetValue(DaysOfTheWeekScheduleInfoProperty);
            }
            set
            {
                SetValue(DaysOfTheWeekScheduleInfoProperty, value);
            }
        }

        /// <summary>
        /// Every property is registered two-way, so changes made through the cell can flow back to
        /// the bound source. Defaults apply until a binding or setter replaces them: strings
        /// default to their own property name, and times default to TimeSpan.MinValue.
        /// </summary>
        public static readonly BindableProperty IdProperty = BindableProperty.Create("Id", typeof(int), typeof(ScheduleCustomCell), 0, BindingMode.TwoWay);
        public static readonly BindableProperty NameProperty = BindableProperty.Create("Name", typeof(string), typeof(ScheduleCustomCell), "Name", BindingMode.TwoWay);
        public static readonly BindableProperty NameInternalProperty = BindableProperty.Create("NameInternal", typeof(string), typeof(ScheduleCustomCell), "NameInternal", BindingMode.TwoWay);
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create("Description", typeof(string), typeof(ScheduleCustomCell), "Description", BindingMode.TwoWay);
        public static readonly BindableProperty EnabledProperty = BindableProperty.Create("Enabled", typeof(bool), typeof(ScheduleCustomCell), false, BindingMode.TwoWay);
        public static readonly BindableProperty ScheduleTypeProperty = BindableProperty.Create("ScheduleType", typeof(ScheduleType), typeof(ScheduleCustomCell), ScheduleType.App, BindingMode.TwoWay);
        public static readonly BindableProperty StartTimeProperty = BindableProperty.Create("StartTime", typeof(TimeSpan), typeof(ScheduleCustomCell), TimeSpan.MinValue, BindingMode.TwoWay);
        public static readonly BindableProperty EndTimeProperty = BindableProperty.Create("EndTime", typeof(TimeSpan), typeof(ScheduleCustomCell), TimeSpan.MinValue, BindingMode.TwoWay);
        public static readonly BindableProperty DaysProperty = BindableProperty.Create("Days", typeof(DaysOfWeek), typeof(ScheduleCustomCell), DaysOfWeek.Friday, BindingMode.TwoWay);
        /// <summary>
        /// The new List in this static initializer is created once, and that single instance is the
        /// default value for this property.
        /// </summary>
        public static readonly BindableProperty DaysOfTheWeekScheduleInfoProperty = BindableProperty.Create("DaysOfTheWeekScheduleInfo", typeof(List<ScheduleWeekDaysDifferent>), typeof(List<ScheduleWeekDaysDifferent>), new List<ScheduleWeekDaysDifferent>(), BindingMode.TwoWay);
        public static readonly BindableProperty IsBlockAlwaysScheduleProperty = BindableProperty.Create("IsBlockAlwaysSchedule", typeof(bool), typeof(ScheduleCustomCell), false, BindingMode.TwoWay);

        /// <summary>
        /// Colours for a selected day: AppRed tint, LinkColor border and primary text colour. Field
        /// initializers run before the constructor body, so these resource keys must exist in
        /// Application.Current.Resources when any cell is created.
        /// </summary>
        Color colorPrimaryOn = (Color)Application.Current.Resources["AppRed"];
        Color colorSecondaryOn = (Color)Application.Current.Resources["LinkColor"];
        Color colorPrimaryTextOn = (Color)Application.Current.Resources["TextPrimaryColor"];

        /// <summary>
        /// Colours for an unselected day. The tint is transparent, while the border and text use
        /// the same resources as the selected state, so only the tint tells on and off days apart.
        /// </summary>
        Color colorPrimaryOff = Color.Transparent;
        Color colorSecondaryOff = (Color)Application.Current.Resources["LinkColor"];
        Color colorPrimaryTextOff = (Color)Application.Current.Resources["TextPrimaryColor"];

        /// <summary>
        /// Navigation handed to the constructor, kept for the lifetime of the cell.
        /// </summary>
        private INavigation MyNavigation { get; set; }

        /// <summary>
        /// Builds the whole layout once. The row counter advances after each section, so each
        /// section lands beneath the previous one, and the mode branches decide which fields exist.
        /// </summary>
        public ScheduleCustomCell(INavigation navigation)
        {
            MyNavigation = navigation;
            Color TextPrimaryColor = (Color)Application.Current.Resources["TextPrimaryColor"];
            Color LinkColor = (Color)Application.Current.Resources["LinkColor"];

            // Rounded card with a 16-unit margin; Start vertical alignment keeps it from
            // stretching to fill the row.
            Frame cellFrame = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["CellBackground"],
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 20,
                Margin = 16
            };
            Grid grid = new Grid { BackgroundColor = (Color)Application.Current.Resources["CellBackground"] };
            int row = 0;
            // Row height scales with both screen width and font scale so larger text still fits;
            // for example, 360 / 8 = 45 at scale 1.0.
            widthOfCell = App.ScreenWidth / 8;
            widthOfCell *= App.FontScaleInformation;
            // Seven equal star columns share the card width.
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            scheduleNameValue = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = TextPrimaryColor,
                FontSize = App.FontSizeLarge,
                VerticalTextAlignment = TextAlignment.Center,
            };
            // The title row has an absolute height of widthOfCell, as do the other explicitly
            // defined rows.
            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(widthOfCell, GridUnitType.Absolute)
            });

            // The title spans six columns, leaving column 6 onward for the switch.
            grid.Children.Add(scheduleNameValue, 0, row);
            Grid.SetColumnSpan(scheduleNameValue, 6);
            // The switch is left out when schedules are applied as firewall rules. The field then
            // stays null, and the binding code checks this same mode before using it.
            if (App.AppData.RouterDetails.BlockingMode != RouterBlockingMode.FirewallRules)
            {
                scheduleEnableSwitch = new Switch
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };

                grid.Children.Add(scheduleEnableSwitch, 6, row);
                Grid.SetColumnSpan(scheduleEnableSwitch, 2);
            }
            // Step past the title row; every later section is placed at row and then increments
            // it.
            row++;

            // Created in every mode, but added to the grid only next to a mode caption and only
            // when the switch exists.
            enabledLabel = new Label
            {
                FontSize = App.FontSizeLarge,
                TextColor = TextPrimaryColor,
                HorizontalTextAlignment = TextAlignment.End
            };

            // Hourly mode adds a single caption row and no day widgets, so every day field stays
            // null.
            if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.Hourly)
            {
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(widthOfCell, GridUnitType.Absolute)
                });
                scheduleTimeSummaryLabel = new Label
                {
                    Text = "Weekly Hourly Matrix",
                    TextColor = TextPrimaryColor,
                    FontSize = App.FontSizeLarge,
                };

                grid.Children.Add(scheduleTimeSummaryLabel, 0, row);
                Grid.SetColumnSpan(scheduleTimeSummaryLabel, 6);
                if (App.AppData.RouterDetails.BlockingMode != RouterBlockingMode.FirewallRules)
                {
                    grid.Children.Add(enabledLabel, 6, row);
                    Grid.SetColumnSpan(enabledLabel, 2);
                }
                row++;
            }

            else if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.Daily)
            {
                // Daily layout: an access-label row, then a From/To row, then a row with "On" and
                // seven day circles.
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(widthOfCell, GridUnitType.Absolute)
                });
                scheduleRestrictTimeLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                grid.Children.Add(scheduleRestrictTimeLabel, 0, row);
                Grid.SetColumnSpan(scheduleRestrictTimeLabel, 6);
                if (App.AppData.RouterDetails.BlockingMode != RouterBlockingMode.FirewallRules)
                {
                    grid.Children.Add(enabledLabel, 6, row);
                    Grid.SetColumnSpan(enabledLabel, 2);
                }
                row++;

                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(widthOfCell, GridUnitType.Absolute)
                });

                scheduleFromToLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                grid.Children.Add(scheduleFromToLabel, 0, row);
                // Spans seven columns because this row has no enabled label beside it.
                Grid.SetColumnSpan(scheduleFromToLabel, 7);
                row++;

                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(widthOfCell, GridUnitType.Absolute)
                });

                // "On" sits in column 0, and the circles follow in columns 1 to 7, starting with
                // Sunday.
                Label label = new Label
                {
                    Text = "On",
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };
                grid.Children.Add(label, 0, row);

                // Each day gets its own circle and letter from the two helper methods below.
                sundayButton = DayButtonStandard();
                mondayButton = DayButtonStandard();
                tuesdayButton = DayButtonStandard();
                wednesdayButton = DayButtonStandard();
                thursdayButton = DayButtonStandard();
                fridayButton = DayButtonStandard();
                satButton = DayButtonStandard();
                sundayLabel = DayLabelStandard("Su");
                mondayLabel = DayLabelStandard("M");
                tuesdayLabel = DayLabelStandard("T");
                wednesdayLabel = DayLabelStandard("W");
                thursdayLabel = DayLabelStandard("T");
                fridayLabel = DayLabelStandard("F");
                satLabel = DayLabelStandard("Sa");

                grid.Children.Add(sundayButton, 1, row);
                grid.Children.Add(mondayButton, 2, row);
                grid.Children.Add(tuesdayButton, 3, row);

                grid.Children.Add(wednesdayButton, 4, row);
                grid.Children.Add(thursdayButton, 5, row);
                grid.Children.Add(fridayButton, 6, row);
                grid.Children.Add(satButton, 7, row);

                // The letters go into the same cells as the circles and are added after them, so
                // each letter sits on top of its circle.
                grid.Children.Add(sundayLabel, 1, row);
                grid.Children.Add(mondayLabel, 2, row);
                grid.Children.Add(tuesdayLabel, 3, row);

                grid.Children.Add(wednesdayLabel, 4, row);
                grid.Children.Add(thursdayLabel, 5, row);
                grid.Children.Add(fridayLabel, 6, row);
                grid.Children.Add(satLabel, 7, row);
            }
            else if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.DifferentTimesPerDay)
            {
                // DifferentTimesPerDay layout: an access-label row, then one row per day from
                // Monday through Saturday with Sunday last. Each row has the circle and letter in
                // column 0 and the day's times in the columns after it.
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(widthOfCell, GridUnitType.Absolute)
                });
                scheduleRestrictTimeLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                grid.Children.Add(scheduleRestrictTimeLabel, 0, row);
                Grid.SetColumnSpan(scheduleRestrictTimeLabel, 6);
                if (App.AppData.RouterDetails.BlockingMode != RouterBlockingMode.FirewallRules)
                {
                    grid.Children.Add(enabledLabel, 6, row);
                    Grid.SetColumnSpan(enabledLabel, 2);
                }
                row++;

                sundayButton = DayButtonStandard();
                mondayButton = DayButtonStandard();
                tuesdayButton = DayButtonStandard();
                wednesdayButton = DayButtonStandard();
                thursdayButton = DayButtonStandard();
                fridayButton = DayButtonStandard();
                satButton = DayButtonStandard();
                sundayLabel = DayLabelStandard("Su");
                mondayLabel = DayLabelStandard("M");
                tuesdayLabel = DayLabelStandard("T");
                wednesdayLabel = DayLabelStandard("W");
                thursdayLabel = DayLabelStandard("T");
                fridayLabel = DayLabelStandard("F");
                satLabel = DayLabelStandard("Sa");


                mondayRowLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                // Circle and letter share column 0; the time label starts in column 1 and spans
                // six columns.
                grid.Children.Add(mondayButton, 0, row);
                grid.Children.Add(mondayLabel, 0, row);
                grid.Children.Add(mondayRowLabel, 1, row);
                Grid.SetColumnSpan(mondayRowLabel, 6);
                row++;

                tuesdayRowLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                grid.Children.Add(tuesdayButton, 0, row);
                grid.Children.Add(tuesdayLabel, 0, row);
                grid.Children.Add(tuesdayRowLabel, 1, row);
                Grid.SetColumnSpan(tuesdayRowLabel, 6);
                row++;

                wednesdayRowLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                grid.Children.Add(wednesdayButton, 0, row);
                grid.Children.Add(wednesdayLabel, 0, row);
                grid.Children.Add(wednesdayRowLabel, 1, row);
                Grid.SetColumnSpan(wednesdayRowLabel, 6);
                row++;

                thursdayRowLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                grid.Children.Add(thursdayButton, 0, row);
                grid.Children.Add(thursdayLabel, 0, row);
                grid.Children.Add(thursdayRowLabel, 1, row);
                Grid.SetColumnSpan(thursdayRowLabel, 6);
                row++;

                fridayRowLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                grid.Children.Add(fridayButton, 0, row);
                grid.Children.Add(fridayLabel, 0, row);
                grid.Children.Add(fridayRowLabel, 1, row);
                // The Friday and Saturday time labels span seven columns; the other days span six.
                Grid.SetColumnSpan(fridayRowLabel, 7);
                row++;

                satRowLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                grid.Children.Add(satButton, 0, row);
                grid.Children.Add(satLabel, 0, row);
                grid.Children.Add(satRowLabel, 1, row);
                Grid.SetColumnSpan(satRowLabel, 7);
                row++;


                sundayRowLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = App.FontSizeLarge,
                    TextColor = TextPrimaryColor
                };

                // In this branch, only this final Sunday row gets an explicit absolute
                // RowDefinition.
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(widthOfCell, GridUnitType.Absolute)
                });

                grid.Children.Add(sundayButton, 0, row);
                grid.Children.Add(sundayLabel, 0, row);
                grid.Children.Add(sundayRowLabel, 1, row);
                Grid.SetColumnSpan(sundayRowLabel, 6);
            }

            // Setting the frame as the cell's View creates the Switch → Grid → Frame → cell parent
            // chain that ScheduleEnableSwitch_Toggled walks.
            cellFrame.Content = grid;
            View = cellFrame;
        }

        /// <summary>
        /// Builds the bold, centred letter for a day circle, in the medium font size and primary
        /// text colour.
        /// </summary>
        Label DayLabelStandard(String text)
        {
            Color TextPrimaryColor = (Color)Application.Current.Resources["TextPrimaryColor"];

            var dayLabel = new Label
            {
                Text = text,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = App.FontSizeMedium,
                TextColor = TextPrimaryColor,
                FontAttributes = FontAttributes.Bold
            };

            return dayLabel;
        }

        /// <summary>
        /// Builds a circle image with a thin dark blue border from amberCircle.png. Its on-screen
        /// colour comes later from the TintImageEffect that OnBindingContextChanged adds.
        /// </summary>
        CircleImage DayButtonStandard()
        {
            var dayButton = new CircleImage
            {
                BorderColor = Color.DarkBlue,
                BorderThickness = 1,
                Source = "amberCircle.png",
                Aspect = Aspect.AspectFit
            };
            return dayButton;
        }

        /// <summary>
        /// Sends the new switch state to the router for the bound Schedule. It can only fire after
        /// OnBindingContextChanged has attached it, and all UI changes from the background work are
        /// posted to the main thread.
        /// </summary>
        private void ScheduleEnableSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // Walks from the switch up through the grid and frame to the cell. Any other parent
            // chain, or a context that is not a Schedule, ends the handler without doing anything.
            if (!(((((sender as Switch).Parent).Parent).Parent) is ViewCell cell)) return;
            if (!(cell.BindingContext is Schedule schedule)) return;

            // When the phone is not on the controller's Wi-Fi, the main page is replaced by an
            // error page and nothing is sent. The switch keeps its new position.
            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            // The router call and file saves run inside a started Task so the UI thread stays free
            // to show the popup.
            new System.Threading.Tasks.Task(delegate
            {
                // The popup text names the action; for example, switching on a schedule named
                // Bedtime gives "Configuring Router", a line break, then "Enabling schedule
                // Bedtime...".
                string pendingText = e.Value ? "Enabling" : "Disabling";
                PopupOverlay myPopup = new PopupOverlay("Configuring Router\n" + pendingText + " schedule " + schedule.Name + "...", "Please Wait");
                try
                {
                    // Showing the popup is posted to the main thread, and the inner call posts it
                    // once more. It therefore runs asynchronously while the work below continues
                    // on this task.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Application.Current.MainPage.Navigation.ShowPopup(myPopup);
                        });
                    });
                    // Profile data is saved both before and after the router call; device and
                    // schedule data are saved after it. An exception from any of these steps jumps
                    // to the catch block.
                    FileHelper.SaveProfileData();
                    WiFiControl.ScheduleEnable(schedule, e.Value);
                    FileHelper.SaveDeviceData();
                    FileHelper.SaveProfileData();
                    FileHelper.SaveScheduleData();
                    // On success the label text and popup are updated on the main thread. The
                    // switch already shows the new value.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        enabledLabel.Text = e.Value ? "Enabled" : "Disabled";
                        myPopup.PopupDismiss();
                    });
                }
                catch (Exception)
                {
                    // On failure the label and switch return to the previous value. The handler is
                    // detached while IsToggled is reset so the revert does not start another
                    // router call, and is then reattached.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        enabledLabel.Text = e.Value ? "Disabled" : "Enabled";
                        scheduleEnableSwitch.Toggled -= ScheduleEnableSwitch_Toggled;
                        scheduleEnableSwitch.IsToggled = !e.Value;
                        scheduleEnableSwitch.Toggled += ScheduleEnableSwitch_Toggled;
                        myPopup.PopupDismiss();
                    });
                }
            }).Start();
        }

        /// <summary>
        /// Runs when the cell is bound or reused for another item. It reads this cell's bindable
        /// properties rather than the context object, and refreshes only the widgets the current
        /// layout created.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null binding context leaves every widget as it was.
            if (!(BindingContext is null))
            {
                scheduleNameValue.Text = Name;

                // The Hourly layout has no day or time widgets, so only the switch section further
                // down applies to it.
                if (App.AppData.RouterDetails.SchedulerMode != SchedulerMode.Hourly)
                {
                    // Earlier tints are cleared first; otherwise each rebind would stack another
                    // TintImageEffect on the circle. The null checks cover layouts where the
                    // circles were never made.
                    sundayButton?.Effects.Clear();
                    mondayButton?.Effects.Clear();
                    tuesdayButton?.Effects.Clear();
                    wednesdayButton?.Effects.Clear();
                    thursdayButton?.Effects.Clear();
                    fridayButton?.Effects.Clear();
                    satButton?.Effects.Clear();
                    // Hours and minutes are padded to two digits; for example, 7:05 becomes "From
                    // 07:05".
                    string startTime = "From  " + StartTime.Hours.ToString("00") + ":" + StartTime.Minutes.ToString("00");
                    string endTime = "To  " + EndTime.Hours.ToString("00") + ":" + EndTime.Minutes.ToString("00");

                    // The wording follows the router-wide restrict setting, so it is the same for
                    // every schedule.
                    if (App.AppData.RouterDetails.ScheduleRestrictTime == ScheduleRestrictTime.TimeRangeIsBlocking)
                    {
                        scheduleRestrictTimeLabel.Text = "Denied Access";
                    }
                    else
                    {
                        scheduleRestrictTimeLabel.Text = "Allow Access";
                    }

                    // In Daily mode each circle is tinted on or off from the Days flags. For
                    // example, Days = Monday | Friday lights only the Monday and Friday circles.
                    if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.Daily)
                    {
                        // Two spaces separate the parts, giving for example "From  07:05  To
                        // 21:30".
                        scheduleFromToLabel.Text = startTime + "  " + endTime;
                        if (Days.HasFlag(DaysOfWeek.Sunday))
                        {
                            // An on day gets the red tint, the link-coloured border and the
                            // primary text colour; each else branch applies the off set instead.
                            sundayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOn });
                            sundayButton.BorderColor = colorSecondaryOn;
                            sundayLabel.TextColor = colorPrimaryTextOn;
                        }
                        else   // Off
                        {
                            sundayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                            sundayButton.BorderColor = colorSecondaryOff;
                            sundayLabel.TextColor = colorPrimaryTextOff;
                        }
                        if (Days.HasFlag(DaysOfWeek.Monday))
                        {
                            mondayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOn });
                            mondayButton.BorderColor = colorSecondaryOn;
                            mondayLabel.TextColor = colorPrimaryTextOn;
                        }
                        else   // Off
                        {
                            mondayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                            mondayButton.BorderColor = colorSecondaryOff;
                            mondayLabel.TextColor = colorPrimaryTextOff;
                        }
                        if (Days.HasFlag(DaysOfWeek.Tuesday))
                        {
                            tuesdayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOn });
                            tuesdayButton.BorderColor = colorSecondaryOn;
                            tuesdayLabel.TextColor = colorPrimaryTextOn;
                        }
                        else   // Off
                        {
                            tuesdayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                            tuesdayButton.BorderColor = colorSecondaryOff;
                            tuesdayLabel.TextColor = colorPrimaryTextOff;
                        }
                        if (Days.HasFlag(DaysOfWeek.Wednesday))
                        {
                            wednesdayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOn });
                            wednesdayButton.BorderColor = colorSecondaryOn;
                            wednesdayLabel.TextColor = colorPrimaryTextOn;
                        }
                        else   // Off
                        {
                            wednesdayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                            wednesdayButton.BorderColor = colorSecondaryOff;
                            wednesdayLabel.TextColor = colorPrimaryTextOff;
                        }
                        if (Days.HasFlag(DaysOfWeek.Thursday))
                        {
                            thursdayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOn });
                            thursdayButton.BorderColor = colorSecondaryOn;
                            thursdayLabel.TextColor = colorPrimaryTextOn;
                        }
                        else   // Off
                        {
                            thursdayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                            thursdayButton.BorderColor = colorSecondaryOff;
                            thursdayLabel.TextColor = colorPrimaryTextOff;
                        }
                        if (Days.HasFlag(DaysOfWeek.Friday))
                        {
                            fridayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOn });
                            fridayButton.BorderColor = colorSecondaryOn;
                            fridayLabel.TextColor = colorPrimaryTextOn;
                        }
                        else   // Off
                        {
                            fridayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                            fridayButton.BorderColor = colorSecondaryOff;
                            fridayLabel.TextColor = colorPrimaryTextOff;
                        }
                        if (Days.HasFlag(DaysOfWeek.Saturday))
                        {
                            satButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOn });
                            satButton.BorderColor = colorSecondaryOn;
                            satLabel.TextColor = colorPrimaryTextOn;
                        }
                        else   // Off
                        {
                            satButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                            satButton.BorderColor = colorSecondaryOff;
                            satLabel.TextColor = colorPrimaryTextOff;
                        }
                    }
                    else if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.DifferentTimesPerDay)
                    {
                        // In this mode every circle is drawn off; the per-day detail is carried by
                        // the row labels instead.
                        sundayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                        sundayButton.BorderColor = colorSecondaryOff;
                        sundayLabel.TextColor = colorPrimaryTextOff;
                        mondayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                        mondayButton.BorderColor = colorSecondaryOff;
                        mondayLabel.TextColor = colorPrimaryTextOff;
                        tuesdayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                        tuesdayButton.BorderColor = colorSecondaryOff;
                        tuesdayLabel.TextColor = colorPrimaryTextOff;
                        wednesdayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                        wednesdayButton.BorderColor = colorSecondaryOff;
                        wednesdayLabel.TextColor = colorPrimaryTextOff;
                        thursdayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                        thursdayButton.BorderColor = colorSecondaryOff;
                        thursdayLabel.TextColor = colorPrimaryTextOff;
                        fridayButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                        fridayButton.BorderColor = colorSecondaryOff;
                        fridayLabel.TextColor = colorPrimaryTextOff;
                        satButton.Effects.Add(new TintImageEffect { TintColor = colorPrimaryOff });
                        satButton.BorderColor = colorSecondaryOff;
                        satLabel.TextColor = colorPrimaryTextOff;


                        // List positions map 0 = Sunday through 6 = Saturday. Each row shows the
                        // formatted start and end times, followed by BudgetLimitMinutes as the
                        // allowance.
                        sundayRowLabel.Text = String.Format("{0} to {1} (Allowance: {2})",
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[0].StartTime),
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[0].EndTime),
                            this.DaysOfTheWeekScheduleInfo[0].BudgetLimitMinutes);
                        mondayRowLabel.Text = String.Format("{0} to {1} (Allowance: {2})",
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[1].StartTime),
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[1].EndTime),
                            this.DaysOfTheWeekScheduleInfo[1].BudgetLimitMinutes);
                        tuesdayRowLabel.Text = String.Format("{0} to {1} (Allowance: {2})",
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[2].StartTime),
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[2].EndTime),
                            this.DaysOfTheWeekScheduleInfo[2].BudgetLimitMinutes);
                        wednesdayRowLabel.Text = String.Format("{0} to {1} (Allowance: {2})",
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[3].StartTime),
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[3].EndTime),
                            this.DaysOfTheWeekScheduleInfo[3].BudgetLimitMinutes);
                        thursdayRowLabel.Text = String.Format("{0} to {1} (Allowance: {2})",
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[4].StartTime),
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[4].EndTime),
                            this.DaysOfTheWeekScheduleInfo[4].BudgetLimitMinutes);
                        fridayRowLabel.Text = String.Format("{0} to {1} (Allowance: {2})",
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[5].StartTime),
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[5].EndTime),
                            this.DaysOfTheWeekScheduleInfo[5].BudgetLimitMinutes);
                        satRowLabel.Text = String.Format("{0} to {1} (Allowance: {2})",
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[6].StartTime),
                            WiFiController.Models.Helpers.Common.GetTimeString(this.DaysOfTheWeekScheduleInfo[6].EndTime),
                            this.DaysOfTheWeekScheduleInfo[6].BudgetLimitMinutes);
                    }
                }

                // The switch and enabled label exist only outside FirewallRules mode, matching the
                // check in the constructor.
                if (App.AppData.RouterDetails.BlockingMode != RouterBlockingMode.FirewallRules)
                {
                    enabledLabel.Text = Enabled ? "Enabled" : "Disabled";
                    // The handler is detached before IsToggled is set, so binding a cell never
                    // sends a router call, and then attached again. This is also where the handler
                    // is first subscribed, and detaching first keeps repeated rebinds from adding
                    // it twice.
                    scheduleEnableSwitch.Toggled -= ScheduleEnableSwitch_Toggled;
                    scheduleEnableSwitch.IsToggled = Enabled;
                    scheduleEnableSwitch.Toggled += ScheduleEnableSwitch_Toggled;
                }
            }
        }
    }
}
