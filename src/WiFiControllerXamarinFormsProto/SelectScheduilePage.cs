/*
 * Lets the user pick at most one schedule from App.AppData.Schedules for either a device group or
 * a single device, depending on which constructor built the page. The choice is held in two
 * places: the Selected flag on the shared schedule items, which the list cells display, and
 * currentSelectedItem, the index of the chosen row. Each tap toggles or moves the selection and
 * sets App dirty flags. The first tap also adds Save and Cancel toolbar items and hides the back
 * button. Save writes a new Schedule onto the target's ScheduleAssigned and pops the page; Cancel
 * pops without writing.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using WiFiController.Models.RouterModels;
using WiFiController.Localization.Resources;
using System.Runtime.CompilerServices;

namespace WiFiControllerXamarinFormsProto
{
    public class SelectScheduilePage : ContentPage
    {
        #region Private Properties

        /// <summary>
        /// Set on the first tap so the Save and Cancel items are added only once for this page
        /// instance.
        /// </summary>
        bool isToolbarActive = false;
        ToolbarItem applyToolbar;
        ToolbarItem cancelToolbar;

        /// <summary>
        /// Only one of these is set, by whichever constructor ran; ApplySelectedSchedule tests
        /// _ourDeviceGroup for null to decide which target receives the schedule.
        /// </summary>
        DeviceGroups _ourDeviceGroup;
        DeviceDetails _ourDevice;

        /// <summary>
        /// Replaced in each constructor; the ListView created here is never shown.
        /// </summary>
        ListView listView = new ListView();
        
        /// <summary>
        /// Rebuilt in each constructor from the target's ScheduleAssigned; only its Id is read, to
        /// find the row to preselect.
        /// </summary>
        Schedule _ourScheduleSelected = new Schedule();

        /// <summary>
        /// Index into App.AppData.Schedules of the chosen row, or -1 for none; this is the value
        /// ApplySelectedSchedule writes back.
        /// </summary>
        int currentSelectedItem = -1;

        #endregion

        #region Constructor

        /// <summary>
        /// Group variant. Unlike the device constructor, it does not reset
        /// App.IsDirtyScheduleChanged, and it gives the empty-list label the secondary text color.
        /// </summary>
        public SelectScheduilePage(DeviceGroups ourDeviceGroup, bool applySchedule)
        {
            _ourDeviceGroup = ourDeviceGroup;

            Title = "Select Schedule";

            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            _ourScheduleSelected = new Schedule(ourDeviceGroup.ScheduleAssigned);

            // Only shown when App.AppData.Schedules is empty.
            Label label = new Label
            {
                Margin = 10,
                FontSize = App.FontSizeLarge,
                Text = WiFiController.Localization.Resources.AppResource.TextSchedulingNoneCreated,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
            };

            // Initial Setup
            foreach (var item in App.AppData.Schedules)
            {
                // The Selected flags live on the shared schedule items, so they are cleared first
                // in case an earlier page left one set.
                item.Selected = false;
            }

            // Matches by Id; if no schedule has the assigned Id, FindIndex returns -1 and no row
            // starts selected.
            currentSelectedItem = App.AppData.Schedules.FindIndex(o => o.Id == _ourScheduleSelected.Id);

            if(currentSelectedItem >= 0)
            {
                App.AppData.Schedules[currentSelectedItem].Selected = true;
            }

            // List View
            var dataTemplate = new DataTemplate(typeof(ScheduleSelectCustomCell));
            // Each path names a property on the bound Schedule; a path that matches no property
            // leaves that cell property at its default value.
            dataTemplate.SetBinding(ScheduleSelectCustomCell.IdProperty, "Id");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.NameProperty, "Name");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.NameInternalProperty, "NameInternal");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.DescriptionProperty, "Description");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.EnabledProperty, "Enabled");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.ScheduleTypeProperty, "ScheduleType");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.StartTimeProperty, "StartTime");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.EndTimeProperty, "EndTime");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.DaysProperty, "Days");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.IsBlockAlwaysScheduleProperty, "IsBlockAlwaysSchedule");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.SelectedProperty, "Selected");

            listView = new ListView { ItemTemplate = dataTemplate };
            // The list is given the shared App list itself, so cells show the same items whose
            // Selected flags this page changes.
            listView.ItemsSource = App.AppData.Schedules;
            listView.MinimumHeightRequest = 120;
            listView.HasUnevenRows = true;
            listView.HeightRequest = 120;
            listView.ItemSelected += ListView_ItemSelected;
            listView.SeparatorVisibility = SeparatorVisibility.None;
            listView.Footer = "";

            // Build The Content
            if (App.AppData.Schedules.Count == 0)
            {
                var layoutCloud = new StackLayout
                {
                    Padding = new Thickness(0, 20, 0, 0),
                    Children = { label }
                };

                Content = layoutCloud;
            }
            else
            {
                var layout = new StackLayout
                {
                    Padding = new Thickness(0, 20, 0, 0),
                    Children = { listView }
                };

                Content = layout;
            }

        }

        /// <summary>
        /// Device variant; it resets App.IsDirtyScheduleChanged on opening, so that flag is only
        /// true again after a tap on this page.
        /// </summary>
        public SelectScheduilePage(DeviceDetails ourDevice, bool applySchedule)
        {
            _ourDevice = ourDevice;

            Title = "Select Schedule";

            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            App.IsDirtyScheduleChanged = false;
            
            Label label = new Label
            {
                Margin = 10,
                FontSize = App.FontSizeLarge,
                Text = WiFiController.Localization.Resources.AppResource.TextSchedulingNoneCreated,
                VerticalTextAlignment = TextAlignment.Center
            };

            _ourScheduleSelected = new Schedule(_ourDevice.ScheduleAssigned);

            // Initial Setup
            foreach (var item in App.AppData.Schedules)
            {
                item.Selected = false;
            }

            currentSelectedItem = App.AppData.Schedules.FindIndex(o => o.Id == _ourScheduleSelected.Id);

            if (currentSelectedItem >= 0)
            {
                App.AppData.Schedules[currentSelectedItem].Selected = true;
            }

            // List View
            var dataTemplate = new DataTemplate(typeof(ScheduleSelectCustomCell));
            dataTemplate.SetBinding(ScheduleSelectCustomCell.IdProperty, "Id");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.NameProperty, "Name");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.NameInternalProperty, "NameInternal");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.DescriptionProperty, "Description");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.EnabledProperty, "Enabled");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.ScheduleTypeProperty, "ScheduleType");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.StartTimeProperty, "StartTime");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.EndTimeProperty, "EndTime");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.DaysProperty, "Days");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.IsBlockAlwaysScheduleProperty, "IsBlockAlwaysSchedule");
            dataTemplate.SetBinding(ScheduleSelectCustomCell.SelectedProperty, "Selected");

            listView = new ListView { ItemTemplate = dataTemplate };
            listView.ItemsSource = App.AppData.Schedules;
            listView.MinimumHeightRequest = 120;
            listView.HasUnevenRows = true;
            listView.HeightRequest = 120;
            listView.ItemSelected += ListView_ItemSelected;
            listView.SeparatorVisibility = SeparatorVisibility.None;
            listView.Footer = "";

            // Build The Content
            if (App.AppData.Schedules.Count == 0)
            {
                var layoutCloud = new StackLayout
                {
                    Padding = new Thickness(0, 20, 0, 0),
                    Children = { label }
                };

                Content = layoutCloud;
            }
            else
            {
                var layout = new StackLayout
                {
                    Padding = new Thickness(0, 20, 0, 0),
                    Children = { listView }
                };

                Content = layout;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Tapping the selected row clears the choice; tapping any other row moves the choice to
        /// it.
        /// </summary>
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (ListView)sender;

            // Setting SelectedItem to null at the end raises ItemSelected again with no item; this
            // return ends that second call.
            if (listView.SelectedItem == null)
            {
                return;
            }

            // These flags are set on every tap, including one that clears the choice.
            App.IsDirtyPeopleCrud = true;
            App.IsDirtyScheduleChanged = true;
            App.IsDirtyPeopleCrudApplyRouter = true;

            var tappedLocation = (Schedule)listView.SelectedItem;

            // The lookup is by Name, not Id, so when two schedules share a name the first of them
            // is the one toggled.
            var selectedIndex = App.AppData.Schedules.FindIndex(o => o.Name == (e.SelectedItem as Schedule).Name);

            // Example: with row 2 chosen, tapping row 2 sets currentSelectedItem to -1, while
            // tapping row 4 clears row 2's flag and sets currentSelectedItem to 4.
            if (currentSelectedItem == selectedIndex)
            {
                App.AppData.Schedules[selectedIndex].Selected = false;
                currentSelectedItem = -1;
            }
            else
            {
                // The previous row is found by its flag rather than by currentSelectedItem, so any
                // row still flagged is cleared.
                var priorIndex = App.AppData.Schedules.FindIndex(o => o.Selected == true);

                if(priorIndex >= 0)
                {
                    App.AppData.Schedules[priorIndex].Selected = false;
                }

                App.AppData.Schedules[selectedIndex].Selected = true;
                currentSelectedItem = selectedIndex;
            }

            // A List raises no change events, so ItemsSource is reset to make the list rebuild its
            // cells and show the new Selected flags.
            listView.ItemsSource = null;
            listView.ItemsSource = App.AppData.Schedules;

            // IsDirtyPeopleCrud was just set to true, so the test reduces to !isToolbarActive and
            // the items are added on the first tap only.
            if ((App.IsDirtyPeopleCrud && !isToolbarActive) || (App.IsDirtyDeviceDetails && !isToolbarActive))
            {
                isToolbarActive = true;

                // Each toolbar item disables itself before acting, so a second tap while the page
                // is popping does not run the action again.
                applyToolbar = new ToolbarItem("Save", "save.png", () =>
                {
                    applyToolbar.IsEnabled = false;
                    ApplySelectedSchedule();
                });

                ToolbarItems.Add(applyToolbar);

                cancelToolbar = new ToolbarItem("Cancel", "cancel.png", () =>
                {
                    cancelToolbar.IsEnabled = false;
                    CancelSelectSchedule();
                });

                ToolbarItems.Add(cancelToolbar);

                // With the back button hidden, leaving the page goes through Save or Cancel.
                NavigationPage.SetHasBackButton(this, false);
            }


            // Clearing the highlight lets the same row be tapped again to toggle it off.
            listView.SelectedItem = null;
        }

        /// <summary>
        /// With no choice (-1) the target gets an empty new Schedule; otherwise it gets a new
        /// Schedule built from the chosen list item. PopAsync is not awaited.
        /// </summary>
        void ApplySelectedSchedule()
        {
            if(currentSelectedItem == -1)
            {
                if (_ourDeviceGroup != null)
                    _ourDeviceGroup.ScheduleAssigned = new Schedule();
                else
                    _ourDevice.ScheduleAssigned = new Schedule();
                
            }
            else {
                if (_ourDeviceGroup != null)
                    _ourDeviceGroup.ScheduleAssigned = new Schedule(App.AppData.Schedules[currentSelectedItem]);
                else
                    _ourDevice.ScheduleAssigned = new Schedule(App.AppData.Schedules[currentSelectedItem]);

            }

            Navigation.PopAsync();
        }

        /// <summary>
        /// Leaves the target's ScheduleAssigned unchanged; the Selected flags and App dirty flags
        /// stay as the taps left them.
        /// </summary>
        void CancelSelectSchedule()
        {
            Navigation.PopAsync();
        }
        #endregion
    }
}
