/*
 * Three settings screens and one helper type, all built in code. The first is a reset page that
 * wipes secure storage, selected preferences and data files, then restarts the app at the splash
 * screen. The second is a help page that renders sections read from an embedded JSON resource. The
 * third is a language picker that lists LanguageItem entries, keeps a single selection and applies
 * it on Save. LanguageItem.GetLanguageOptions supplies both the picker's list and its first
 * selection, which comes from the device culture. Every page reads its colours by key from
 * Application.Current.Resources.
 */
using System;
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiController.Documentation;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using WiFiController.Models.RouterDetection;
using WiFiControllerXamarinFormsProto.Helpers;
using Syncfusion.SfChart.XForms;
using WiFiControllerXamarinFormsProto.Settings;

namespace WiFiControllerXamarinFormsProto
{
#region "Page App Data"
    /// <summary>
    /// Page with a single reset button. The click handler asks for confirmation and only then calls
    /// ResetRouterFull, which clears stored state and replaces the root page.
    /// </summary>
    public class SettingsPageAppData : ContentPage
    {
        Button _resetDataButton;
        /// <summary>
        /// Holds the label of the last action-sheet button chosen, and the click handler compares
        /// it right after the sheet closes.
        /// </summary>
        string action;
        public SettingsPageAppData()
        {
            Title = "App Data";
            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["backgroundColor"];

            _resetDataButton = Styles.ControlStyles.StandardButton("Reset App Data", 25);

            _resetDataButton.FontAttributes = FontAttributes.Bold;
            _resetDataButton.Clicked += ResetDataButton_Clicked;

            // CONTENT
            StackLayout controls = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,

                Children = {
                                new Label() {Text=""},
                            _resetDataButton,
                    new Label() { Text = "Reset App Data resets all App Data, and takes app back to the Setup Menu", TextColor = (Color)Xamarin.Forms.Application.Current.Resources["AppGray"],FontSize = App.FontSizeLarge }
                            }
            };

            controls.Padding = new Thickness(16, 16, 16, 16);

            Content = controls;
        }

        async void ActionSheetDeleteAllDataConfirmed()
        {
            action = await DisplayActionSheet("Action: Reset All App Data?", "Cancel", "Reset All Data");
        }

        async void DeleteDevicesButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DevicesDeletePage());

        }


        /// <summary>
        /// DisplayActionSheet resolves to the text of the tapped button, so only the exact string
        /// "Reset All Data" starts the reset. Choosing "Cancel" or dismissing the sheet leaves
        /// everything untouched.
        /// </summary>
        async void ResetDataButton_Clicked(object sender, EventArgs e)
        {
            action = await DisplayActionSheet("Action: Reset All App Data?", "Cancel", "Reset All Data");

            if (action == "Reset All Data")
            {
                ResetRouterFull();
            }

        }

        /// <summary>
        /// Clears persisted app state in a fixed order, then restarts navigation from the splash
        /// screen. Storage and preference removals run unguarded. Each file deletion and each
        /// change to App state sits in its own empty catch, so one failing step, such as deleting a
        /// file that is already gone, does not stop the steps after it.
        /// </summary>
        void ResetRouterFull()
        {
            // Removes all secure-storage entries at once, whatever keys they were written under.
            SecureStorage.RemoveAll();

            // Preferences are removed key by key, so only these seven keys are reset and any other
            // preference keeps its value.
            Preferences.Remove(AppPreferencies.SETUPCOMPLETE);
            Preferences.Remove(AppPreferencies.LANGUAGE);
            Preferences.Remove(AppPreferencies.MASK_MACADDRESS);
            Preferences.Remove(AppPreferencies.EULA_ACCEPTED);
            Preferences.Remove(AppPreferencies.DEVICES_FILTER);
            Preferences.Remove(AppPreferencies.PEOPLE_FILTER);
            Preferences.Remove(AppPreferencies.BLOCK_ALL_STATE);

            try
            {
                FileHelper.DeleteFile(CommonShared.FILE_ROUTER_SETUP);
            }
            catch (Exception) { }

            try
            {
                FileHelper.DeleteFile(CommonShared.FILE_DEVICE_LIST);
            }
            catch (Exception) { }

            try
            {
                FileHelper.DeleteFile(CommonShared.FILE_PROFILE_LIST);
            }
            catch (Exception) { }

            try
            {
                FileHelper.DeleteFile(CommonShared.FILE_SCHEDULE_LIST);
            }
            catch (Exception) { }

            // Logout has to run while App.Controller still refers to the controller. If it is
            // already null, the call throws NullReferenceException, which is swallowed, and the
            // reset continues.
            try
            {
                App.Controller.Logout();
            }
            catch (Exception) { }

            try
            {
                // A fresh AppData replaces the in-memory copy, so values loaded before the reset
                // are not carried into the restarted app.
                App.AppData = new AppData();
            }
            catch (Exception) { }

            try
            {
                // Cleared only after the Logout above, because Logout is called through this
                // reference.
                App.Controller = null;
            }
            catch (Exception) { }

            // The page swap is posted to the main thread. The splash screen becomes the new root,
            // which discards the old navigation stack, including this page.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                Application.Current.MainPage = new SplashScreen();
            });
        }
    }
#endregion

#region "Internet Filtering"
    /// <summary>
    /// Help page whose text comes from an embedded JSON document. Each Section becomes a bold
    /// title, one label per paragraph and a blank spacer label, all inside a ScrollView.
    /// </summary>
    public class SettingsPageInternetFilter : ContentPage
    {
        List<Section> sections = new List<Section>();

        public SettingsPageInternetFilter()
        {
            Title = "Net Filtering";
            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["backgroundColor"];

            var assembly = typeof(Documentation).GetTypeInfo().Assembly;
            // The resource is looked up by its full manifest name in the assembly that defines
            // Documentation. Renaming the file or its namespace changes that name, and the lookup
            // then returns null.
            Stream stream = assembly.GetManifestResourceStream("WiFiController.Documentation.Documentation.InternetFiltering.json");

            // If the resource is missing, the constructor stops here and the page shows a title
            // and background but no content.
            if (stream == null)
            { return; }
            string text = "";
            using (var reader = new System.IO.StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }
            var json = new WiFiController.Models.Helpers.Serialize();
            // The JSON must be an array of objects matching Section, each with a Title and a
            // Paragraph list.
            sections = json.DeSerializeObject<List<Section>>(text);

            // A default-constructed Section is appended after the deserialized ones, so the same
            // loop renders it last.
            sections.Add(new Section());

            StackLayout stackLayout = new StackLayout();

            foreach (Section section in sections)
            {


                stackLayout.Children.Add(new Label { Text = section.Title, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TextPrimaryColor"], FontAttributes = FontAttributes.Bold, FontSize = (App.FontSizeLarge) });
                foreach (string p in section.Paragraph)
                {
                    stackLayout.Children.Add(new Label { Text = p, TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"], FontSize = (App.FontSizeMedium) });
                }
                stackLayout.Children.Add(new Label { Text = " " });
            }
            stackLayout.Padding = new Thickness(10, 5, 10, 5);
            Content = new ScrollView { Content = stackLayout };
        }

    }
#endregion

#region "Language Page"
    /// <summary>
    /// One row of the language picker: the enum value, a display name, a selection flag bound by
    /// the list cell, and a culture code.
    /// </summary>
    public class LanguageItem
    {
        public LanguageOption Language { get; set; }
        public string Local { get; set; }
        public bool IsSelected { get; set; }
        public string CountryCode { get; set; }



        /// <summary>
        /// Builds a new list of twelve fixed entries on every call, all unselected, then marks the
        /// one whose Language equals the device culture reported by Localize. FindIndex returns -1
        /// when no entry matches, and the list then comes back with nothing selected. Because each
        /// call builds a new list, selections a caller makes never carry over into later calls.
        /// </summary>
        public static List<LanguageItem> GetLanguageOptions()
        {

            List<LanguageItem> languageItems = new List<LanguageItem>
            {
            new LanguageItem{Language = LanguageOption.Auto, Local="Auto", IsSelected = false, CountryCode="AUTO"},
            new LanguageItem{Language = LanguageOption.English, Local="English", IsSelected = false, CountryCode="en"},
            new LanguageItem{Language = LanguageOption.French, Local="Français", IsSelected = false, CountryCode="fr-FR"},
            new LanguageItem{Language = LanguageOption.German, Local="Deutsche", IsSelected = false, CountryCode="de-DE"},
            new LanguageItem{Language = LanguageOption.Spanish, Local="Español", IsSelected = false, CountryCode="es-ES"},
            new LanguageItem{Language = LanguageOption.Hungarian, Local="Magyar", IsSelected = false, CountryCode="hu-HU"},
            new LanguageItem{Language = LanguageOption.Italian, Local="Italiano", IsSelected = false, CountryCode="it-IT"},
            new LanguageItem{Language = LanguageOption.Japanese, Local="日本人", IsSelected = false, CountryCode="ja-JP"},
            new LanguageItem{Language = LanguageOption.Dutch, Local="Nederlands", IsSelected = false, CountryCode="nl-NL"},
            new LanguageItem{Language = LanguageOption.Polish, Local="Polskie", IsSelected = false, CountryCode="pl-PL"},
            new LanguageItem{Language = LanguageOption.Danish, Local="Duński", IsSelected = false, CountryCode="da-DK"},
            new LanguageItem{Language = LanguageOption.Arabic, Local="عربى", IsSelected = false, CountryCode="ar"},
};
            LanguageOption lo = Helpers.Localize.GetCurrentCultureInfoFromDevice();
            int index = languageItems.FindIndex(m => m.Language == lo);
            if (index >= 0) { languageItems[index].IsSelected = true; }

            return languageItems;
        }

    }

    /// <summary>
    /// Language picker. Tapping a row moves the single selection, Save applies the selected
    /// language and rebuilds the main page, and Cancel leaves without changing anything.
    /// </summary>
    public class SettingsPageLanguageSelect : ContentPage
    {
        
        private Boolean isDirty = false;
        List<LanguageItem> LanguageItems = new List<LanguageItem>();
        ListView listView = new ListView();

        public SettingsPageLanguageSelect()
        {
            Title = "Language Select";
            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["backgroundColor"];

            // toolbar Save 
            ToolbarItem ToolbarItemSave = new ToolbarItem("Save", "save.png", () =>
            {
                try
                {
                    // Find returns the first item with IsSelected set. If none is selected it
                    // returns null, the property access throws, and the catch skips both the
                    // language change and the page rebuild.
                    Helpers.Localize.LanguageSet(LanguageItems.Find(m => m.IsSelected == true).Language);

                    // The main page is constructed after LanguageSet has run, so it is built under
                    // the newly chosen language.
                    Application.Current.MainPage = new MainPageCS();
                }
                catch (Exception)
                { }
                // Runs whether or not the save above succeeded.
                Navigation.PopAsync();


            }, ToolbarItemOrder.Default, 0);
            ToolbarItems.Add(ToolbarItemSave);



            //toolbar Cancel 
            ToolbarItem ToolbarItemCancel = new ToolbarItem("Cancel", "cancel.png", () =>
            {
                Navigation.PopAsync();

            }, ToolbarItemOrder.Default, 0);
            ToolbarItems.Add(ToolbarItemCancel);

            // The same list instance serves as the ItemsSource and is what the Save and
            // ItemSelected handlers search, so it is assigned before the ListView is built.
            LanguageItems = LanguageItem.GetLanguageOptions();
            // listview

            var dataTemplate = new DataTemplate(typeof(SettingsPageLanguageSelectCustomCell));
            // These bindings name LanguageItem properties by string, so renaming one of those
            // properties breaks the binding without any compile error.
            dataTemplate.SetBinding(SettingsPageLanguageSelectCustomCell.LanguageProperty, "Language");
            dataTemplate.SetBinding(SettingsPageLanguageSelectCustomCell.LocalProperty, "Local");
            dataTemplate.SetBinding(SettingsPageLanguageSelectCustomCell.IsSelectedProperty, "IsSelected");
            // With the back button hidden, Save and Cancel are the toolbar's ways out of the page.
            NavigationPage.SetHasBackButton(this, false);

            listView = new ListView
            {
                ItemTemplate = dataTemplate,
            };
            listView.ItemsSource = LanguageItems;
            listView.MinimumHeightRequest = 120;
            listView.HasUnevenRows = true;
            listView.HeightRequest = 120;
            listView.Footer = ""; // removes the blank space at the end
            listView.ItemSelected += ListView_ItemSelected;
            listView.SeparatorVisibility= SeparatorVisibility.None;
            listView.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["backgroundColor"];
            StackLayout stackLayout = new StackLayout();
            stackLayout.Padding = new Thickness(0, 20, 0, 0); // leave a space for the top of the dialog
            stackLayout.Children.Add(listView);


            Content = stackLayout;
        }


        /// <summary>
        /// Maps a LanguageOption to a culture name, for example Hungarian to "hu-HU". Auto, and any
        /// value without a case, returns "AUTO". English returns "en-GB", while
        /// LanguageItem.CountryCode stores "en", so the two sources do not give the same string.
        /// </summary>
        public static string LanguageOptionToCultureInfo(LanguageOption languageOption)
        {
            switch (languageOption)
            {
                case LanguageOption.Arabic:
                    { return "ar"; }
                case LanguageOption.Hungarian:
                    { return "hu-HU"; }
                case LanguageOption.Japanese:
                    { return "ja-JP"; }
                case LanguageOption.Italian:
                    { return "it-IT"; }
                case LanguageOption.Danish:
                    { return "da-DK"; }
                case LanguageOption.Spanish:
                    { return "es-ES"; }
                case LanguageOption.Dutch:
                    { return "nl-NL"; }

                case LanguageOption.Auto:
                    { return "AUTO"; }
                case LanguageOption.English:
                    { return "en-GB"; }


                case LanguageOption.French:
                    { return "fr-FR"; }
                case LanguageOption.German:
                    { return "de-DE"; }
                case LanguageOption.Polish:
                    { return "pl-PL"; }
                default:
                    return "AUTO";
            }
        }




        /// <summary>
        /// Keeps exactly one item selected. Setting SelectedItem to null at the end raises this
        /// event again with no selection, and the early return below absorbs that second call.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = (ListView)sender;
            isDirty = true;

            if (item.SelectedItem == null)
            {
                return;
            }

            // set all false then the on selected true will work
            for (int i = 0; i < LanguageItems.Count; i++)
            {
                // Clearing every flag first leaves only the tapped item set, whichever item was
                // selected before.
                LanguageItems[i].IsSelected = false;
            }
            ((LanguageItem)item.SelectedItem).IsSelected = true;


            // hack to get the update in groupby listview
            listView.ItemsSource = null;
            // LanguageItem raises no change notifications, so the cells would not redraw after
            // IsSelected changes. Detaching and reattaching the ItemsSource makes every cell
            // rebind and show the new selection.
            listView.ItemsSource = LanguageItems;


            item.SelectedItem = null; // deselect row from list
        }



    }
    #endregion
}
