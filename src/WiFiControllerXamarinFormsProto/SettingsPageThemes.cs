/*
 * Lets the user pick the Auto, Dark or Light theme and saves the choice. GetThemeOptions builds
 * the three choices and marks the one stored in preferences. The select page shows them through
 * the custom checkbox cells and keeps exactly one marked as rows are tapped. On Save it writes the
 * preference, applies the theme and replaces the main page.
 */
using Xamarin.Forms;
using WiFiControllerXamarinFormsProto.Settings;
using System;
using WiFiControllerXamarinFormsProto.Interfaces;
using System.Collections.Generic;
using Xamarin.Essentials;
using WiFiControllerXamarinFormsProto.Helpers;
using AppTheme = WiFiControllerXamarinFormsProto.Interfaces.AppTheme;

namespace WiFiControllerXamarinFormsProto
{
	class SettingsPageThemes
	{
		public SettingsPageThemes()
		{
		}
	}

	public class ThemeItem
	{
		public AppTheme AppTheme { get; set; }
		public string Description { get; set; }
		public bool IsSelected { get; set; }

		public static List<ThemeItem> GetThemeOptions()
		{

			var themes = new List<ThemeItem>
			{
				new ThemeItem{ AppTheme = AppTheme.Auto, IsSelected = false, Description = "Auto, Use the Operating System current Theme" },
				new ThemeItem{ AppTheme = AppTheme.Dark, IsSelected = false , Description = "Dark Mode, Force Dark mode"},
				new ThemeItem{ AppTheme = AppTheme.Light, IsSelected = false , Description = "Light Mode, Force Light mode"}
			};

			// Enum.Parse throws if the stored string is not an AppTheme name. With nothing stored,
			// the "Auto" default selects the first item.
			AppTheme currentTheme = (AppTheme)Enum.Parse(typeof(AppTheme), Preferences.Get(AppPreferencies.APP_THEME_PREFERENCE, "Auto"));
			int selected_index = themes.FindIndex(m => m.AppTheme == currentTheme);
			if (selected_index >= 0)
			{
				themes[ selected_index ].IsSelected = true;
			}

			return themes;
		}
	}

	public class SettingsPageThemeSelect : ContentPage
	{
		bool isDirty = false;

		List<ThemeItem> ThemeItems = new List<ThemeItem>();
		ListView listView = new ListView();

		public SettingsPageThemeSelect()
		{
			Title = "Theme Select";
			this.BackgroundColor = (Color)Application.Current.Resources[ "backgroundColor" ];

			// If no item is marked, Find returns null and the resulting exception is swallowed by
			// the empty catch. The page then pops without saving.
			var saveBtn = new ToolbarItem("Save", "save.png", () => {
				try
				{
					var selected = ThemeItems.Find(m => m.IsSelected == true);
					Preferences.Set(AppPreferencies.APP_THEME_PREFERENCE, selected.AppTheme.ToString());
					App.SetTheme(selected.AppTheme, true);
					Application.Current.MainPage = new MainPageCS();
				}
				catch (Exception) { };

				Navigation.PopAsync();

			}, 0, 0);

			this.ToolbarItems.Add(saveBtn);

			var cancelBtn = new ToolbarItem("Cancel", "cancel.png", () => {
				Navigation.PopAsync();
			}, 0, 0);
			this.ToolbarItems.Add(cancelBtn);

			ThemeItems = ThemeItem.GetThemeOptions();

			var cell = new DataTemplate(typeof(SettingsPageThemeSelectCustomCells));

			cell.SetBinding(SettingsPageThemeSelectCustomCells.AppThemeProperty, "AppTheme");
			cell.SetBinding(SettingsPageThemeSelectCustomCells.DescriptionProperty, "Description");
			cell.SetBinding(SettingsPageThemeSelectCustomCells.IsSelectedProperty, "IsSelected");

			// Hides the navigation bar's back arrow, leaving the Save and Cancel toolbar items as
			// the ways off the page.
			NavigationPage.SetHasBackButton(this, false);

			listView = new ListView { ItemTemplate = cell };
			listView.ItemsSource = ThemeItems;
			listView.MinimumHeightRequest = 120;
			listView.HasUnevenRows = true;
			listView.HeightRequest = 120;
			listView.Footer = "";
			listView.ItemSelected += ListView_ItemSelected;
			listView.SeparatorVisibility = SeparatorVisibility.None;
			listView.BackgroundColor = (Color)Application.Current.Resources[ "backgroundColor" ];

			StackLayout listViewStack = new StackLayout();
			listViewStack.Padding = new Thickness(0, 20, 0, 0);

			listViewStack.Children.Add(listView);
			this.Content = listViewStack;
		}

		private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var listView = (ListView)sender;

			isDirty = true;

			// Clearing SelectedItem at the end raises this event again with null. This check ends
			// that second call, which has already set isDirty.
			if (listView.SelectedItem == null) { return; }

			for (int i = 0; i < ThemeItems.Count; i++)
			{
				ThemeItems[ i ].IsSelected = false;
			}

			((ThemeItem)listView.SelectedItem).IsSelected = true;

			// ThemeItem raises no change notifications, so the source is reset to null and back.
			// This makes the cells rebind and redraw their checkboxes.
			this.listView.ItemsSource = null;
			this.listView.ItemsSource = ThemeItems;

			// Clearing the selection removes the row highlight and lets the same row raise
			// ItemSelected again when tapped.
			listView.SelectedItem = null;
		}
	}
}
