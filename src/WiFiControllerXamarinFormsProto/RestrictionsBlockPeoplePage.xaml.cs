/*
 * Shows the user groups held in App.AppData as a list sorted by GroupOrder, with each row drawn by
 * RestrictionsBlockPeopleCustomCell and its properties bound to same-named properties of a group.
 * The list is refilled each time the page appears and whenever a "PersonRestrictionsCompleted"
 * message arrives, so changes made on other pages show up here. When there are no groups, a hint
 * label is placed above the empty list.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WiFiController.Models.RouterModels;
using WiFiController.Models;
using Newtonsoft.Json;

namespace WiFiControllerXamarinFormsProto
{
    public class RestrictionsBlockPeoplePage : ContentPage
    {
        /// <summary>
        /// The constructor replaces this initial ListView; the message handler reads the field when
        /// it runs, so it reaches the replacement.
        /// </summary>
        ListView listView = new ListView();
        Label noPeopleLabel;

        public RestrictionsBlockPeoplePage()
        {

            Title = "Block People";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];


            noPeopleLabel = new Label
            {
                Margin = 10,
                FontSize = App.FontSizeLarge,
                Text = "Create profiles for your family members to group devices and make managing devices easier...",
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                VerticalTextAlignment = TextAlignment.Center
            };

            // Clearing ItemsSource first makes the ListView drop its old rows before a fresh
            // sorted copy is assigned.
            MessagingCenter.Subscribe<object>(this, "PersonRestrictionsCompleted", (sender) =>
            {
                listView.ItemsSource = null;
                listView.ItemsSource = App.AppData.UsersGroups.OrderBy(n => n.GroupOrder).ToList();

            });

            // Each binding path must name a property on a group object, since the groups are the
            // list items.
            var cellTemplate = new DataTemplate(typeof(RestrictionsBlockPeopleCustomCell));
            cellTemplate.SetBinding(RestrictionsBlockPeopleCustomCell.NameProperty, "Name");
            cellTemplate.SetBinding(RestrictionsBlockPeopleCustomCell.HappyPictureLocationProperty, "HappyPictureLocation");
            cellTemplate.SetBinding(RestrictionsBlockPeopleCustomCell.BlockedProperty, "Blocked");
            cellTemplate.SetBinding(RestrictionsBlockPeopleCustomCell.GroupActionProperty, "GroupAction");
            cellTemplate.SetBinding(RestrictionsBlockPeopleCustomCell.ScheduleAssignedProperty, "ScheduleAssigned");
            cellTemplate.SetBinding(RestrictionsBlockPeopleCustomCell.ParentalControlProperty, "ParentalControl");
            cellTemplate.SetBinding(RestrictionsBlockPeopleCustomCell.DevicesProperty, "Devices");
            cellTemplate.SetBinding(RestrictionsBlockPeopleCustomCell.IsStockImageProperty, "IsStockImage");

            // ToList takes a snapshot, so groups added later only appear after a refresh.
            listView = new ListView
            {
                ItemsSource = App.AppData.UsersGroups.OrderBy(n => n.GroupOrder).ToList(),
                ItemTemplate = cellTemplate,
                MinimumHeightRequest = 120,
                HasUnevenRows = true,
                HeightRequest = 120,
                SeparatorVisibility = SeparatorVisibility.None,

                SelectionMode = ListViewSelectionMode.None,
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"],
                Footer = "",
            };

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            listView.ItemsSource = null;
            // For example, groups with GroupOrder 3, 1, 2 are listed as 1, 2, 3.
            listView.ItemsSource = App.AppData.UsersGroups.OrderBy(n => n.GroupOrder).ToList();

            // Content is rebuilt on every appearance, reusing the same label and list instances in
            // a new StackLayout.
            if (App.AppData.UsersGroups.Count == 0)
            {
                Content = new StackLayout
                {
                    Children = {
                        noPeopleLabel,
                        listView
                    },
                    Padding = new Thickness(0, 20, 0, 0)

                };
            }
            else
            {
                Content = new StackLayout
                {
                    Children = {
                        listView
                    },
                    Padding = new Thickness(0, 20, 0, 0)

                };
            }
        }

    }
}
