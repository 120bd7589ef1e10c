/*
 * Lists the known devices that can be blocked, leaving out those marked unblockable or hidden,
 * sorted by their order value, and opens a detail page for the tapped one. The constructor builds
 * the cell template and the list once. OnAppearing rebuilds the list from the shared app data each
 * time the page shows, so changes since the last showing appear.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using WiFiController.Localization.Resources;
using WiFiController.Models.RouterModels;


namespace WiFiControllerXamarinFormsProto
{
    public class RestrictionsBlockDevicesPage : ContentPage
    {
        private ListView listView = new ListView();
        public RestrictionsBlockDevicesPage()
        {

            Title = this.Title = AppResource.TextBlockDevices;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // Each binding maps a cell property to a same-named item property by string path, so
            // renaming a model property leaves that cell field unbound without an error.
            DataTemplate cell = new DataTemplate(typeof(RestrictionsBlockDeviceCustomCell));
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.DeviceNameProperty, "DeviceName");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.DeviceNameDisplayOnlyProperty, "DeviceNameDisplayOnly");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.DeviceIpAddressProperty, "DeviceIpAddress");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.MacAddressProperty, "MacAddress");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.WireTypeProperty, "WireType");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.RestrictModeProperty, "RestrictMode");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.DeviceManufacturerProperty, "DeviceManufacturer");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.ConnectedProperty, "Connected");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.UnblockableProperty, "Unblockable");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.ScheduleAssignedProperty, "ScheduleAssigned");
            cell.SetBinding(RestrictionsBlockDeviceCustomCell.DeviceDetailsActionProperty, "DeviceDetailsAction");

            listView = new ListView
            {
                ItemTemplate = cell
            };

            // ToList takes a snapshot, so later changes to AllKnownDevices only show when
            // OnAppearing reassigns it with this same filter and order.
            listView.ItemsSource = App.AppData.AllKnownDevices.
                FindAll(m => m.Unblockable == false).FindAll(n => n.Hide == false).OrderBy(n => n.DeviceOrder).ToList();
            listView.MinimumHeightRequest = 120;
            listView.HasUnevenRows = true;
            listView.HeightRequest = 120;
            listView.SelectionMode = ListViewSelectionMode.Single;
            listView.ItemSelected += ListView_ItemSelected;
            listView.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            listView.Footer = "";

            Content = listView;
        

        }

        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ListView lv = (ListView)sender;
            // Clearing the selection at the end raises this event again with null, and this return
            // absorbs that call.
            if (lv.SelectedItem == null) return;

            DeviceDetails dd = (DeviceDetails)lv.SelectedItem;

            await Navigation.PushAsync(new DeviceDetailPage(dd));
            // Clearing after navigation lets the same row be tapped again, because reselecting a
            // row that is already selected raises no event.
            lv.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
         
            listView.ItemsSource = null;
            listView.ItemsSource = App.AppData.AllKnownDevices.
                FindAll(m => m.Unblockable == false).FindAll(n => n.Hide == false).OrderBy(n=> n.DeviceOrder).ToList();

        }



    }
}
