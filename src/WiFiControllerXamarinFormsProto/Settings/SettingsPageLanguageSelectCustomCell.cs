/*
 * Builds one list row for choosing a language: a 1:7:1 star grid with the title and detail text in
 * the middle column and a tick icon in the right column when the row is selected. Bindings set by
 * whoever creates the cell fill the three bindable properties. OnBindingContextChanged then copies
 * their values into the label and image. The constructor creates those two views, so it must run
 * before the override can write into them.
 */
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Settings
{
    public class SettingsPageLanguageSelectCustomCell : ViewCell
    {
        /// <summary>
        /// Until a binding supplies values, the cell shows default(LanguageOption) as the title,
        /// "Auto" as the detail and no tick. None of the three properties registers a
        /// property-changed callback, so later changes are not pushed to the views. The cell never
        /// assigns these properties itself.
        /// </summary>
        public static readonly BindableProperty LanguageProperty = BindableProperty.Create(nameof(Language), typeof(LanguageOption), typeof(SettingsPageLanguageSelectCustomCell), default(LanguageOption), BindingMode.TwoWay);
        public static readonly BindableProperty LocalProperty = BindableProperty.Create(nameof(Local), typeof(string), typeof(SettingsPageLanguageSelectCustomCell), "Auto", BindingMode.TwoWay);
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SettingsPageLanguageSelectCustomCell), false, BindingMode.TwoWay);

        Label languageLabel;
        Image languageSelected;

        public LanguageOption Language
        {
            get { return (LanguageOption)GetValue(LanguageProperty); }
            set { SetValue(LanguageProperty, value); }
        }


        public string Local
        {
            get { return (string)GetValue(LocalProperty); }
            set { SetValue(LocalProperty, value); }
        }


        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// Computed on each read from IsSelected, giving the tick icon's file name only when it is
        /// true. It is not a bindable property, so nothing observes it.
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

        public SettingsPageLanguageSelectCustomCell()
        {
            // Row height scales with screen width and font scale. For example, a 400-unit-wide
            // screen with scale 1.5 gives 400 / 8 = 50, times 1.5 = 75, and the icon below is 0.7
            // of that, 52.5 square.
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

            // Column 1 of the 1:7:1 split gives the text seven ninths of the row width.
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

            // The bound properties already hold the new item's values here. With a null context,
            // the previous text and icon stay as they are.
            if (BindingContext != null)
            {
                // Language.ToString() supplies the title at the large font size and Local the
                // detail at the medium size. The helper's result becomes the label's
                // FormattedText.
                languageLabel.FormattedText =
                    GridCellFormattedTextHelper.TitleDetailClickable(Language.ToString(), App.FontSizeLarge,  Local, App.FontSizeMedium);
                languageSelected.Source = IsSelectedImage;
            }
        }
    }
}
