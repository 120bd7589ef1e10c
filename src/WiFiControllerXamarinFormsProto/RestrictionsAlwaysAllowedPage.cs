/*
 * Builds a page where the user picks which known devices are always allowed and so never blocked.
 * The constructor copies each known device into a local list in DeviceOrder order and binds it to
 * a list of custom cells. A tap on a row flips that copy's Unblockable flag. The first such tap
 * adds Apply and Cancel toolbar items and hides the back button. Apply writes the flags back to
 * the known devices by MAC address, then runs the router update and saves on a background task.
 * Cancel leaves the page, and the edited copies are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WiFiController.Localization.Resources;
using Xamarin.Forms;
using WiFiController.Models.RouterModels;
using Xamarin.CommunityToolkit.Extensions;

using WiFiControllerXamarinFormsProto.HelperPages;
using WiFiControllerXamarinFormsProto.Helpers;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace WiFiControllerXamarinFormsProto
{
    public class RestrictionsAlwaysAllowedPage : ContentPage
    {
        private ListView listView = new ListView ();

        /// <summary>
        /// Set on the first row tap and never cleared, so it only gates the toolbar setup in
        /// ListView_ItemSelected.
        /// </summary>
        private bool isDirty;
        /// <summary>
        /// Ensures the Apply and Cancel toolbar items are added only once, however many rows are
        /// tapped.
        /// </summary>
        private bool isToolbarActive;
        private ToolbarItem applyToolbar;
        private ToolbarItem cancelToolbar;

        private bool applyingRebooting;

        /// <summary>
        /// Holds edited copies, not the known devices themselves, so toggling rows changes nothing
        /// shared until Apply.
        /// </summary>
        List <DeviceDetails> deviceAlwaysAllowedList = new List<DeviceDetails> ();

        public RestrictionsAlwaysAllowedPage ()
        {


            this.Title = AppResource.TextAlwaysAllowed;
            this.BackgroundColor = (Color) Xamarin.Forms.Application.Current.Resources ["backgroundColor"];

            // set the Content of the page          
            String BlockAllFooter = "Note: Your router implements Block All differently and ALL devices are blocked using block all.";

            String FooterText = "";

            // With firewall-rule blocking the footer shows the help text and can be tapped for the
            // full limitations alert.
            if (App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules) {
                FooterText = this.GetSkyHelpInfo ();
            } else {
                // For other blocking modes the footer is a newline plus the Block All note when
                // Block All is available, otherwise the localized footer text.
                FooterText = App.AppData.RouterDetails.IsBlockAllAvailable ? "\n" + BlockAllFooter : AppResource.TextAlwaysAllowedTitleForFooter;
            }

            var FooterLabel = new Label {
                Margin = 10,
                FontSize = App.FontSizeMedium,
                FormattedText = FooterText,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources ["TextSecondaryColor"]
            };

            if (App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules) {
                TapGestureRecognizer OpenLimitations = new TapGestureRecognizer ();
                OpenLimitations.Tapped += (s, e) => {
                    var limitationMessage ="Your router has limited Restriction capability (and no in built parental controls), and only supports two groups - Always allowed, and Devices that Restrictions Apply. \n" +
                    "The app uses the routers Firewall outbound rules to apply restrictions. This is limited to only a single block of addresses to restrict. This is the page you come to when you need to update the Always Allowed list. When making changes you need to perform following one off operation:-\n" +
                    "1. Once you have made all your selection, you MUST press 'Apply and Reboot' button above for changes to be applied to your Router to take effect before Restricting functionality works. Allow 2 minutes for your Router to restart.\n" +
                    "2. Any devices currently connected to your router just prior to the apply and reboot, You may need to Reboot or Disconnect/Reconnect WiFi on any devices that you applied change to for changes to take effect immediately or it can take up to 7 days for the router to update naturally. You ideally only make these changes when youre kids get new devices. Also its best to get the app to learn all the devices available on the network first then visit this page to save you needing to repeat this process. Then you can simply toggle Schedule/Pause/Play on demand.";
 
                    DisplayAlert ("Limitations", limitationMessage, "OK");
                };

                FooterLabel.GestureRecognizers.Add (OpenLimitations);
            }

            // The list is rebuilt from the known devices each time the page is constructed, so
            // edits cancelled earlier do not carry over.
            this.deviceAlwaysAllowedList.Clear ();
            foreach (var item in App.AppData.AllKnownDevices.OrderBy (n => n.DeviceOrder)) {

                DeviceDetails deviceAlwaysAllowed = new DeviceDetails {
                    DeviceName = item.DeviceName,
                    DeviceIpAddress = item.DeviceIpAddress,
                    MacAddress = item.MacAddress,
                    DeviceManufacturer = item.DeviceManufacturer,
                    Unblockable = item.Unblockable
                };
                this.deviceAlwaysAllowedList.Add (deviceAlwaysAllowed);
            }

            // Each binding path names a DeviceDetails property that the cell shows.
            DataTemplate RestrictionsAlwaysAllowedDevicesCarageTemplate = new DataTemplate (typeof(RestrictionsAlwaysAllowedCustomCell));
            RestrictionsAlwaysAllowedDevicesCarageTemplate.SetBinding (RestrictionsAlwaysAllowedCustomCell.DeviceNameDisplayOnlyProperty, "DeviceNameDisplayOnly");
            RestrictionsAlwaysAllowedDevicesCarageTemplate.SetBinding (RestrictionsAlwaysAllowedCustomCell.DeviceNameProperty, "DeviceName");
            RestrictionsAlwaysAllowedDevicesCarageTemplate.SetBinding (RestrictionsAlwaysAllowedCustomCell.DeviceIpAddressProperty, "DeviceIpAddress");
            RestrictionsAlwaysAllowedDevicesCarageTemplate.SetBinding (RestrictionsAlwaysAllowedCustomCell.MacAddressProperty, "MacAddress");
            RestrictionsAlwaysAllowedDevicesCarageTemplate.SetBinding (RestrictionsAlwaysAllowedCustomCell.DeviceManufacturerProperty, "DeviceManufacturer");
            RestrictionsAlwaysAllowedDevicesCarageTemplate.SetBinding (RestrictionsAlwaysAllowedCustomCell.UnblockableProperty, "Unblockable");

            this.listView = new ListView () {
                ItemTemplate = RestrictionsAlwaysAllowedDevicesCarageTemplate
            };

            this.listView.ItemsSource = this.deviceAlwaysAllowedList;
            this.listView.MinimumHeightRequest = 120;
            this.listView.HasUnevenRows = true;
            this.listView.HeightRequest = 120;
            this.listView.BackgroundColor = (Color) Xamarin.Forms.Application.Current.Resources ["backgroundColor"];
            this.listView.ItemSelected += ListView_ItemSelected;

            this.listView.Footer = "";

            var stack = new StackLayout ();
            stack.Padding = new Thickness (0, 20, 0, 0);
            stack.Children.Add (FooterLabel);
            stack.Children.Add (this.listView);

            this.Content = stack;
        }

        void SkyApplyAndReboot ()
        {
            if (this.applyingRebooting) {
                return;
            }

        }

        public String GetSkyHelpInfo ()
        {
            return $"Select (tick) all devices below you never want to block internet on your network (i.e any smart home devices requiring internet, partners devices).\nUnselect devices you do want to restrict.\nAfter making changes, press Apply and Reboot above or X to cancel.\n NOTE: {"click this text"} for more info";
        }

        /// <summary>
        /// A tap flips the device's always-allowed flag instead of selecting the row. Clearing
        /// SelectedItem at the end raises this handler again with a null item, which the early
        /// return below then ignores.
        /// </summary>
        void ListView_ItemSelected (object sender, SelectedItemChangedEventArgs e)
        {
            // don't do anything if we just de-selected the row.
            var listView = (ListView)sender;
            this.isDirty = true;

            if (listView.SelectedItem == null) {
                return;
            }

            DeviceDetails device = (DeviceDetails)listView.SelectedItem;
            // Only the local copy changes here; ApplyAlwaysAllowed copies the flag to the known
            // devices later.
            device.Unblockable = !device.Unblockable;

            this.listView.ItemsSource = null; // clear it first or it gets all confused and shows everything.
            this.listView.ItemsSource = this.deviceAlwaysAllowedList;

            // The first tap adds the toolbar items and hides the back button, so the user must
            // leave through Apply or Cancel.
            if (this.isDirty && !this.isToolbarActive) {
                this.isToolbarActive = true;
                // Firewall-rule routers get the "Apply and Reboot" label, to match the help text
                // that refers to that button.
                string buttonString =  App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules ? "Apply and Reboot" : "Apply";
                this.applyToolbar = new ToolbarItem (
                     buttonString, "",
                     () => {
                         // Disabled at once so a second tap cannot start another update;
                         // DoAlwaysAllowed enables it again only on failure.
                         this.applyToolbar.IsEnabled = false;
                         this.ApplyAlwaysAllowed ();
                     });
                this.ToolbarItems.Add (this.applyToolbar);

                this.cancelToolbar = new ToolbarItem (
                    "Cancel", "cancel.png",
                    () => {
                        this.cancelToolbar.IsEnabled = false;
                        this.CancelAlwaysAllowed ();
                    });
                this.ToolbarItems.Add (this.cancelToolbar);

                NavigationPage.SetHasBackButton (this, false);
            }

            listView.SelectedItem = null;
        }

        /// <summary>
        /// Matches devices by MAC address, ignoring case. If no known device matches, FindIndex
        /// returns -1, the indexer throws, and the empty catch skips that device, so the other
        /// devices are still written back.
        /// </summary>
        private void ApplyAlwaysAllowed ()
        {
            // first update known device list to know unblockable devices 
            foreach (DeviceDetails deviceWithAlwaysAllowed in this.deviceAlwaysAllowedList) {
                try {
                    int KnownDeviceIndex = App.AppData.AllKnownDevices.FindIndex (m => m.MacAddress.ToUpper () == deviceWithAlwaysAllowed.MacAddress.ToUpper ());
                    App.AppData.AllKnownDevices [KnownDeviceIndex].Unblockable = deviceWithAlwaysAllowed.Unblockable;
                } catch (Exception) {
                }
            }

            this.DoAlwaysAllowed ();

        }

        /// <summary>
        /// Runs the router change and the saves off the UI thread. Every UI step, such as the
        /// popup, navigation and alerts, is posted back to the main thread.
        /// </summary>
        void DoAlwaysAllowed ()
        {
            Task apply = new Task (() => {

                PopupOverlay popupOverlay = new PopupOverlay ("Configuring Router\nUpdating Restrictions...", "Please Wait");
                bool succeeded = false;
                string errorMessage = null;

                try {

                    MainThread.BeginInvokeOnMainThread (() => {
                        this.Navigation.ShowPopup (popupOverlay);
                    });

                    // Runs before any file is saved, so an exception here skips all three saves
                    // and leaves succeeded false.
                    App.Controller.AlwaysAllowedChanged ();

                    FileHelper.SaveScheduleData ();
                    FileHelper.SaveProfileData ();
                    FileHelper.SaveDeviceData ();
                    succeeded = true;

                } catch (System.SystemException ex) {
                    errorMessage = ex.Message;
                } finally {
                    MainThread.BeginInvokeOnMainThread (() => {
                        popupOverlay.PopupDismiss ();
                        if (succeeded) {
                            this.Navigation.PopAsync ();
                        } else {
                            this.applyToolbar.IsEnabled = true;
                            this.DisplayAlert ("Error", errorMessage ?? "The restrictions could not be applied.", "OK");
                        }
                    });
                }
            });
            apply.Start ();
        }

        /// <summary>
        /// Leaves without writing back, so the toggles made on this page are discarded.
        /// </summary>
        private void CancelAlwaysAllowed ()
        {

            this.Navigation.PopAsync ();

        }
    }

}
