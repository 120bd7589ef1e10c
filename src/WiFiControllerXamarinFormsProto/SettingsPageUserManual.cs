/*
 * Builds the scrollable user-manual menu: a header with a "Readme" label and a tinted icon,
 * followed by tappable rows. Each row comes from CustomCells.MainMenuIconTitleDescriptionCell with
 * a TapGestureRecognizer attached, and it pushes a separate manual page onto this page's
 * Navigation stack. The Sky hub information row is added only when the stored router's
 * BlockingMode is FirewallRules. The order of the Add calls sets the order of the rows on screen.
 */
using WiFiController.Models.RouterModels;
using Xamarin.Forms;


namespace WiFiControllerXamarinFormsProto
{
    public class SettingsPageUserManual : ContentPage
    {
        /// <summary>
        /// Passed to every row builder as the icon size. The builders' own parameters also default
        /// to 30.
        /// </summary>
        static int imageSize = 30;
        public SettingsPageUserManual()
        {
            //Page Attributes
            Title = "User Manual";
            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["backgroundColor"];

            //Create Layout Contents
            var emptyRow = new Label { Text = " " };

            // The base size is one seventh of the screen width, scaled by FontScaleInformation.
            // For example, a width of 420 at scale 1.0 gives 60, so the header icon is requested
            // at 120 × 120.
            double iconWidthheight = App.ScreenWidth / 7;
            iconWidthheight *= App.FontScaleInformation;

            // Height, width and both minimums are all set to twice the base size, with AspectFit
            // keeping the image's proportions inside that square.
            var icon = new Image { Source = "settingsUserManual.png", HeightRequest = iconWidthheight * 2, MinimumHeightRequest = iconWidthheight * 2, WidthRequest = iconWidthheight * 2, MinimumWidthRequest = iconWidthheight * 2, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit };
            // TintImageEffect recolours the icon with the AppGray resource, the same colour as the
            // "Readme" label beside it.
            icon.Effects.Add(new Core.Effects.TintImageEffect { TintColor = (Color)Xamarin.Forms.Application.Current.Resources["AppGray"] });
            var settingsStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children =
                {
                    new Label { Text="Readme", Margin = 5, FontSize = 30, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["AppGray"], VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center}, icon
                }
            };

            //Assemble the layout and wrap into scrollview
            var layout = new StackLayout { Children = { settingsStackLayout, emptyRow } };

            //Skyhub Information
            if (App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules)
                layout.Children.Add(customCellMySkyNowTvImportantInfo(imageSize));

            // These four rows are always added, below the Sky hub row when it is present.
            layout.Children.Add(customDefaultUserManual(imageSize));
            layout.Children.Add(customSchedulingManual(imageSize));
            layout.Children.Add(customTrackingDevicesDown(imageSize));
            layout.Children.Add(customDeleteDevices(imageSize));

            //Wrap within scrollview
            var content = new ScrollView { Padding = new Thickness(0, 8, 0, 8), Content = layout };
            // The ScrollView's 8-unit top and bottom padding keeps the first and last rows away
            // from the edges.
            Content = content;
        }


        /// <summary>
        /// SkyHub 
        /// </summary>
        StackLayout customCellMySkyNowTvImportantInfo(int imageSize = 30)
        {
            // Builds the Sky hub row with a warning icon. Both description arguments are empty
            // strings, so only the title text is supplied.
            var sl = CustomCells.MainMenuIconTitleDescriptionCell("warning_black_48dp.png", "Sky NowTv Hub Info", "", "", (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"], imageSize);
            var t = new TapGestureRecognizer();

            t.Tapped += (s, e) =>
            {
                // Each tap creates a new SettingsPageSkyHubInfo instance. The PushAsync task is
                // not awaited, so the handler returns at once.
                Navigation.PushAsync(new WiFiControllerXamarinFormsProto.Settings.SettingsPageSkyHubInfo());
            };

            // The recognizer is attached to the whole row layout, so a tap anywhere on the row
            // triggers navigation.
            sl.GestureRecognizers.Add(t);
            return sl;
        }

        /// <summary>
        /// Row that opens UserManualGeneral, the page that renders the JSON-based manual.
        /// </summary>
        StackLayout customDefaultUserManual(int imageSize = 30)
        {
            var sl = CustomCells.MainMenuIconTitleDescriptionCell("settingsUserManual.png", "User Manual (Generic)", "", "", (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"], imageSize);
            var t = new TapGestureRecognizer();

            t.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new UserManualGeneral());
            };

            sl.GestureRecognizers.Add(t);
            return sl;
        }

        /// <summary>
        /// Row that opens the scheduling manual page.
        /// </summary>
        StackLayout customSchedulingManual(int imageSize = 30)
        {
            var sl = CustomCells.MainMenuIconTitleDescriptionCell("menu_SchedulesIcon_Purple.png", "Scheduling", "", "", (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"], imageSize);
            var t = new TapGestureRecognizer();

            t.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new WiFiControllerXamarinFormsProto.Settings.UserManualScheduleInfo());
            };

            sl.GestureRecognizers.Add(t);
            return sl;
        }

        /// <summary>
        /// Row that opens the page on tracking down devices.
        /// </summary>
        StackLayout customTrackingDevicesDown(int imageSize = 30)
        {
            var sl = CustomCells.MainMenuIconTitleDescriptionCell("refresh.png", "Tracking Down Devices", "", "", (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"], imageSize);
            var t = new TapGestureRecognizer();

            t.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new WiFiControllerXamarinFormsProto.Settings.UserManualTrackingDownDevices());
            };

            sl.GestureRecognizers.Add(t);
            return sl;
        }

        /// <summary>
        /// Row that opens the page on removing devices.
        /// </summary>
        StackLayout customDeleteDevices(int imageSize = 30)
        {
            var sl = CustomCells.MainMenuIconTitleDescriptionCell("delete.png", "Delete Remove Devices", "", "", (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"], imageSize);
            var t = new TapGestureRecognizer();

            t.Tapped += (s, e) =>
            {
                Navigation.PushAsync(new WiFiControllerXamarinFormsProto.Settings.UserManualRemovingDevices());
            };

            sl.GestureRecognizers.Add(t);
            return sl;
        }


    }
}
