/*
 * Shows a weekly schedule as a 7-by-24 grid of day-by-hour squares that the user toggles on and
 * off, and writes the result back into the Schedule it was given. The grid is read from the first
 * 24 characters of each DayInfo string and mirrored into matrixGridOnOffValues. The tap and swipe
 * handlers flip both a square's color and its matrix cell and set App.IsDirtyScheduleCrud. When
 * the page disappears, a dirty flag makes SaveSchedule rebuild each day string from the matrix. On
 * iOS phones the grid is built in OnAppearing, and a loading screen replaces it in the constructor
 * and in OnDisappearing.
 */
using Plugin.InAppBilling;
using System;
using WiFiController.Models.RouterModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WiFiControllerXamarinFormsProto
{
    public class ScheduleWeeklyHourMatrixPage : ContentPage
    {
        /// <summary>
        /// Seven rows of 24 ints, indexed [day][hour], each 0 or 1. It is null until a
        /// matrix-building method runs, and SaveSchedule reads it without a check.
        /// </summary>
        int[][] matrixGridOnOffValues;
        private Schedule _schedule;
        private ActivityIndicator activityIndicator;
        /// <summary>
        /// On an iOS phone only a spinner is shown here, and OnAppearing builds the matrix. Every
        /// other device builds it at once.
        /// </summary>
        public ScheduleWeeklyHourMatrixPage(Schedule schedule)
        {
            _schedule = schedule;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            NavigationPage.SetHasBackButton(this, true);

            if (DeviceInfo.Platform == DevicePlatform.iOS && Device.Idiom == TargetIdiom.Phone)
            {
                activityIndicator = new ActivityIndicator
                {
                    IsRunning = true,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Color = (Color)Application.Current.Resources["AppRed"]
                };
                DisplayLoadingScreen();
            }
            else
            {
                DisplayLandscapMatrix();
            }
        }
        private void DisplayLoadingScreen()
        {
            Title = "Loading...";
            StackLayout stackLayout = new StackLayout();
            stackLayout.Children.Add(activityIndicator);
            Content = stackLayout;
        }
        /// <summary>
        /// Each call builds a new matrix and a new view from _schedule.DayInfo, so edits made
        /// earlier survive only if SaveSchedule has already written them back.
        /// </summary>
        private void DisplayLandscapMatrix()
        {
            Title = "Weekly Houry Schedule Matrix";
            // One header row plus seven day rows, and one day-label column plus the hour columns.
            int gridRowCount = 8;
            int gridColumnCount = 26;
            // The fresh arrays start all zero, so any cell the loop below skips stays off.
            matrixGridOnOffValues = new int[7][];
            matrixGridOnOffValues[0] = new int[24];
            matrixGridOnOffValues[1] = new int[24];
            matrixGridOnOffValues[2] = new int[24];
            matrixGridOnOffValues[3] = new int[24];
            matrixGridOnOffValues[4] = new int[24];
            matrixGridOnOffValues[5] = new int[24];
            matrixGridOnOffValues[6] = new int[24];

            Button fillButton = new Button
            {
                Text = "Fill",
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = 10,
                BackgroundColor = Color.Transparent
            };
            Button clearButton = new Button
            {
                Text = "Clear",
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = 10,
                BackgroundColor = Color.Transparent
            };
            Button shiftLeftButton = new Button
            {
                Text = "Shift-Left",
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = 10,
                BackgroundColor = Color.Transparent
            };
            Button shiftRightButton = new Button
            {
                Text = "Shift-Right",
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = 10,
                BackgroundColor = Color.Transparent
            };
            FlexLayout flexLayout = new FlexLayout
            {
                Direction = FlexDirection.Column,
                HeightRequest = 20
            };
            flexLayout.Children.Add(fillButton);
            flexLayout.Children.Add(clearButton);
            flexLayout.Children.Add(shiftLeftButton);
            flexLayout.Children.Add(shiftRightButton);
            Grid labelGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 1
            };
            // Star sizing splits the available space evenly, so all squares get the same share of
            // width and height.
            for (int i = 0; i < gridRowCount; i++)
            {
                labelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            for (int i = 0; i < gridColumnCount; i++)
            {
                labelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            // Day labels go in column 0, rows 1 to 7, Sunday first. Row r therefore maps to matrix
            // index r - 1 and to DayInfo[r - 1].
            labelGrid.Children.Add(new Label
            {
                Text = "Su",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 1);
            labelGrid.Children.Add(new Label
            {
                Text = "M",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 2);
            labelGrid.Children.Add(new Label
            {
                Text = "Tu",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 3);
            labelGrid.Children.Add(new Label
            {
                Text = "W",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 4);
            labelGrid.Children.Add(new Label
            {
                Text = "Th",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 5);
            labelGrid.Children.Add(new Label
            {
                Text = "F",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 6);
            labelGrid.Children.Add(new Label
            {
                Text = "Sa",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 7);
            // Column i gets the header i - 1, so hour 0 sits above column 1, the first square of
            // each row.
            for (int i = 1; i < gridColumnCount; i++)
            {
                labelGrid.Children.Add(new Label { Text = $"{i - 1}", TextColor = (Color)Application.Current.Resources["AppGray"] }, i, 0);
            }
            for (int row = 1; row < gridRowCount; row++)
            {
                for (int col = 1; col <= 24; col++)
                {
                    try
                    {
                        Color brushColor;
                        // The first 24 characters of the day string pass through Common.Reverse
                        // before being indexed by hour. SaveSchedule writes hour 0 as the
                        // rightmost of those 24 characters, so it reads the same layout back. Only
                        // the character '1' turns a square on, and any other character leaves it
                        // off.
                        if (WiFiController.Models.Helpers.Common.Reverse(TruncateLongString(_schedule.DayInfo[row - 1], 24))[col - 1].Equals('1'))
                        {
                            brushColor = (Color)Application.Current.Resources["AppRed"];
                            matrixGridOnOffValues[row - 1][col - 1] = 1;
                        }
                        else
                        {
                            brushColor = (Color)Application.Current.Resources["LinkColor"];
                            matrixGridOnOffValues[row - 1][col - 1] = 0;
                        }
                        // AutomationId holds the zero-based "day,hour" pair that the gesture
                        // handlers parse to find this square's matrix cell. For example, the
                        // square at row 3, column 5 gets "2,4".
                        BoxView boxView = new BoxView { Color = brushColor, AutomationId = $"{row - 1},{col - 1}" };
                        var swipeGestureRecognizer = new SwipeGestureRecognizer();
                        // A threshold of 1 lets nearly any horizontal drag across a square toggle
                        // it, as a tap does.
                        swipeGestureRecognizer.Threshold = 1;
                        swipeGestureRecognizer.Direction = SwipeDirection.Right | SwipeDirection.Left;
                        swipeGestureRecognizer.Command = new Command(OnSquareSwiped);
                        swipeGestureRecognizer.CommandParameter = boxView;
                        boxView.GestureRecognizers.Add(swipeGestureRecognizer);

                        var tapGestureRecognizer = new TapGestureRecognizer { Command = new Command(OnSquareTapped), CommandParameter = boxView };
                        boxView.GestureRecognizers.Add(tapGestureRecognizer);

                        labelGrid.Children.Add(boxView, col, row);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            // The grid goes above the row of Fill, Clear and Shift buttons. These buttons get no
            // Clicked handlers here.
            StackLayout stackLayout = new StackLayout();
            stackLayout.Children.Add(labelGrid);
            stackLayout.Children.Add(flexLayout);
            Content = stackLayout;
        }

        /// <summary>
        /// Builds the same matrix state and layout as DisplayLandscapMatrix, step for step.
        /// </summary>
        private void DisplayPortraitMatrix()
        {
            Title = "Weekly Houry Schedule Matrix";
            int gridRowCount = 8;
            int gridColumnCount = 26;
            matrixGridOnOffValues = new int[7][];
            matrixGridOnOffValues[0] = new int[24];
            matrixGridOnOffValues[1] = new int[24];
            matrixGridOnOffValues[2] = new int[24];
            matrixGridOnOffValues[3] = new int[24];
            matrixGridOnOffValues[4] = new int[24];
            matrixGridOnOffValues[5] = new int[24];
            matrixGridOnOffValues[6] = new int[24];

            Button fillButton = new Button
            {
                Text = "Fill",
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = 10,
                BackgroundColor = Color.Transparent
            };
            Button clearButton = new Button
            {
                Text = "Clear",
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = 10,
                BackgroundColor = Color.Transparent
            };
            Button shiftLeftButton = new Button
            {
                Text = "Shift-Left",
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = 10,
                BackgroundColor = Color.Transparent
            };
            Button shiftRightButton = new Button
            {
                Text = "Shift-Right",
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = 10,
                BackgroundColor = Color.Transparent
            };
            FlexLayout flexLayout = new FlexLayout
            {
                Direction = FlexDirection.Column,
                HeightRequest = 20
            };
            flexLayout.Children.Add(fillButton);
            flexLayout.Children.Add(clearButton);
            flexLayout.Children.Add(shiftLeftButton);
            flexLayout.Children.Add(shiftRightButton);
            Grid labelGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 1
            };
            for (int i = 0; i < gridRowCount; i++)
            {
                labelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            for (int i = 0; i < gridColumnCount; i++)
            {
                labelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            labelGrid.Children.Add(new Label
            {
                Text = "Su",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 1);
            labelGrid.Children.Add(new Label
            {
                Text = "M",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 2);
            labelGrid.Children.Add(new Label
            {
                Text = "Tu",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 3);
            labelGrid.Children.Add(new Label
            {
                Text = "W",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 4);
            labelGrid.Children.Add(new Label
            {
                Text = "Th",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 5);
            labelGrid.Children.Add(new Label
            {
                Text = "F",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 6);
            labelGrid.Children.Add(new Label
            {
                Text = "Sa",
                TextColor = (Color)Application.Current.Resources["AppGray"],
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center
            }, 0, 7);
            for (int i = 1; i < gridColumnCount; i++)
            {
                labelGrid.Children.Add(new Label { Text = $"{i - 1}", TextColor = (Color)Application.Current.Resources["AppGray"] }, i, 0);
            }
            for (int row = 1; row < gridRowCount; row++)
            {
                for (int col = 1; col <= 24; col++)
                {
                    try
                    {
                        Color brushColor;
                        if (WiFiController.Models.Helpers.Common.Reverse(TruncateLongString(_schedule.DayInfo[row - 1], 24))[col - 1].Equals('1'))
                        {
                            brushColor = (Color)Application.Current.Resources["AppRed"];
                            matrixGridOnOffValues[row - 1][col - 1] = 1;
                        }
                        else
                        {
                            brushColor = (Color)Application.Current.Resources["LinkColor"];
                            matrixGridOnOffValues[row - 1][col - 1] = 0;
                        }
                        BoxView boxView = new BoxView { Color = brushColor, AutomationId = $"{row - 1},{col - 1}" };
                        var swipeGestureRecognizer = new SwipeGestureRecognizer();
                        swipeGestureRecognizer.Threshold = 1;
                        swipeGestureRecognizer.Direction = SwipeDirection.Right | SwipeDirection.Left;
                        swipeGestureRecognizer.Command = new Command(OnSquareSwiped);
                        swipeGestureRecognizer.CommandParameter = boxView;
                        boxView.GestureRecognizers.Add(swipeGestureRecognizer);

                        var tapGestureRecognizer = new TapGestureRecognizer { Command = new Command(OnSquareTapped), CommandParameter = boxView };
                        boxView.GestureRecognizers.Add(tapGestureRecognizer);

                        labelGrid.Children.Add(boxView, col, row);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            StackLayout stackLayout = new StackLayout();
            stackLayout.Children.Add(labelGrid);
            stackLayout.Children.Add(flexLayout);
            Content = stackLayout;
        }
        /// <summary>
        /// Returns null or empty input unchanged. Otherwise it returns at most maxLength leading
        /// characters, so a 31-character day string yields its 24 hour characters and drops the
        /// trailing day mask.
        /// </summary>
        private string TruncateLongString(string str, int maxLength)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        /// <summary>
        /// The square's current color decides the toggle: AppRed becomes LinkColor and the cell
        /// becomes 0, while any other color becomes AppRed and the cell becomes 1. It does the same
        /// work as OnSquareTapped, and both set the shared dirty flag that OnDisappearing checks.
        /// </summary>
        private void OnSquareSwiped(object obj)
        {
            var boxView = obj as BoxView;

            if (boxView == null)
            {
                return;
            }
            // The two parts are the day and hour indexes written into AutomationId when the square
            // was created.
            string[] _rowCol = boxView.AutomationId.Split(',');
            if (boxView.Color == (Color)Application.Current.Resources["AppRed"])
            {
                boxView.Color = (Color)Application.Current.Resources["LinkColor"];
                matrixGridOnOffValues[int.Parse(_rowCol[0])][int.Parse(_rowCol[1])] = 0;
            }
            else
            {
                boxView.Color = (Color)Application.Current.Resources["AppRed"];
                matrixGridOnOffValues[int.Parse(_rowCol[0])][int.Parse(_rowCol[1])] = 1;
            }
            App.IsDirtyScheduleCrud = true;
        }
        /// <summary>
        /// Flips one square exactly as OnSquareSwiped does. Two taps on a square restore its color
        /// and value, but the dirty flag stays set.
        /// </summary>
        private void OnSquareTapped(object obj)
        {
            var boxView = obj as BoxView;

            if (boxView == null)
            {
                return;
            }
            string[] _rowCol = boxView.AutomationId.Split(',');

            if (boxView.Color == (Color)Application.Current.Resources["AppRed"])
            {
                boxView.Color = (Color)Application.Current.Resources["LinkColor"];
                matrixGridOnOffValues[int.Parse(_rowCol[0])][int.Parse(_rowCol[1])] = 0;
            }
            else
            {
                boxView.Color = (Color)Application.Current.Resources["AppRed"];
                matrixGridOnOffValues[int.Parse(_rowCol[0])][int.Parse(_rowCol[1])] = 1;
            }
            App.IsDirtyScheduleCrud = true;
        }

        /// <summary>
        /// On a phone this asks for landscape through MessagingCenter. On an iOS phone it also
        /// replaces the loading screen with a matrix rebuilt from the current DayInfo.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.Idiom == TargetIdiom.Phone)
            {
                MessagingCenter.Send(this, "AllowLandscape");
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    DisplayLandscapMatrix();
                }
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Saving comes before the iOS loading screen replaces the view. SaveSchedule reads
            // only matrixGridOnOffValues, which the view swap does not touch.
            if (App.IsDirtyScheduleCrud)
            {
                SaveSchedule();
            }
            if (Device.Idiom == TargetIdiom.Phone)
            {
                MessagingCenter.Send(this, "PreventLandscape");
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    DisplayLoadingScreen();
                }
            }
        }
        /// <summary>
        /// Rebuilds all seven DayInfo strings from matrixGridOnOffValues. Each string is 24 hour
        /// characters followed by a 7-character day mask. Prepending hour by hour puts hour 23
        /// first and hour 0 last. For example, Sunday with only hour 0 on becomes 23 zeros, then
        /// "1", then "0000001".
        /// </summary>
        public void SaveSchedule()
        {
            for (int i = 0; i < 7; i++)
            {
                string scheduleTxt = "";
                for (int j = 0; j < 24; j++)
                {
                    scheduleTxt = matrixGridOnOffValues[i][j].ToString() + scheduleTxt;
                }
                // Seven-by-24 ints of 0 or 1 always give exactly 24 one-digit characters. This
                // branch shows an alert and left-pads with zeros to 24 whenever that length
                // differs.
                if (scheduleTxt.Length != 24)
                {
                    DisplayAlert("BUG: Schedule Info saved wrong!", "expected 24 chars got " + scheduleTxt, "INVESTIGATE");
                    scheduleTxt = scheduleTxt.PadLeft(24, '0');
                }
                // Day i gets a 7-character mask with a single '1' at position 6 - i. Sunday (0)
                // gets "0000001" and Saturday (6) gets "1000000".
                switch (i)
                {
                    case 0:
                        scheduleTxt += "0000001";
                        break;
                    case 1:
                        scheduleTxt += "0000010";
                        break;
                    case 2:
                        scheduleTxt += "0000100";
                        break;
                    case 3:
                        scheduleTxt += "0001000";
                        break;
                    case 4:
                        scheduleTxt += "0010000";
                        break;
                    case 5:
                        scheduleTxt += "0100000";
                        break;
                    case 6:
                        scheduleTxt += "1000000";
                        break;
                    default:
                        break;
                }
                // This overwrites the day's string in the Schedule passed to the constructor. The
                // next matrix build reads the new value.
                _schedule.DayInfo[i] = scheduleTxt;
            }
        }
    }
}
