/*
 * Displays one schedule as a list row: a name line, a time summary, an enabled or disabled line
 * and, at the right, an icon shown while Selected is true. Values arrive through the bindable
 * properties, which an item template can bind to schedule fields. The constructor builds the whole
 * layout once and picks its middle part from App.AppData.RouterDetails.SchedulerMode: Daily mode
 * gets start time, end time and days rows, and any other mode gets a fixed caption.
 * OnBindingContextChanged then copies the property values into the labels, repeating the same mode
 * test so it touches only the labels the constructor made.
 */
using System;
using Xamarin.Forms;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
namespace WiFiControllerXamarinFormsProto
{
    public class ScheduleSelectCustomCell : ViewCell
    {
        #region Properties
        /// <summary>
        /// Every property here binds one-way and has no change callback, so values reach the screen
        /// only when OnBindingContextChanged copies them into the labels.
        /// </summary>
        public static readonly BindableProperty IdProperty =
            BindableProperty.Create(nameof(Id), typeof(int), typeof(ScheduleSelectCustomCell), 0, BindingMode.OneWay);

        /// <summary>
        /// While unbound, Name keeps the default text "Name", and that is what the name label would
        /// show.
        /// </summary>
        public static readonly BindableProperty NameProperty =
            BindableProperty.Create(nameof(Name), typeof(string), typeof(ScheduleSelectCustomCell), "Name", BindingMode.OneWay);
 
        public static readonly BindableProperty NameInternalProperty =
            BindableProperty.Create(nameof(NameInternal), typeof(string), typeof(ScheduleSelectCustomCell), "NameInternal", BindingMode.OneWay);
 
        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(ScheduleSelectCustomCell), "Description", BindingMode.OneWay);
 
        public static readonly BindableProperty EnabledProperty =
            BindableProperty.Create(nameof(Enabled), typeof(bool), typeof(ScheduleSelectCustomCell), default(bool), BindingMode.OneWay);
        
        public static readonly BindableProperty ScheduleTypeProperty =
            BindableProperty.Create(nameof(ScheduleType), typeof(ScheduleType), typeof(ScheduleSelectCustomCell), ScheduleType.App, BindingMode.OneWay);
 
        public static readonly BindableProperty StartTimeProperty =
            BindableProperty.Create(nameof(StartTime), typeof(TimeSpan), typeof(ScheduleSelectCustomCell), TimeSpan.MinValue, BindingMode.OneWay);
 
        public static readonly BindableProperty EndTimeProperty =
            BindableProperty.Create(nameof(EndTime), typeof(TimeSpan), typeof(ScheduleSelectCustomCell), TimeSpan.MinValue, BindingMode.OneWay);
 
        /// <summary>
        /// Defaults to DaysOfWeek.EveryDay; in Daily mode ScheduleHelper.GetDaysText turns it into
        /// the days label text.
        /// </summary>
        public static readonly BindableProperty DaysProperty =
            BindableProperty.Create(nameof(Days), typeof(DaysOfWeek), typeof(ScheduleSelectCustomCell), DaysOfWeek.EveryDay, BindingMode.OneWay);

        /// <summary>
        /// Drives AlwaysAllowedImage and is read only during a binding-context change, so the icon
        /// is updated only then.
        /// </summary>
        public static readonly BindableProperty SelectedProperty =
            BindableProperty.Create(nameof(Selected), typeof(bool), typeof(ScheduleSelectCustomCell), default(bool), BindingMode.OneWay);


        public int Id
        {
            get => (int)GetValue(IdProperty);
            set => SetValue(IdProperty, value);
        }

        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        public string NameInternal
        {
            get => (string)GetValue(NameInternalProperty);
            set => SetValue(NameInternalProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public bool Enabled
        {
            get => (bool)GetValue(EnabledProperty);
            set => SetValue(EnabledProperty, value);
        }
        
        public ScheduleType ScheduleType
        {
            get => (ScheduleType)GetValue(ScheduleTypeProperty);
            set => SetValue(ScheduleTypeProperty, value);
        }

        public TimeSpan StartTime
        {
            get => (TimeSpan)GetValue(StartTimeProperty);
            set => SetValue(StartTimeProperty, value);
        }

        public TimeSpan EndTime
        {
            get => (TimeSpan)GetValue(EndTimeProperty);
            set => SetValue(EndTimeProperty, value);
        }

        public DaysOfWeek Days
        {
            get => (DaysOfWeek)GetValue(DaysProperty);
            set => SetValue(DaysProperty, value);
        }

        public static readonly BindableProperty IsBlockAlwaysScheduleProperty =
            BindableProperty.Create(nameof(IsBlockAlwaysSchedule), typeof(bool), typeof(ScheduleSelectCustomCell), default(bool), BindingMode.OneWay);

        public bool IsBlockAlwaysSchedule
        {
            get => (bool)GetValue(IsBlockAlwaysScheduleProperty);
            set => SetValue(IsBlockAlwaysScheduleProperty, value);
        }

        public bool Selected
        {
            get => (bool)GetValue(SelectedProperty);
            set => SetValue(SelectedProperty, value);
        }

        /// <summary>
        /// Computed from Selected rather than stored: it returns the icon file name when Selected
        /// is true and an empty string otherwise, and OnBindingContextChanged assigns the result to
        /// the image Source.
        /// </summary>
        public string AlwaysAllowedImage
        {
            get
            {
                if (Selected == true)
                    return "iconAlwaysAllowed.png";
                else
                    return "";
            }
        }


        #endregion
        #region Constructors

        /// <summary>
        /// The value labels are fields because OnBindingContextChanged writes them; the caption
        /// labels are locals whose text is fixed at construction.
        /// </summary>
        Label nameValueLabel;
        Label nameLabel;

        Label enabledLabel;

        /// <summary>
        /// Created only in Daily mode, so these three remain null in any other mode.
        /// </summary>
        Label startTimeValueLabel;
        Label endTimeValueLabel;
        Label daysValueLabel;

        StackLayout scheduleTimeSummary;

        Image alwaysAllowedImage;
        /// <summary>
        /// Square size for the icon; the minimum width and height requests are set to the same
        /// value.
        /// </summary>
        private int imageSize = 45;

        /// <summary>
        /// Used by every label the constructor builds. Field initializers run before the
        /// constructor body, so the value is already 20 there.
        /// </summary>
        int fontSize = 20;
        public ScheduleSelectCustomCell()
        {
            nameLabel = new Label
            {
                Text = "Schedule",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = 250,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                FontSize = fontSize
            };

            nameValueLabel = new Label
            {
               
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = 250,
                MinimumWidthRequest = 150,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontSize = fontSize,
                FontAttributes = FontAttributes.Bold
            };

            StackLayout stackLayout0 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { nameLabel, nameValueLabel }
            };

            // The mode is read once here, so a cell keeps the layout of the mode it saw when it
            // was constructed.
            if(App.AppData.RouterDetails.SchedulerMode == SchedulerMode.Daily)
            {
                Label startTimeLabel = new Label
                {
                    Text = "Start Time",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 250,
                    TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                    FontSize = fontSize
                };

                startTimeValueLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 250,
                    TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                    FontSize = fontSize
                };

                StackLayout stackLayoutStartTime = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { startTimeLabel, startTimeValueLabel }
                };

                Label endTimeLabel = new Label
                {
                    Text = "End Time",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 250,
                    TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                    FontSize = fontSize
                };

                endTimeValueLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 250,
                    TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                    FontSize = fontSize
                };

                StackLayout stackLayoutEndTime = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { endTimeLabel, endTimeValueLabel }
                };

                Label daysLabel = new Label
                {
                    Text = "Days",
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 250,
                    TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                    FontSize = fontSize
                };

                daysValueLabel = new Label
                {
                   
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 250,
                    TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                    FontSize = fontSize
                };

                StackLayout stackLayoutDaysTime = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { daysLabel, daysValueLabel }
                };

                scheduleTimeSummary = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = { stackLayoutStartTime, stackLayoutEndTime, stackLayoutDaysTime}
                };
            }
            else
            {
                // Any mode other than Daily shows only this fixed caption, with no per-schedule
                // values.
                scheduleTimeSummary = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = {
                        new Label
                        {
                            Text = "Weekly Hourly Matrix",
                            TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                            WidthRequest = 250,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontSize = fontSize
                    }
                    }
                    };
            }

            // Its text is set only in OnBindingContextChanged, from Enabled.
            enabledLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = 1000,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                FontSize = fontSize
            };

            // Text column stacking the name row, time summary and enabled line top to bottom, with
            // 10 units of side padding and 5 units of top and bottom padding.
            StackLayout stackLayout1 = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { stackLayout0, scheduleTimeSummary, enabledLabel
                },
                Padding = new Thickness(10, 5, 10, 5),
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
            };

            // Placed at the end of the horizontal row beside the text column; AspectFit scales the
            // picture to fit 45 by 45 without cropping.
            alwaysAllowedImage = new Image
            {
                WidthRequest = imageSize,
                HeightRequest = imageSize,
                MinimumHeightRequest = imageSize,
                MinimumWidthRequest = imageSize,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };

            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { stackLayout1, alwaysAllowedImage },
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]
            };

            View = stackLayout;
        }


        /// <summary>
        /// Runs each time the cell is given a new context, so every label is overwritten here and
        /// none keeps text from an earlier item.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context leaves the labels showing whatever text they held before.
            if (BindingContext is not null)
            {
                nameValueLabel.Text = Name;

                // Same test as in the constructor, because the three value labels exist only when
                // that test passed there.
                if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.Daily)
                {
                    // Only the Hours and Minutes components are shown, zero-padded to two digits:
                    // 7 h 5 min gives "07:05", and a span of 1 day 2 h 30 min gives "02:30"
                    // because the day part is dropped.
                    startTimeValueLabel.Text = StartTime.Hours.ToString("00") + ":" + StartTime.Minutes.ToString("00");
                    endTimeValueLabel.Text = EndTime.Hours.ToString("00") + ":" + EndTime.Minutes.ToString("00");
                    daysValueLabel.Text = ScheduleHelper.GetDaysText(Days);
                }
                // Set in either scheduler mode.
                enabledLabel.Text = Enabled ? "Schedule Enabled" : "Schedule Disabled";
                // A string assigned to Source goes through the implicit string-to-ImageSource
                // conversion, so the file name is loaded as an image.
                alwaysAllowedImage.Source = AlwaysAllowedImage;
            }
        }

        #endregion
    }
}
