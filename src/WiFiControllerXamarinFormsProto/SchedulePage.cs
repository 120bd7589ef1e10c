/*
 * Lists the stored schedules and sends the user to ScheduleCrudPage, either with a freshly
 * generated default schedule from the Add toolbar item or with the tapped schedule. The
 * constructor builds the item template and list once. OnAppearing re-reads App.AppData.Schedules
 * on every appearance, adds or removes the Add item against RouterDetails.MaxSchedules, and
 * rebuilds the page content so the empty-state label shows only when no schedules exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto
{
    public class SchedulePage : ContentPage
    {
        ListView listView = new ListView();

        /// <summary>
        /// Kept as a field so OnAppearing can test whether this exact item is on the toolbar and
        /// remove it; the constructor only creates it, and OnAppearing is what adds it to
        /// ToolbarItems.
        /// </summary>
        private ToolbarItem addButton;
        private Label noSchedulesLabel;
        public SchedulePage()
        {
            Title = WiFiController.Localization.Resources.AppResource.TextSchedules;

            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            noSchedulesLabel = new Label
            {
                Margin = new Thickness(18),
                FontSize = App.FontSizeLarge,
                Text = "No Schedules created. Press + above to create schedules",
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
                VerticalTextAlignment = TextAlignment.Center
            };


            // Example: with MaxSchedules 5 and 5 schedules stored, no item is built here and
            // addButton stays null until OnAppearing finds room. The second ScheduleCrudPage
            // argument is true on this path and false when an existing schedule is opened.
            if (App.AppData.Schedules.Count < App.AppData.RouterDetails.MaxSchedules)
            {
                addButton = new ToolbarItem(
                                          "Add",
                                          "add.png",
                                          () =>
                                          {
                                              Navigation.PushAsync(new ScheduleCrudPage(App.Controller.ScheduleGenerateSmartDefaults(), true));
                                          },
                                          ToolbarItemOrder.Default,
                                          0
                    );
            }


            // Cells come from ScheduleCustomCellDataTemplate, and each binding copies the
            // same-named property of a Schedule item into the cell.
            var myDataTemplate = new DataTemplate(ScheduleCustomCellDataTemplate);
            myDataTemplate.SetBinding(ScheduleCustomCell.IdProperty, "Id");
            myDataTemplate.SetBinding(ScheduleCustomCell.NameProperty, "Name");
            myDataTemplate.SetBinding(ScheduleCustomCell.NameInternalProperty, "NameInternal");
            myDataTemplate.SetBinding(ScheduleCustomCell.DescriptionProperty, "Description");
            myDataTemplate.SetBinding(ScheduleCustomCell.EnabledProperty, "Enabled");
            myDataTemplate.SetBinding(ScheduleCustomCell.ScheduleTypeProperty, "ScheduleType");
            myDataTemplate.SetBinding(ScheduleCustomCell.StartTimeProperty, "StartTime");
            myDataTemplate.SetBinding(ScheduleCustomCell.EndTimeProperty, "EndTime");
            myDataTemplate.SetBinding(ScheduleCustomCell.DaysProperty, "Days");
            myDataTemplate.SetBinding(ScheduleCustomCell.IsBlockAlwaysScheduleProperty, "IsBlockAlwaysSchedule");
            myDataTemplate.SetBinding(ScheduleCustomCell.DaysOfTheWeekScheduleInfoProperty, "DaysOfTheWeekScheduleInfo");

                listView = new ListView()
                {
                    ItemTemplate = myDataTemplate,
                    SeparatorVisibility = SeparatorVisibility.None
                };

            listView.ItemsSource = App.AppData.Schedules;
            listView.HasUnevenRows = true;
            listView.HeightRequest = 300;
            listView.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            listView.ItemSelected += ListView_ItemSelected;
        }
        

        public object ScheduleCustomCellDataTemplate()
        {
            return new ScheduleCustomCell(this.Navigation); 
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var lv = (ListView)sender;

            // Clearing the selection at the end raises ItemSelected again with a null item, and
            // this return ignores that second call.
            if (lv.SelectedItem is null)
                return;

            Schedule schedule = (Schedule)lv.SelectedItem;

            await Navigation.PushAsync(new ScheduleCrudPage(schedule, false));


            // If the selection were left in place, tapping the same row again would not change it
            // and so would not raise ItemSelected.
            lv.SelectedItem = null; //unselect
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Assigning the same collection again would not count as a change, so going through
            // null makes the list reload its items and show edits made on ScheduleCrudPage.
            listView.ItemsSource = null;
            listView.ItemsSource = App.AppData.Schedules;
            

            // Re-checked on each appearance because the schedule count can change on the CRUD
            // page; a new item is built only when the current one is not on the toolbar, so it is
            // not added twice.
            if (App.AppData.Schedules.Count < App.AppData.RouterDetails.MaxSchedules)
            {
                if (!ToolbarItems.Contains(addButton))
                {
                    addButton = new ToolbarItem(
                                            "Add",
                                            "add.png",
                                            () =>
                                            {
                                                Navigation.PushAsync(new ScheduleCrudPage(App.Controller.ScheduleGenerateSmartDefaults(), true));
                                            },
                                            ToolbarItemOrder.Default,
                                            0
                                            );
                    ToolbarItems.Add(addButton);
                }
            }
            else if (ToolbarItems.Contains(addButton))
            {
                ToolbarItems.Remove(addButton);
            }

            // A fresh StackLayout is built each time so the label sits above the list only while
            // Schedules is empty; both branches reuse the same listView and label.
            if (App.AppData.Schedules.Count == 0)
            {
                StackLayout stackLayout = new StackLayout();
                stackLayout.Padding = new Thickness(0, 20, 0, 0);
                stackLayout.Children.Add(noSchedulesLabel);
                stackLayout.Children.Add(listView);
                this.Content = stackLayout;
            }
            else
            {
                StackLayout stackLayout = new StackLayout();
                stackLayout.Padding = new Thickness(0, 20, 0, 0);
                stackLayout.Children.Add(listView);
                this.Content = stackLayout;
            }

        }
    }
}
