using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Effects;
using WiFiController.Localization.Resources;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.HelperPages;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.InAppPurchaseHelpers;
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace WiFiControllerXamarinFormsProto
{
	/// <summary>
	/// Every control is built in code inside the constructor; no XAML is loaded for this page.
	/// </summary>
	internal class RestrictionsPageCS2 : ContentPage
	{
		private Label labelBlockAll;
		private Switch blockAllDevicesToggleSwitch;
		private Image imageBlockAll;

		private Label labelBlockDevices;
		private Image imageBlockDevices;

		private Label labelBlockApps;
		private Image imageBlockApps;

		private Label labelBlockPeople;
		private Image imageBlockPeople;

		private Label labelBlockByButton;
		private Image imageBlockByButton;

		private Label labelSchedules;
		private Label labelAlwaysAllowed;
		private Label labelRewardWiFi;
		private Image imageSchedules;
		private Image imageAlwaysAllowed;
		private Image imageRewardWiFi;
		/// <summary>
		/// Side length of one grid cell. It is used as the absolute height of each row and as the
		/// size of icons and buttons, so rows grow with the font scale.
		/// </summary>
		double widthOfCell;
		/// <summary>
		/// Has seven equal star columns. Column 0 holds the icon, columns 1 to 5 or 1 to 6 hold the
		/// label, and column 6 holds the Block All switch when that row has one.
		/// </summary>
		Grid grid;

		#region schedule
		private Image scheduleImageBtn;
		private Image pauseImageBtn;
		private Image playImageBtn;
		private TapGestureRecognizer scheduleImageTapped;
		private TapGestureRecognizer pauseImageTapped;
		private TapGestureRecognizer playImageTapped;
		/// <summary>
		/// Holds the first entry of App.AppData.Schedules, or a new Schedule when reading that
		/// entry throws. Only used to colour the schedule button.
		/// </summary>
		private Schedule routerSchedule;
		/// <summary>
		/// Set to true only when Populate_SkyNowTv reads a real schedule. While it is false, the
		/// schedule button is never tinted red and IsScheduleActive is not called.
		/// </summary>
		private bool isScheduleSupport;
		/// <summary>
		/// Shared by all three fade loops. The first loop to start sets it, and any other loop that
		/// starts while it is true returns at once, so at most one button pulses. The completion
		/// handler clears it, which also lets UpdateUi repaint again.
		/// </summary>
		private bool isAnimating = false;
		#endregion
		/// <summary>
		/// Created only by Populate_SkyNowTv and read only in the FirewallRules branch of the
		/// constructor, which is the same condition that creates it.
		/// </summary>
		private StackLayout blockingStack;

		/// <summary>
		/// Order matters here. The purchase row is added first so it lands in row 0. After that the
		/// router-specific rows are added, then the shared rows. The content is chosen last,
		/// because blockingStack must already exist by then.
		/// </summary>
		public RestrictionsPageCS2()
		{
			this.Title = "Restrictions";
			this.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
			grid = new Grid();
			// Worked example: with a ScreenWidth of 420 and a FontScaleInformation of 1.5, the
			// cell is 420 / 7 = 60, scaled to 90. Each standard row is therefore 90 units tall.
			widthOfCell = App.ScreenWidth / 7;
			widthOfCell = widthOfCell * App.FontScaleInformation;
			/* Grid properties */
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			// The purchase row is only offered when restrictions are sold as an in-app purchase.
			// Populate_InAppPurchases_Buy itself skips the row if the product is missing or
			// already bought.
			if (App.IsBlockingIAP)
			{
				Populate_InAppPurchases_Buy();
			}

			// FirewallRules routers get the play, pause and schedule strip instead of the three
			// per-device rows below.
			if(App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules)
			{
				Populate_SkyNowTv();
			}
			else
			{
				Populate_BlockAll();
				Populate_BlockDevices();
				Populate_BlockPeople();
			}
			// The following rows are appended in this fixed order. Each one checks its own router
			// capability flag, except Block by the Button and Always Allowed, which are always
			// added.
			Populate_BlockApps();
			Populate_BlockByTheButton();
			Populate_Schedules();
			Populate_AlwaysAllowed();
			Populate_WiFiRewards();

			// Row spacing is added on top of the absolute row heights.
			grid.RowSpacing = 15;

			// The strip goes above the grid so the three large buttons appear first. The two
			// empty-text labels serve only as vertical spacers.
			if(App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules)
			{
				var blockingMessage = new Label { Text = "" };
				var beeterssp = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Children =
					{
						new Label
						{
							Text = ""
						},
						blockingStack,
						blockingMessage,
						grid

					}
				};

				ScrollView scrollView = new ScrollView
				{
					Padding = new Thickness(16, 8, 16, 8),
					Content = beeterssp
				};
				this.Content = scrollView;
			}
			else
			{
				ScrollView scrollView = new ScrollView
				{
					Padding = new Thickness(16, 8, 16, 8),
					Content = grid
				};
				this.Content = scrollView;
			}
		}

		/// <summary>
		/// Adds the Block All row only when the router supports blocking devices individually. The
		/// BTSmartHub2 router gets a second, double-height row that holds an explanation under the
		/// title.
		/// </summary>
		private void Populate_BlockAll()
		{
			if (App.AppData.RouterDetails.IsBlockDevicesIndividuallyAvailable)
			{
				int rowToAddAt = grid.RowDefinitions.Count;
				imageBlockAll = new Image
				{
					Source = "menu_blockAllIcon_Red.png",
					VerticalOptions = LayoutOptions.Center,
					Aspect = Aspect.AspectFit
				};
				// On every idiom except desktop the icon gets the shared TabletMargin. The other
				// rows repeat this same check.
				if (Device.Idiom != TargetIdiom.Desktop) imageBlockAll.Margin = App.TabletMargin;

				blockAllDevicesToggleSwitch = new Switch
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.EndAndExpand
				};

				// BTSmartHub2 layout: row N is widthOfCell tall and holds the icon, title and
				// switch. Row N+1 is 2 × widthOfCell tall and holds the explanation in columns 1
				// to 5.
				if (App.RouterResponse.RouterDetectionResponse.RouterTypeCode == WiFiController.Models.RouterDetection.RouterTypeCode.BTSmartHub2)
				{
					grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
					grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength((widthOfCell * 2), GridUnitType.Absolute) });

					labelBlockAll = new Label
					{
						FormattedText = TitleDetail("Block ALL Devices", ""),
						Margin = 5,
						VerticalTextAlignment = TextAlignment.Center
					};
					Label labelHub2Sub = new Label
					{
						FormattedText = TitleDetail("", "When Block All is enabled, this blocks ALL devices even your device from internet. This toggle overrides all existing rules and blocks all devices. Disabling this resets the restrictions to the previous settings."),
						VerticalOptions = LayoutOptions.Start,
						VerticalTextAlignment = TextAlignment.Start
					};
					// On this router the switch is enabled whatever the purchase state. The other
					// branch disables it when purchases are required but not bought.
					blockAllDevicesToggleSwitch.IsEnabled = true;
					// The stored state is applied before the handler is attached, so setting the
					// initial position does not send anything to the router.
					blockAllDevicesToggleSwitch.IsToggled = App.AppData.BlockAllStatus;
					blockAllDevicesToggleSwitch.Toggled += BlockAllToggleSwitch_Toggled;

					grid.Children.Add(imageBlockAll, 0, rowToAddAt);
					grid.Children.Add(labelBlockAll, 1, rowToAddAt);
					// A span of 5 keeps column 6 free for the switch.
					Grid.SetColumnSpan(labelBlockAll, 5);
					grid.Children.Add(blockAllDevicesToggleSwitch, 6, rowToAddAt);

					grid.Children.Add(labelHub2Sub, 1, rowToAddAt + 1);
					Grid.SetColumnSpan(labelHub2Sub, 5);
				}
				else
				{
					grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
					labelBlockAll = new Label
					{
						FormattedText = TitleDetail(AppResource.TextBlockAll, "Block all devices."),
						Margin = 5,
						VerticalTextAlignment = TextAlignment.Center
					};

					#region check for IAP
					// When restrictions are sold as a purchase, the switch stays disabled until
					// App.MyAppIAPInventory reports the restrictions product as bought.
					if (App.IsBlockingIAP)
					{
						blockAllDevicesToggleSwitch.IsEnabled = App.MyAppIAPInventory.IsRestrictionsPurchased;
					}
					else
					{
						blockAllDevicesToggleSwitch.IsEnabled = true;
					}
					#endregion

					blockAllDevicesToggleSwitch.IsToggled = App.AppData.BlockAllStatus;
					blockAllDevicesToggleSwitch.Toggled += BlockAllToggleSwitch_Toggled;

					grid.Children.Add(imageBlockAll, 0, rowToAddAt);
					grid.Children.Add(labelBlockAll, 1, rowToAddAt);
					Grid.SetColumnSpan(labelBlockAll, 5);
					grid.Children.Add(blockAllDevicesToggleSwitch, 6, rowToAddAt);
				}
			}
		}
		#region Populate_Grid

		/// <summary>
		/// Always adds the Block Devices row. One shared tap recognizer is attached to both the
		/// icon and the label, so a tap on either opens RestrictionsBlockDevicesPage.
		/// </summary>
		private void Populate_BlockDevices()
		{
			int rowToAddAt = grid.RowDefinitions.Count;
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
			labelBlockDevices = new Label
			{
				FormattedText = TitleDetail(AppResource.TextBlockDevices, "Pause, unpause and schedule devices"),
				Margin = 5,
				VerticalOptions = LayoutOptions.Center
			};
			imageBlockDevices = new Image
			{
				Source = "menu_blockDevicesIcon_Red.png",
				WidthRequest = widthOfCell,
				HeightRequest = widthOfCell,
				MinimumHeightRequest = widthOfCell,
				MinimumWidthRequest = widthOfCell,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};
			if (Device.Idiom != TargetIdiom.Desktop) imageBlockDevices.Margin = App.TabletMargin;

			var blockDevicesTapped = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1,
			};
			blockDevicesTapped.Tapped += (s, args) =>
			{
				try
				{
					// PushAsync is not awaited, so the surrounding try only sees exceptions thrown
					// while the push starts. The other rows follow the same pattern.
					Navigation.PushAsync(new RestrictionsBlockDevicesPage());
				}
				catch (Exception)
				{
				}
			};

			imageBlockDevices.GestureRecognizers.Add(blockDevicesTapped);
			labelBlockDevices.GestureRecognizers.Add(blockDevicesTapped);

			grid.Children.Add(imageBlockDevices, 0, rowToAddAt);
			grid.Children.Add(labelBlockDevices, 1, rowToAddAt);
			// With no switch in this row, the label spans columns 1 to 6.
			Grid.SetColumnSpan(labelBlockDevices, 6);
		}

		/// <summary>
		/// Always adds the Block People row. Navigation to the people page depends on at least one
		/// user group existing.
		/// </summary>
		private void Populate_BlockPeople()
		{
			int rowToAddAt = grid.RowDefinitions.Count;
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
			labelBlockPeople = new Label
			{
				FormattedText = TitleDetail("Block People", "Pause, unpause and schedule people"),
				Margin = 5,
				VerticalTextAlignment = TextAlignment.Center
			};
			imageBlockPeople = new Image
			{
				Source = "menuBlockPeopleIcon.png",
				WidthRequest = widthOfCell,
				HeightRequest = widthOfCell,
				MinimumHeightRequest = widthOfCell,
				MinimumWidthRequest = widthOfCell,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};
			if (Device.Idiom != TargetIdiom.Desktop) imageBlockPeople.Margin = App.TabletMargin;

			var blockPeopleTapped = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1,
			};
			blockPeopleTapped.Tapped += (s, args) =>
			{

				// With zero user groups the page is not opened and a toast is shown instead.
				if (App.AppData.UsersGroups.Count == 0)
				{
					DependencyService.Resolve<IToastMessage>().LongAlert("Create People profiles first");
				}
				else
				{
					Navigation.PushAsync(new RestrictionsBlockPeoplePage());
				}
			};
			imageBlockPeople.GestureRecognizers.Add(blockPeopleTapped);
			labelBlockPeople.GestureRecognizers.Add(blockPeopleTapped);

			grid.Children.Add(imageBlockPeople, 0, rowToAddAt);
			grid.Children.Add(labelBlockPeople, 1, rowToAddAt);
			Grid.SetColumnSpan(labelBlockPeople, 6);
		}

		/// <summary>
		/// Adds the Block Apps row only when the router reports IsBlockAppsAvailable.
		/// </summary>
		private void Populate_BlockApps()
		{
			if (App.AppData.RouterDetails.IsBlockAppsAvailable)
			{
				int rowToAddAt = grid.RowDefinitions.Count;
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
				labelBlockApps = new Label
				{
					FormattedText = TitleDetail("Block Apps", "Pause or unpause apps"),
					Margin = 5,
					VerticalTextAlignment = TextAlignment.Center
				};
				imageBlockApps = new Image
				{
					Source = "menu_BlockApps.png",
					VerticalOptions = LayoutOptions.Center,
					Aspect = Aspect.AspectFit
				};
				if (Device.Idiom != TargetIdiom.Desktop) imageBlockApps.Margin = App.TabletMargin;

				var blockAppsTapped = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1,
				};
				blockAppsTapped.Tapped += (s, args) =>
				{
					try
					{
						Navigation.PushAsync(new RestrictionsBlockAppsPage());
					}
					catch (Exception)
					{
					}
				};
				imageBlockApps.GestureRecognizers.Add(blockAppsTapped);
				labelBlockApps.GestureRecognizers.Add(blockAppsTapped);

				grid.Children.Add(imageBlockApps, 0, rowToAddAt);
				grid.Children.Add(labelBlockApps, 1, rowToAddAt);
				Grid.SetColumnSpan(labelBlockApps, 6);
			}
		}

		/// <summary>
		/// Adds the Block by the Button row unconditionally. Its tap opens a modal page rather than
		/// pushing onto the navigation stack.
		/// </summary>
		private void Populate_BlockByTheButton()
		{
			int rowToAddAt = grid.RowDefinitions.Count;
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
			labelBlockByButton = new Label
			{
				FormattedText = TitleDetail("Block by the Button", "♫ Push the Button"),
				Margin = 5,
				VerticalTextAlignment = TextAlignment.Center
			};
			imageBlockByButton = new Image
			{
				Source = "menuBlockButton2.png",
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};
			if (Device.Idiom != TargetIdiom.Desktop) imageBlockByButton.Margin = App.TabletMargin;

			var blockByButtonTapped = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1,
			};
			blockByButtonTapped.Tapped += (s, args) =>
			{
				try
				{
					// Like Block People, this needs at least one user group; with none, the toast
					// is shown and nothing is opened.
					if (App.AppData.UsersGroups.Count == 0)
					{
						DependencyService.Resolve<IToastMessage>().LongAlert("Create People profiles first");
					}
					else
					{
						Navigation.PushModalAsync(new RestrictionsBlockByButtonCarasoulPage());
					}
				}
				catch (Exception)
				{
				}
			};
			imageBlockByButton.GestureRecognizers.Add(blockByButtonTapped);
			labelBlockByButton.GestureRecognizers.Add(blockByButtonTapped);

			grid.Children.Add(imageBlockByButton, 0, rowToAddAt);
			grid.Children.Add(labelBlockByButton, 1, rowToAddAt);
			Grid.SetColumnSpan(labelBlockByButton, 6);
		}

		/// <summary>
		/// Adds the Schedules row only when scheduling is done by the router (ScheduleType.Router).
		/// </summary>
		private void Populate_Schedules()
		{
			if (App.AppData.RouterDetails.SchedulerType == WiFiController.Models.RouterModels.ScheduleType.Router)
			{
				int rowToAddAt = grid.RowDefinitions.Count;
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
				labelSchedules = new Label
				{
					FormattedText = TitleDetail(AppResource.TextSchedules, "Create downtime schedules"),
					Margin = 5,
					VerticalTextAlignment = TextAlignment.Center
				};

				imageSchedules = new Image
				{
					Source = "menu_SchedulesIcon_Purple.png",
					VerticalOptions = LayoutOptions.Center,
					Aspect = Aspect.AspectFit
				};
				if (Device.Idiom != TargetIdiom.Desktop) imageSchedules.Margin = App.TabletMargin;

				var schedulesTapped = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1,
				};
				schedulesTapped.Tapped += (s, args) =>
				{
					try
					{
						// Without purchase gating the schedule page opens directly. With gating it
						// opens only if restrictions are purchased; otherwise the shop page is
						// pushed instead.
						if (!App.IsBlockingIAP)
						{
							Navigation.PushAsync(new SchedulePage());
						}
						else
						{
							if (App.MyAppIAPInventory.IsRestrictionsPurchased)
							{
								Navigation.PushAsync(new SchedulePage());
							}
							else
							{
								Navigation.PushAsync(new Shop.BuyOurProductsPage());
							}
						}
					}
					catch (Exception)
					{
					}
				};
				imageSchedules.GestureRecognizers.Add(schedulesTapped);
				labelSchedules.GestureRecognizers.Add(schedulesTapped);

				grid.Children.Add(imageSchedules, 0, rowToAddAt);
				grid.Children.Add(labelSchedules, 1, rowToAddAt);
				Grid.SetColumnSpan(labelSchedules, 6);
			}
		}

		/// <summary>
		/// Always adds the Always Allowed row. Block All depends on this list containing at least
		/// one device.
		/// </summary>
		private void Populate_AlwaysAllowed()
		{
			int rowToAddAt = grid.RowDefinitions.Count;
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
			labelAlwaysAllowed = new Label
			{
				FormattedText = TitleDetail(AppResource.TextAlwaysAllowed, "Set devices that do not apply to restrictions"),
				Margin = 5,
				VerticalTextAlignment = TextAlignment.Center
			};
			imageAlwaysAllowed = new Image
			{
				Source = "menu_AlwaysAllowedIcon_Green.png",
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};
			if (Device.Idiom != TargetIdiom.Desktop) imageAlwaysAllowed.Margin = App.TabletMargin;

			var alwaysAllowedTapped = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1,
			};
			alwaysAllowedTapped.Tapped += (s, args) =>
			{
				try
				{
					Navigation.PushAsync(new RestrictionsAlwaysAllowedPage());
				}
				catch (Exception)
				{
				}
			};
			imageAlwaysAllowed.GestureRecognizers.Add(alwaysAllowedTapped);
			labelAlwaysAllowed.GestureRecognizers.Add(alwaysAllowedTapped);

			grid.Children.Add(imageAlwaysAllowed, 0, rowToAddAt);
			grid.Children.Add(labelAlwaysAllowed, 1, rowToAddAt);
			Grid.SetColumnSpan(labelAlwaysAllowed, 6);
		}

		/// <summary>
		/// Adds the WiFi Time Reward row only when the router supports time-extension tokens.
		/// </summary>
		private void Populate_WiFiRewards()
		{
			if (App.AppData.RouterDetails.IsTimeExtendTokenAvailable) // WiFi Token
			{
				int rowToAddAt = grid.RowDefinitions.Count;
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
				imageRewardWiFi = new Image
				{
					Source = "menu_TimeExtendIcon.png",
					VerticalOptions = LayoutOptions.Center,
					Aspect = Aspect.AspectFit
				};
				if (Device.Idiom != TargetIdiom.Desktop) imageRewardWiFi.Margin = App.TabletMargin;

				labelRewardWiFi = new Label
				{
					FormattedText = TitleDetail("WiFi Time Reward", "Reward chores and homework"),
					Margin = 5,
					VerticalTextAlignment = TextAlignment.Center
				};

				var alwaysWiFiToken = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1,
				};
				alwaysWiFiToken.Tapped += (s, args) =>
				{
					try
					{
						Navigation.PushAsync(new RestrictionsWiFiTokenExtend());
					}
					catch (Exception)
					{
					}
				};
				imageRewardWiFi.GestureRecognizers.Add(alwaysWiFiToken);
				labelRewardWiFi.GestureRecognizers.Add(alwaysWiFiToken);

				grid.Children.Add(imageRewardWiFi, 0, rowToAddAt);
				grid.Children.Add(labelRewardWiFi, 1, rowToAddAt);
				Grid.SetColumnSpan(labelRewardWiFi, 6);
			}
		}


		/// <summary>
		/// Builds the three large buttons for FirewallRules routers. It must run before the
		/// constructor sets the content, because that code places blockingStack directly.
		/// </summary>
		private void Populate_SkyNowTv()
		{
			try
			{
				// Reading index 0 throws when the schedule list is empty or unavailable. In that
				// case a new Schedule is used and isScheduleSupport stays false.
				routerSchedule = App.AppData.Schedules[0];
				isScheduleSupport = true;
			}
			catch (Exception)
			{
				routerSchedule = new Schedule();
			}

			// Each button is 2 × widthOfCell square. With a cell of 90 that is 180, so the three
			// buttons take 540 units of width.
			scheduleImageBtn = new Image
			{
				Source = "scheduleBtn.png",
				Aspect = Aspect.AspectFit,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = widthOfCell * 2,
				HeightRequest = widthOfCell * 2,
				MinimumHeightRequest = widthOfCell * 2,
				MinimumWidthRequest = widthOfCell * 2
			};
			if (Device.Idiom != TargetIdiom.Desktop) scheduleImageBtn.Margin = App.TabletMargin;
			pauseImageBtn = new Image
			{
				Source = "pauseBtn.png",
				Aspect = Aspect.AspectFit,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = widthOfCell * 2,
				HeightRequest = widthOfCell * 2,
				MinimumHeightRequest = widthOfCell * 2,
				MinimumWidthRequest = widthOfCell * 2
			};
			if (Device.Idiom != TargetIdiom.Desktop) pauseImageBtn.Margin = App.TabletMargin;
			playImageBtn = new Image
			{
				Source = "playBtn.png",
				Aspect = Aspect.AspectFit,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = widthOfCell * 2,
				HeightRequest = widthOfCell * 2,
				MinimumHeightRequest = widthOfCell * 2,
				MinimumWidthRequest = widthOfCell * 2
			};
			if (Device.Idiom != TargetIdiom.Desktop) playImageBtn.Margin = App.TabletMargin;


			// The recognizers are kept in fields so that UpdateUiAction can remove, and the
			// completion handler can re-add, these exact instances.
			scheduleImageTapped = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1,
			};
			scheduleImageTapped.Tapped += (s, args) =>
			{
				ScheduleImageBtn_Clicked(s, args);
			};

			pauseImageTapped = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1,
			};
			pauseImageTapped.Tapped += (s, args) =>
			{
				PauseImageBtn_Clicked(s, args);
			};

			playImageTapped = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1,
			};
			playImageTapped.Tapped += (s, args) =>
			{
				PlayImageBtn_Clicked(s, args);
			};


			scheduleImageBtn.GestureRecognizers.Add(scheduleImageTapped);
			pauseImageBtn.GestureRecognizers.Add(pauseImageTapped);
			playImageBtn.GestureRecognizers.Add(playImageTapped);

			// The three buttons sit side by side in schedule, pause, play order, centred above the
			// grid.
			blockingStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
				Children =
				{
					scheduleImageBtn,
					pauseImageBtn,
					playImageBtn
				}
			};
		}


		/// <summary>
		/// Adds a purchase row only when the store product list and the restrictions product are
		/// both present and that product's id is not among the purchased ids. Otherwise the method
		/// returns without adding any row.
		/// </summary>
		private void Populate_InAppPurchases_Buy()
		{
			if (App.MyAppIAPInventory.InAppProductsAvailableFromAppStore == null)
			{
				return;
			}

			if (App.MyAppIAPInventory.RestrictionsUnlockedProduct == null)
			{
				return;
			}

			if (!App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(App.MyAppIAPInventory.RestrictionsUnlockedProduct.ProductId))
			{

				int rowToAddAt = grid.RowDefinitions.Count;
				// This row is Auto height, not widthOfCell, so it fits the two-line text and the
				// button.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

				var screenBuyTapped = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1,
				};
				// The tap handler and the price button both start the same purchase flow for the
				// restrictions product.
				screenBuyTapped.Tapped += async (s, args) =>
				{
					await iapClicked(App.MyAppIAPInventory.RestrictionsUnlockedProduct);

				};

				var imageOfProductIcon = new Image
				{
					Source = "menu_blockAllIcon_Red.png",
				};
				if (Device.Idiom != TargetIdiom.Desktop) imageOfProductIcon.Margin = App.TabletMargin;

				if (Device.Idiom != TargetIdiom.Desktop) imageOfProductIcon.Margin = App.TabletMargin;
				imageOfProductIcon.GestureRecognizers.Add(screenBuyTapped);

				string restrictionsDetailTest = "";
				// The description depends on the scheduler type and guest network support. For
				// example, ScheduleType.Router with a guest network gives "Pause, Play and
				// Schedule any devices, toggle Guest WiFi". Any combination not matched above
				// falls through to "Pause and Play Devices".
				if (App.AppData.RouterDetails.SchedulerType == ScheduleType.Router && App.AppData.RouterDetails.IsGuestNetworkAvailable)
				{
					restrictionsDetailTest = "Pause, Play and Schedule any devices, toggle Guest WiFi";
				}
				else if (App.AppData.RouterDetails.SchedulerType == ScheduleType.Router && !App.AppData.RouterDetails.IsGuestNetworkAvailable)
				{
					restrictionsDetailTest = "Pause, Play and Schedule devices";
				}
				else if (App.AppData.RouterDetails.SchedulerType == ScheduleType.App && App.AppData.RouterDetails.IsGuestNetworkAvailable)
				{
					restrictionsDetailTest = "Pause, Play and toggle Guest WiFi";
				}
				else
				{
					restrictionsDetailTest = "Pause and Play Devices";
				}


				// Uses the helper's TitleDetail overload, which takes explicit font sizes, rather
				// than this page's own TitleDetail.
				var restrictionsDetail = new Label
				{
					FormattedText = Helpers.GridCellFormattedTextHelper.TitleDetail(restrictionsDetailTest, App.FontSizeLarge, "single payment", App.FontSizeMedium),
					Margin = 5,
					VerticalTextAlignment = TextAlignment.Center
				};
				restrictionsDetail.GestureRecognizers.Add(screenBuyTapped);


				// The button text is the store's localized price string for the product.
				var hiddenProductsBuyButton = new Button
				{
					Text = App.MyAppIAPInventory.RestrictionsUnlockedProduct.LocalizedPrice,
					VerticalOptions = LayoutOptions.Center,
					BackgroundColor = Color.Green,
					TextColor = Color.White,
					FontSize = App.FontSizeLarge
				};
				hiddenProductsBuyButton.Clicked += async (s, e) =>
				{

					await iapClicked(App.MyAppIAPInventory.RestrictionsUnlockedProduct);


				};

				// The description takes columns 0 to 3 and the price button takes columns 4 to 6.
				grid.Children.Add(restrictionsDetail, 0, rowToAddAt);
				Grid.SetColumnSpan(restrictionsDetail, 4);
				grid.Children.Add(hiddenProductsBuyButton, 4, rowToAddAt);
				Grid.SetColumnSpan(hiddenProductsBuyButton, 3);

			}
		}

		/// <summary>
		/// Awaits InAppPurchaseHelper.DoIAPPurchase for the given product. Both purchase triggers
		/// in the row go through this method.
		/// </summary>
		private async Task iapClicked(Plugin.InAppBilling.InAppBillingProduct itemToPurchase)
		{
			await InAppPurchaseHelper.DoIAPPurchase(itemToPurchase);
		}
		#endregion

		#region Schedule
		/// <summary>
		/// Sets the router to Unrestrict. It returns silently when purchases are required but not
		/// made. When ConnectivityHelper says the phone is not on the user's WiFi, it replaces the
		/// whole MainPage with an error page and does nothing else.
		/// </summary>
		private void PlayImageBtn_Clicked(object sender, EventArgs e)
		{
			if (App.IsBlockingIAP)
			{
				if (!App.MyAppIAPInventory.IsRestrictionsPurchased)
				{
					return;
				}
			}
			if (!ConnectivityHelper.IsMyWifi())
			{
				Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
				return;
			}
			Task.Factory.StartNew(() =>
			{

				// The completion subscription is queued to the main thread before the UI change is
				// queued, and both come before Restrict runs on the background thread.
				MainThread.BeginInvokeOnMainThread(() =>
				{
					MessagingCenter.Subscribe<object>(this, "RouterRestrictionsCompleted",
					(senderMessage) =>
					{
						MainThread.BeginInvokeOnMainThread(() =>
						{
							// Unsubscribing first makes this a one-shot handler, so each tap
							// reacts to only one completion message.
							MessagingCenter.Unsubscribe<object>(this, "RouterRestrictionsCompleted");
							// Clearing the flag must happen before UpdateUi, because UpdateUi does
							// nothing while an animation is marked as running. The same cleared
							// flag ends the fade loop after its current cycle.
							this.isAnimating = false;
							UpdateUi();
							// These re-add the recognizers that UpdateUiAction removed, so the
							// buttons become tappable again only after the router reports
							// completion.
							scheduleImageBtn.GestureRecognizers.Add(scheduleImageTapped);
							pauseImageBtn.GestureRecognizers.Add(pauseImageTapped);
							playImageBtn.GestureRecognizers.Add(playImageTapped);
						});
					});
				});




				try
				{
					MainThread.BeginInvokeOnMainThread(() =>
					{

						// UpdateUiAction removes the tap recognizers at once and tints the play
						// button green before the router call finishes. This prevents a second tap
						// from starting another Restrict while this one runs.
						this.UpdateUiAction(RestrictMode.Unrestrict);
						StartAnimationUnrestrictAsync();
					});
					// This router call runs synchronously on the background task. Only
					// SystemException-derived errors are caught, and the UI is left as already
					// updated.
					WiFiControl.Restrict(WiFiController.Models.RouterModels.RestrictMode.Unrestrict);
				}
				catch (SystemException)
				{
				}
			});
		}

		/// <summary>
		/// Same flow as PlayImageBtn_Clicked, but requests RestrictMode.Block and pulses the pause
		/// button.
		/// </summary>
		private void PauseImageBtn_Clicked(object sender, EventArgs e)
		{
			if (App.IsBlockingIAP)
			{
				if (!App.MyAppIAPInventory.IsRestrictionsPurchased)
				{
					return;
				}
			}
			if (!ConnectivityHelper.IsMyWifi())
			{
				Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
				return;
			}
			Task.Factory.StartNew(() =>
			{

				MainThread.BeginInvokeOnMainThread(() =>
				{
					MessagingCenter.Subscribe<object>(this, "RouterRestrictionsCompleted",
					(senderMessage) =>
					{
						MainThread.BeginInvokeOnMainThread(() =>
						{
							MessagingCenter.Unsubscribe<object>(this, "RouterRestrictionsCompleted");
							this.isAnimating = false;
							UpdateUi();
							scheduleImageBtn.GestureRecognizers.Add(scheduleImageTapped);
							pauseImageBtn.GestureRecognizers.Add(pauseImageTapped);
							playImageBtn.GestureRecognizers.Add(playImageTapped);
						});
					});
				});

				try
				{
					MainThread.BeginInvokeOnMainThread(() =>
					{
						this.UpdateUiAction(RestrictMode.Block);
						StartAnimationBlockAsync();
					});

					WiFiControl.Restrict(WiFiController.Models.RouterModels.RestrictMode.Block);
				}
				catch (SystemException)
				{
				}
			});
		}

		/// <summary>
		/// Same flow as PlayImageBtn_Clicked, but requests RestrictMode.Schedule and pulses the
		/// schedule button.
		/// </summary>
		private void ScheduleImageBtn_Clicked(object sender, EventArgs e)
		{
			if (App.IsBlockingIAP)
			{
				if (!App.MyAppIAPInventory.IsRestrictionsPurchased)
				{
					return;
				}
			}
			if (!ConnectivityHelper.IsMyWifi())
			{
				Application.Current.MainPage = new NavigationPage(new ErrorNotYourWiFiPage());
				return;
			}
			Task.Factory.StartNew(() =>
			{

				MainThread.BeginInvokeOnMainThread(() =>
				{
					MessagingCenter.Subscribe<object>(this, "RouterRestrictionsCompleted",
					(senderMessage) =>
					{
						MainThread.BeginInvokeOnMainThread(() =>
						{
							MessagingCenter.Unsubscribe<object>(this, "RouterRestrictionsCompleted");
							this.isAnimating = false;
							UpdateUi();
							scheduleImageBtn.GestureRecognizers.Add(scheduleImageTapped);
							pauseImageBtn.GestureRecognizers.Add(pauseImageTapped);
							playImageBtn.GestureRecognizers.Add(playImageTapped);
						});
					});
				});

				try
				{
					MainThread.BeginInvokeOnMainThread(() =>
					{
						this.UpdateUiAction(RestrictMode.Schedule);
						StartAnimationScheduleAsync();
					});
					WiFiControl.Restrict(WiFiController.Models.RouterModels.RestrictMode.Schedule);
				}
				catch (SystemException)
				{
				}
			});
		}


		/// <summary>
		/// Pulses the play button until isAnimating is cleared. Each cycle lasts 200 + 250 + 200 +
		/// 250 = 900 ms. The flag is checked only at the top of each cycle, so the current cycle
		/// always finishes, leaving the button fully visible at opacity 1.
		/// </summary>
		private async void StartAnimationUnrestrictAsync()
		{

			// If another loop already set the flag, this call does nothing, so two buttons never
			// pulse together.
			if (!isAnimating)
			{
				isAnimating = true;
				while (isAnimating)
				{
					await Task.Delay(200);
					await playImageBtn.FadeTo(0, 250);
					await Task.Delay(200);
					await playImageBtn.FadeTo(1, 250);
				}
			}
		}

		/// <summary>
		/// Same loop as StartAnimationUnrestrictAsync, applied to the pause button.
		/// </summary>
		private async void StartAnimationBlockAsync()
		{

			if (!isAnimating)
			{
				isAnimating = true;
				while (isAnimating)
				{
					await Task.Delay(200);
					await pauseImageBtn.FadeTo(0, 250);
					await Task.Delay(200);
					await pauseImageBtn.FadeTo(1, 250);
				}
			}
		}

		/// <summary>
		/// Same loop as StartAnimationUnrestrictAsync, applied to the schedule button.
		/// </summary>
		private async void StartAnimationScheduleAsync()
		{

			if (!isAnimating)
			{
				isAnimating = true;
				while (isAnimating)
				{
					await Task.Delay(200);
					await scheduleImageBtn.FadeTo(0, 250);
					await Task.Delay(200);
					await scheduleImageBtn.FadeTo(1, 250);
				}
			}
		}
		#endregion

		/// <summary>
		/// Handles the Block All switch, with e.Value as the requested state. On routers other than
		/// BTSmartHub2, at least one known device must be marked Unblockable; otherwise the switch
		/// is set back to off with a toast and the router is not contacted.
		/// </summary>
		private static void BlockAllToggleSwitch_Toggled(object sender, ToggledEventArgs e)
		{
			if (!App.AppData.AllKnownDevices.Any(m => m.Unblockable) && App.RouterResponse.RouterDetectionResponse.RouterTypeCode != WiFiController.Models.RouterDetection.RouterTypeCode.BTSmartHub2)
			{
				DependencyService.Resolve<IToastMessage>().LongAlert("Set your device as an 'Always Allowed' before using Block All!");

				(sender as Switch).IsToggled = false;
				return;
			}
			/* Wrapping Blocking All in a Task(They have to run in seperated threads as there are popups)  */
			Task.Factory.StartNew(() =>
			{
				// The popup is shown on the main thread while BlockAll and Restrictions run on
				// this background task.
				PopupOverlay blockingModePopup = new PopupOverlay("Configuring Router\nBlocking All...", "Please Wait");
				try
				{
					MainThread.BeginInvokeOnMainThread(() =>
					{

						Application.Current.MainPage.Navigation.ShowPopup(blockingModePopup);
					});

					// Restrictions is called right after BlockAll, so the controller's view of the
					// router's restrictions includes the new Block All state.
					App.Controller.BlockAll(e.Value);
					App.Controller.Restrictions();
					// When the router reports Block All support, the stored status is read back
					// from the router instead of trusting e.Value. Otherwise the requested value
					// is stored as is. Both paths persist the state under BLOCK_ALL_STATE.
					if (App.AppData.RouterDetails.IsBlockAllAvailable)
					{
						App.AppData.BlockAllStatus = App.Controller.IsBlockAllEnabled();
						Preferences.Set(AppPreferencies.BLOCK_ALL_STATE, App.AppData.BlockAllStatus);

						if (App.IsBlockingIAP)
						{
							// The purchase restore and the return to MainPageCS happen only when
							// Block All is being turned off on a BTSmartHub2 while purchase gating
							// is on.
							if (!e.Value)
							{
								if (App.RouterResponse.RouterDetectionResponse.RouterTypeCode == WiFiController.Models.RouterDetection.RouterTypeCode.BTSmartHub2)
								{
									InAppPurchaseHelper.DoIAPRestore(false).GetAwaiter().GetResult();

									// to kick back to the MainPage as restsrtictions can no longer be used and cancel IAP
									Application.Current.MainPage = new MainPageCS();
								}
							}
						}
					}
					else
					{
						Preferences.Set(AppPreferencies.BLOCK_ALL_STATE, e.Value);
						App.AppData.BlockAllStatus = e.Value;
					}



				}
				catch (Exception)
				{
					MainThread.BeginInvokeOnMainThread(() =>
					{
						var toggleSwitch = sender as Switch;
						if (toggleSwitch != null)
						{
							// The handler is detached while the switch is reset to the last stored
							// status. Without this, the reset would raise Toggled and start
							// another router call.
							toggleSwitch.Toggled -= BlockAllToggleSwitch_Toggled;
							toggleSwitch.IsToggled = App.AppData.BlockAllStatus;
							toggleSwitch.Toggled += BlockAllToggleSwitch_Toggled;
						}
						DependencyService.Resolve<IToastMessage>().LongAlert("Could not configure the router. Please try again.");
					});
				}
				finally
				{
					// Runs on success and on failure, so the popup is always dismissed once the
					// router calls end.
					MainThread.BeginInvokeOnMainThread(() => blockingModePopup.PopupDismiss());
				}

			});
		}
		/// <summary>
		/// Builds a title span in bold, large, primary colour, using an empty string when the title
		/// is null. It then adds a medium, secondary-colour detail span only when detail is
		/// non-empty. For example, ("Block Apps", "Pause or unpause apps") renders as two lines,
		/// while ("Block ALL Devices", "") renders the title alone.
		/// </summary>
		private FormattedString TitleDetail(string title, string detail)
		{
			var cell = new FormattedString();
			cell.Spans.Add(new Span
			{
				Text = title ?? "",
				ForegroundColor = (Color)Application.Current.Resources["TextPrimaryColor"],
				FontAttributes = FontAttributes.Bold,
				FontSize = App.FontSizeLarge,
			});

			// The newline is added only together with the detail, so a title-only cell has no
			// trailing blank line.
			if (!string.IsNullOrEmpty(detail))
			{
				cell.Spans.Add(new Span
				{
					Text = "\n" + detail,
					FontAttributes = FontAttributes.None,
					FontSize = App.FontSizeMedium,
					ForegroundColor = (Color)Application.Current.Resources["TextSecondaryColor"],
				});
			}
			return cell;
		}

		#region Anim
		/// <summary>
		/// Repaints the three FirewallRules buttons from the router's reported RouterRestriction.
		/// It does nothing for other blocking modes or while a fade loop is running. The active
		/// mode's button is coloured and the other two are light gray; Mixed, where no single mode
		/// applies, tints all three gray.
		/// </summary>
		private void UpdateUi()
		{
			if (App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules)
			{
				if (!isAnimating)
				{
					// Existing tints are cleared first, because each call adds a new
					// TintImageEffect and the effects would otherwise pile up.
					scheduleImageBtn.Effects.Clear();
					pauseImageBtn.Effects.Clear();
					playImageBtn.Effects.Clear();

					switch (App.AppData.RouterDetails.RouterRestriction)
					{
						case RestrictMode.Block:
							scheduleImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
							pauseImageBtn.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
							playImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
							break;
						case RestrictMode.Schedule:
							Color colorToUse;
							try
							{
								// The schedule button is red only when a real schedule was found
								// and the controller reports it active. If no schedule was found,
								// or the check throws, LinkColor is used.
								if (isScheduleSupport)
								{
									colorToUse = App.Controller.IsScheduleActive(routerSchedule) ? (Color)Application.Current.Resources["AppRed"] : (Color)Application.Current.Resources["LinkColor"];
								}
								else
								{
									colorToUse = (Color)Application.Current.Resources["LinkColor"];
								}
							}
							catch (Exception)
							{
								colorToUse = (Color)Application.Current.Resources["LinkColor"];
							}
							scheduleImageBtn.Effects.Add(new TintImageEffect { TintColor = colorToUse });
							pauseImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
							playImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
							break;
						case RestrictMode.Unrestrict:
							scheduleImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
							pauseImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
							playImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.Green });
							break;
						case RestrictMode.Mixed:
							scheduleImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
							pauseImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
							playImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
							break;
						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Called on the main thread right after a button tap. It disables all three buttons by
		/// removing their tap recognizers, then tints them for the requested mode rather than the
		/// router's reported one. The tint switch matches UpdateUi, so the buttons show the
		/// intended state while the router call is in progress.
		/// </summary>
		private void UpdateUiAction(RestrictMode restrictMode)
		{
			if(App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules)
			{
				try
				{
					// Each removal is wrapped on its own, so a failure on one button does not stop
					// the others being removed or the repaint.
					scheduleImageBtn.GestureRecognizers.Remove(scheduleImageTapped);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}
				try
				{
					pauseImageBtn.GestureRecognizers.Remove(pauseImageTapped);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}
				try
				{
					playImageBtn.GestureRecognizers.Remove(playImageTapped);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}

				scheduleImageBtn.Effects.Clear();
				pauseImageBtn.Effects.Clear();
				playImageBtn.Effects.Clear();

				switch (restrictMode)
				{
					case RestrictMode.Block:
						scheduleImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
						pauseImageBtn.Effects.Add(new TintImageEffect { TintColor = (Color)Application.Current.Resources["AppRed"] });
						playImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
						break;
					case RestrictMode.Schedule:
						Color colorToUse;
						try
						{
							if (isScheduleSupport)
							{
								colorToUse = App.Controller.IsScheduleActive(routerSchedule) ? (Color)Application.Current.Resources["AppRed"] : (Color)Application.Current.Resources["LinkColor"];
							}
							else
							{
								colorToUse = (Color)Application.Current.Resources["LinkColor"];
							}
						}
						catch (Exception)
						{
							colorToUse = (Color)Application.Current.Resources["LinkColor"];
						}
						scheduleImageBtn.Effects.Add(new TintImageEffect { TintColor = colorToUse });
						pauseImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
						playImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
						break;
					case RestrictMode.Unrestrict:
						scheduleImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
						pauseImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
						playImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.Green });
						break;
					case RestrictMode.Mixed:
						scheduleImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
						pauseImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
						playImageBtn.Effects.Add(new TintImageEffect { TintColor = Color.LightGray });
						break;
					default:
						break;
				}

			}
		}
		#endregion

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		/// <summary>
		/// Repaints on every appearance, so returning from a child page shows the router's current
		/// restriction. This has no visible effect outside FirewallRules mode.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			this.UpdateUi();
		}
	}
}
