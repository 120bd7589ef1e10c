/*
 * Builds an "App Version" page as a two-column grid inside a ScrollView. The top row holds an icon
 * and the version heading, followed by a half-height spacer. Below that are title/detail rows
 * filled from Xamarin.Essentials VersionTracking: first-launch flags, the current, previous and
 * first-installed versions, and the version history. Each row is defined in RowDefinitions before
 * its label is added with row++. This keeps the row index and the definition count in step. Detail
 * rows go in column 1, so column 0 stays empty below the icon.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class SettingsPageVersionInfo : ContentPage
    {
        public SettingsPageVersionInfo()
        {
            //Page Attributes
            Title = "App " + WiFiController.Localization.Resources.AppResource.TextVersion ;
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            //Create Layout Contents
            var grid = new Grid();
            // Same sizing rule as the manual page: a width of 420 at scale 1.0 gives 60-unit rows.
            double iconWidthheight = App.ScreenWidth / 7;
            iconWidthheight *= App.FontScaleInformation;

            // The star widths split the grid 1:6, so the icon column gets one seventh of the width
            // and the text column gets six sevenths.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(6, GridUnitType.Star) });

            // Index of the row currently being filled. Post-increment in the Add calls moves it to
            // the next row after each row's label is placed.
            var row = 0;
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(iconWidthheight, GridUnitType.Absolute) });
            var text = new Label
            {
                Text =  WiFiController.Localization.Resources.AppResource.TextVersion + " " + AppInfo.VersionString,
                FontSize = 40,
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TextPrimaryColor"],
                VerticalTextAlignment = TextAlignment.Center,
            };
            var image = new Image { Source = "settingsVersion.png" };
            grid.Children.Add(image, 0, row);
            // The heading goes into row 0 next to the image, and row then becomes 1.
            grid.Children.Add(text, 1, row++);

            // The spacer row is half the base height, for example 30 when the base is 60.
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength (iconWidthheight*0.5, GridUnitType.Absolute) });
            grid.Children.Add(new Label() {Text = " "}, 1, row++ );


            //First Time Ever
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength  (iconWidthheight, GridUnitType.Absolute) });
            // VersionTracking reports these values only after VersionTracking.Track() has been
            // called in the app.
            var formattedText1 = Helpers.GridCellFormattedTextHelper.TitleDetail("First time ever launched application", App.FontSizeLarge, 
                VersionTracking.IsFirstLaunchEver ? "Yes - Hello!" : "No", App.FontSizeMedium);

            var labelText1 = new Label
            {
                FormattedText = formattedText1
            };
            grid.Children.Add(labelText1, 1, row++);


            //First Time for version
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(iconWidthheight, GridUnitType.Absolute) });
            // True the first time the app starts after its version string changes.
            var formattedText2 = Helpers.GridCellFormattedTextHelper.TitleDetail("First time launching current version", App.FontSizeLarge, 
                VersionTracking.IsFirstLaunchForCurrentVersion ? "Yes - Hello!" : "No", App.FontSizeMedium);

            var labelText2 = new Label
            {
                FormattedText = formattedText2
            };
            grid.Children.Add(labelText2, 1, row++);


            //First time for this build
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(iconWidthheight, GridUnitType.Absolute) });
            // Like the version flag, but keyed on the build number.
            var formattedText3 = Helpers.GridCellFormattedTextHelper.TitleDetail("First time launching current build", App.FontSizeLarge, 
                VersionTracking.IsFirstLaunchForCurrentBuild ? "Yes - Hello!" : "No", App.FontSizeMedium);

            var labelText3 = new Label
            {
                FormattedText = formattedText3
            };
            grid.Children.Add(labelText3, 1, row++);


            //Current App Version
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(iconWidthheight, GridUnitType.Absolute) });
            // Joins version and build with a dot, for example "1.2" and "15" become "1.2.15".
            var formattedText4 = Helpers.GridCellFormattedTextHelper.TitleDetail("Current app version", App.FontSizeLarge,
                VersionTracking.CurrentVersion + "." + VersionTracking.CurrentBuild, App.FontSizeMedium);

            var labelText4 = new Label
            {
                FormattedText = formattedText4
            };
            grid.Children.Add(labelText4, 1, row++);


            //Previous App Version
            var previousVersion = string.IsNullOrEmpty(VersionTracking.PreviousVersion) ? "None" : VersionTracking.PreviousVersion + "." + VersionTracking.PreviousBuild;

            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(iconWidthheight, GridUnitType.Absolute) });
            // previousVersion is "None" when no previous version is recorded, otherwise it is
            // version.build.
            var formattedText5 = Helpers.GridCellFormattedTextHelper.TitleDetail("Previous app version", App.FontSizeLarge, 
                previousVersion, App.FontSizeMedium);

            var labelText5 = new Label
            {
                FormattedText = formattedText5
            };
            grid.Children.Add(labelText5, 1, row++);

            //First Version Installed
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(iconWidthheight, GridUnitType.Absolute) });
            // Uses the version and build recorded at the first tracked launch, formatted the same
            // way as the current version.
            var formattedText6 = Helpers.GridCellFormattedTextHelper.TitleDetail("First version of app installed", App.FontSizeLarge, 
                VersionTracking.FirstInstalledVersion + "." + VersionTracking.FirstInstalledBuild, App.FontSizeMedium);

            var labelText6 = new Label
            {
                FormattedText = formattedText6
            };
            grid.Children.Add(labelText6, 1, row++);


            //Version History
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Absolute) });
            
            // Joins the history with commas, for example ["1.0", "1.1"] becomes "1.0, 1.1". This
            // row's definition has an absolute height of 1.
            var formattedText7 = Helpers.GridCellFormattedTextHelper.TitleDetail("Version History", App.FontSizeLarge,
                string.Join(", ", VersionTracking.VersionHistory) ?? "", App.FontSizeMedium);

            var labelText7 = new Label
            {
                FormattedText = formattedText7
            };
            grid.Children.Add(labelText7, 1, row++);

            //End

            grid.Margin = 20;
            // The ScrollView lets the fixed-height rows scroll when they exceed the screen.
            Content = new ScrollView { Content = grid };
        }
    }
}
