/*
 * Lists every known device, ordered by DeviceOrder, so the user can mark several for removal from
 * the router. Tapping a row flips that device's Hide flag, which here serves as the "marked for
 * deletion" flag. The Delete toolbar button passes the marked devices to DoDeleteDevices. That
 * method checks the Wi-Fi connection, then runs the router work on a background task while popups
 * show progress. It returns to the main thread to finish with an error alert, a pop back, or a new
 * main page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WiFiController.Models.RouterModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.HelperPages;

namespace WiFiControllerXamarinFormsProto {
    public class DevicesDeletePage: ContentPage {
		ListView listView;
		/// <summary>
		/// Backing list for the ListView; an item with Hide set to true is one the user has marked.
		/// </summary>
		List<DeviceDetails> deleteDevicesList;
		ToolbarItem deleteDevicesToolbar;

		public DevicesDeletePage () {
			listView = new ListView ();

			Title = "Delete Multiple Devices";
			this.BackgroundColor = (Color)(Xamarin.Forms.Application.Current.Resources) ["backgroundColor"];

			deleteDevicesList = new List<DeviceDetails> ();
			deleteDevicesList = App.AppData.AllKnownDevices.OrderBy (n => n.DeviceOrder).ToList ();

			deleteDevicesToolbar = new ToolbarItem ("Delete", "delete.png", () => {
				// Disabled so a second tap cannot start a parallel deletion; it is re-enabled only
				// when the deletion fails.
				this.deleteDevicesToolbar.IsEnabled = false;
				DoDeleteDevices();
			});
			this.ToolbarItems.Add (deleteDevicesToolbar);


			var dataTemplate = new DataTemplate (typeof (DeviceDeleteCustomCell));
			dataTemplate.SetBinding (DeviceDeleteCustomCell.DeviceNameProperty, "DeviceName");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.DeviceNameDisplayNameProperty, "DeviceNameDisplayName");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.DeviceIpAddressProperty, "DeviceIpAddress");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.MacAddressProperty, "MacAddress");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.WireTypeProperty, "WireType");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.RestrictModeProperty, "RestrictMode");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.DeviceManufacturerProperty, "DeviceManufacturer");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.ConnectedProperty, "Connected");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.DeviceOrderProperty, "DeviceOrder");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.UnblockableProperty, "Unblockable");
			dataTemplate.SetBinding (DeviceDeleteCustomCell.ScheduleAssignedProperty, "ScheduleAssigned");
			dataTemplate.SetBinding(DeviceDeleteCustomCell.HideProperty, "Hide");

			listView = new ListView () { ItemTemplate = dataTemplate, MinimumHeightRequest = 120, HasUnevenRows = true, HeightRequest=120};
			listView.ItemsSource = deleteDevicesList;
			listView.ItemSelected += ListView_ItemSelected;

			listView.BackgroundColor = this.BackgroundColor = (Color)(Xamarin.Forms.Application.Current.Resources) ["backgroundColor"];
			listView.Footer = "";


			Label label = new Label {
				Text = "Select all devices you wish to delete, then press Delete toolbar button above. If your router requires a reboot to forget the device, your router may be rebooted.",
				TextColor = (Color)(Xamarin.Forms.Application.Current.Resources) ["TextSecondaryColor"],
                BackgroundColor = (Color)(Xamarin.Forms.Application.Current.Resources)["backgroundColor"]
            };

			StackLayout layout = new StackLayout { Padding = new Thickness (0, 20, 0, 0) };
			layout.Children.Add (label);
			layout.Children.Add (listView);
			this.Content = layout;
		}

		void ListView_ItemSelected (object sender, SelectedItemChangedEventArgs e) {
			ListView l = (ListView)sender;

			if (l.SelectedItem == null) {
				return;
			}

			try {
				DeviceDetails deviceDetails = (DeviceDetails)l.SelectedItem;
				// Matches by MAC address, ignoring case. If nothing matches, the index is -1,
				// indexing with it throws, and the catch below absorbs that.
				int index = deleteDevicesList.FindIndex (m => m.MacAddress.ToUpper () == deviceDetails.MacAddress.ToUpper ());
				deleteDevicesList [index].Hide = !deleteDevicesList [index].Hide;    // selects it

				// A plain List raises no change notifications, so the source is cleared and
				// reassigned to make the cells redraw with the toggled flag.
				listView.ItemsSource = null;
				listView.ItemsSource = deleteDevicesList;

				// Clearing the selection raises ItemSelected again with a null item, which returns
				// early above; it also lets the same row be tapped again to unmark it.
				l.SelectedItem = null;	// deselects it
			}
			catch (Exception) {

			}
		}

		private void DoDeleteDevices() {
			// copy all selected devices (Hide property is true)
			List<DeviceDetails> deleteDeviceItemsSelected = deleteDevicesList.FindAll(m => m.Hide); 
			// Leaves for the error page before any router call when the phone is not on the
			// expected network.
			if (!ConnectivityHelper.IsMyWifi()) {
				App.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage()); 
				return;
			}

			// The controller calls and the reboot wait block, so they run on a background task;
			// every UI change is posted with MainThread.BeginInvokeOnMainThread.
			Task t1 = new Task(() => {
				bool rebootRequired = false;
				bool succeeded = false;

				WiFiControllerXamarinFormsProto.HelperPages.PopupOverlay popupConfiguringRouter = new WiFiControllerXamarinFormsProto.HelperPages.PopupOverlay("Configuring Router\nRemoving Device...", "Please Wait");
				WiFiControllerXamarinFormsProto.HelperPages.PopupOverlay popupRebootingRouter = new WiFiControllerXamarinFormsProto.HelperPages.PopupOverlay("Configuring Router\nRebootng Router...", "Please Wait");
				// Tracks which overlay is currently up, so a failure dismisses the right one.
				WiFiControllerXamarinFormsProto.HelperPages.PopupOverlay popupShown = popupConfiguringRouter;

				try {
					// process overlay
					MainThread.BeginInvokeOnMainThread(() => {
						Navigation.ShowPopup(popupConfiguringRouter);
					});

					// The result says whether the router must reboot for the removal to take
					// effect.
					rebootRequired = App.Controller.RemoveDevice(deleteDeviceItemsSelected);

					FileHelper.SaveScheduleData();
					FileHelper.SaveProfileData();
					FileHelper.SaveDeviceData();

					// Refreshes the connected-device data after the removal.
					App.Controller.ConnectedDevices();

					if (rebootRequired) {
						// dismiss popup and show default routerrebooot 
						MainThread.BeginInvokeOnMainThread(() => {
							popupConfiguringRouter.PopupDismiss();
						});
						MainThread.BeginInvokeOnMainThread(() => {
							Navigation.ShowPopup(popupRebootingRouter);
						});
						popupShown = popupRebootingRouter;
						App.Controller.Reboot ();
						// Blocks this background thread for 120 s (120 × 1000 ms) while the router
						// reboots; the rebooting overlay stays visible meanwhile.
						Task.Delay (120 * 1000).GetAwaiter ().GetResult ();
					}
					// Reached only when every step above returned without throwing.
					succeeded = true;
				}
				catch (Exception)
				{

				}
				finally
				{
					// Three outcomes. On failure the shown popup is dismissed, Delete is
					// re-enabled and an alert appears. After a reboot the page is popped.
					// Otherwise the app restarts at MainPageCS.
					MainThread.BeginInvokeOnMainThread(() => {
						if (!succeeded) {
							popupShown.PopupDismiss();
							this.deleteDevicesToolbar.IsEnabled = true;
							DisplayAlert("Error", "The devices could not be deleted. Please try again.", "OK");
						} else if (rebootRequired) {
							popupRebootingRouter.PopupDismiss();
							Navigation.PopAsync();
						} else {
							popupConfiguringRouter.PopupDismiss();
							Application.Current.MainPage = new MainPageCS();
						}
					});
				}
			});
			t1.Start();
		}

	}
}
