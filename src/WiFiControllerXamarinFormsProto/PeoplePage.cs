/*
 * Shows the people groups held in App.AppData.UsersGroups as a list sorted by GroupOrder, and lets
 * the user add a group, open one for editing, or switch a "View" mode. The constructor restores
 * the saved view mode, builds the empty-state views, the toolbar and the list, and OnAppearing
 * then refreshes the items and picks between the list and the empty-state layout each time the
 * page shows. Adding a group goes through the same purchase check from both the toolbar and the
 * empty-state image. The view mode is kept in three places: selectedFilter, App.FilterPeople and
 * the stored preference.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using WiFiControllerXamarinFormsProto.Helpers;

namespace WiFiControllerXamarinFormsProto
{
    public class PeoplePage : ContentPage
    {
        /// <summary>
        /// Initialized here because the constructor sets SelectedFilter, whose setter calls
        /// FilterItems and writes ItemsSource, before the real list is built later in the
        /// constructor. Without this instance that first call would throw a NullReferenceException.
        /// </summary>
        private ListView listView = new ListView();
        private Label noPeopleLabel;
        private Image noPeopleImage;
        private ToolbarItem filterToolbar;
        List<String> FilterOptions = new List<string>() { "Basic", "Detail" };
        private string selectedFilter = "Basic";
        /// <summary>
        /// Setting the mode also copies it to App.FilterPeople and rebinds the list, so the rows
        /// are rebuilt under the new mode.
        /// </summary>
        public string SelectedFilter
        {
            set
            {
                selectedFilter = value;
                App.FilterPeople = value;
                FilterItems();
            }
            get { return selectedFilter; }
        }

        /// <summary>
        /// Clearing ItemsSource before assigning the sorted sequence makes the ListView rebind even
        /// when the same collection comes back. The filter value itself is not applied here; the
        /// order always comes from GroupOrder.
        /// </summary>
        void FilterItems()
        {
            listView.ItemsSource = null;
            listView.ItemsSource = App.AppData.UsersGroups.OrderBy(m => m.GroupOrder);
        }

        /// <summary>
        /// Offers the entries of FilterOptions in an action sheet. A chosen entry is applied, shown
        /// in the toolbar text and saved to preferences so the next constructor restores it.
        /// </summary>
        async void FilterToolbar_Clicked(object sender, EventArgs e)
        {
            var action = await DisplayActionSheet("People View", "Cancel", null, FilterOptions.ToArray());

            if (action == "Cancel") return;
            SelectedFilter = action;
            filterToolbar.Text = "View=" + SelectedFilter;
            Xamarin.Essentials.Preferences.Set(AppPreferencies.PEOPLE_FILTER, SelectedFilter);
            App.FilterPeople = SelectedFilter;
            FilterItems();
        }

        public PeoplePage()
        {
            Title = "People";
            this.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // When no preference is stored this yields "Detail", which overrides the "Basic" field
            // default.
            SelectedFilter = Xamarin.Essentials.Preferences.Get(AppPreferencies.PEOPLE_FILTER, "Detail");

            noPeopleLabel = new Label
            {
                Margin = 10,
                FontSize = App.FontSizeMedium,
                Text = "Create profiles for your family members to group devices and make managing devices easier...",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
            };

            var noPeopleImageTapRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            // With purchase blocking off, the tap opens the editor on a new empty group. With
            // blocking on, the editor opens only when the restrictions purchase is owned;
            // otherwise the shop page is pushed.
            noPeopleImageTapRecognizer.Tapped += (sender, args) =>
            {
                try
                {
                    if (!App.IsBlockingIAP)
                    {
                        Navigation.PushAsync(new PeoplePageCrud(new WiFiController.Models.RouterModels.DeviceGroups(), true, false));
                        return;
                    }

                    if (App.MyAppIAPInventory.IsRestrictionsPurchased == true)
                    {
                        Navigation.PushAsync(new PeoplePageCrud(new WiFiController.Models.RouterModels.DeviceGroups(), true, false));
                    }
                    else
                    {
                        Navigation.PushAsync(new Shop.BuyOurProductsPage());
                    }
                }
                catch(Exception)
                {
                }
                
            };

            noPeopleImage = new Image
            {
                Source = "add_user_512.png",
                WidthRequest = 200,
                MinimumWidthRequest = 200,
                HeightRequest = 200,
                MinimumHeightRequest = 200,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            noPeopleImage.GestureRecognizers.Add(noPeopleImageTapRecognizer);
            noPeopleImage.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["LinkColor"] });

            // Another part of the app can send this message to rebuild the rows. It only refreshes
            // ItemsSource and does not switch between the empty-state layout and the list; that
            // switch happens in OnAppearing.
            MessagingCenter.Subscribe<object>(this, "PersonRestrictionsCompleted", (sender) => {
                {
                    listView.ItemsSource = null;
                    listView.ItemsSource = App.AppData.UsersGroups.OrderBy(m => m.GroupOrder);
                }
            });

            // *** QA TEST DATA ***
            if ((App.IsSimulator | App.IsEmulator) && App.AppData.UsersGroups.Count == 0)
            {
                App.AppData.UsersGroups.Add(new WiFiController.Models.RouterModels.DeviceGroups { Name = "mock ann" });
                App.AppData.UsersGroups.Add(new WiFiController.Models.RouterModels.DeviceGroups { Name = "mock ben" });
                App.AppData.UsersGroups.Add(new WiFiController.Models.RouterModels.DeviceGroups { Name = "mock cara" });
            }

            // The command does nothing; the Clicked handler attached next opens the view-mode
            // sheet.
            filterToolbar = new ToolbarItem("View=" + SelectedFilter, "", () => {; });
            filterToolbar.Clicked += FilterToolbar_Clicked;
            ToolbarItems.Add(filterToolbar);
            // Applies the same purchase check as the empty-state image tap before opening the
            // editor on a new group.
            ToolbarItems.Add(new ToolbarItem("Add", "add_user.png", () => {
                {
                    if (App.IsBlockingIAP == false)
                    {
                        Navigation.PushAsync(new PeoplePageCrud(new WiFiController.Models.RouterModels.DeviceGroups(), true, false));
                        return;
                    }

                    if (App.MyAppIAPInventory.IsRestrictionsPurchased == true)
                    {
                        Navigation.PushAsync(new PeoplePageCrud(new WiFiController.Models.RouterModels.DeviceGroups(), true, false));
                        return;
                    }
                    else
                    {
                        Navigation.PushAsync(new Shop.BuyOurProductsPage());
                        return;
                    }                    
                }                    
                
            }));

            // Each row is a PeopleCustomCellGrid given this page's Navigation, and the bindings
            // below map DeviceGroups properties onto the grid's bindable properties.
            var listTemplate = new DataTemplate(() => PeopleCustomCellDataTemplate());

            listTemplate.SetBinding(PeopleCustomCellGrid.NameProperty, "Name");
            listTemplate.SetBinding(PeopleCustomCellGrid.AssignedDevicesProperty, "AssignedDevices");
            listTemplate.SetBinding(PeopleCustomCellGrid.ScheduleAssignedProperty, "ScheduleAssigned"); 
            listTemplate.SetBinding(PeopleCustomCellGrid.GroupOrderProperty, "GroupOrder");
            listTemplate.SetBinding(PeopleCustomCellGrid.HappyPictureLocationProperty, "HappyPictureLocation");
            listTemplate.SetBinding(PeopleCustomCellGrid.SadPictureLocationProperty, "SadPictureLocation");
            listTemplate.SetBinding(PeopleCustomCellGrid.GroupActionProperty, "GroupAction");
            listTemplate.SetBinding(PeopleCustomCellGrid.IsStockImageProperty, "IsStockImage");

            // Replaces the placeholder ListView from the field initializer. The ItemSelected
            // handler is attached only to this instance.
            listView = new ListView
            {
                ItemTemplate = listTemplate,
                SeparatorVisibility = SeparatorVisibility.None
            };
            listView.SelectionMode = ListViewSelectionMode.Single;
            listView.ItemsSource = App.AppData.UsersGroups.OrderBy(m => m.GroupOrder);
            listView.HasUnevenRows = true;                            
            listView.HeightRequest = 300;
            this.BackgroundColor = listView.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"]; 

            listView.ItemSelected += ListView_ItemSelected;
            
        }

        public object PeopleCustomCellDataTemplate()
        {
            return new PeopleCustomCellGrid(Navigation);
        }

        /// <summary>
        /// Opens the editor for the tapped group, then clears the selection so that the same row
        /// can be tapped again.
        /// </summary>
        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (ListView)sender;

            // Setting SelectedItem to null after navigating raises this event again with a null
            // item, which has to be ignored here.
            if (listView.SelectedItem == null)
            {
                return;
            }

            // goto edit page
            var aGroup = (WiFiController.Models.RouterModels.DeviceGroups)listView.SelectedItem;
            await Navigation.PushAsync(new PeoplePageCrud(aGroup, false, false));

            listView.SelectedItem = null;
        }

        /// <summary>
        /// Rebuilds the rows on every appearance so edits made on pushed pages show up. When the
        /// collection is empty, a new StackLayout holds the label and the tap-to-add image;
        /// otherwise the list becomes the content.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            listView.ItemsSource = null;
            listView.ItemsSource = App.AppData.UsersGroups.OrderBy(m => m.GroupOrder);

            if (App.AppData.UsersGroups.Count == 0)
            {
                var noDevices = new StackLayout { Padding = new Thickness(0, 20, 0, 0) };
                noDevices.Children.Add(noPeopleLabel);
                noDevices.Children.Add(noPeopleImage);
                this.Content = noDevices;
            }
            else
            {
                this.Content = listView;
            }
        }
    }

}
