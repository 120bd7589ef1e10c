/*
 * Renders one row of a restrictions list for a user group: an avatar or initials with a spinner on
 * top, the group name, and schedule, pause and play buttons that request Schedule, Block or
 * Unrestrict for that group. Each tap handler first checks purchase state and the current Wi-Fi.
 * On a worker thread it then marks GroupAction both on the stored group in App.AppData.UsersGroups
 * and on the cell, queues UpdateUi and a pulse animation onto the main thread, and calls
 * WiFiControl.RestrictGroup. The pulse loops run until GroupAction leaves their matching value.
 * OnBindingContextChanged redraws the row whenever the cell is bound or reused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WiFiController.Models.RouterModels;
using System.Linq;
using WiFiController.Models.Helpers;
using WiFiControllerXamarinFormsProto.Helpers;
using Core.Effects;

namespace WiFiControllerXamarinFormsProto
{
	public class RestrictionsBlockPeopleCustomCell : ViewCell
	{
		Label nameLabel;

		/// <summary>
		/// The three button images share one size and sit in columns 2, 3 and 4; UpdateUi recolours
		/// them through tint effects, not by changing their sources.
		/// </summary>
		Image scheduleImage;
		Image pauseImage;
		Image playImage;

		/// <summary>
		/// Kept as fields so UpdateUi can remove and later re-add these same recognizer instances,
		/// turning taps off while an action is in progress and back on when the group is idle.
		/// </summary>
		TapGestureRecognizer scheduleImageTapped;
		TapGestureRecognizer pauseImageTapped;
		TapGestureRecognizer playImageTapped;

        /// <summary>
        /// Shares grid cell 0,0 with restrictionActivity, so the spinner is drawn over the avatar
        /// while an action runs.
        /// </summary>
        AvatarView avitarView;

		/// <summary>
		/// Shared by all three pulse loops: while one loop runs, a call to any Start method returns
		/// at once, so at most one loop animates this cell.
		/// </summary>
		bool isAnimating;

		ActivityIndicator restrictionActivity;

        /// <summary>
        /// Looked up by Name on each read; Find returns null when no group in
        /// App.AppData.UsersGroups has that name.
        /// </summary>
        public DeviceGroups DeviceGroup
        {
            get
            {
                return App.AppData.UsersGroups.Find(m => m.Name == Name);
            }
        }
		public string Name
		{
			get { return (string)GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		public bool IsStockImage
		{
			get { return (bool)GetValue(IsStockImageProperty); }
			set { SetValue(IsStockImageProperty, value); }
		}

		public string HappyPictureLocation
		{
			get { return (string)GetValue(HappyPictureLocationProperty); }
			set { SetValue(HappyPictureLocationProperty, value); }
		}

		public string SadPictureLocation
		{
			get { return (string)GetValue(SadPictureLocationProperty); }
			set { SetValue(SadPictureLocationProperty, value); }
		}

		public List<DeviceDetails> Devices
		{
			get { return (List<DeviceDetails>)GetValue(DevicesProperty); }
			set { SetValue(DevicesProperty, value); }
		}

		public bool Blocked
		{
			get { return (bool)GetValue(BlockedProperty); }
			set { SetValue(BlockedProperty, value); }
		}

		public GroupAction GroupAction
		{
			get { return (GroupAction)GetValue(GroupActionProperty); }
			set { SetValue(GroupActionProperty, value); }
		}

		/// <summary>
		/// Not bindable: read from App.AppData by group name on each access, so it reflects the
		/// stored group state rather than anything set on the cell.
		/// </summary>
		public RestrictMode RestrictMode
		{
			get
			{
				return App.AppData.GroupGetOverallRestrictMode(this.Name);
			}
		}

		public Schedule ScheduleAssigned
		{
			get { return (Schedule)GetValue(ScheduleAssignedProperty); }
			set { SetValue(ScheduleAssignedProperty, value); }

		}

        public bool ParentalControl
        {
            get { return (bool)GetValue(ParentalControlProperty); }
            set { SetValue(ParentalControlProperty, value); }
        }

		/// <summary>
		/// Gives an image name only when the group's overall mode is Schedule and an empty string
		/// for every other mode.
		/// </summary>
		public string ScheduleImageFile
		{
			get
			{
				if (RestrictMode == RestrictMode.Schedule)
				{
					return "iconWiFiFilled.png";
				}
				return "";
			}
		}
        /// <summary>
        /// Builds the whole row once; the contents are filled later in OnBindingContextChanged,
        /// because no binding context exists yet at this point.
        /// </summary>
        public RestrictionsBlockPeopleCustomCell()
		{
			var grid = new Grid { BackgroundColor = (Color)Application.Current.Resources["backgroundColor"] };
			isAnimating = false;

			// One button is an eighth of the screen width, scaled by the font setting; for example
			// a width of 400 with scale 1.0 gives 50, so the row is 50 high and the avatar 75.
			double imageWidth = App.ScreenWidth / 8;
			imageWidth *= App.FontScaleInformation;

			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(imageWidth, GridUnitType.Absolute) });

			// Star widths 1:4:1:1:1 split the row into eighths: the avatar column and each button
			// column get one eighth, and the name gets half.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			// Name still holds its default here; the real text is assigned in
			// OnBindingContextChanged.
			nameLabel = new Label
			{
				Text = Name,
				TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
				FontSize = App.FontSizeLarge,
				FontAttributes = FontAttributes.Bold,
				VerticalTextAlignment = TextAlignment.Center
			};

			scheduleImage = new Image
			{
				Source = "scheduleBtn.png",
				Aspect = Aspect.AspectFit,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = imageWidth,
				HeightRequest = imageWidth,
				MinimumHeightRequest = imageWidth,
				MinimumWidthRequest = imageWidth
			};
			scheduleImageTapped = new TapGestureRecognizer();
			scheduleImageTapped.Tapped += (s, e) => { ScheduleImageBtn_Clicked(s, e); };
			scheduleImage.GestureRecognizers.Add(scheduleImageTapped);

			pauseImage = new Image
			{
				Source = "pauseBtn.png",
				Aspect = Aspect.AspectFit,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = imageWidth,
				HeightRequest = imageWidth,
				MinimumHeightRequest = imageWidth,
				MinimumWidthRequest = imageWidth
			};


			pauseImageTapped = new TapGestureRecognizer();
			pauseImageTapped.Tapped += (s, e) => { PauseImageBtn_Clicked(s, e); };
			pauseImage.GestureRecognizers.Add(pauseImageTapped);

			playImage = new Image
			{
				Source = "playBtn.png",
				Aspect = Aspect.AspectFit,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = imageWidth,
				HeightRequest = imageWidth,
				MinimumHeightRequest = imageWidth,
				MinimumWidthRequest = imageWidth
			};

			playImageTapped = new TapGestureRecognizer();
			playImageTapped.Tapped += (s, e) => { PlayImageBtn_Clicked(s, e); };
			playImage.GestureRecognizers.Add(playImageTapped);

			avitarView = new AvatarView
			{
				WidthRequest = imageWidth * 1.5,
				HeightRequest = imageWidth * 1.5,
				MinimumHeightRequest = imageWidth * 1.5,
				MinimumWidthRequest = imageWidth * 1.5,
				Aspect = Xamarin.Forms.Aspect.Fill
			};

			// Created running; only its visibility is switched by UpdateUi, so it spins whenever
			// it is shown.
			restrictionActivity = new ActivityIndicator
			{
				IsRunning = true
			};

			grid.Children.Add(avitarView, 0, 0);

			grid.Children.Add(restrictionActivity, 0, 0);

			grid.Children.Add(nameLabel, 1, 0);

			grid.Children.Add(scheduleImage, 2, 0);
			grid.Children.Add(pauseImage, 3, 0);
			grid.Children.Add(playImage, 4, 0);
			grid.Margin = 12;

			View = grid;
		}

		/// <summary>
		/// The restrictMode argument is used only when GroupAction is Idle. While an action is in
		/// progress the colours come from GroupAction alone, so in the tap handlers the argument
		/// has no effect.
		/// </summary>
		void UpdateUi(RestrictMode restrictMode)
		{
			// Effects is a collection, so the old tints are cleared first; without this each call
			// would stack another TintImageEffect on every button.
			scheduleImage.Effects.Clear();
			pauseImage.Effects.Clear();
			playImage.Effects.Clear();

			if (GroupAction == GroupAction.Idle)
			{
				restrictionActivity.IsVisible = false;
				// The Contains checks keep each image to at most one copy of its recognizer across
				// repeated idle refreshes.
				if (!scheduleImage.GestureRecognizers.Contains(scheduleImageTapped))
				{
					scheduleImage.GestureRecognizers.Add(scheduleImageTapped);
				}
				if (!pauseImage.GestureRecognizers.Contains(pauseImageTapped))
				{
					pauseImage.GestureRecognizers.Add(pauseImageTapped);
				}
				if (!playImage.GestureRecognizers.Contains(playImageTapped))
				{
					playImage.GestureRecognizers.Add(playImageTapped);
				}


				// The highlighted button marks the current mode: red pause for Block, green play
				// for Unrestrict, schedule for Schedule. Mixed leaves all three grey.
				switch (restrictMode)
				{
					case RestrictMode.Block:
						scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
						playImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });

						break;
					case RestrictMode.Schedule:

						// Red when the assigned schedule is active at this moment, the link colour
						// otherwise, so the schedule button shows whether blocking is in force
						// right now.
						Color tintColor = (App.Controller.IsScheduleActive(ScheduleAssigned)) ? (Color)Application.Current.Resources["AppRed"] : (Color)Application.Current.Resources["LinkColor"];

						scheduleImage.Effects.Add(new TintImageEffect { TintColor = tintColor });
						pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						playImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						break;
					case RestrictMode.Unrestrict:
						scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						playImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGreen"] });

						break;
					case RestrictMode.Mixed:
						scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						playImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						break;
				}
			}
			else
			{
				// Taps are disabled until GroupAction returns to Idle, so a second request cannot
				// start while one is pending.
				scheduleImage.GestureRecognizers.Remove(scheduleImageTapped);
				pauseImage.GestureRecognizers.Remove(pauseImageTapped);
				playImage.GestureRecognizers.Remove(playImageTapped);

				switch (GroupAction)
				{
					case GroupAction.Blocking:			
						restrictionActivity.Color = (Color)Application.Current.Resources["AppRed"];

						scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
						playImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });

						// The tint is applied before the pulse loop starts; the loop fades only
						// the opacity, so the colour stays while the image blinks.
						StartAnimationBlockAsync();
						break;

					case GroupAction.Scheduling:
						restrictionActivity.Color = Color.Blue;
						Color tintColor = (App.Controller.IsScheduleActive(ScheduleAssigned)) ? (Color)Application.Current.Resources["AppRed"] : (Color)Application.Current.Resources["LinkColor"];



						scheduleImage.Effects.Add(new TintImageEffect { TintColor = tintColor });
						pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						playImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });

						StartAnimationScheduleAsync();
						break;

					case GroupAction.Unblocking:
						StartAnimationUnrestrictAsync();
						restrictionActivity.Color = Color.Green;

						scheduleImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						pauseImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGray"] });
						playImage.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppGreen"] });
						break;
				}
				restrictionActivity.IsVisible = true;

			}
			// Set at the end of every call, so a later refresh replaces whatever avatar source was
			// there before.
			avitarView.Source = DeviceGroupHelper.PersonIsHappyOrSadSourceImage(DeviceGroup);
		}

		/// <summary>
		/// Returns silently when restrictions are gated behind an unpurchased item. Off the home
		/// network it replaces the whole main page with an error page instead of sending anything.
		/// </summary>
		private void PlayImageBtn_Clicked(object sender, EventArgs e)
		{
			if (App.IsBlockingIAP && !App.MyAppIAPInventory.IsRestrictionsPurchased)
			{
				return;
			}
			if (!ConnectivityHelper.IsMyWifi())
			{
				Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
				return;
			}
			// Runs on the thread pool so the RestrictGroup call does not block the UI thread.
			var task = new Task(() => {
				try
				{
					int pos = App.AppData.UsersGroups.FindIndex((m) => m.Name == Name);
					if (pos >= 0)
					{
						// The stored group and the cell get the same action. Because the cell's
						// GroupAction is set before UpdateUi runs, UpdateUi takes its in-progress
						// branch, and the pulse loop sees Unblocking and keeps going.
						App.AppData.UsersGroups[pos].GroupAction = GroupAction.Unblocking;
						GroupAction = GroupAction.Unblocking;
					}

					// Queued rather than run inline, so RestrictGroup below may start before this
					// UI update has run. UpdateUi already starts the matching animation, so this
					// second start call hits the isAnimating guard and returns.
					MainThread.BeginInvokeOnMainThread(() =>
					{
						UpdateUi(RestrictMode.Unrestrict);
						StartAnimationUnrestrictAsync();
					});

					// Any SystemException thrown in this block, including one from RestrictGroup,
					// is caught and dropped, so the UI gets no error. GroupAction then stays at
					// its in-progress value until something else changes it.
					WiFiControl.RestrictGroup(App.AppData.UsersGroups[pos], RestrictMode.Unrestrict);
				}
				catch (SystemException)
				{

				}

			});
			task.Start();
		}

		/// <summary>
		/// async void, so callers do not wait for it. Each pass waits 200 ms, fades the play image
		/// out, waits 200 ms and fades it back in. The loop re-checks GroupAction only between full
		/// passes, so the image always ends fully visible.
		/// </summary>
		async void StartAnimationUnrestrictAsync()
		{
			if (!isAnimating)
			{
				isAnimating = true;
				while (GroupAction == GroupAction.Unblocking)
				{
					await Task.Delay(200);
					await playImage.FadeTo(0);
					await Task.Delay(200);
					await playImage.FadeTo(1);
				}
				isAnimating = false;
			}
		}

		/// <summary>
		/// Same pulse as the unrestrict loop, applied to the pause image while GroupAction stays
		/// Blocking.
		/// </summary>
		async void StartAnimationBlockAsync()
		{
			if (!isAnimating)
			{
				isAnimating = true;
				while (GroupAction == GroupAction.Blocking)
				{
					await Task.Delay(200);
					await pauseImage.FadeTo(0);
					await Task.Delay(200);
					await pauseImage.FadeTo(1);
				}
				isAnimating = false;
			}
		}

		/// <summary>
		/// Same pulse applied to the schedule image while GroupAction stays Scheduling.
		/// </summary>
		async void StartAnimationScheduleAsync()
		{
			if (!isAnimating)
			{
				isAnimating = true;
				while (GroupAction == GroupAction.Scheduling)
				{
					await Task.Delay(200);
					await scheduleImage.FadeTo(0);
					await Task.Delay(200);
					await scheduleImage.FadeTo(1);
				}
				isAnimating = false;
			}
		}

		/// <summary>
		/// Follows the same path as PlayImageBtn_Clicked, with Blocking as the action and Block as
		/// the mode.
		/// </summary>
		private void PauseImageBtn_Clicked(object sender, EventArgs e)
		{
			if (App.IsBlockingIAP && !App.MyAppIAPInventory.IsRestrictionsPurchased)
			{
				return;
			}
			if (!ConnectivityHelper.IsMyWifi())
			{
				Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
				return;
			}
			var task = new Task(() => {
				try
				{
					int pos = App.AppData.UsersGroups.FindIndex((m) => m.Name == Name);
					if (pos >= 0)
					{
						App.AppData.UsersGroups[pos].GroupAction = GroupAction.Blocking;
						GroupAction = GroupAction.Blocking;
					}

					MainThread.BeginInvokeOnMainThread(() =>
					{
						UpdateUi(RestrictMode.Block);
						StartAnimationBlockAsync();
					});
					WiFiControl.RestrictGroup(App.AppData.UsersGroups[pos], RestrictMode.Block);
				}
				catch (SystemException)
				{

				}
			});
			task.Start();
		}

		/// <summary>
		/// Follows the same path as PlayImageBtn_Clicked, with Scheduling as the action and
		/// Schedule as the mode.
		/// </summary>
		private void ScheduleImageBtn_Clicked(object sender, EventArgs e)
		{
			if (App.IsBlockingIAP && !App.MyAppIAPInventory.IsRestrictionsPurchased)
			{
				return;
			}
			if (!ConnectivityHelper.IsMyWifi())
			{
				Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
				return;
			}
			var task = new Task(() => {
				try{
					var pos = App.AppData.UsersGroups.FindIndex((m) => m.Name == Name);
					if (pos >= 0)
					{
						App.AppData.UsersGroups[pos].GroupAction = GroupAction.Scheduling;
						GroupAction = GroupAction.Scheduling;
					}

					MainThread.BeginInvokeOnMainThread(() =>
					{
						UpdateUi(RestrictMode.Schedule);
						StartAnimationScheduleAsync();
					});

					WiFiControl.RestrictGroup(App.AppData.UsersGroups[pos], RestrictMode.Schedule);
				}
				catch(SystemException)
				{

				}
			});
			task.Start();
		}

		/// <summary>
		/// Runs when the cell is bound or reused for another item; when the context is null, the
		/// previous contents stay as they are.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (BindingContext != null)
			{
				nameLabel.Text = Name;
				
				// UpdateUi runs before the avatar branch below, so that branch decides the final
				// avatar source and overrides the one UpdateUi set.
				UpdateUi(this.RestrictMode);
				if (IsStockImage == false)
				{
					// Custom images are replaced by the group's initials drawn on a clear source.
					avitarView.Source = "";
					avitarView.Text = Common.GetInitials(Name);
					avitarView.BorderColor = Color.Transparent;
				}
				else
				{
					avitarView.Source = DeviceGroupHelper.PersonIsHappyOrSadSourceImage(DeviceGroup);
					avitarView.BorderColor = Color.Transparent;
					// On Android the avatar background is transparent; on other platforms it gets
					// the app's grey.
					if (DeviceInfo.Platform == DevicePlatform.Android)
					{
						avitarView.Color = Color.Transparent;
					}
					else
					{
						avitarView.Color = (Color)Application.Current.Resources["AppGray"];
					}
				}
				// The schedule button is hidden unless a schedule with a non-empty name is
				// assigned; the null-conditional also covers ScheduleAssigned being null, which is
				// its default.
				if (!string.IsNullOrEmpty(ScheduleAssigned?.Name))
				{
					scheduleImage.IsVisible = true;
				}
				else
				{
					scheduleImage.IsVisible = false;
				}
			}
		}

		/// <summary>
		/// All bindable properties use one-way binding, so changes made on the cell do not flow
		/// back to the source; the tap handlers update App.AppData directly instead.
		/// </summary>
		public static readonly BindableProperty NameProperty =
			BindableProperty.Create("Name",
									typeof(string),
									typeof(RestrictionsBlockPeopleCustomCell),
									defaultValue: "Name Holder",
									defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty HappyPictureLocationProperty =
			BindableProperty.Create("HappyPictureLocation",
									typeof(string),
									typeof(RestrictionsBlockPeopleCustomCell),
									defaultValue: "",
									defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty SadPictureLocationProperty =
			BindableProperty.Create("SadPictureLocation",
									typeof(string),
									typeof(RestrictionsBlockPeopleCustomCell),
									defaultValue: "",
									defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty BlockedProperty =
			BindableProperty.Create("Blocked",
									typeof(bool),
									typeof(RestrictionsBlockPeopleCustomCell),
									defaultValue: false,
									defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// Defaults to Idle, so a freshly bound cell takes UpdateUi's idle branch unless its source
		/// supplies another action.
		/// </summary>
		public static readonly BindableProperty GroupActionProperty =
			BindableProperty.Create("GroupAction",
									typeof(GroupAction),
									typeof(RestrictionsBlockPeopleCustomCell),
									defaultValue: GroupAction.Idle,
									defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ParentalControlProperty =
            BindableProperty.Create("ParentalControl",
                                    typeof(bool),
                                    typeof(RestrictionsBlockPeopleCustomCell),
                                    defaultValue: false,
                                    defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// A null default leaves the schedule button hidden until a named schedule is bound.
		/// </summary>
		public static readonly BindableProperty ScheduleAssignedProperty =
			BindableProperty.Create("ScheduleAssigned",
									typeof(Schedule),
									typeof(RestrictionsBlockPeopleCustomCell),
									defaultValue: null,
									defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty DevicesProperty =
			BindableProperty.Create("Devices",
									typeof(List<DeviceDetails>),
									typeof(RestrictionsBlockPeopleCustomCell),
									defaultValue: new List<DeviceDetails>(),
									defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty IsStockImageProperty =
			BindableProperty.Create("IsStockImage", 
			                        typeof(bool), 
			                        typeof(RestrictionsBlockPeopleCustomCell),
			                       defaultValue:false,
            			           defaultBindingMode: BindingMode.OneWay);
	}
}
