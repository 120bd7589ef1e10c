/*
 * Creates or edits one device-group profile: a name, a display order, two pictures, assigned
 * devices and an assigned schedule. The constructor wraps the passed group in a new working
 * DeviceGroups and builds the Save, Delete and Cancel toolbar items. Each time the page appears,
 * it rebuilds the toolbar and the whole scrollable form from that working object, so changes made
 * on the pushed picture, device and schedule pages appear on return. Typing marks the page dirty
 * through app-wide flags, which swaps in the Save toolbar and hides the back button. Save checks
 * the phone is on the controller's Wi-Fi and validates the input. It then stores the working
 * object in App.AppData.UsersGroups, matched by the original name, saves the data files, may apply
 * schedules to the router, and pops the page; Delete removes the stored entry by the same name and
 * pops.
 */
using Core.Effects;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WiFiController.Models.Helpers;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.HelperPages;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace WiFiControllerXamarinFormsProto
{
    /// <summary>
    /// State lives in this page instance; the stored list entry is left unchanged until Save or
    /// Delete acts on App.AppData.UsersGroups.
    /// </summary>
    public class PeoplePageCrud : ContentPage
    {
        /// <summary>
        /// True while the group is not yet in UsersGroups. Save adds a new entry instead of
        /// replacing one, then clears this flag. While it is false, the clean toolbar shows Delete
        /// and Cancel.
        /// </summary>
        bool _newGroup;
        /// <summary>
        /// The working object every edit writes into; the picture, device and schedule pages
        /// receive this same instance, so their changes reach Save through it.
        /// </summary>
        DeviceGroups _profileCrud;
        private Entry NameEditEntry;
        private Entry OrderEntry;

        /// <summary>
        /// Key used to find the stored entry, because Name can be edited on this page. It is set
        /// only for existing groups and is updated to the new name after each save; before a new
        /// group's first save it is null.
        /// </summary>
        string originalProfileName;
        ToolbarItem deleteScheduleToolbar;
        ToolbarItem cancelToolbarItem;
        ToolbarItem saveToolbarItem;
        /// <summary>
        /// Latch set once the dirty toolbar has been shown; afterwards ToolbarItemsPopulate returns
        /// at once, and nothing in this page sets it back to false.
        /// </summary>
        bool isToolbarActive = false;

        const int imageSize = 140;
        /// <summary>
        /// Chooses PopModalAsync or PopAsync on every exit path, so it has to match how the page
        /// was pushed.
        /// </summary>
        bool _modal = false;
        public PeoplePageCrud(DeviceGroups userGroup, bool newGroup, bool modal)
        {
            Title = "Editing " + "Profile " + userGroup.Name;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            if (userGroup == null)
            {
                return;
            }

            _newGroup = newGroup;
            _modal = modal;
            // Edits go to a new DeviceGroups built from the passed group, not to the passed
            // instance; Cancel simply leaves without storing it.
            _profileCrud = new DeviceGroups(userGroup);
            if (!_newGroup)
            {
                originalProfileName = userGroup.Name;
            }


            // An empty name is stopped here, and a whitespace-only name is caught later by
            // CheckWeCanSave inside PeoplePageCrudSave.
            saveToolbarItem = new ToolbarItem("Save", "save.png", () =>
            {
                if (string.IsNullOrEmpty(_profileCrud.Name))
                {
                    DisplayAlert("Alert", "Please set a name", "OK");
                    return;
                }
                PeoplePageCrudSave();
            });


            // Delete asks for confirmation through an action sheet before anything is removed.
            deleteScheduleToolbar = new ToolbarItem("Delete", "delete.png", () =>
            {
                OnDeletePersonActionSheet(this, null);
            });


            // Leaves without storing anything. Both app-wide dirty flags are cleared because
            // ToolbarItemsPopulate reads IsDirtyPeopleCrud, and a later page instance would
            // otherwise start with the Save toolbar.
            cancelToolbarItem = new ToolbarItem("Cancel", "cancel.png", () =>
            {
                //nothing to save cancel
                if (_modal)
                {
                    Navigation.PopModalAsync();
                }
                else
                {
                    Navigation.PopAsync();
                }
                App.IsDirtyPeopleCrud = false;
                App.IsDirtyPeopleCrudApplyRouter = false;
            });
        }

        /// <summary>
        /// Builds the form from the current working object, and OnAppearing calls it each time, so
        /// the controls are new every time. Rows are appended in order: each section adds a
        /// RowDefinition, places its views at gridArrayPosition and then increments it, so optional
        /// rows push later ones down.
        /// </summary>
        public View EditGrid()
        {
            int imageSizePic = 120;
            Grid grid = new Grid();
            grid.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            // Base size for rows and icons: one seventh of the screen width scaled by font scale,
            // e.g. width 420 at scale 1.0 gives 60 and at scale 1.3 gives 78.
            double gridColumnWidth = App.ScreenWidth / (7);
            gridColumnWidth = gridColumnWidth * App.FontScaleInformation;

            int gridArrayPosition = 0;
            // Five columns weighted 1,2,1,1,2 (seven parts): column 0 holds icons, most content
            // starts at column 1 and spans 4, and the order entry sits at column 3 spanning 2.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });


            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Star) });
            NameEditEntry = new Entry
            {
                Text = _profileCrud.Name,
                Placeholder = "Enter Name",
                PlaceholderColor = (Color)Application.Current.Resources["LinkColor"],
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                FontSize = 30,
                HorizontalTextAlignment = TextAlignment.Start,
            };
            // Subscribed after Text is set in the initializer, so loading the current name does
            // not mark the page dirty.
            NameEditEntry.TextChanged += NameEditEntry_TextChanged;
            grid.Children.Add(NameEditEntry, 1, gridArrayPosition);
            Grid.SetColumnSpan(NameEditEntry, 4);
            gridArrayPosition++;


            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Star) });
            FormattedString fsNameLabel = new FormattedString();
            fsNameLabel.Spans.Add(new Span()
            {
                Text = "Display Name",
                FontAttributes = FontAttributes.None,
                FontSize = App.FontSizeMedium,
                TextColor = (Color)Application.Current.Resources["TextSecondaryColor"],
            });

            Label nameTitle = new Label
            {
                FormattedText = fsNameLabel,
                VerticalOptions = LayoutOptions.Start,
            };

            grid.Children.Add(nameTitle, 1, gridArrayPosition);
            Grid.SetColumnSpan(nameTitle, 4);
            gridArrayPosition++;

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Star) });
            // The detail text is empty; the value is shown by OrderEntry in the same row.
            FormattedString fsOrder = GridCellFormattedTextHelper.TitleDetail("Display Order", App.FontSizeLarge, "", App.FontSizeMedium);
            
            Image orderIcon = new Image
            {
                Source = "orderNumberic.png",
                WidthRequest = gridColumnWidth * 0.6,
                HeightRequest = gridColumnWidth * 0.6,

                MinimumHeightRequest = gridColumnWidth * 0.6,
                MinimumWidthRequest = gridColumnWidth * 0.6,

                VerticalOptions = LayoutOptions.Center,
            };
            orderIcon.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });

            Label orderTitle = new Label
            {
                FormattedText = fsOrder,
                VerticalOptions = LayoutOptions.Center,
            };

            // Shows GroupOrder as text. Edits are parsed back in OrderEntry_TextChanged, and the
            // handler is attached after Text is set, as with the name entry.
            OrderEntry = new Entry
            {
                Text = _profileCrud.GroupOrder.ToString(),
                TextColor = (Color)Application.Current.Resources["LinkColor"],
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = App.FontSizeLarge,
            };
            OrderEntry.TextChanged += OrderEntry_TextChanged;


            // Row layout: icon in column 0, title in columns 1-2, entry in columns 3-4.
            grid.Children.Add(orderIcon, 0, gridArrayPosition);
            grid.Children.Add(orderTitle, 1, gridArrayPosition);
            Grid.SetColumnSpan(orderTitle, 2);

            grid.Children.Add(OrderEntry, 3, gridArrayPosition);
            Grid.SetColumnSpan(OrderEntry, 2);

            gridArrayPosition++;



            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Star) });
            FormattedString fsPic = GridCellFormattedTextHelper.TitleDetailClickable("Profile Picture", App.FontSizeLarge, "Take or Choose a profile picture", App.FontSizeMedium);
            TapGestureRecognizer tgrScheduleCrud = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };
            // Opens the picture page with the shared working object and false; the Blocked row
            // passes true. When the page returns, OnAppearing rebuilds the grid so the chosen
            // image shows.
            tgrScheduleCrud.Tapped += (s, e) =>
            {
                //select Pic
                try
                {
                    Navigation.PushAsync(new PeopleSelectProfileImagePage(_profileCrud, false));
                }
                catch (Exception)
                {

                }
            };

            Label profileTitle = new Label { FormattedText = fsPic };
            profileTitle.GestureRecognizers.Add(tgrScheduleCrud);

            grid.Children.Add(profileTitle, 1, gridArrayPosition);
            Grid.SetColumnSpan(profileTitle, 4);
            gridArrayPosition++;

            // The image row and the location row are added only when a picture path is set, so
            // with no picture the next section moves up two rows.
            if (!String.IsNullOrEmpty(_profileCrud.HappyPictureLocation))
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth * 3, GridUnitType.Star) });
                Image profileImage = new Image
                {
                    Source = _profileCrud.HappyPictureLocation,
                    WidthRequest = gridColumnWidth * 3,
                    HeightRequest = gridColumnWidth * 3,

                    MinimumHeightRequest = gridColumnWidth * 3,
                    MinimumWidthRequest = gridColumnWidth * 3,

                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Start
                };
                // IsStockImage tints the picture with the text colour. The same flag is checked
                // for the Blocked picture too.
                if (_profileCrud.IsStockImage)
                {
                    profileImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });
                }
                // Tapping the image opens the same picture page as the title row.
                profileImage.GestureRecognizers.Add(tgrScheduleCrud);

                grid.Children.Add(profileImage, 1, gridArrayPosition);
                Grid.SetColumnSpan(profileImage, 4);
                gridArrayPosition++;
            }



            if (!String.IsNullOrEmpty(_profileCrud.HappyPictureLocation))
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Star) });
                FormattedString fsPicLocation = GridCellFormattedTextHelper.TitleDetail("Profile Picture Location", App.FontSizeLarge, _profileCrud.HappyPictureLocation, App.FontSizeMedium);
                Label picLocationTitle = new Label
                {
                    FormattedText = fsPicLocation
                };
                picLocationTitle.GestureRecognizers.Add(tgrScheduleCrud);

                grid.Children.Add(picLocationTitle, 1, gridArrayPosition);
                Grid.SetColumnSpan(picLocationTitle, 4);
                gridArrayPosition++;
            }


            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Star) });
            // The Blocked picture section repeats the profile picture section but passes true to
            // the picture page.
            FormattedString fsPicSad = GridCellFormattedTextHelper.TitleDetailClickable("Profile Picture (Blocked)", App.FontSizeLarge, "Take or Choose a profile picture", App.FontSizeMedium);
            TapGestureRecognizer tgrScheduleCrusSad = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };

            tgrScheduleCrusSad.Tapped += (s, e) =>
            {
                //select Pic
                try
                {
                    Navigation.PushAsync(new PeopleSelectProfileImagePage(_profileCrud, true));
                }
                catch (Exception)
                {

                }
            };

            Label profileTitleSad = new Label { FormattedText = fsPicSad };
            profileTitleSad.GestureRecognizers.Add(tgrScheduleCrusSad);

            grid.Children.Add(profileTitleSad, 1, gridArrayPosition);
            Grid.SetColumnSpan(profileTitleSad, 4);
            gridArrayPosition++;

            if (!String.IsNullOrEmpty(_profileCrud.SadPictureLocation))
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth * 3, GridUnitType.Star) });
                // Unlike the first picture, this image uses the fixed imageSizePic of 120 rather
                // than a size based on column width.
                Image profileImage = new Image
                {
                    Source = _profileCrud.SadPictureLocation,
                    WidthRequest = imageSizePic,
                    HeightRequest = imageSizePic,

                    MinimumHeightRequest = imageSizePic,
                    MinimumWidthRequest = imageSizePic,

                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Start
                };
                if (_profileCrud.IsStockImage)
                {
                    profileImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["TextPrimaryColor"] });
                }
                profileImage.GestureRecognizers.Add(tgrScheduleCrusSad);

                grid.Children.Add(profileImage, 1, gridArrayPosition);
                Grid.SetColumnSpan(profileImage, 4);
                gridArrayPosition++;
            }

            if (!String.IsNullOrEmpty(_profileCrud.SadPictureLocation))
            {
                // This row is twice the base height, giving the file path room to wrap.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth * 2, GridUnitType.Star) });
                FormattedString fsPicLocation = GridCellFormattedTextHelper.TitleDetail("Profile Picture Location (Blocked)", App.FontSizeLarge, _profileCrud.SadPictureLocation, App.FontSizeMedium);
                Label picLocationTitle = new Label
                {
                    FormattedText = fsPicLocation
                };
                picLocationTitle.GestureRecognizers.Add(tgrScheduleCrusSad);

                grid.Children.Add(picLocationTitle, 1, gridArrayPosition);
                Grid.SetColumnSpan(picLocationTitle, 4);
                gridArrayPosition++;
            }


            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Star) });

            // One recognizer is shared by the header and every device row, so a tap anywhere in
            // the device list opens the device page.
            TapGestureRecognizer tgrDeviceCrud = new TapGestureRecognizer();
            tgrDeviceCrud.Tapped += (s, e) =>
            {
                try
                {
                    Navigation.PushAsync(new PeopleSelectDevicesPage(_profileCrud));
                }
                catch (Exception)
                {
                }
            };

            FormattedString fsDevices = GridCellFormattedTextHelper.TitleDetailClickable("Assign(ed) Devices", App.FontSizeLarge, "Edit the assigned devices", App.FontSizeMedium);
            Label devicesTitle = new Label { FormattedText = fsDevices };

            devicesTitle.GestureRecognizers.Add(tgrDeviceCrud);

            grid.Children.Add(devicesTitle, 1, gridArrayPosition);
            Grid.SetColumnSpan(devicesTitle, 4);
            gridArrayPosition++;

            // Resolves the assigned devices to their details through AppData and adds one row per
            // result: name and IP on the left, MAC and manufacturer on the right.
            List<DeviceDetails> detailedAssinedDevices = App.AppData.GetAllKnownDevices(_profileCrud.AssignedDevices);
            for (int i = 0; i < detailedAssinedDevices.Count; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Star) });

                Label name = new Label
                {
                    Text = detailedAssinedDevices[i].DeviceNameDisplayOnly + "\n" + detailedAssinedDevices[i].DeviceIpAddress,
                    FontAttributes = FontAttributes.None,
                    TextColor = (Color)Application.Current.Resources["AppGray"],
                    FontSize = App.FontSizeMedium
                };
                name.GestureRecognizers.Add(tgrDeviceCrud);

                Label macAddy = new Label
                {
                    Text = Common.MacAddressDisplay(detailedAssinedDevices[i].MacAddress) + "\n" + detailedAssinedDevices[i].DeviceManufacturer,
                    FontAttributes = FontAttributes.None,
                    TextColor = (Color)Application.Current.Resources["AppGray"],
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = App.FontSizeMedium
                };
                macAddy.GestureRecognizers.Add(tgrDeviceCrud);

                grid.Children.Add(name, 1, gridArrayPosition);
                Grid.SetColumnSpan(name, 2);

                grid.Children.Add(macAddy, 3, gridArrayPosition);
                Grid.SetColumnSpan(macAddy, 2);

                gridArrayPosition++;
            }



            // The schedule rows use Absolute heights of gridColumnWidth, while the rows above use
            // Star heights.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Absolute) });
            TapGestureRecognizer tgrScheduleCrud2 = new TapGestureRecognizer();
            tgrScheduleCrud2.Tapped += (s, e) =>
            {
                //go to select a Schedule for this profile
                Navigation.PushAsync(new SelectScheduilePage(_profileCrud, false));
            };

            FormattedString fsSchedules = GridCellFormattedTextHelper.TitleDetailClickable("Assign(ed) Schedules", App.FontSizeLarge, "Edit the assigned schedules", App.FontSizeMedium);
            Label schedulesTitle = new Label { FormattedText = fsSchedules };
            schedulesTitle.GestureRecognizers.Add(tgrScheduleCrud2);

            grid.Children.Add(schedulesTitle, 1, gridArrayPosition);
            Grid.SetColumnSpan(schedulesTitle, 4);
            gridArrayPosition++;

            // The schedule detail row appears only when the assigned schedule has a name.
            // ScheduleAssigned itself is read here, so it must not be null.
            if (!string.IsNullOrEmpty(_profileCrud.ScheduleAssigned.Name))
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(gridColumnWidth, GridUnitType.Absolute) });

                string enabled = _profileCrud.ScheduleAssigned.Enabled ? "Enabled" : "Disabled";

                Label nameAssigned = new Label
                {
                    Text = _profileCrud.ScheduleAssigned.Name + "\n" + enabled,
                    FontAttributes = FontAttributes.None,
                    TextColor = (Color)Application.Current.Resources["AppGray"],
                    FontSize = App.FontSizeMedium
                };
                nameAssigned.GestureRecognizers.Add(tgrScheduleCrud2);

                grid.Children.Add(nameAssigned, 1, gridArrayPosition);
                Grid.SetColumnSpan(nameAssigned, 4);

                gridArrayPosition++;
            }


            grid.RowSpacing = 15;

            // Wrapped in a ScrollView because the row count grows with the number of assigned
            // devices.
            return new ScrollView { Content = grid };
        }


        /// <summary>
        /// Any keystroke marks the page dirty, but GroupOrder changes only when the text parses as
        /// an int. Typing "1", "15", "15x" gives 1, then 15, then stays 15, and an empty field also
        /// keeps the last value.
        /// </summary>
        void OrderEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            App.IsDirtyPeopleCrud = true;

            int v;
            if (int.TryParse(e.NewTextValue, out v))
            {
                _profileCrud.GroupOrder = v;
            }

            ToolbarItemsPopulate();
        }

        //-------------------------------------------
        //On Edit setting group Name
        //-------------------------------------------
        void NameEditEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The name is copied on every keystroke; Save and the delete prompt read it from the
            // working object.
            App.IsDirtyPeopleCrud = true;
            _profileCrud.Name = e.NewTextValue;

            ToolbarItemsPopulate();
        }


        /// <summary>
        /// Runs on first show and on each return from a child page. The toolbar is set first, then
        /// the form is rebuilt from the working object.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ToolbarItemsPopulate();
            Content = EditGrid();
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Clean existing group: Delete and Cancel. Dirty: Save, Delete and Cancel, with the back
        /// button hidden and the latch set. Clean new group: no items and the back button shown.
        /// Clear runs before adding, so the Contains checks never find an item.
        /// </summary>
        void ToolbarItemsPopulate()
        {
            if (isToolbarActive)
            {
                return;
            }

            if (!_newGroup)
            {
                ToolbarItems.Clear();
                if (!ToolbarItems.Contains(deleteScheduleToolbar))
                {
                    ToolbarItems.Add(deleteScheduleToolbar);
                }
                if (!ToolbarItems.Contains(cancelToolbarItem))
                {
                    ToolbarItems.Add(cancelToolbarItem);
                }
            }

            if (App.IsDirtyPeopleCrud)
            {
                ToolbarItems.Clear();
                if (!ToolbarItems.Contains(saveToolbarItem))
                {
                    ToolbarItems.Add(saveToolbarItem);
                }
                if (!ToolbarItems.Contains(deleteScheduleToolbar))
                {
                    ToolbarItems.Add(deleteScheduleToolbar);
                }
                if (!ToolbarItems.Contains(cancelToolbarItem))
                {
                    ToolbarItems.Add(cancelToolbarItem);
                }

                //stop leave
                NavigationPage.SetHasBackButton(this, false);

                isToolbarActive = true;

                return;
            }

            // Reached only while the page is clean; once the latch is set, this line no longer
            // runs.
            NavigationPage.SetHasBackButton(this, true);
        }

        /// <summary>
        /// Returns false after showing an alert. It checks only for a blank name and blank order
        /// text; the order's range and whether it parses are not checked here.
        /// </summary>
        bool CheckWeCanSave()
        {
            if (String.IsNullOrWhiteSpace(_profileCrud.Name))
            {
                DisplayAlert("Alert", "Please set a Name", "OK");
                return false;
            }

            if (String.IsNullOrWhiteSpace(OrderEntry.Text))
            {
                DisplayAlert("Alert", "Please set Order 0 to 1000", "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the "Delete" choice acts; "Cancel" or dismissing the sheet leaves the page
        /// unchanged.
        /// </summary>
        async void OnDeletePersonActionSheet(object sender, EventArgs e)
        {
            // Display the action sheet
            string scheduleToDelete = await DisplayActionSheet("Delete " + _profileCrud.Name + " Profile?", "Cancel", "Delete");


            // Perform the action
            if (scheduleToDelete == "Cancel")
            {
                //nothing to do
            }
            if (scheduleToDelete == "Delete")
            {
                //delete it
                PeplePageCrudDelete();
            }
        }

        void PeplePageCrudDelete()
        {
            // Looks up the stored entry by the original name, since Name may have been edited, and
            // takes the first match. If nothing matches, it returns without showing any message.
            var index = App.AppData.UsersGroups.FindIndex(m => m.Name == originalProfileName);
            if (index < 0)
            {
                return;
            }

            // Both showing and dismissing the overlay are sent to the main thread, while the
            // removal and the file save run in between on the calling thread.
            PopupOverlay overlay = new PopupOverlay("Deleting Profile " + _profileCrud.Name + "...", "Please Wait");
            MainThread.BeginInvokeOnMainThread(() =>
            {
                this.Navigation.ShowPopup(overlay);
            });

            // The removal from the in-memory list is written to disk straight away by
            // SaveProfileData.
            App.AppData.UsersGroups.RemoveAt(index);
            FileHelper.SaveProfileData();
            MainThread.BeginInvokeOnMainThread(() =>
            {
                overlay.PopupDismiss();
                //back to select page
                if (_modal)
                {
                    Navigation.PopModalAsync();
                }
                else
                {
                    Navigation.PopAsync();
                }
                // Clears the dirty flags after leaving, as Cancel does, so later page instances
                // start clean.
                App.IsDirtyPeopleCrud = false;
                App.IsDirtyPeopleCrudApplyRouter = false;
            });
        }


        void PeoplePageCrudSave()
        {
            //check if the controller is local
            if (!ConnectivityHelper.IsMyWifi())
            {
                Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
                return;
            }


            if (CheckWeCanSave())
            {
                // The storing, file writes and router step run on a started background task; all
                // UI work inside it is sent to the main thread.
                new Task(() =>
                {

                    PopupOverlay overlay = new PopupOverlay("Configuring Router\nApplying restictions for " + _profileCrud.Name + "...", "Please Wait");
                    try
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            this.Navigation.ShowPopup(overlay);
                        });


                        if (_newGroup)
                        {
                            // Stores a new DeviceGroups built from the working object, not the
                            // working object itself.
                            App.AppData.UsersGroups.Add(new DeviceGroups(_profileCrud));

                        }
                        else
                        {
                            // Replaces the entry in place, keeping its list position. If the
                            // original name is not found, nothing is stored, but the files are
                            // still saved and the page still closes.
                            var index = App.AppData.UsersGroups.FindIndex(m => m.Name == originalProfileName);
                            if (index >= 0)
                            {
                                App.AppData.UsersGroups[index] = new DeviceGroups(_profileCrud);
                            }

                        }
                        // From here on the page treats the group as stored under its new name, so
                        // a retry after a failure replaces the entry instead of adding a
                        // duplicate.
                        _newGroup = false;
                        originalProfileName = _profileCrud.Name;
                        // The profile list is written before the router step, so the list change
                        // reaches disk even if applying schedules throws.
                        FileHelper.SaveProfileData();

                        // Schedules are pushed to the router only when
                        // IsDirtyPeopleCrudApplyRouter is true; this page never sets that flag,
                        // only clears it.
                        if (App.IsDirtyPeopleCrudApplyRouter)
                        {
                            WiFiControl.SchedulesApply(_profileCrud);
                        }
                        // Device, profile and schedule data are all saved after the router step.
                        FileHelper.SaveDeviceData();
                        FileHelper.SaveProfileData();
                        FileHelper.SaveScheduleData();

                        // On success, the overlay is dismissed, the page closes and both dirty
                        // flags are cleared, as on the other exit paths.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            overlay.PopupDismiss();
                            //back to select page
                            if (_modal)
                            {
                                Navigation.PopModalAsync();
                            }
                            else
                            {
                                Navigation.PopAsync();
                            }
                            App.IsDirtyPeopleCrud = false;
                            App.IsDirtyPeopleCrudApplyRouter = false;
                        });

                    }
                    catch (Exception)
                    {
                        // On failure, the page stays open with its edits and the dirty flags
                        // unchanged, so the Save toolbar is still there for another try.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            overlay.PopupDismiss();
                            //stay on this page so the changes can be saved again
                            DisplayAlert("Alert", "Unable to save the profile or apply the restrictions. Please try again.", "OK");
                        });
                    }


                }).Start();
            }
        }

    }
}
