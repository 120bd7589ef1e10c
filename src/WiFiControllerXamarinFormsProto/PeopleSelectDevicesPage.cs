/*
 * Lets the user pick which known devices belong to one device group by tapping rows to toggle
 * them, then writes the differences back to that group. The constructor copies each device from
 * App.AppData.AllKnownDevices, ordered by DeviceOrder, into devicesSelectedList. Each copy's
 * Unblockable flag stands for "in this group". Each tap flips that flag and marks the people data
 * dirty; the first tap also adds Save and Cancel toolbar items and hides the back button. Save
 * compares each copy with the group's AssignedDevices, adds or removes MAC addresses, then pops
 * the page; Cancel pops without touching the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WiFiController.Models.RouterModels;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class PeopleSelectDevicesPage : ContentPage
    {
        /// <summary>
        /// Set on the first toggle so the Save and Cancel items are added to the toolbar only once
        /// for this page.
        /// </summary>
        bool isToolbarActive;
        ToolbarItem applyToolbar;
        ToolbarItem cancelToolbar;
        
        ListView listView = new ListView();
        /// <summary>
        /// Working copies shown in the list; toggling them leaves the shared AllKnownDevices
        /// entries unchanged.
        /// </summary>
        List<DeviceDetails> devicesSelectedList = new List<DeviceDetails>();
        DeviceGroups _ourDeviceGroup;

        public PeopleSelectDevicesPage(DeviceGroups ourDeviceGroup)
        {
            _ourDeviceGroup = ourDeviceGroup;
            Title = "Select Devices for " + _ourDeviceGroup.Name;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            devicesSelectedList.Clear();

            foreach (DeviceDetails deviceDetails in App.AppData.AllKnownDevices.OrderBy(n => n.DeviceOrder))
            {
                // Seeds the copy's flag with current membership, e.g. a device whose MAC is
                // already in AssignedDevices starts as true.
                bool devExistsInUserGroup = _ourDeviceGroup.AssignedDevices.Contains(deviceDetails.MacAddress);

                var ourDevice = new DeviceDetails
                {
                    DeviceName = deviceDetails.DeviceName,
                    DeviceIpAddress = deviceDetails.DeviceIpAddress,
                    MacAddress = deviceDetails.MacAddress,
                    DeviceManufacturer = deviceDetails.DeviceManufacturer,                   
                    Unblockable = devExistsInUserGroup
                };
                devicesSelectedList.Add(ourDevice);
            }

            DataTemplate dataformclassTemplate = new DataTemplate(typeof(RestrictionsAlwaysAllowedCustomCell));

            dataformclassTemplate.SetBinding(RestrictionsAlwaysAllowedCustomCell.DeviceNameDisplayOnlyProperty, "DeviceNameDisplayOnly");
            dataformclassTemplate.SetBinding(RestrictionsAlwaysAllowedCustomCell.DeviceNameProperty, "DeviceName");
            dataformclassTemplate.SetBinding(RestrictionsAlwaysAllowedCustomCell.DeviceIpAddressProperty, "DeviceIpAddress");
            dataformclassTemplate.SetBinding(RestrictionsAlwaysAllowedCustomCell.MacAddressProperty, "MacAddress");
            dataformclassTemplate.SetBinding(RestrictionsAlwaysAllowedCustomCell.DeviceManufacturerProperty, "DeviceManufacturer");
            dataformclassTemplate.SetBinding(RestrictionsAlwaysAllowedCustomCell.UnblockableProperty, "Unblockable");

            listView = new ListView
            {
                ItemTemplate = dataformclassTemplate
            };

            listView.ItemsSource = devicesSelectedList;
            listView.MinimumHeightRequest = 120;
            listView.HasUnevenRows = true;
            listView.HeightRequest = 120;
            listView.ItemSelected += ListView_ItemSelected;            
            listView.SeparatorVisibility = SeparatorVisibility.None;                                    
            listView.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            listView.Footer = "";
            
            StackLayout stackView = new StackLayout { Padding = new Thickness(0, 20, 0, 0) };
            stackView.Children.Add(listView);
            Content = stackView;
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ListView lst = (ListView)sender;

            if (lst.SelectedItem == null)
            {
                return;
            }

            App.IsDirtyPeopleCrud = true;
            App.IsDirtyPeopleCrudApplyRouter = true;

            DeviceDetails selectedDevice = (DeviceDetails)lst.SelectedItem;
            selectedDevice.Unblockable = !selectedDevice.Unblockable;
            // Setting ItemsSource to null and back makes the list rebuild its cells from the
            // copies, so the toggled value is shown.
            listView.ItemsSource = null;
            listView.ItemsSource = devicesSelectedList;

            if (App.IsDirtyPeopleCrud && !isToolbarActive)
            {
                isToolbarActive = true;
                // The Save handler disables its own item before applying, so a second press cannot
                // run ApplySelectedDevices again.
                applyToolbar = new ToolbarItem("Save", "save.png", () =>
                {
                    applyToolbar.IsEnabled = false;
                    ApplySelectedDevices();
                }, ToolbarItemOrder.Default, 0
                );                
                ToolbarItems.Add(applyToolbar);

                cancelToolbar = new ToolbarItem("Cancel", "cancel.png", () =>
                {
                    cancelToolbar.IsEnabled = false;
                    CancelAlwaysAllowed();
                }, ToolbarItemOrder.Default, 0
                );                
                ToolbarItems.Add(cancelToolbar);

                // With the back button hidden, once anything is toggled the page is left through
                // Save or Cancel.
                NavigationPage.SetHasBackButton(this, false);

            }

            // Clearing the selection lets the same row be tapped again to toggle it back; the
            // ItemSelected this raises stops at the null check above.
            lst.SelectedItem = null;
        }
                
        private void ApplySelectedDevices()
        {
            foreach (var selectedDevice in devicesSelectedList)
            {
                try
                {
                    bool devExistsInUserGroup = _ourDeviceGroup.AssignedDevices.Contains(selectedDevice.MacAddress);

                    // A copy whose flag still matches membership needs no change, e.g. flag true
                    // and MAC already assigned.
                    if (selectedDevice.Unblockable == devExistsInUserGroup)
                    {
                        continue;
                    }

                    if (selectedDevice.Unblockable)
                    {
                        // Matches the MAC ignoring case and adds the string as stored in
                        // AllKnownDevices. If nothing matches, FindIndex returns -1, the indexer
                        // throws, and the catch below skips this device while the loop goes on.
                        var indexOf = App.AppData.AllKnownDevices.FindIndex(m => m.MacAddress.ToUpper() == selectedDevice.MacAddress.ToUpper());
                        _ourDeviceGroup.AssignedDevices.Add(App.AppData.AllKnownDevices[indexOf].MacAddress);
                    }
                    else
                    {
                        _ourDeviceGroup.AssignedDevices.Remove(selectedDevice.MacAddress);
                    }

                }
                catch (Exception)
                {
                }                
            }            

            Navigation.PopAsync();
        }

        void CancelAlwaysAllowed()
        {
            // Only pops; the group is unchanged because toggles touched only the copies.
            Navigation.PopAsync();
        }
    }
}
