/*
 * Shows every known blacklist app as a RestrictionsBlockAppsCustomCell bound to its Enabled, Name,
 * ImagePath and DisplayName values. Row selection is off, so the page has no apply step. Each
 * cell's switch sends its change straight to the controller.
 */
using Xamarin.Forms;
using WiFiController.Models.RouterModels;

namespace WiFiControllerXamarinFormsProto
{
    public class RestrictionsBlockAppsPage : ContentPage
    {
        private ListView listView = new ListView ();

        public RestrictionsBlockAppsPage ()
        {
            this.Title = "Block Apps";
            this.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources ["backgroundColor"];

            DataTemplate RestrictionsBlockAppsCarageTemplate = new DataTemplate (typeof(RestrictionsBlockAppsCustomCell));
            RestrictionsBlockAppsCarageTemplate.SetBinding (RestrictionsBlockAppsCustomCell.EnabledProperty, "Enabled");
            RestrictionsBlockAppsCarageTemplate.SetBinding (RestrictionsBlockAppsCustomCell.NameProperty, "Name");
            RestrictionsBlockAppsCarageTemplate.SetBinding (RestrictionsBlockAppsCustomCell.ImagePathProperty, "ImagePath");
            RestrictionsBlockAppsCarageTemplate.SetBinding (RestrictionsBlockAppsCustomCell.DisplayNameProperty, "DisplayName");

            this.listView = new ListView {
                ItemTemplate = RestrictionsBlockAppsCarageTemplate
            };

            // Binds the shared app list itself, not a copy, so the cells read the live Enabled
            // values.
            this.listView.ItemsSource = App.AppData.AllKnownBlackListUrls;
            this.listView.HasUnevenRows = true;
            // Selection is off because rows act only through their switches.
            this.listView.SelectionMode = ListViewSelectionMode.None;
            this.listView.Footer = "";
            this.listView.BackgroundColor = (Color) Xamarin.Forms.Application.Current.Resources ["backgroundColor"];
            this.listView.SelectionMode = ListViewSelectionMode.None; //disable row highlighting
            this.listView.SeparatorVisibility = SeparatorVisibility.None;
            var stack = new StackLayout ();
            stack.Padding = new Thickness (0, 20, 0, 0);
                       
            stack.Children.Add (this.listView);
            this.Content = stack;
        }
    }
}
