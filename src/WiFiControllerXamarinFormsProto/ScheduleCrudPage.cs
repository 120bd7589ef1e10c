using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.HelperPages;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class ScheduleCrudPage : ContentPage
    {
        Schedule _schedule;
        bool _isNew;

        Entry nameEntry;
        Switch enabledSwitch;
        Picker startTimePicker;
        Picker endTimePicker;
        List<string> times = new List<string>();
        Dictionary<DaysOfWeek, Switch> daySwitches = new Dictionary<DaysOfWeek, Switch>();
        Dictionary<string, Switch> deviceSwitches = new Dictionary<string, Switch>();

        ToolbarItem saveToolbarItem;
        ToolbarItem deleteScheduleToolbar;
        ToolbarItem cancelToolbarItem;

        public ScheduleCrudPage(Schedule schedule, bool isNew)
        {
            _isNew = isNew;
            _schedule = new Schedule(schedule);
            _schedule.DayInfo = new List<string>(schedule.DayInfo ?? new List<string>());
            App.IsDirtyScheduleCrud = false;

            Title = isNew ? "New Schedule" : "Editing Schedule " + schedule.Name;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            saveToolbarItem = new ToolbarItem("Save", "save.png", () =>
            {
                ScheduleCrudSave();
            });
            ToolbarItems.Add(saveToolbarItem);

            if (!isNew)
            {
                deleteScheduleToolbar = new ToolbarItem("Delete", "delete.png", () =>
                {
                    OnDeleteScheduleActionSheet();
                });
                ToolbarItems.Add(deleteScheduleToolbar);
            }

            cancelToolbarItem = new ToolbarItem("Cancel", "cancel.png", () =>
            {
                App.IsDirtyScheduleCrud = false;
                Navigation.PopAsync();
            });
            ToolbarItems.Add(cancelToolbarItem);

            Content = new ScrollView { Content = EditLayout(), Padding = new Thickness(16, 8, 16, 8) };
        }

        View EditLayout()
        {
            StackLayout stackLayout = new StackLayout();

            nameEntry = new Entry
            {
                Text = _schedule.Name,
                Placeholder = "Enter Schedule Name",
                PlaceholderColor = (Color)Application.Current.Resources["LinkColor"],
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge,
            };
            stackLayout.Children.Add(nameEntry);

            enabledSwitch = new Switch { IsToggled = _schedule.Enabled };
            stackLayout.Children.Add(LabelledRow("Schedule Enabled", enabledSwitch));

            stackLayout.Children.Add(HeaderLabel("Days"));
            AddDaySwitch(stackLayout, DaysOfWeek.Sunday, "Sunday");
            AddDaySwitch(stackLayout, DaysOfWeek.Monday, "Monday");
            AddDaySwitch(stackLayout, DaysOfWeek.Tuesday, "Tuesday");
            AddDaySwitch(stackLayout, DaysOfWeek.Wednesday, "Wednesday");
            AddDaySwitch(stackLayout, DaysOfWeek.Thursday, "Thursday");
            AddDaySwitch(stackLayout, DaysOfWeek.Friday, "Friday");
            AddDaySwitch(stackLayout, DaysOfWeek.Saturday, "Saturday");

            if (App.AppData.RouterDetails.SchedulerMode == SchedulerMode.Hourly)
            {
                Button matrixButton = new Button
                {
                    Text = "Weekly Hourly Matrix",
                    TextColor = (Color)Application.Current.Resources["LinkColor"],
                    BackgroundColor = Color.Transparent
                };
                matrixButton.Clicked += (s, e) =>
                {
                    for (int i = _schedule.DayInfo.Count; i < 7; i++)
                    {
                        _schedule.DayInfo.Add(new string('0', 24) + Common.GetHourlyDayBinaryInfo((DayOfWeek)i));
                    }
                    Navigation.PushAsync(new ScheduleWeeklyHourMatrixPage(_schedule));
                };
                stackLayout.Children.Add(matrixButton);
            }
            else
            {
                for (int minutes = 0; minutes < 24 * 60; minutes += 30)
                {
                    times.Add(Common.GetTimeString(TimeSpan.FromMinutes(minutes)));
                }
                times.Add("23:59");
                if (!times.Contains(Common.GetTimeString(_schedule.StartTime)))
                {
                    times.Add(Common.GetTimeString(_schedule.StartTime));
                }
                if (!times.Contains(Common.GetTimeString(_schedule.EndTime)))
                {
                    times.Add(Common.GetTimeString(_schedule.EndTime));
                }
                times.Sort();

                string restrictTimeText = App.AppData.RouterDetails.ScheduleRestrictTime == ScheduleRestrictTime.TimeRangeIsBlocking ? "Denied Access" : "Allow Access";
                stackLayout.Children.Add(HeaderLabel(restrictTimeText));

                startTimePicker = new Picker { Title = "From", ItemsSource = times, SelectedIndex = times.IndexOf(Common.GetTimeString(_schedule.StartTime)) };
                endTimePicker = new Picker { Title = "To", ItemsSource = times, SelectedIndex = times.IndexOf(Common.GetTimeString(_schedule.EndTime)) };
                stackLayout.Children.Add(LabelledRow("From", startTimePicker));
                stackLayout.Children.Add(LabelledRow("To", endTimePicker));
            }

            stackLayout.Children.Add(HeaderLabel("Devices"));
            foreach (DeviceDetails device in App.AppData.AllKnownDevices)
            {
                if (device.Unblockable)
                {
                    continue;
                }
                Switch deviceSwitch = new Switch { IsToggled = !_isNew && device.ScheduleAssigned.Id == _schedule.Id };
                deviceSwitches[device.MacAddress] = deviceSwitch;
                stackLayout.Children.Add(LabelledRow(device.DeviceNameDisplayOnly, deviceSwitch));
            }

            return stackLayout;
        }

        void AddDaySwitch(StackLayout stackLayout, DaysOfWeek day, string dayText)
        {
            Switch daySwitch = new Switch { IsToggled = _schedule.Days.HasFlag(day) };
            daySwitches[day] = daySwitch;
            stackLayout.Children.Add(LabelledRow(dayText, daySwitch));
        }

        Label HeaderLabel(string text)
        {
            return new Label
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge,
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                Margin = new Thickness(0, 12, 0, 0)
            };
        }

        StackLayout LabelledRow(string text, View view)
        {
            view.HorizontalOptions = LayoutOptions.End;
            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label
                    {
                        Text = text,
                        FontSize = App.FontSizeMedium,
                        TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    },
                    view
                }
            };
        }

        void ScheduleCrudSave()
        {
            string name = (nameEntry.Text ?? "").Trim();
            if (string.IsNullOrEmpty(name))
            {
                DisplayAlert("Alert", "Please set a name", "OK");
                return;
            }

            if (_isNew && (_schedule.Id < 0 || App.AppData.Schedules.Exists(m => m.Id == _schedule.Id)))
            {
                _schedule.Id = App.AppData.ScheduleGenerateNewId();
            }

            if (App.AppData.Schedules.Exists(m => m.Name == name && m.Id != _schedule.Id))
            {
                DisplayAlert("Alert", "A schedule called " + name + " already exists", "OK");
                return;
            }

            DaysOfWeek days = 0;
            foreach (var daySwitch in daySwitches)
            {
                if (daySwitch.Value.IsToggled)
                {
                    days |= daySwitch.Key;
                }
            }
            if (days == 0)
            {
                DisplayAlert("Alert", "Please select at least one day", "OK");
                return;
            }

            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            _schedule.Name = name;
            _schedule.Enabled = enabledSwitch.IsToggled;
            _schedule.Days = days;
            if (startTimePicker != null)
            {
                _schedule.StartTime = Common.GetTimeTimespan(times[Math.Max(startTimePicker.SelectedIndex, 0)]);
                _schedule.EndTime = Common.GetTimeTimespan(times[Math.Max(endTimePicker.SelectedIndex, 0)]);
                _schedule.DayInfo = ScheduleHelper.GetDayInfo(_schedule);
            }

            List<string> selectedMacs = new List<string>();
            foreach (var deviceSwitch in deviceSwitches)
            {
                if (deviceSwitch.Value.IsToggled)
                {
                    selectedMacs.Add(deviceSwitch.Key);
                }
            }

            new Task(() =>
            {
                PopupOverlay overlay = new PopupOverlay("Configuring Router\nApplying schedule " + _schedule.Name + "...", "Please Wait");
                try
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.ShowPopup(overlay);
                    });

                    int index = App.AppData.Schedules.FindIndex(m => m.Id == _schedule.Id);
                    if (index >= 0)
                    {
                        App.AppData.Schedules[index] = _schedule;
                    }
                    else
                    {
                        App.AppData.Schedules.Add(_schedule);
                    }
                    App.AppData.SyncScheduleUpdate(_schedule);
                    if (App.AppData.RouterDetails.SchedulerType == ScheduleType.Router)
                    {
                        if (string.IsNullOrEmpty(_schedule.NameInternal))
                        {
                            App.Controller.ScheduleCreate(_schedule);
                        }
                        else
                        {
                            App.Controller.ScheduleUpdate(_schedule);
                        }
                    }

                    foreach (DeviceDetails device in App.AppData.AllKnownDevices)
                    {
                        if (!deviceSwitches.ContainsKey(device.MacAddress))
                        {
                            continue;
                        }

                        if (selectedMacs.Contains(device.MacAddress))
                        {
                            device.ScheduleAssigned = new Schedule(_schedule);
                            App.Controller.SchedulesApply(device.ScheduleAssigned, device);
                        }
                        else if (device.ScheduleAssigned.Id == _schedule.Id)
                        {
                            device.ScheduleAssigned = new Schedule();
                            App.Controller.SchedulesApply(device.ScheduleAssigned, device);
                        }
                    }

                    FileHelper.SaveScheduleData();
                    FileHelper.SaveDeviceData();
                    FileHelper.SaveProfileData();
                }
                catch (Exception ex)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        overlay.PopupDismiss();
                        DisplayAlert("Error", "Unable to save schedule " + _schedule.Name + ": " + ex.Message, "OK");
                    });
                    return;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    overlay.PopupDismiss();
                    App.IsDirtyScheduleCrud = false;
                    Navigation.PopAsync();
                });
            }).Start();
        }

        async void OnDeleteScheduleActionSheet()
        {
            string scheduleToDelete = await DisplayActionSheet("Delete " + _schedule.Name + " Schedule?", "Cancel", "Delete");

            if (scheduleToDelete != "Delete")
            {
                return;
            }

            new Task(() =>
            {
                PopupOverlay overlay = new PopupOverlay("Deleting Schedule " + _schedule.Name + "...", "Please Wait");
                try
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.ShowPopup(overlay);
                    });

                    App.AppData.Schedules.RemoveAll(m => m.Id == _schedule.Id);

                    foreach (DeviceGroups group in App.AppData.UsersGroups.FindAll(m => m.ScheduleAssigned.Id == _schedule.Id))
                    {
                        group.ScheduleAssigned = new Schedule();
                    }

                    foreach (DeviceDetails device in App.AppData.AllKnownDevices.FindAll(m => m.ScheduleAssigned.Id == _schedule.Id))
                    {
                        device.ScheduleAssigned = new Schedule();
                        App.Controller.SchedulesApply(device.ScheduleAssigned, device);
                    }

                    if (App.AppData.RouterDetails.SchedulerType == ScheduleType.Router)
                    {
                        App.Controller.ScheduleDelete(_schedule);
                    }

                    FileHelper.SaveScheduleData();
                    FileHelper.SaveDeviceData();
                    FileHelper.SaveProfileData();
                }
                catch (Exception ex)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        overlay.PopupDismiss();
                        DisplayAlert("Error", "Unable to delete schedule " + _schedule.Name + ": " + ex.Message, "OK");
                    });
                    return;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    overlay.PopupDismiss();
                    Navigation.PopAsync();
                });
            }).Start();
        }
    }
}
