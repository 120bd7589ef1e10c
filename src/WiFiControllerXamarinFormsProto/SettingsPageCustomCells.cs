/*
 * Builds a card-style list cell that shows an app's icon, name, summary and description. The
 * constructor lays out a framed three-row grid sized from the screen width and font scale.
 * OnBindingContextChanged then copies the bound property values into the labels and image each
 * time the cell gets a non-null item. Values reach these properties through bindings set on the
 * cell; the labels do not bind themselves.
 */
using Xamarin.Forms;
using Xamarin.Essentials;

namespace WiFiControllerXamarinFormsProto
{

	public class SettingsPageOutAppsCustomCells : ViewCell
    {
		Label appNameLabel;
		Label appDescriptionLabel;
		Label appSummaryLabel;
		Image appIcon;
		/// <summary>
		/// Side length of the square icon, computed once per cell in the constructor.
		/// </summary>
		double widthOfCell;

		public string Name
		{
			get => (string)GetValue(NameProperty);
			set => SetValue(NameProperty, value);
		}

		public string Icon
		{
			get => (string)GetValue(IconProperty);
			set => SetValue(IconProperty, value);
		}

		public string Description
		{
			get => (string)GetValue(DescriptionProperty);
			set => SetValue(DescriptionProperty, value);
		}

		public string Summary
		{
			get => (string)GetValue(SummaryProperty);
			set => SetValue(SummaryProperty, value);
		}

		public string StoreLink
		{
			get => (string)GetValue(StoreLinkProperty);
			set => SetValue(StoreLinkProperty, value);
		}

		public string ReviewLink
		{
			get => (string)GetValue(ReviewLinkProperty);
			set => SetValue(ReviewLinkProperty, value);
		}

		public DevicePlatform DevicePlatform
		{
			get => (DevicePlatform)GetValue(DevicePlatformProperty);
			set => SetValue(DevicePlatformProperty, value);
		}

		public int Order
		{
			get => (int)GetValue(OrderProperty);
			set => SetValue(OrderProperty, value);
		}

		/// <summary>
		/// Because of this non-empty default, the name label shows "Name" from construction until a
		/// binding context supplies a real value.
		/// </summary>
		public static readonly BindableProperty NameProperty =
					BindableProperty.Create(
						"Name",
						typeof(string),
						typeof(ScheduleCustomCell),
						"Name",
						BindingMode.OneWay);

		public static readonly BindableProperty IconProperty =
				BindableProperty.Create(
					"Icon",
					typeof(string),
					typeof(ScheduleCustomCell),
					"",
					BindingMode.OneWay);

		public static readonly BindableProperty SummaryProperty =
				BindableProperty.Create(
					"Summary",
					typeof(string),
					typeof(ScheduleCustomCell),
					"",
					BindingMode.OneWay);

		public static readonly BindableProperty DescriptionProperty =
				BindableProperty.Create(
					"Description",
					typeof(string),
					typeof(ScheduleCustomCell),
					"",
					BindingMode.OneWay);

		public static readonly BindableProperty StoreLinkProperty =
				BindableProperty.Create(
					"StoreLink",
					typeof(string),
					typeof(ScheduleCustomCell),
					"",
					BindingMode.OneWay);
		public static readonly BindableProperty ReviewLinkProperty =
				BindableProperty.Create(
					"ReviewLink",
					typeof(string),
					typeof(ScheduleCustomCell),
					"",
					BindingMode.OneWay);
		public static readonly BindableProperty DevicePlatformProperty =
				BindableProperty.Create(
					"DevicePlatform",
					typeof(DevicePlatform),
					typeof(ScheduleCustomCell),
					DevicePlatform.iOS,
					BindingMode.OneWay);
		public static readonly BindableProperty OrderProperty =
				BindableProperty.Create(
					"Order",
					typeof(int),
					typeof(ScheduleCustomCell),
					0,
					BindingMode.OneWay);


		public SettingsPageOutAppsCustomCells()
		{
			Frame cellFrame = new Frame();
			cellFrame.BackgroundColor = (Color)Application.Current.Resources["CellBackground"];
			cellFrame.VerticalOptions = LayoutOptions.Start;
			cellFrame.CornerRadius = 20;
			cellFrame.Margin = new Thickness(16);

			Grid mainGrid = new Grid();
			mainGrid.BackgroundColor = (Color)Application.Current.Resources["CellBackground"];

			// One third of the screen width, scaled by the font scale factor. For example, a
			// 360-wide screen with a factor of 1.5 gives 120 × 1.5 = 180.
			widthOfCell = App.ScreenWidth / 3;
			widthOfCell = widthOfCell * App.FontScaleInformation;
			// There are two auto-sized columns: the icon goes in column 0, and the name and
			// summary go in column 1.
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
			mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

			// The three rows hold, in order, the name, the summary, and the full-width
			// description.
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Auto) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Auto) });
			mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Auto) });

			// Icon still holds its default empty string at this point. The real source is assigned
			// in OnBindingContextChanged, where the string converts implicitly to an ImageSource.
			appIcon = new Image { Source = Icon, Aspect = Aspect.AspectFit, HeightRequest = widthOfCell, MinimumHeightRequest = widthOfCell, WidthRequest = widthOfCell, MinimumWidthRequest = widthOfCell, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Start };

			mainGrid.Children.Add(appIcon, 0, 0);
			// The icon covers rows 0 and 1, beside the name and the summary.
			Grid.SetRowSpan(appIcon, 2);

			appNameLabel = new Label
			{
				Text = Name,
				FontSize = App.FontSizeLarge,
				TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
			};
			mainGrid.Children.Add(appNameLabel, 1, 0);

			appSummaryLabel = new Label
			{
				Text = Summary,
				FontSize = App.FontSizeLarge,
				TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
			};
			mainGrid.Children.Add(appSummaryLabel, 1, 1);

			appDescriptionLabel = new Label
			{
				Text = Description,
				FontSize = App.FontSizeLarge,
				TextColor = (Color)Application.Current.Resources["TextSecondaryColor"]
			};
			mainGrid.Children.Add(appDescriptionLabel, 0, 2);
			// Spanning both columns lets the description start under the icon instead of being
			// squeezed into column 1.
			Grid.SetColumnSpan(appDescriptionLabel, 2);

			cellFrame.Content = mainGrid;
			View = cellFrame;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// On a null context, the labels and icon keep whatever they last showed.
			if (BindingContext != null)
			{
				appNameLabel.Text = Name;
				appDescriptionLabel.Text = Description;
				appSummaryLabel.Text = Summary;
				appIcon.Source = Icon;
			}
		}
	}
}
