/*
 * Builds one list row for choosing an app theme, laid out like the language row: the theme title
 * and description sit in the middle of a 1:7:1 star grid, and a tick icon sits in the right column
 * for the selected theme. Bound values arrive through AppTheme, Description and IsSelected.
 * OnBindingContextChanged copies them into the views each time a non-null context is set, using
 * the label and image the constructor created.
 */
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Settings
{
    public class SettingsPageThemeSelectCustomCells : ViewCell
    {
        /// <summary>
        /// Until bound, the cell shows AppTheme.Auto, the description "Auto" and no tick. No
        /// property-changed callbacks are registered, so a later change to IsSelected does not
        /// update the icon until the binding context changes again.
        /// </summary>
        public static readonly BindableProperty AppThemeProperty = BindableProperty.Create(nameof(AppTheme), typeof(AppTheme), typeof(SettingsPageLanguageSelectCustomCell), AppTheme.Auto, BindingMode.TwoWay);
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(SettingsPageLanguageSelectCustomCell), "Auto", BindingMode.TwoWay);
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SettingsPageLanguageSelectCustomCell), false, BindingMode.TwoWay);

        Label languageLabel;
        Image languageSelected;

        public AppTheme AppTheme
        {
            get { return (AppTheme)GetValue(AppThemeProperty); }
            set { SetValue(AppThemeProperty, value); }
        }


        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }


        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// Gives the tick icon file name only when IsSelected is true. It is computed on each read,
        /// not stored.
        /// </summary>
        public string IsSelectedImage
        {
            get
            {
                if (IsSelected)
                    return "iconAlwaysAllowed.png";
                else
                    return "";
            }
        }

        public SettingsPageThemeSelectCustomCells()
        {
            // Same sizing as the language row. For example, ScreenWidth 360 with
            // FontScaleInformation 1.0 gives a row 45 units high and an icon 31.5 units square.
            double cellheight = App.ScreenWidth / 8;
            cellheight *= App.FontScaleInformation;

            var grid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["backgroundColor"],
                ColumnDefinitions =
                    {
                        new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition() { Width = new GridLength(7, GridUnitType.Star) },
                        new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                    },
                RowDefinitions =
                    {
                        new RowDefinition() { Height = new GridLength(cellheight, GridUnitType.Absolute) },

                    },
            };

            languageLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                VerticalOptions = LayoutOptions.Center,
            };

            // The middle column gets seven ninths of the width, leaving the right ninth for the
            // tick icon.
            grid.Children.Add(languageLabel, 1, 0);

            languageSelected = new Image
            {
                WidthRequest = cellheight*.7,
                HeightRequest = cellheight*.7,
                MinimumHeightRequest = cellheight*.7,
                MinimumWidthRequest = cellheight*.7,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
            };

            grid.Children.Add(languageSelected, 2, 0);

            grid.Margin = 8;

            this.View = grid;

        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context leaves the previous text and icon unchanged.
            if (BindingContext != null)
            {
                // AppTheme.ToString() supplies the title at the large font size and Description
                // the detail at the medium size. The helper's result replaces the label's whole
                // FormattedText.
                languageLabel.FormattedText =
                    GridCellFormattedTextHelper.TitleDetailClickable(AppTheme.ToString(), App.FontSizeLarge, Description, App.FontSizeMedium);
                languageSelected.Source = IsSelectedImage;
            }
        }
    }
}
