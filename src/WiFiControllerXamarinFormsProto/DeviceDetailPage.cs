/*
 * Builds a scrollable detail and edit screen for one network device, laying out one fixed-height
 * grid row per fact about that device. Edits to the display name and order go into a page-owned
 * DeviceDetails copy and set App.IsDirtyDeviceDetails. ToolbarItemsPopulate reads that flag, and
 * App.IsDirtyScheduleChanged, to swap the back button for Save and Cancel items. Save runs
 * SaveDeviceDetails, which on a background task writes the copy back into
 * App.AppData.AllKnownDevices by MAC address, applies a changed schedule through App.Controller,
 * and persists data through FileHelper. The always-allowed switch works differently: it writes the
 * shared list and the router at once, and rolls back if the router call fails.
 */
using Plugin.InAppBilling;
using System;
using System.Threading.Tasks;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.HelperPages;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Localization = WiFiController.Localization;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// DeviceDetailPage
    /// </summary>
    public class DeviceDetailPage : ContentPage
    {
        /// <summary>
        /// Page-owned copy of the device built in the constructor. Name and order edits land here
        /// first and reach App.AppData.AllKnownDevices only when SaveDeviceDetails replaces the
        /// list entry.
        /// </summary>
        DeviceDetails _device;
        #region xaml controls
        /// <summary>
        /// Kept as fields so they stay reachable after the constructor. Their TextChanged handlers
        /// feed _device.
        /// </summary>
        Entry NameEditEntry, OrderEntry;
        Label AssignSchedulesLinkLabel;
        /// <summary>
        /// Created once in ToolbarItemsInit but not shown until ToolbarItemsPopulate adds them,
        /// which happens only after something is marked dirty.
        /// </summary>
        ToolbarItem saveDeviceToolbarItem, cancelDeviceChangesToolbarItem;
        /// <summary>
        /// Becomes true once the Save and Cancel items have been added. From then on
        /// ToolbarItemsPopulate returns at once, so the items and the hidden back button stay for
        /// the rest of this page instance.
        /// </summary>
        bool isToolbarActive;
        #endregion

        #region DeviceDetailPage Constructor - Populate Grid
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDetailPage"/> class.
        /// </summary>
        /// <param name="deviceDetails">device details</param>
        public DeviceDetailPage(DeviceDetails deviceDetails)
        {
            // The page works on its own DeviceDetails built from the caller's object. Until a
            // save, edits made here change only this instance and not the entry the caller passed
            // in.
            _device = new DeviceDetails(deviceDetails);           
            Title = "Device Details";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            // Clears the shared dirty flag so that it reflects only edits made on this page.
            // Otherwise leftover state from another screen would show Save and Cancel straight
            // away.
            App.IsDirtyDeviceDetails = false;
            ToolbarItemsInit();

            #region Grid View / ScrollView Set Up
            Grid grid = new Grid();
            // Every row gets this absolute height, scaled by the user's font scale. For example, a
            // ScreenWidth of 350 gives 50, and a FontScaleInformation of 1.2 then gives 60. Icons
            // later use 0.6 of it, which is 36.
            double rowheight = App.ScreenWidth / 7;
            rowheight *= App.FontScaleInformation;
            // The four columns split the width 1:2:2:2, so column 0 (icons) gets one seventh and
            // the text cells use columns 1 to 3.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            // Running row index. Each block adds a RowDefinition, places its views at iRow, and
            // then increments it, so optional blocks can be skipped without leaving gaps.
            Int32 iRow = 0;
            #endregion

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            // The Text is set in the initializer, before TextChanged is subscribed on the next
            // line, so filling in the current name does not mark the page dirty.
            NameEditEntry = new Entry()
            {
                Text = _device.DeviceNameDisplayOnly,
                Placeholder = "Enter Display Name",
                PlaceholderColor = (Color)Application.Current.Resources["LinkColor"],
                VerticalOptions = LayoutOptions.End,
                FontAttributes = FontAttributes.Bold,
                FontSize = 30,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = _device.DeviceNameDisplayOnly.ToLower() == Common.UnknownDeviceName.ToLower() ? (Color)Application.Current.Resources["AppRed"] : (Color)Application.Current.Resources["LinkColor"]
            };
            NameEditEntry.TextChanged += NameEditEntry_TextChanged;
            grid.Children.Add(NameEditEntry, 1, iRow);
            // Starting at column 1 and spanning 3 leaves the icon column empty for the name row.
            Grid.SetColumnSpan(NameEditEntry, 3);
            iRow += 1;

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            FormattedString fsDisplay = new FormattedString();
            fsDisplay.Spans.Add(new Span { Text = "Display Name", FontAttributes = FontAttributes.None, FontSize = App.FontSizeMedium, TextColor = (Color)Application.Current.Resources["TextSecondaryColor"] });
            Label displayNameLabel = new Label()
            {
                FormattedText = fsDisplay,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
            };
            grid.Children.Add(displayNameLabel, 1, iRow);
            Grid.SetColumnSpan(displayNameLabel, 3);
            iRow += 1;

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            Image orderNumContactIcon = new Image() { Source = "orderNumberic.png", WidthRequest = rowheight * .6, HeightRequest = rowheight * .6, MinimumHeightRequest = rowheight * .6, MinimumWidthRequest = rowheight * .6, VerticalOptions = LayoutOptions.Center };
            orderNumContactIcon.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });
            // The subtitle states a range of 0..1000, but OrderEntry_TextChanged stores any
            // integer that parses.
            FormattedString fsOrder = GridCellFormattedTextHelper.TitleDetail("Display Order", App.FontSizeLarge, "Display order of device (0..1000)", App.FontSizeMedium);
            Label displayOrderLabel = new Label()
            {
                FormattedText = fsOrder,
            };
            // The Numeric keyboard only changes the on-screen keyboard. Text that does not parse
            // is handled in OrderEntry_TextChanged.
            OrderEntry = new Entry()
            {
                Text = _device.DeviceOrder.ToString(),
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Keyboard = Keyboard.Numeric,
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = App.FontSizeLarge
            };
            // As with the name entry, the handler is attached after the initial Text is set so the
            // starting value does not set the dirty flag.
            OrderEntry.TextChanged += OrderEntry_TextChanged;
            grid.Children.Add(orderNumContactIcon, 0, iRow);
            grid.Children.Add(displayOrderLabel, 1, iRow);
            Grid.SetColumnSpan(displayOrderLabel, 2);
            grid.Children.Add(OrderEntry, 3, iRow);
            iRow += 1;

            // The two schedule rows, the link and the current assignment, appear only when the
            // router itself does the scheduling.
            if (App.AppData.RouterDetails.SchedulerType == ScheduleType.Router)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
                #region Tap Gesture to Navigate to Assign Schedules
                var scheduleTapGesture = new TapGestureRecognizer();
                // The pushed page receives _device itself, not a copy, so a schedule chosen there
                // is seen by this page's later save.
                scheduleTapGesture.Tapped += (s, e) => Navigation.PushAsync(new SelectScheduilePage(_device, false));  //pass false meaning not assigning to group
                #endregion
                FormattedString fsLink = GridCellFormattedTextHelper.TitleDetailClickable(Localization.Resources.AppResource.TextAssignSchedule, App.FontSizeLarge, "Edit the assigned schedules", App.FontSizeMedium);
                AssignSchedulesLinkLabel = new Label()
                {
                    FormattedText = fsLink,
                };
                AssignSchedulesLinkLabel.GestureRecognizers.Add(scheduleTapGesture);
                grid.Children.Add(AssignSchedulesLinkLabel, 1, iRow);
                Grid.SetColumnSpan(AssignSchedulesLinkLabel, 3);
                iRow += 1;

                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
                // A schedule with a null or empty name is shown as "None".
                string schedulesAssigned = string.IsNullOrEmpty(_device.ScheduleAssigned.Name) ? "None" : _device.ScheduleAssigned.Name;
                FormattedString fsSchedule = GridCellFormattedTextHelper.TitleDetail(Localization.Resources.AppResource.TextAssignedSchedule, App.FontSizeLarge, schedulesAssigned, App.FontSizeMedium);
                Label assignedScheduleLabel = new Label()
                {
                    FormattedText = fsSchedule,
                    VerticalOptions = LayoutOptions.Center
                };
                grid.Children.Add(assignedScheduleLabel, 1, iRow);
                Grid.SetColumnSpan(assignedScheduleLabel, 3);
                iRow += 1;
            }

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            FormattedString fsName = GridCellFormattedTextHelper.TitleDetail(_device.DeviceName, App.FontSizeLarge, Localization.Resources.AppResource.TextHostname, App.FontSizeMedium);
            Label deviceNameLabel = new Label()
            {
                FormattedText = fsName,
                VerticalOptions = LayoutOptions.Center
            };
            grid.Children.Add(deviceNameLabel, 1, iRow);
            Grid.SetColumnSpan(deviceNameLabel, 3);
            iRow += 1;

            #region Device hostname unknown notification
            // Same case-insensitive test as the name entry's colour. When it matches, an extra red
            // row links to the help page for tracking down the device.
            if (_device.DeviceNameDisplayOnly.ToLower() == Common.UnknownDeviceName.ToLower())
            {
                Image deviceUnknownIcon = new Image() { Source = "error_outline_black_48dp.png", WidthRequest = rowheight * .6, HeightRequest = rowheight * .6, MinimumHeightRequest = rowheight * .6, MinimumWidthRequest = rowheight * .6, VerticalOptions = LayoutOptions.Center };
                deviceUnknownIcon.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
                grid.Children.Add(deviceUnknownIcon, 0, iRow);
                #region Tap Gesture to Navigate Track Down Unknown Device
                var learningNotYourDeviceRecognizer = new TapGestureRecognizer();
                learningNotYourDeviceRecognizer.Tapped += (s, e) => Navigation.PushAsync(new Settings.UserManualTrackingDownDevices());
                #endregion
                FormattedString title6 = GridCellFormattedTextHelper.TitleDetailClickable("Hostname unknown", App.FontSizeLarge, "Device unknown. Track down device and set a display name above. Click here.", App.FontSizeMedium, (Color)Application.Current.Resources["AppRed"]);
                Label whyLabel = new Label() { FormattedText = title6, TextColor = (Color)Application.Current.Resources["AppRed"] };
                whyLabel.GestureRecognizers.Add(learningNotYourDeviceRecognizer);
                grid.Children.Add(whyLabel, 1, iRow);
                Grid.SetColumnSpan(whyLabel, 3);
                iRow += 1;
            }
            #endregion

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            FormattedString fsIp = GridCellFormattedTextHelper.TitleDetail(_device.DeviceIpAddress, App.FontSizeLarge, Localization.Resources.AppResource.TextIpAddressv4, App.FontSizeMedium);
            Label ipAddressLabel = new Label()
            {
                FormattedText = fsIp,
                VerticalOptions = LayoutOptions.Center
            };
            grid.Children.Add(ipAddressLabel, 1, iRow);
            Grid.SetColumnSpan(ipAddressLabel, 3);
            iRow += 1;

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            // The null-coalescing fallback makes sure TitleDetail gets an empty string if
            // DisplayMacAddress returns null.
            FormattedString fsMac = GridCellFormattedTextHelper.TitleDetail(MacAddressHelper.DisplayMacAddress(Common.MacAddressDisplay(_device.MacAddress)) ?? "", App.FontSizeLarge,
                Localization.Resources.AppResource.TextMACAddress, App.FontSizeMedium);
            Label macAddressLabel = new Label()
            {
                FormattedText = fsMac,
                VerticalOptions = LayoutOptions.Center
            };
            grid.Children.Add(macAddressLabel, 1, iRow);
            Grid.SetColumnSpan(macAddressLabel, 3);
            iRow += 1;

            // This row is added before the branch, and each branch places exactly one label in it
            // and increments iRow.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            #region possible random mac address device
            // A manufacturer string equal to App.AppData.RandomMacAddress gets a red warning row
            // with a help link instead of the plain manufacturer row.
            if (_device.DeviceManufacturer == App.AppData.RandomMacAddress)
            {
                Image deviceUnknownManIcon = new Image() { Source = "error_outline_black_48dp.png", WidthRequest = rowheight * .6, HeightRequest = rowheight * .6, MinimumHeightRequest = rowheight * .6, MinimumWidthRequest = rowheight * .6, VerticalOptions = LayoutOptions.Center };
                deviceUnknownManIcon.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
                grid.Children.Add(deviceUnknownManIcon, 0, iRow);
                #region Tap Gesture to Navigate to Random Mac Filter Device Help Page
                var learningRandomMacRecognizer = new TapGestureRecognizer();
                learningRandomMacRecognizer.Tapped += (s, e) => Navigation.PushAsync(new HelperPages.RandomMacFilterDeviceHelpPage());
                #endregion
                FormattedString title5 = GridCellFormattedTextHelper.TitleDetailClickable(_device.DeviceManufacturer, App.FontSizeLarge, "Device might have Random MAC address", App.FontSizeMedium, (Color)Application.Current.Resources["AppRed"]);
                Label learningRandomMacLabel = new Label() { FormattedText = title5, TextColor = (Color)Application.Current.Resources["AppRed"] };
                learningRandomMacLabel.GestureRecognizers.Add(learningRandomMacRecognizer);
                grid.Children.Add(learningRandomMacLabel, 1, iRow);
                Grid.SetColumnSpan(learningRandomMacLabel, 3);
                iRow += 1;
            }
            else
            {
                Label manufactureLabel = GridCellFormattedTextHelper.TitleDetailLabelNoMargin(_device.DeviceManufacturer, App.FontSizeLarge, Localization.Resources.AppResource.TextManufacturer, App.FontSizeMedium);
                grid.Children.Add(manufactureLabel, 1, iRow);
                Grid.SetColumnSpan(manufactureLabel, 3);
                iRow += 1;
            }
            #endregion
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            // RestrictMode is shown through its ToString result.
            Label restrictionLabel = GridCellFormattedTextHelper.TitleDetailLabelNoMargin("Restrictions", App.FontSizeLarge, _device.RestrictMode.ToString(), App.FontSizeMedium);
            grid.Children.Add(restrictionLabel, 1, iRow);
            Grid.SetColumnSpan(restrictionLabel, 3);
            iRow += 1;

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            Label lastTimeSeenLabel = GridCellFormattedTextHelper.TitleDetailLabelNoMargin(_device.LastSeen.ToString(), App.FontSizeLarge, Localization.Resources.AppResource.TextLastSeen, App.FontSizeMedium);
            grid.Children.Add(lastTimeSeenLabel, 1, iRow);
            Grid.SetColumnSpan(lastTimeSeenLabel, 3);
            iRow += 1;

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            string status = _device.Connected ? "Active" : "Inactive";
            // The subtitle is an empty string, so this row shows only Active or Inactive from the
            // Connected flag.
            Label statusLabel = GridCellFormattedTextHelper.TitleDetailLabelNoMargin(status, App.FontSizeLarge, "", App.FontSizeMedium);
            grid.Children.Add(statusLabel, 1, iRow);
            Grid.SetColumnSpan(statusLabel, 3);
            iRow += 1;

            // The always-allowed switch row is left out entirely when the router blocks through
            // firewall rules.
            if (App.AppData.RouterDetails.BlockingMode != RouterBlockingMode.FirewallRules)
            {
                #region Always Allowed / Clear Restrictions Switch
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
                Label alwaysAllowedLabel = GridCellFormattedTextHelper.TitleDetailLabelNoMargin(Localization.Resources.AppResource.TextAlwaysAllowed, App.FontSizeLarge, "Clear or allow restrictions", App.FontSizeMedium);
                Switch alwaysAllowedSwitch = new Switch() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand };
                // If reading Unblockable throws, the switch falls back to off but stays enabled.
                try
                {
                    alwaysAllowedSwitch.IsToggled = _device.Unblockable;
                    alwaysAllowedSwitch.IsEnabled = true;
                }
                catch (Exception)
                {
                    alwaysAllowedSwitch.IsToggled = false;
                    alwaysAllowedSwitch.IsEnabled = true;
                }
                // The handler is attached after IsToggled is set, so setting the initial state
                // does not send a change to the router.
                alwaysAllowedSwitch.Toggled += AlwaysAllowedSwitch_Toggled;
                grid.Children.Add(alwaysAllowedLabel, 1, iRow);
                Grid.SetColumnSpan(alwaysAllowedLabel, 2);
                grid.Children.Add(alwaysAllowedSwitch, 3, iRow);
                iRow += 1;
                #endregion
            }
            // The device-type row appears only when DeviceKind has text.
            if (!string.IsNullOrEmpty(_device.DeviceKind))
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
                Label kindLabel = GridCellFormattedTextHelper.TitleDetailLabelNoMargin(_device.DeviceKind, App.FontSizeLarge, Localization.Resources.AppResource.TextType, App.FontSizeMedium);
                grid.Children.Add(kindLabel, 1, iRow);
                Grid.SetColumnSpan(kindLabel, 3);
                iRow += 1;
            }

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            #region Delete Device Edit Details Button
            var deviceDeleteTapRecognizer = new TapGestureRecognizer();
            // The same recognizer is added to both the icon and the label, so tapping either one
            // opens the delete page.
            deviceDeleteTapRecognizer.Tapped += (s, e) => OnDeleteDeviceActionSheet(this, e);
            FormattedString fsDelete = GridCellFormattedTextHelper.TitleDetailClickable(Localization.Resources.AppResource.TextDelete, App.FontSizeLarge, "Delete app data for this device", App.FontSizeMedium);
            Image DeleteIcon = new Image() { Source = "delete.png", HeightRequest = rowheight * .6, MinimumHeightRequest = rowheight * .6, WidthRequest = rowheight * .6, MinimumWidthRequest = rowheight * .6, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            DeleteIcon.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Application.Current.Resources["LinkColor"] });
            Label deleteDeviceLabel = new Label()
            {
                FormattedText = fsDelete,
                VerticalOptions = LayoutOptions.Center,
            };
            deleteDeviceLabel.GestureRecognizers.Add(deviceDeleteTapRecognizer);
            DeleteIcon.GestureRecognizers.Add(deviceDeleteTapRecognizer);
            grid.Children.Add(DeleteIcon, 0, iRow);
            grid.Children.Add(deleteDeviceLabel, 1, iRow);
            Grid.SetColumnSpan(deleteDeviceLabel, 3);
            iRow += 1;
            #endregion   
            
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowheight, GridUnitType.Absolute) });
            // A blank trailing row gives the last real row space below it inside the scroll view.
            Label dummyLabel = new Label
            {
                Text = " ",
                VerticalOptions = LayoutOptions.Center,
                FontSize = App.FontSizeLarge
            };
            grid.Children.Add(dummyLabel, 1, iRow);
            Grid.SetColumnSpan(dummyLabel, 3);
            iRow += 1;

            // Adds 15 units between rows on top of each row's absolute height.
            grid.RowSpacing = 15;
            ScrollView wrapperScrollView = new ScrollView
            {
                Content = grid,
                Padding = new Thickness(16, 8, 16, 8)
            };
            Content = wrapperScrollView;           
        }
        #endregion

        void ToolbarItemsInit()
        {
            // Save refuses a display name that is empty or equal to the
            // DeviceDetails.DisplayNameNeverSet marker. It shows an alert that is not awaited and
            // keeps the page open.
            saveDeviceToolbarItem = new ToolbarItem("Save", "save.png", () =>
            {
                #region Make sure no name conflicts if name entries are not empty 
                if (string.IsNullOrEmpty(_device.DeviceNameDisplayName) || DeviceDetails.DisplayNameNeverSet == _device.DeviceNameDisplayName)
                {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                    DisplayAlert("Alert", "Please set a Display Name", "OK");
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                    return;
                }
                SaveDeviceDetails();
                // SaveDeviceDetails only starts a background task in its dirty branches, so this
                // flag is cleared before that save has finished.
                App.IsDirtyPeopleCrud = false;
                #endregion    
            });
            // Cancel clears both dirty flags and leaves. The edited _device copy is dropped with
            // the page, and the shared device list keeps its previous values, except for
            // always-allowed changes, which were already applied.
            cancelDeviceChangesToolbarItem = new ToolbarItem("Cancel", "cancel.png", () =>
            {
                App.IsDirtyDeviceDetails = false;
                App.IsDirtyScheduleChanged = false;
                Navigation.PopAsync();
            });
        }      

        #region Delete Device Info
        /// <summary>
        /// Both arguments are ignored. The delete page is pushed without being told which device
        /// this page shows.
        /// </summary>
        void OnDeleteDeviceActionSheet(Object sender, EventArgs e)
        {
            Navigation.PushAsync(new DevicesDeletePage());
        }
        #endregion

        #region Always Allow Device Handler  
        /// <summary>
        /// Flips the device's always-allowed state on the router right away, separately from the
        /// Save flow.
        /// </summary>
        void AlwaysAllowedSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // Looks the device up in the shared list by MAC address, ignoring case. If it is not
            // found, nothing is sent to the router.
            var deviceIndex = App.AppData.AllKnownDevices.FindIndex(x => x.MacAddress.ToUpper() == _device.MacAddress.ToUpper());
            if (deviceIndex < 0)
                return;
            // When the phone is not on the expected Wi-Fi, the whole navigation stack is replaced
            // with the error page, and no router call is made.
            if(!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }

            // The Task is created cold and started below, so the router and file work run off the
            // UI thread. Every UI change inside it goes through MainThread.
            Task task1 = new Task(() =>
            {
                // PopupOverlay is constructed on the worker thread, and only showing or dismissing
                // it is marshalled to the main thread.
                PopupOverlay program = new PopupOverlay("Configuring Router\nUpdating Restrictions...", "Please Wait");
                bool routerUpdated = false;
                try
                {
                    MainThread.BeginInvokeOnMainThread(() => { Navigation.ShowPopup(program); });
                    #region Try to Lock Device
                    // The stored value is inverted rather than set from e.Value, and then copied
                    // into _device. This keeps the local copy in step, so a later Save, which
                    // overwrites the list entry from _device, does not undo this change.
                    App.AppData.AllKnownDevices[deviceIndex].Unblockable = !App.AppData.AllKnownDevices[deviceIndex].Unblockable;
                    _device.Unblockable = App.AppData.AllKnownDevices[deviceIndex].Unblockable;
                    App.Controller.AlwaysAllowedChanged();
                    // Set only after AlwaysAllowedChanged returns. A later failure in the file
                    // saves therefore keeps the new state instead of rolling it back.
                    routerUpdated = true;
                    #endregion
                    #region Save off Device Data
                    Helpers.FileHelper.SaveScheduleData();
                    Helpers.FileHelper.SaveProfileData();
                    Helpers.FileHelper.SaveDeviceData();
                    #endregion
                    MainThread.BeginInvokeOnMainThread(() => { program.PopupDismiss(); });
                }
                catch (SystemException)
                {
                    // Rolls back only when the router call itself failed, by inverting the flag
                    // again in both the list and _device.
                    if (!routerUpdated)
                    {
                        App.AppData.AllKnownDevices[deviceIndex].Unblockable = !App.AppData.AllKnownDevices[deviceIndex].Unblockable;
                        _device.Unblockable = App.AppData.AllKnownDevices[deviceIndex].Unblockable;
                    }
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        program.PopupDismiss();
                        if (!routerUpdated && sender is Switch toggledSwitch)
                        {
                            // The handler is detached while the switch is reset to its old
                            // position (not e.Value). Otherwise setting IsToggled would raise
                            // Toggled again and send a second router update.
                            toggledSwitch.Toggled -= AlwaysAllowedSwitch_Toggled;
                            toggledSwitch.IsToggled = !e.Value;
                            toggledSwitch.Toggled += AlwaysAllowedSwitch_Toggled;
                        }
                        _ = DisplayAlert("Alert", "Unable to update router restrictions", "OK");
                    });
                }
            });
            task1.Start();
        }
        #endregion       

        #region Display Order Handler
        /// <summary>
        /// Any edit marks the page dirty, even when the text does not parse. For example, "12a" or
        /// an empty box leaves DeviceOrder at its last valid value, while "25" sets it to 25.
        /// </summary>
        void OrderEntry_TextChanged(object sender, TextChangedEventArgs e)
        {           
            App.IsDirtyDeviceDetails = true;
            if(Int32.TryParse(e.NewTextValue,out Int32 value))
            {
                _device.DeviceOrder = value;
            }           
            ToolbarItemsPopulate();
        }
        #endregion

        /// <summary>
        /// The name entry was filled from DeviceNameDisplayOnly, but edits are written to
        /// DeviceNameDisplayName. That second property is the one the Save check tests.
        /// </summary>
        void NameEditEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            App.IsDirtyDeviceDetails = true;
            _device.DeviceNameDisplayName = e.NewTextValue;
            ToolbarItemsPopulate();
        }

        #region Alert Save Changes
        /// <summary>
        /// Shows Save and Cancel and hides the back button once either dirty flag is set. This
        /// forces the user to leave through Save or Cancel. Called after every edit and on each
        /// OnAppearing.
        /// </summary>
        void ToolbarItemsPopulate()
        {
            if (isToolbarActive)
                return;
            // The non-short-circuit | gives the same result as || here because both operands are
            // plain bool flags.
            if (App.IsDirtyScheduleChanged | App.IsDirtyDeviceDetails)
            {
                // The Contains checks stop the items from being added twice if this branch is
                // reached again.
                if (!ToolbarItems.Contains(saveDeviceToolbarItem))
                    ToolbarItems.Add(saveDeviceToolbarItem);
                if (!ToolbarItems.Contains(cancelDeviceChangesToolbarItem))
                    ToolbarItems.Add(cancelDeviceChangesToolbarItem);
                NavigationPage.SetHasBackButton(this, false);               
                isToolbarActive = true;
            }
            else
            {
                // Nothing dirty yet, so the normal back button stays visible.
                NavigationPage.SetHasBackButton(this, true);
            }
        }
        #endregion

        #region Save Device Data Handler
        /// <summary>
        /// Chooses among three save paths. A schedule change applies the schedule and persists.
        /// Otherwise, dirty details only persist. With neither flag set, it just pops the page.
        /// </summary>
        void SaveDeviceDetails()
        {            
            #region Update Schedule if It Was Changed
            if (App.IsDirtyScheduleChanged)
            {
                // The schedule path runs on a background task and reports back through MainThread.
                Task task1 = new Task(() =>
                {
                    #region Set Up Progress Bar
                    PopupOverlay program = new PopupOverlay("Configuring Router\nApplying Schedule...", "Please Wait");
                    #endregion
                    try
                    {
                        MainThread.BeginInvokeOnMainThread(() => { Navigation.ShowPopup(program); });
                        
                        #region Overwrite Profile in List for Data Consistency
                        // Finds the shared entry by case-insensitive MAC address and replaces it
                        // with a new DeviceDetails built from _device, so the list does not hold
                        // the page's own instance.
                        var index = App.AppData.AllKnownDevices.FindIndex(x => x.MacAddress.ToUpper() == _device.MacAddress.ToUpper());
                        if (index < 0)
                        {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                            DisplayAlert("Alert", "Issue Finding Device", "OK");
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                        }
                        else
                        {
                            App.AppData.AllKnownDevices[index] = new DeviceDetails(_device);
                        }
                        // The schedule is sent to the router even when the list lookup above
                        // failed.
                        App.Controller.SchedulesApply(_device.ScheduleAssigned, _device);
                        #endregion
                        #region Update Schedule in List
                        Helpers.FileHelper.SaveScheduleData();
                        Helpers.FileHelper.SaveProfileData();
                        Helpers.FileHelper.SaveDeviceData();
                        #endregion
                        // Both flags are cleared only after the router call and all three saves
                        // succeed. On failure the catch leaves them set, and the page stays open
                        // so the user can try again.
                        App.IsDirtyScheduleChanged = false;
                        App.IsDirtyDeviceDetails = false;
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            program.PopupDismiss();
                            // PopAsync is called on the main thread after the popup is dismissed.
                            Navigation.PopAsync();
                        });
                    }
                    catch (SystemException)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            program.PopupDismiss();
                            _ = DisplayAlert("Alert", "Unable to apply schedule", "OK");
                        });
                    }
                });
                task1.Start();
            }            
            #endregion
            #region Save Changes if Dirty Flag Set
            else if (App.IsDirtyDeviceDetails)
            {
                // The details-only path: no router call, just update the list entry and write the
                // data files.
                Task task1 = new Task(() =>
                {
                    PopupOverlay program = new PopupOverlay("Saving Changes...", "Please Wait");
                    try
                    {
                        MainThread.BeginInvokeOnMainThread(() => { Navigation.ShowPopup(program); });
                        #region Overwrite Profile in List for Data Consistency
                        var index = App.AppData.AllKnownDevices.FindIndex(x => x.MacAddress.ToUpper() == _device.MacAddress.ToUpper());
                        if (index < 0)
                        {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                            DisplayAlert("Alert", "Issue Finding Device", "OK");
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                        }
                        else
                        {
                            App.AppData.AllKnownDevices[index] = new DeviceDetails(_device);
                        }
                        #endregion
                        #region Update Preferences if Changed
                        Helpers.FileHelper.SaveScheduleData();
                        Helpers.FileHelper.SaveProfileData();
                        Helpers.FileHelper.SaveDeviceData();
                        #endregion
                        // Clearing this flag is the success signal. The finally block reads it to
                        // decide between an error alert and closing the page.
                        App.IsDirtyDeviceDetails = false;
                    }
                    catch (SystemException) { }
                    finally
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            program.PopupDismiss();
                            if (App.IsDirtyDeviceDetails)
                                _ = DisplayAlert("Alert", "Unable to save changes", "OK");
                            else
                                Navigation.PopAsync();
                        });
                    }
                });
                task1.Start();
            }
            else
            {
                // Neither flag is set, so there is nothing to save and the page just closes.
                Navigation.PopAsync();
            }
            #endregion
        }
        #endregion

        #region Override On Disappearing / Appearing so Transparent Popups can Work
        protected override void OnDisappearing()
        {
            // Only forwards to the base class.
            base.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Re-evaluates the toolbar each time the page comes back into view. This picks up
            // App.IsDirtyScheduleChanged if it was set while another page, such as schedule
            // selection, was on top.
            ToolbarItemsPopulate();
        }
        #endregion
    }

}
