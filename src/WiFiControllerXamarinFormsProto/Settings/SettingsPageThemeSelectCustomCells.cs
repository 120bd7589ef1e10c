/*
 * Renders one theme choice as a list row, with a description label on the left and a checkbox on
 * the right. The checkbox follows the bound item's IsSelected value. The label text is copied from
 * the cell's Description property only when the binding context changes.
 */
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Settings
{
	class SettingsPageThemeSelectCustomCells : ViewCell
	{
		Label textLabel;
		Xamarin.CommunityToolkit.UI.Views.CheckBox checkbox;

		public AppTheme AppTheme
		{
			get => (AppTheme)GetValue(AppThemeProperty);
			set => SetValue(AppThemeProperty, value);
		}

		public string Description
		{
			get => (string)GetValue(DescriptionProperty);
			set => SetValue(DescriptionProperty, value);
		}

		public bool IsSelected
		{
			get => (bool)GetValue(IsSelectedProperty);
			set => SetValue(IsSelectedProperty, value);
		}

		/// <summary>
		/// The default is Dark and all three properties bind two-way. The select page fills them
		/// from each item's AppTheme, Description and IsSelected.
		/// </summary>
		public static readonly BindableProperty AppThemeProperty =
				BindableProperty.Create(
					"AppTheme",
					typeof(AppTheme),
					typeof(SettingsPageThemeSelectCustomCells),
					AppTheme.Dark,
					BindingMode.TwoWay);

		public static readonly BindableProperty DescriptionProperty =
				BindableProperty.Create(
					"Description",
					typeof(string),
					typeof(SettingsPageThemeSelectCustomCells),
					"",
					BindingMode.TwoWay);

		public static readonly BindableProperty IsSelectedProperty =
				BindableProperty.Create(
					"IsSelected",
					typeof(bool),
					typeof(SettingsPageThemeSelectCustomCells),
					false,
					BindingMode.TwoWay);

		public SettingsPageThemeSelectCustomCells()
		{
			textLabel = new Label
			{
				FontSize = 10,
				MaxLines = 2, 
				TextColor = (Color)Application.Current.Resources[ "TextPrimaryColor" ],
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			checkbox = new Xamarin.CommunityToolkit.UI.Views.CheckBox
			{
				HorizontalOptions = LayoutOptions.End
			};

			// The path resolves against the cell's BindingContext, which is the list item, not
			// against this cell's own IsSelected property.
			checkbox.SetBinding(Xamarin.CommunityToolkit.UI.Views.CheckBox.IsCheckedProperty, "IsSelected");

			View = new StackLayout
			{
				Padding = new Thickness(20, 10, 20, 10),
				Orientation = StackOrientation.Horizontal,
				Children = { textLabel, checkbox },
				BackgroundColor = (Color)Application.Current.Resources[ "CellBackground" ]
			};
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if (BindingContext != null)
			{
				// Template bindings are applied before this override runs, so Description already
				// holds the new item's text. The label is not refreshed anywhere else, so later
				// Description changes without a new context do not reach it.
				textLabel.Text = Description;
			}
		}
	}
}
