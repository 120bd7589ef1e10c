/*
 * Help page that explains the app's icons. PopulateData fills two lists of MyLegends, each pairing
 * an image file with a tint, a title and a description. The constructor turns each entry into a
 * ViewCell through CustomCells.CustomCellImageTintTextLeftRight and places the cells in a
 * settings-style TableView. Most titles and descriptions come from localized AppResource strings,
 * while the play, pause and schedule entries use literal English text. The same icon file appears
 * several times with different tints, so colour alone tells states apart.
 */
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiController.Documentation;
using System.Collections.Generic;
using WiFiController.Models.RouterDetection;
using WiFiControllerXamarinFormsProto.Helpers;
using Syncfusion.SfChart.XForms;
using WiFiControllerXamarinFormsProto.Styles;
using WiFiController.Localization.Resources;

namespace WiFiControllerXamarinFormsProto
{
#region "Help and Legends Page"

    /// <summary>
    /// Plain data holder for one legend row. It raises no change notifications, so each cell shows
    /// the values present when it was created.
    /// </summary>
    public class MyLegends
    {
        public string Title { get; set; }
        public string ImageName { get; set; }
        public string Description { get; set; }
        public Color Tint { get; set; }


    }

    public class SettingsPageLegends : ContentPage
    {
        /// <summary>
        /// Both lists stay empty until the constructor calls PopulateData.
        /// </summary>
        List<MyLegends> LegendInfo = new List<MyLegends>();
        List<MyLegends> MyLegendInfo = new List<MyLegends>();

        /// <summary>
        /// Image file names reused across several legend entries. The two profile images sit under
        /// a Profiles subfolder, so their names include that path.
        /// </summary>
        string ImageNameWiFiIUnblocked = "iconWiFiFilled.png";
        string ImageNameWiFiIBlocked = "iconWiFiFilledLock.png";
        string ImageNameWiredUnblocked = "iconWiredNetwork.png";
        string ImageNameAlwaysAllowedTick = "iconAlwaysAllowed.png";
        string ImageNameScheduled = "iconScheduled.png";
        string ImageNameHomer = "Profiles/HomerSimpson.png";
        string ImageNameWalterW = "Profiles/WalterWhiteFilled.png";
        string ImageNamePlayButton = "playBtn.png";
        string ImageNamePauseButton = "pauseBtn.png";
        string ImageNameScheduleButton = "scheduleBtn.png";

        public SettingsPageLegends( )
        {
            Title = "Legends";
            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["backgroundColor"];

            // Must run before the loops below, which otherwise iterate the empty lists created by
            // the field initializers.
            PopulateData();

            // ANY LEGENDS
            TableSection LegendsSectionMain = new TableSection();
            foreach (MyLegends s in LegendInfo)
            {
                // Both sections pass the same value, 40, to the shared cell builder, so all rows
                // are built alike.
                ViewCell viewCellLegendsSectionMain = new ViewCell { View = CustomCells.CustomCellImageTintTextLeftRight(s.ImageName, s.Tint, s.Title, s.Description, 40) };
                LegendsSectionMain.Add(viewCellLegendsSectionMain);
            }


            // DEVICE LEGENDS
            TableSection LegendsSectionMyDevice = new TableSection();
            // Builds a second section from MyLegendInfo in the same way as the first.
            foreach (MyLegends s in MyLegendInfo)
            {
                ViewCell viewCellLegendsSectionMyDevice = new ViewCell { View = CustomCells.CustomCellImageTintTextLeftRight(s.ImageName, s.Tint, s.Title, s.Description, 40) };
                LegendsSectionMyDevice.Add(viewCellLegendsSectionMyDevice);
            }


            // LIST VIEW
            TableView tvSettings = new TableView
            {
                Intent = TableIntent.Settings,
                Root = new TableRoot { LegendsSectionMain },
                HasUnevenRows = true,
                BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["backgroundColor"]
            };

            // The table root holds LegendsSectionMain only, so the rows shown are the ones built
            // from LegendInfo.
            Content = tvSettings;
        }

        /// <summary>
        /// Rebuilds both lists from scratch on each call. Every tint is looked up by key in the
        /// application resources and cast to Color, so a missing key or a non-Color value throws,
        /// and the page constructor fails with it.
        /// </summary>
        void PopulateData()
        {
            LegendInfo = new List<MyLegends>
            {
                new MyLegends() {
                    // The icons for device state are told apart by colour. The unblocked Wi-Fi
                    // icon appears in LinkColor and AppGray, the lock icon in AppRed, and the
                    // schedule icon in LinkColor, AppGray and AppRed.
                    Title = AppResource.TextLegendDeviceActiveTitle,
                    ImageName = ImageNameWiFiIUnblocked,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["LinkColor"],
                    Description = AppResource.TextLegendDeviceActiveDescription
                },new MyLegends() {
                    Title = AppResource.TextLegendDeviceInactiveTitle,
                    ImageName =ImageNameWiFiIUnblocked,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["AppGray"],
                    Description = AppResource.TextLegendDeviceInactiveDescription
                },new MyLegends() {
                    Title = AppResource.TextLegendDeviceBlockedManuallyTitle,
                    ImageName = ImageNameWiFiIBlocked,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["AppRed"],
                    Description = AppResource.TextLegendDeviceBlockedManuallyDescription
                },new MyLegends() {
                    Title = AppResource.TextLegendDeviceScheduleEnabledTitle,
                    ImageName =ImageNameScheduled,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["LinkColor"],
                    Description = AppResource.TextLegendDeviceScheduleEnabledDescription
                },new MyLegends() {
                    Title = AppResource.TextLegendDeviceScheduleDisabledTitle,
                    ImageName = ImageNameScheduled,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["AppGray"],
                    Description = AppResource.TextLegendDeviceScheduleDisabledDescription
                },new MyLegends() {
                    Title = AppResource.TextLegendDeviceScheduleBlockedTitle,
                    ImageName =ImageNameScheduled,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["AppRed"],
                    Description = AppResource.TextLegendDeviceScheduleBlockedDescription
                },new MyLegends() {
                    Title =AppResource.TextLegendDeviceAlwaysAllowedTitle,
                    ImageName =ImageNameAlwaysAllowedTick,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["LinkColor"],
                    Description = AppResource.TextLegendDeviceAlwaysAllowedDescription
                },new MyLegends() {
                    Title =AppResource.TextLegendDeviceWiredConnectionTitle,
                    ImageName =ImageNameWiredUnblocked,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["LinkColor"],
                    Description = AppResource.TextLegendDeviceWiredConnectionDescription
                },new MyLegends() {
                    Title =AppResource.TextLegendDeviceWirelessConnectionTitle,
                    ImageName =ImageNameWiFiIUnblocked,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["LinkColor"],
                    Description = AppResource.TextLegendDeviceWirelessConnectionDescription
                },


                new MyLegends() {
                    Title ="Play, Unrestrict a device/group",
                    ImageName =ImageNamePlayButton,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["AppGreen"],
                    Description = "Play Button unblocks/unrestricts devices or groups. Green = Currently Unrestricted"
                },new MyLegends() {
                    Title ="Pause, Block a device/group",
                    ImageName =ImageNamePauseButton,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["AppRed"],
                    Description ="Pause Button blocks/pauses devices or groups. Overrides Schedule, in that device is paused until you change state. Red = Currently Paused"
                },new MyLegends() {
                    Title ="Schedule a device/group",
                    ImageName =ImageNameScheduleButton,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["AppRed"],
                    Description ="Schedule Button applies schedule to devices or groups. If Schedule button is not available it implies schedule not currently assigned or may not be supported. Red = Currently Blocked by Schedule, Purple = Currently scheduled but not blocked"
                },
            };

            // Two profile entries, each using a single space as its description rather than text.
            MyLegendInfo = new List<MyLegends>
            {
                new MyLegends() {
                    Title = "Walter White",
                    ImageName = ImageNameWalterW,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["LinkColor"],
                    Description = " "
                },new MyLegends() {
                    Title ="Homer",
                    ImageName =ImageNameHomer,
                    Tint = (Color)Xamarin.Forms.Application.Current.Resources["TextPrimaryColor"],
                    Description = " ",
                },
            };
        }
    }



    #endregion    
}
