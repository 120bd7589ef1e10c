/*
 * Shows the router's known devices in a list that can be narrowed by one of several filters, with
 * a search bar added only under the Search filter. The chosen filter is saved in preferences and
 * applied again whenever SelectedFilter is set, on every appearance and after each refresh.
 * Refresh reloads the devices on a background task and returns to the main thread to close the
 * progress popup, filter again and re-enable the button. Tapping a device opens its detail page.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiController.Localization.Resources;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.HelperPages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WiFiControllerXamarinFormsProto
{
	public class DevicesPage : ContentPage
	{
		ListView listView = new ListView();
		/// <summary>
		/// True only while the Search filter is active; FilterItems resets it on each run and uses
		/// it to decide whether the search bar is laid out.
		/// </summary>
		bool isSearchBar = false;
		/// <summary>
		/// Last search text, lower-cased, kept so that choosing Search again re-applies it; an
		/// empty term matches every device with at least one non-null name, manufacturer, IP or
		/// MAC.
		/// </summary>
		string _searchTerm = "";
		List<DeviceDetails> blockedDevices;
		ToolbarItem filterToolbar;
		ToolbarItem refreshToolbar;
		SearchBar searchBar;
		string selectedFilter;
		public string SelectedFilter
		{
			get { return selectedFilter; }
			set
			{
				// Setting the filter at once rebuilds both the list contents and the page layout.
				selectedFilter = value; FilterItems();
			}
		}
		public DevicesPage()
		{
			blockedDevices = new List<DeviceDetails>();
			searchBar = new SearchBar();
			selectedFilter = "All";

			Title = AppResource.TestDevices;
			BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
			searchBar.BackgroundColor = (Color)Application.Current.Resources["CellBackground"];
			searchBar.TextColor = (Color)Application.Current.Resources["TextPrimaryColor"];
			searchBar.CancelButtonColor = (Color)Application.Current.Resources["AppGray"];
			searchBar.PlaceholderColor = (Color)Application.Current.Resources["AppGray"];
			searchBar.Placeholder = "Search Devices";
			searchBar.TextChanged += SearchBar_TextChanged;
			// Restores the saved filter, defaulting to All; this already runs FilterItems against
			// the initial ListView, and the list view and layout built below then replace that
			// content.
			SelectedFilter = Preferences.Get(AppPreferencies.DEVICES_FILTER, "All");
			filterToolbar = new ToolbarItem(string.Concat("Filter=", SelectedFilter), "", () => { });
			filterToolbar.Clicked += FilterToolbar_Clicked;
			ToolbarItems.Add(filterToolbar);
			refreshToolbar = new ToolbarItem("Refresh", "refresh.png", () =>
			{
				// Disabled until the background refresh turns it back on, so repeated taps don't
				// start another refresh while one is running.
				refreshToolbar.IsEnabled = false;
				GetConnectedDevicesRefresh();
			});
			ToolbarItems.Add(refreshToolbar);

			var cell = new DataTemplate(typeof(DeviceCustomCell));

			// Each binding path names a DeviceDetails property that feeds the matching cell
			// property.
			cell.SetBinding(DeviceCustomCell.DeviceNameProperty, "DeviceName");
			cell.SetBinding(DeviceCustomCell.DeviceNameDisplayOnlyProperty, "DeviceNameDisplayOnly");
			cell.SetBinding(DeviceCustomCell.DeviceIpAddressProperty, "DeviceIpAddress");
			cell.SetBinding(DeviceCustomCell.MacAddressProperty, "MacAddress");
			cell.SetBinding(DeviceCustomCell.WireTypeProperty, "WireType");
			cell.SetBinding(DeviceCustomCell.RestrictModeProperty, "RestrictMode");
			cell.SetBinding(DeviceCustomCell.DeviceManufacturerProperty, "DeviceManufacturer");
			cell.SetBinding(DeviceCustomCell.ConnectedProperty, "Connected");
			cell.SetBinding(DeviceCustomCell.DeviceOrderProperty, "DeviceOrder");
			cell.SetBinding(DeviceCustomCell.UnblockableProperty, "Unblockable");
			cell.SetBinding(DeviceCustomCell.ScheduleAssignedProperty, "ScheduleAssigned");

			listView = new ListView() { ItemTemplate = cell, MinimumHeightRequest = 120, HasUnevenRows = true, HeightRequest = 120 };
			listView.ItemsSource = App.AppData.AllKnownDevices.OrderBy(n => n.DeviceOrder).ToList();
			listView.ItemSelected += ListView_ItemSelected;
			listView.BackgroundColor = BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
			listView.Footer = "";

			StackLayout layout = new StackLayout()
			{
				Padding = new Thickness(0, 20, 0, 0),
				Children = { listView }
			};

			Content = layout;
		}
		private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
		{
			SearchBar_SetList(e.NewTextValue);
		}
		private void SearchBar_SetList(string searchTerm)
		{
			_searchTerm = searchTerm;
			if (string.IsNullOrWhiteSpace(_searchTerm))
			{
				_searchTerm = string.Empty;
			}
			// Lower-casing both the term and each field makes the match case-insensitive, so "ab"
			// matches a MAC written "AB:12".
			_searchTerm = _searchTerm.ToLowerInvariant();
			// Null fields are skipped rather than matched; the results are sorted by DeviceOrder.
			var list = App.AppData.AllKnownDevices.Where(m => (m.DeviceNameDisplayOnly != null && m.DeviceNameDisplayOnly.ToLowerInvariant().Contains(_searchTerm)) || (m.DeviceManufacturer != null && m.DeviceManufacturer.ToLowerInvariant().Contains(_searchTerm)) || (m.DeviceIpAddress != null && m.DeviceIpAddress.ToLowerInvariant().Contains(_searchTerm)) || (m.MacAddress != null && m.MacAddress.ToLowerInvariant().Contains(_searchTerm))).OrderBy(n => n.DeviceOrder).ToList();
			listView.ItemsSource = list;
		}
		private async void FilterToolbar_Clicked(object sender, EventArgs e)
		{
			// Returns the label that was tapped; Cancel leaves both the filter and the saved
			// preference unchanged.
			var action = await DisplayActionSheet("Device Filter", "Cancel", null, "All", "Active", "Blocked", "Inactive", "Scheduled", "Search");
			if (action == "Cancel")
			{
				return;
			}
			SelectedFilter = action;
			filterToolbar.Text = "Filter=" + SelectedFilter;
			// Saved so that the constructor restores this filter the next time the page is
			// created.
			Preferences.Set(AppPreferencies.DEVICES_FILTER, SelectedFilter);
			FilterItems();
		}
		private void Picker_SelectedIndexChanged(object sender, EventArgs e)
		{
			Picker picker = (Picker)sender;
			int selectedIndex = picker.SelectedIndex;
			// An index of -1 means nothing is selected.
			if (selectedIndex != -1)
			{
				SelectedFilter = (string)picker.ItemsSource[selectedIndex];
				FilterItems();
			}
		}
		async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var lv = (ListView)sender;
			if (lv.SelectedItem == null) return;
			DeviceDetails item = (DeviceDetails)lv.SelectedItem;

			await Navigation.PushAsync(new DeviceDetailPage(item));
			// Clearing the selection lets the same device be tapped again; it raises ItemSelected
			// with a null item, which the guard above ignores.
			lv.SelectedItem = null;
		}
		void FilterItems()
		{
			// Cleared first, so a filter value that matches no case leaves the list empty.
			listView.ItemsSource = null;
			isSearchBar = false;
			switch (SelectedFilter)
			{
				case "All":
					listView.ItemsSource = App.AppData.AllKnownDevices.OrderBy(n => n.DeviceOrder).ToList();
					break;
				case "Active":
					listView.ItemsSource = App.AppData.AllKnownDevices.FindAll(m => m.Connected).OrderBy(n => n.DeviceOrder).ToList();
					break;
				case "Blocked":
					// Blocked devices keep their AllKnownDevices order rather than being sorted by
					// DeviceOrder.
					blockedDevices = App.AppData.AllKnownDevices.FindAll(m => m.RestrictMode == RestrictMode.Block).ToList();
					if (App.AppData.RouterDetails.SchedulerType == ScheduleType.App)
					{
						// Look for device schedules that are still on
						foreach (DeviceDetails device in App.AppData.AllKnownDevices)
						{
							// A device is added when its schedule is active and enabled, it isn't
							// Unblockable, and no listed MAC contains its MAC (compared
							// upper-cased), which keeps duplicates out.
							if (App.Controller.IsScheduleActive(device) && !blockedDevices.Any(m => m.MacAddress.ToUpper().Contains(device.MacAddress.ToUpper())) && !device.Unblockable && device.ScheduleAssigned.Enabled)
							{
								blockedDevices.Add(device);
							}
						}
					}
					listView.ItemsSource = blockedDevices;
					break;
				case "Inactive":
					listView.ItemsSource = App.AppData.AllKnownDevices.FindAll(m => !m.Connected).OrderBy(n => n.DeviceOrder).ToList();
					break;
				case "Scheduled":
					listView.ItemsSource = App.AppData.AllKnownDevices.FindAll(m => !string.IsNullOrEmpty(m.ScheduleAssigned.Name)).OrderBy(n => n.DeviceOrder).ToList();
					break;
				case "Search":
					SearchBar_SetList(_searchTerm);
					isSearchBar = true;
					break;
				default:
					break;
			}
			// The layout is rebuilt on every call so that the search bar appears only under the
			// Search filter.
			if (isSearchBar == true)
			{
				StackLayout layout = new StackLayout()
				{
					Padding = new Thickness(0, 20, 0, 0),
					Children = { searchBar, listView }
				};
				Content = layout;
			}
			else
			{
				StackLayout layout = new StackLayout()
				{
					Padding = new Thickness(0, 20, 0, 0),
					Children = { listView }
				};
				Content = layout;
			}

		}
		void GetConnectedDevicesRefresh()
		{
			// Off the expected network, the app's whole main page is replaced by an error page and
			// nothing is refreshed.
			if (!ConnectivityHelper.IsMyWifi())
			{
				Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
				return;
			}
			// The blocking refresh runs off the UI thread, so every UI change inside it goes
			// through MainThread.
			var GetConnectedDevicesRefreshTask = new Task(() =>
			{
				var popup = new PopupOverlay("Refreshing Devices...", "Please Wait");
				try
				{
					MainThread.BeginInvokeOnMainThread(() =>
					{
						Navigation.ShowPopup(popup);
					});
					WiFiControl.RefreshDevices();
					MainThread.BeginInvokeOnMainThread(() =>
					{
						popup.PopupDismiss();
						FilterItems();
						refreshToolbar.IsEnabled = true;
					});
				}
				catch (Exception)
				{
					// On failure the exception is dropped: the popup closes and the button is
					// re-enabled, but the list is not filtered again.
					MainThread.BeginInvokeOnMainThread(() =>
					{
						popup.PopupDismiss();
						refreshToolbar.IsEnabled = true;
					});
				}
			});
			GetConnectedDevicesRefreshTask.Start();
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Filtering again on each appearance rebuilds the list from the current
			// AllKnownDevices.
			FilterItems();
		}
	}
}
