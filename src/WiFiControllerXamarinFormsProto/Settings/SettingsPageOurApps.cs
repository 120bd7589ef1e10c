/*
 * Lists the entries returned by MyAppInfoData.GetPopulatedList in SettingsPageOutAppsCustomCells
 * rows and opens an entry's StoreLink when it is tapped. The data template binds eight property
 * paths of each MyAppInfo to the cell's bindable properties, so the paths must match MyAppInfo's
 * public property names or those cell properties keep their defaults. Selection is cleared right
 * after launching, so the same row can be tapped again.
 */
using System;
using System.Collections.Generic;
using WiFiController.Models.Azure;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Settings
{
    public class SettingsPageOurApps : ContentPage
    {
        ListView listView = new ListView();
        List<MyAppInfo> ourApps = new List<MyAppInfo>();


        public SettingsPageOurApps()
        {
            Title = "Our Apps";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            ourApps = MyAppInfoData.GetPopulatedList();
            DataTemplate cellTemplate = new DataTemplate(typeof(SettingsPageOutAppsCustomCells));
            cellTemplate.SetBinding(SettingsPageOutAppsCustomCells.NameProperty, "Name");
            cellTemplate.SetBinding(SettingsPageOutAppsCustomCells.IconProperty, "Icon");
            cellTemplate.SetBinding(SettingsPageOutAppsCustomCells.SummaryProperty, "Summary");
            cellTemplate.SetBinding(SettingsPageOutAppsCustomCells.DescriptionProperty, "Description");
            cellTemplate.SetBinding(SettingsPageOutAppsCustomCells.StoreLinkProperty, "StoreLink");
            cellTemplate.SetBinding(SettingsPageOutAppsCustomCells.ReviewLinkProperty, "ReviewLink");
            cellTemplate.SetBinding(SettingsPageOutAppsCustomCells.DevicePlatformProperty, "DevicePlatform");
            cellTemplate.SetBinding(SettingsPageOutAppsCustomCells.OrderProperty, "Order");

            listView = new ListView
            {
                ItemTemplate = cellTemplate,
                SeparatorVisibility = SeparatorVisibility.None
            };

            
            listView.ItemsSource = ourApps;
            listView.HasUnevenRows = true;
            listView.HeightRequest = 300;
            listView.ItemSelected += ListView_ItemSelected;
            listView.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];



            Content = new StackLayout
            {
                Padding = new Thickness(0, 20, 0, 0),
                Children =
                {
                    listView
                }
            };
        }
        /// <summary>
        /// Clearing SelectedItem at the end raises ItemSelected a second time with a null item. The
        /// early return handles that second call, so no launch is attempted.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (ListView)sender;
            if (listView.SelectedItem == null)
            {
                return;
            }

            // StoreLink must be an absolute URI string, or the Uri constructor throws before
            // anything opens. The launch is not awaited, so the selection is cleared without
            // waiting for the store or browser to appear.
            Launcher.OpenAsync(new Uri(((MyAppInfo)listView.SelectedItem).StoreLink));
            listView.SelectedItem = null;
        }
    }
}
