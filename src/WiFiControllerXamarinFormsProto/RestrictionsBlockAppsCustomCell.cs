/*
 * Defines a list cell for one blockable app: its icon, its name and a switch that turns blocking
 * on or off. The grid's three columns use star widths of 1:5:1 for icon, name and switch. The row
 * height comes from screen width and font scale. Because bindings are applied after construction,
 * OnBindingContextChanged copies the bound values into the views. A switch toggle finds the
 * blacklist entry whose Name text matches this cell's Name and passes the new state to the
 * controller.
 */
using System;
using WiFiController.Models.RouterModels;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto
{
    public class RestrictionsBlockAppsCustomCell : ViewCell
    {
        public static readonly BindableProperty EnabledProperty =
            BindableProperty.Create ("Enabled", typeof(bool), typeof(RestrictionsBlockAppsCustomCell), false);
        
        public static readonly BindableProperty NameProperty =
            BindableProperty.Create ("Name", typeof(string), typeof(RestrictionsBlockAppsCustomCell), "App Name");
        
        public static readonly BindableProperty ImagePathProperty =
            BindableProperty.Create ("ImagePath", typeof(string), typeof(RestrictionsBlockAppsCustomCell), "Image Path");
        
        public static readonly BindableProperty DisplayNameProperty =
            BindableProperty.Create ("DisplayName", typeof(string), typeof(RestrictionsBlockAppsCustomCell), "Display Name");
        
        private Label nameLabel;
        private Switch blockSwitch;
        private Image appIcon;

        public string Name {
            get { return (string)GetValue (NameProperty); }
            set { SetValue (NameProperty, value); }
        }
        
        public string ImagePath {
            get { return (string)GetValue (ImagePathProperty); }
            set { SetValue (ImagePathProperty, value); }
        }

        public bool Enabled {
            get { return (bool)GetValue (EnabledProperty); }
            set { SetValue (EnabledProperty, value); }
        }

        public string DisplayName {
            get { return (string)GetValue (DisplayNameProperty); }
            set { SetValue (DisplayNameProperty, value); }
        }

        public RestrictionsBlockAppsCustomCell ()
        {
            //instantiate each of our views
            var cellWrapper = new Grid ();
            cellWrapper.BackgroundColor = (Color) Xamarin.Forms.Application.Current.Resources ["backgroundColor"];
            // Height is one eighth of the screen width, scaled by font size. Example: width 400
            // gives 50, and a font scale of 1.2 gives 60. The icon below is then 42 wide and tall,
            // which is 0.7 of the row.
            double RowHeight = App.ScreenWidth / 4 / 2;
            RowHeight *= App.FontScaleInformation;
            cellWrapper.RowDefinitions.Add (new RowDefinition { Height = new GridLength (RowHeight, GridUnitType.Absolute)});

            cellWrapper.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star)});
            cellWrapper.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (5, GridUnitType.Star)});
            cellWrapper.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star)});

            // Name still holds its default "App Name" here, because the binding is applied later;
            // OnBindingContextChanged sets the real text.
            nameLabel = new Label {
                Margin = 5,
                Text = Name,
                TextColor = (Color) Xamarin.Forms.Application.Current.Resources ["TextPrimaryColor"],
                FontSize = App.FontSizeMedium,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center
            };

            double ImageSize = RowHeight * 0.7;
            appIcon = new Image {
                WidthRequest = ImageSize,
                HeightRequest = ImageSize,
                MinimumHeightRequest = ImageSize,
                MinimumWidthRequest = ImageSize,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect =  Aspect.AspectFit
            };

            blockSwitch = new Switch {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                OnColor = (Color) Xamarin.Forms.Application.Current.Resources ["AppRed"]
            };

            //add them to our cellWrapper that we created above
            cellWrapper.Children.Add (appIcon, 0, 0);
            cellWrapper.Children.Add (nameLabel, 1, 0);
            cellWrapper.Children.Add (blockSwitch, 2, 0);

            cellWrapper.Margin = 8;
            //then incorporate cellWrapper as our View object                     
            View = cellWrapper;
        }

        protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged ();
            if (BindingContext != null) {
                nameLabel.Text = Name;

                // Removes the "Apps\" and "Apps/" folder parts, so "Apps/x.png" becomes the image
                // source "x.png".
                this.appIcon.Source = ImagePath.Replace ("Apps\\", "").Replace ("Apps/", "");

                // When purchases gate blocking, the switch can only be used after the restrictions
                // purchase; otherwise it is always usable.
                if (App.IsBlockingIAP) {
                    blockSwitch.IsEnabled = App.MyAppIAPInventory.IsRestrictionsPurchased;
                } else {
                    blockSwitch.IsEnabled = true;
                }
                // IsToggled is set before the handler is attached on the next line, so on a cell's
                // first binding, restoring the stored state does not reach the controller.
                blockSwitch.IsToggled = Enabled;
                this.blockSwitch.Toggled += BlockSwitch_Toggled;
            }
        }

        void BlockSwitch_Toggled (object sender, ToggledEventArgs e)
        {

            // Compares the entry Name's string form with the cell's Name. If no entry matches,
            // nothing is sent.
            int urlServiceIndex = App.AppData.AllKnownBlackListUrls.FindIndex (m => m.Name.ToString () == Name);
            if (urlServiceIndex < 0) {
                return;
            }

            App.Controller.SetKnownServiceBlacklist (e.Value, App.AppData.AllKnownBlackListUrls [urlServiceIndex].Name);

        }

    }
}
