using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WiFiController.Localization.Resources;
using WiFiController.Models.RouterDetection;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.InAppPurchaseHelpers;
using WiFiControllerXamarinFormsProto.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto;

namespace WiFiControllerXamarinFormsProto.Login
{
	public class LoginSuccessRunSetupWizard : ContentPage
	{
		private ActivityIndicator activityIndicator;
		private Grid statusGrid;
		private string errorLog = ""; // for Support - do not translate.

		private int rowId;
		private double widthOfCell;
		private ScrollView scrollView;

		public LoginSuccessRunSetupWizard()
		{
			//add a fancy background:
			BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

			//Layout the screen:
			statusGrid = new Grid();
			widthOfCell = App.ScreenWidth / 8;
			widthOfCell *= App.FontScaleInformation;

			//Set the number of columns and their widths:
			statusGrid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1, GridUnitType.Star)
			});
			statusGrid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(3, GridUnitType.Star)
			});
			statusGrid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(3, GridUnitType.Star)
			});
			statusGrid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new GridLength(1, GridUnitType.Star)
			});
			Label headerNameLabel = new Label
			{
				Text = "Setup Wizard",
				TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
				FontAttributes = FontAttributes.Bold,
				FontSize = 25,
			};

			//Add a new row to the grid for each line of information:
			statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

			//Add the Label to the grid
			statusGrid.Children.Add(headerNameLabel, 1, rowId);
			Grid.SetColumnSpan(headerNameLabel, 3);

			// increment the RowId.
			rowId++;

			Label successLabel = new Label
			{
				Text = AppResource.TextLoginSuccessful,
				FontAttributes = FontAttributes.Bold,
				FontSize = App.FontSizeLarge,
				TextColor = Color.DarkGreen
			};

			//Add a new row to the grid for each line of information:
			statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
			
			//Add the Label to the grid
			statusGrid.Children.Add(successLabel, 1, rowId);
			Grid.SetColumnSpan(successLabel, 3);

			rowId++;

			Label setupWizardLabel = new Label
			{
				Text = "Running Setup Wizard...",
				TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
				FontAttributes = FontAttributes.Bold,
				FontSize = App.FontSizeLarge,
				VerticalTextAlignment = TextAlignment.Center
			};

			//Add a new row to the grid for each line of information:
			statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

			//Add the Label to the grid
			statusGrid.Children.Add(setupWizardLabel, 1, rowId);
			Grid.SetColumnSpan(setupWizardLabel, 3);

			//add a spinner
			activityIndicator = new ActivityIndicator
			{
				IsRunning = true,
				Color = (Color)Application.Current.Resources["LinkColor"],
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
			};

			statusGrid.Children.Add(activityIndicator, 3, rowId);

			// increment the RowId.
			rowId++;

			//setup the overall look of the grid
			statusGrid.Margin = 20;

			scrollView = new ScrollView
			{
				Content = statusGrid,
				Padding = new Thickness(0, 8, 0, 16),
			};

			Content = scrollView;
		}

		private Image GetResultIcon(bool success)
		{
			var returnValue = new Image
			{
				Source = success ? "iconAlwaysAllowed.png" : "boltscrew_dismiss.png",
				BackgroundColor = Color.Transparent,
				WidthRequest = widthOfCell,
				MinimumWidthRequest = widthOfCell,
				HeightRequest = widthOfCell,
				MinimumHeightRequest = widthOfCell,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};

			return returnValue;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			var thread = new Task(() =>
			{
				try
				{
					ScanAndNavToSelectControllerDevice().GetAwaiter().GetResult();
				}
				catch (Exception ex)
				{
					//errors not handled in ScanAndNavToSelectControllerDevice let the user retry or continue
					ShowSetupFailedOptions(ex);
				}
			});
			thread.Start();
		}

		private async Task<bool> ScanAndNavToSelectControllerDevice()
		{
			var overallResult = true;

			if (App.RouterResponse.RouterDetectionResponse.RouterTypeCode != RouterTypeCode.Unknown_Subscriber)
			{
				try
				{
					App.Controller.Login();
				}
				catch (Exception ex)
				{
					errorLog = string.Format("Login Failed! {0}", ex);
				}
			}

			// step 1 - encrypting credentials
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var encryptingCredentialsLabel = new Label
				{
					Text = AppResource.TextEncryptingCredentials,
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(encryptingCredentialsLabel, 1, rowId);
				Grid.SetColumnSpan(encryptingCredentialsLabel, 2);

				var encryptingCredentialsIcon = GetResultIcon(true);
				statusGrid.Children.Add(encryptingCredentialsIcon, 3, rowId);

				rowId++;
			});

			// step 2 - restore any data
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var restoreDataLabel = new Label
				{
					Text = "Restoring any data",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(restoreDataLabel, 1, rowId);
				Grid.SetColumnSpan(restoreDataLabel, 2);
			});

			bool restoreDataResult = true;

			try
			{
				FileHelper.LoadDevicesGroupsSchedules();
			}
			catch (Exception ex)
			{
				errorLog += string.Format("Restoring previous data failed with {0}\n\n", ex);
				restoreDataResult = false;
				overallResult = true; // Even if there is no stored data we don't want to abort at this point.
			}

			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (App.AppData.AllKnownDevices.Count == 0)
				{
					restoreDataResult = false;
					overallResult = true; // Even if there is no stored data we don't want to abort at this point.
				}

				var restoreDataIcon = GetResultIcon(restoreDataResult);
				statusGrid.Children.Add(restoreDataIcon, 3, rowId);

				rowId++;
			});

			// step 3 - get device info
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var scanLabel = new Label
				{
					Text = "Getting Device Info",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(scanLabel, 1, rowId);
				Grid.SetColumnSpan(scanLabel, 2);
			});

			var scanResult = true;

			try
			{
				App.Controller.ScanForNewDevices();

				if (App.AppData.AllKnownDevices.Count == 0)
				{
					App.Controller.ScanForNewDevices(); // try again.
				}
			}
			catch (Exception ex)
			{
				errorLog += string.Format("Getting Device Info failed with {0}\n\n", ex);
				scanResult = false;
				overallResult = false;
			}


			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (App.AppData.AllKnownDevices.Count == 0)
				{
					scanResult = false;
					overallResult = false;
				}

				var scanIcon = GetResultIcon(scanResult);
				statusGrid.Children.Add(scanIcon, 3, rowId);

				rowId++;
			});

			App.IsConnectedLoose = true;

			// step 4 - Get Router Info
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var syncRouterLabel = new Label
				{
					Text = "Getting Router Info",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(syncRouterLabel, 1, rowId);
				Grid.SetColumnSpan(syncRouterLabel, 2);
			});

			bool syncRouterResult = true;

			try
			{
				App.Controller.SyncRouter();
			}
			catch (Exception ex)
			{
				errorLog += string.Format("Getting Router Info failed with {0}\n\n", ex);
				syncRouterResult = false;
				overallResult = false;
			}

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var syncRouterIcon = GetResultIcon(syncRouterResult);
				statusGrid.Children.Add(syncRouterIcon, 3, rowId);

				rowId++;
			});

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var routerStatusInfoLabel = new Label
				{
					Text = "Getting Router Status Info",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(routerStatusInfoLabel, 1, rowId);
				Grid.SetColumnSpan(routerStatusInfoLabel, 2);
			});

			bool routerStatusInfoLabelResult = true;

			try
			{
				App.AppData.RouterDetails.RouterStatus = App.Controller.RouterOnlineStatus();
			}
			catch (Exception ex)
			{
				errorLog += string.Format("Getting Router Status failed with {0}\n\n", ex);
				routerStatusInfoLabelResult = false;
				App.AppData.RouterDetails.RouterStatus = RouterStatus.Unknown;
				overallResult = false;
			}


			MainThread.BeginInvokeOnMainThread(() =>
			{
				var routerStatusInfoIcon = GetResultIcon(routerStatusInfoLabelResult);
				statusGrid.Children.Add(routerStatusInfoIcon, 3, rowId);

				rowId++;
			});

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var restrictionsLabel = new Label
				{
					Text = "Getting Current Restrictions",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(restrictionsLabel, 1, rowId);
				Grid.SetColumnSpan(restrictionsLabel, 2);
			});

			var restrictionsResult = true;


			try
			{
				if (App.AppData.RouterDetails.IsBlockAllAvailable)
				{
					App.AppData.BlockAllStatus = App.Controller.IsBlockAllEnabled();

					Preferences.Set(AppPreferencies.BLOCK_ALL_STATE, App.AppData.BlockAllStatus);
				}
			}
			catch (Exception ex)
			{
				errorLog += string.Format("Getting Current Restrictions IsBlockAllAvailable failed with {0}\n\n", ex);
				restrictionsResult = false;
				overallResult = false;
			}

			try
			{
				App.Controller.Restrictions();
			}
			catch (Exception ex)
			{
				errorLog += string.Format("Getting Current Restrictions failed with {0}\n\n", ex);
				restrictionsResult = false;
				overallResult = false;
			}

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var restrictionsIcon = GetResultIcon(restrictionsResult);
				statusGrid.Children.Add(restrictionsIcon, 3, rowId);

				rowId++;
			});

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var connectedDeviceLabel = new Label
				{
					Text = "Getting Connected Device Info",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(connectedDeviceLabel, 1, rowId);
				Grid.SetColumnSpan(connectedDeviceLabel, 2);
			});

			var connectedDevicesResult = true;

			try
			{
				App.Controller.ConnectedDevices();
			}
			catch (Exception ex)
			{
				errorLog += string.Format("Getting Connected Device Info failed with {0}\n\n", ex);
				connectedDevicesResult = false;
				overallResult = false;
			}

			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (App.AppData.AllKnownDevices.Count == 0)
				{
					errorLog += "Devices Detected = 0! Should have found at least one!\n\n";
					connectedDevicesResult = false;
					overallResult = false;
				}

				var connectedDevicesIcon = GetResultIcon(connectedDevicesResult);
				statusGrid.Children.Add(connectedDevicesIcon, 3, rowId);

				rowId++;
			});

			//At this point if we're in blocklist mode - we want to find out which devices are ok to block.
			//First Get AddressReservation devices:
			if (App.AppData.RouterDetails.BlockingMode == RouterBlockingMode.FirewallRules)
			{
				var lanDevices = App.Controller.GetAddressReservation();

				//For each scanned device - check if the device is in the lanDevices list
				for (int currentDevice = 0; currentDevice < App.AppData.AllKnownDevices.Count; currentDevice++)
				{
					//Check if the AddressReservation Device matches the scanned device
					try
					{
						if (lanDevices.Any(m => m.MacAddress.ToUpper() == App.AppData.AllKnownDevices[currentDevice].MacAddress.ToUpper()))
						{
							App.AppData.AllKnownDevices[currentDevice].Unblockable = false;
						}
						else
						{
							App.AppData.AllKnownDevices[currentDevice].Unblockable = true;
						}
					}
					catch (Exception)
					{
						App.AppData.AllKnownDevices[currentDevice].Unblockable = true;
					}
				}
			}

			// step 5 - initiliaze devices
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var wifiMacFilterLabel = new Label
				{
					Text = "WiFi MacFilter Initialize",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(wifiMacFilterLabel, 1, rowId);
				Grid.SetColumnSpan(wifiMacFilterLabel, 2);

				// lets get the label in view!
				scrollView.ScrollToAsync(0, wifiMacFilterLabel.Y, true);
			});

			var wifiMacFilterResult = true;

			try
			{
				App.Controller.WifiMacFilteringInitialize();
			}
			catch (Exception ex)
			{
				errorLog += string.Format("WiFi MacFilter Initialize failed with {0}\n\n", ex);
				wifiMacFilterResult = false;
				overallResult = false;
			}

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var wifiMacFilterIcon = GetResultIcon(wifiMacFilterResult);
				statusGrid.Children.Add(wifiMacFilterIcon, 3, rowId);

				rowId++;
			});

			// step 6 - set user device always allowed - do not care about result
			try
			{
				if (App.AppData.RouterDetails.BlockingMode != RouterBlockingMode.FirewallRules)
				{
					App.SetUsersDeviceAlwaysAllowed();
				}
			}
			catch (Exception)
			{
				//doesn't matter if it fails here.
			}

			// step 7 - get data schedules
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var scheduleInfoLabel = new Label
				{
					Text = "Getting Scheduled Info",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(scheduleInfoLabel, 1, rowId);
				Grid.SetColumnSpan(scheduleInfoLabel, 2);
				scrollView.ScrollToAsync(0, scheduleInfoLabel.Y, true);
			});

			var scheduleInfoResult = true;

			try
			{
				App.Controller.ScheduleSyncRouterSchedulesToModel();
			}
			catch (Exception ex)
			{
				errorLog += string.Format("Getting Scheduled Info failed with {0}\n\n", ex);
				scheduleInfoResult = false;
				overallResult = false;
			}

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var scheduleInfoIcon = GetResultIcon(scheduleInfoResult);
				statusGrid.Children.Add(scheduleInfoIcon, 3, rowId);

				rowId++;
			});

			// step 9 - restore Purchases
			if (App.IsBlockingIAP)
			{
				MainThread.BeginInvokeOnMainThread(() =>
				{
					var restorePurchasesLabel = new Label
					{
						Text = "Restoring Purchases",
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontSize = App.FontSizeMedium,
						VerticalTextAlignment = TextAlignment.Center,
					};

					//Add a new row to the grid for each line of information:
					statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

					//Add the Label to the grid
					statusGrid.Children.Add(restorePurchasesLabel, 1, rowId);
					Grid.SetColumnSpan(restorePurchasesLabel, 2);
				});

				var restorePurchaseResult = true;

				try
				{
					var runningTasks = new List<Task>();

					// Start Task to Restore Purchase
					var restorePurchaseTask = Task.Run(() => GetRestorePurchases());
					runningTasks.Add(restorePurchaseTask);

					// Start Task to count this launch
					var launchCounterTask = Task.Run(() =>
					{
						int launchCounter = AppLaunchCounter.IncrementLaunchCounter().GetAwaiter().GetResult();
						App.LaunchCounter = launchCounter;
						return launchCounter;
					});
					runningTasks.Add(launchCounterTask);

					try
					{
						Task.WaitAll(runningTasks.ToArray());
					}
					catch (Exception)
					{
						// Errors of the tasks do not stop the setup.
					}
				}
				catch (Exception ex)
				{
					errorLog += string.Format("Restoring Purchases failed with {0}\n\n", ex);
					overallResult = true;
				}

				MainThread.BeginInvokeOnMainThread(() =>
				{
					var restorePurchaseIcon = GetResultIcon(restorePurchaseResult);
					statusGrid.Children.Add(restorePurchaseIcon, 3, rowId);

					rowId++;
				});
			}

			// 10 - refresh devices
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var refreshDevicesLabel = new Label
				{
					Text = "Refreshing Devices",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(refreshDevicesLabel, 1, rowId);
				Grid.SetColumnSpan(refreshDevicesLabel, 2);
			});

			var refreshingDevicesResult = true;

			try
			{
				WiFiControl.RefreshDevices();
			}
			catch (Exception ex)
			{
				errorLog += string.Format("RefreshDevices failed with {0}\n\n", ex);
				refreshingDevicesResult = false;
				overallResult = false;
			}

			MainThread.BeginInvokeOnMainThread(() =>
			{
				if (App.AppData.AllKnownDevices.Count == 0)
				{
					errorLog += "Devices Detected = 0! Should have found at least one!\n\n";
					refreshingDevicesResult = false;
					overallResult = false;
				}

				var refreshDevicesIcon = GetResultIcon(refreshingDevicesResult);
				statusGrid.Children.Add(refreshDevicesIcon, 3, rowId);

				rowId++;
			});

			// step 11 - save data
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var encryptingData = new Label
				{
					Text = "Saving App Data to local Storage",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(encryptingData, 1, rowId);
				Grid.SetColumnSpan(encryptingData, 2);
				scrollView.ScrollToAsync(0, encryptingData.Y, true);
			});

			var saveResult = true;

			try
			{
				FileHelper.SaveSetupWizardInfo();
			}
			catch (Exception ex)
			{
				errorLog += string.Format("Saving App Data to local Storage failed with {0}\n\n", ex);
				saveResult = false;
				overallResult = false;
			}


			MainThread.BeginInvokeOnMainThread(() =>
			{
				var saveIcon = GetResultIcon(saveResult);
				statusGrid.Children.Add(saveIcon, 3, rowId);

				rowId++;
			});


			if (overallResult)
			{
				if (!App.IsAppLocalOnly)
				{
					//send info back to Remote Module of Azure
					MyAzureClientHelper.SetupCompleteRegister();
				}
				//setup successful - send to home page

				MainThread.BeginInvokeOnMainThread(() =>
				{
					var goToMainPageLabel = new Label
					{
						Text = "Launching App",
						TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
						FontSize = App.FontSizeMedium,
						VerticalTextAlignment = TextAlignment.Center
					};

					//Add a new row to the grid for each line of information:
					statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

					//Add the Label to the grid
					statusGrid.Children.Add(goToMainPageLabel, 1, rowId);
					Grid.SetColumnSpan(goToMainPageLabel, 2);
				});

				//send to home page

				MainThread.BeginInvokeOnMainThread(() =>
				{
					App.IsSetupWizardActive = false;
					Application.Current.MainPage = new MainPageCS();
				});

				return true;
			}

			//setup unsuccessful - let user chose to retry or continue anyway
			App.IsSetupWizardActive = true; // so back button remains disabled
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var failLabel = new Label
				{
					Text = "Overall Result = Fail.",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(failLabel, 1, rowId);
				Grid.SetColumnSpan(failLabel, 2);
				rowId++;
			});
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var retryButton = ControlStyles.StandardButton("Retry", App.FontSizeMedium);
				retryButton.Clicked += RetryButton_Clicked;

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(retryButton, 1, rowId);
				Grid.SetColumnSpan(retryButton, 2);

				rowId++;
			});
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var continueButton = ControlStyles.StandardButton("Continue", App.FontSizeMedium);
				continueButton.Clicked += ContinueButton_Clicked;

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(continueButton, 1, rowId);
				Grid.SetColumnSpan(continueButton, 2);

				rowId++;
			});
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var submitButtonBug = ControlStyles.StandardButton("Submit Bug - Email", App.FontSizeMedium);
				submitButtonBug.Clicked += SubmitBugEmailButton_Clicked;

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(submitButtonBug, 1, rowId);
				Grid.SetColumnSpan(submitButtonBug, 2);

				rowId++;
			});
			MainThread.BeginInvokeOnMainThread(() =>
			{
				var submitButtonBugPost = ControlStyles.StandardButton("Submit Bug - Post", App.FontSizeMedium);
				submitButtonBugPost.Clicked += submitBugPostButton_Clicked;

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(submitButtonBugPost, 1, rowId);
				Grid.SetColumnSpan(submitButtonBugPost, 2);
				scrollView.ScrollToAsync(0, submitButtonBugPost.Y, true);

				rowId++;
			});

			MainThread.BeginInvokeOnMainThread(() =>
			{
				activityIndicator.IsRunning = false;
				activityIndicator.IsVisible = false;
			});

			return false;
		}

		private async Task<bool> GetRestorePurchases()
		{
			try
			{
				if (await InAppPurchaseHelper.DoIAPGetInfoAsync())
				{
					if (string.IsNullOrEmpty(App.IsSetupPComplete) == true)
					{
						await InAppPurchaseHelper.DoIAPRestore(true);
					}
					else
					{
						await InAppPurchaseHelper.DoIAPRestore(false);
					}

					// Return true on any success!
					return true;
				}
			}
			catch (Exception)
			{
				// Nothing to do here we go with False
			}
			
			return false;
		}

		private void submitBugPostButton_Clicked(object sender, EventArgs e)
		{
			//Do nothing at the moment.
		}

		private void SubmitBugEmailButton_Clicked(object sender, EventArgs e)
		{
			EmailHelper.SendSetupWizardBug(errorLog);
		}

		private void ContinueButton_Clicked(object sender, EventArgs e)
		{
			//setup Failed but user wants to continue - set to home page
			App.IsSetupWizardActive = false;

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var goToMainPageLabel = new Label
				{
					Text = "Launching App",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(goToMainPageLabel, 1, rowId);
				Grid.SetColumnSpan(goToMainPageLabel, 2);
			});

			//send to home page
			MainThread.BeginInvokeOnMainThread(() =>
			{
				Application.Current.MainPage = new MainPageCS();
			});
		}

		private void ShowSetupFailedOptions(Exception ex)
		{
			errorLog += string.Format("Setup Wizard failed with {0}\n\n", ex);

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var retryButton = ControlStyles.StandardButton("Retry", App.FontSizeMedium);
				retryButton.Clicked += RetryButton_Clicked;
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
				statusGrid.Children.Add(retryButton, 1, rowId);
				Grid.SetColumnSpan(retryButton, 2);
				rowId++;

				var continueButton = ControlStyles.StandardButton("Continue", App.FontSizeMedium);
				continueButton.Clicked += ContinueButton_Clicked;
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });
				statusGrid.Children.Add(continueButton, 1, rowId);
				Grid.SetColumnSpan(continueButton, 2);
				rowId++;

				activityIndicator.IsRunning = false;
				activityIndicator.IsVisible = false;
			});
		}

		private void RetryButton_Clicked(object sender, EventArgs e)
		{
			if (sender is Button clickedRetryButton)
			{
				clickedRetryButton.IsEnabled = false;
			}

			Preferences.Remove(AppPreferencies.SETUPCOMPLETE);

			MainThread.BeginInvokeOnMainThread(() =>
			{
				var reRunSetupLabel = new Label
				{
					Text = "Rerunning Setup Wizard",
					TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
					FontSize = App.FontSizeMedium,
					VerticalTextAlignment = TextAlignment.Center
				};

				//Add a new row to the grid for each line of information:
				statusGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfCell, GridUnitType.Absolute) });

				//Add the Label to the grid
				statusGrid.Children.Add(reRunSetupLabel, 1, rowId);
				Grid.SetColumnSpan(reRunSetupLabel, 2);
			});

			var thread = new Task(() =>
			{
				try
				{
					ScanAndNavToSelectControllerDevice().GetAwaiter().GetResult();
				}
				catch (Exception ex)
				{
					//errors not handled in ScanAndNavToSelectControllerDevice let the user retry or continue
					ShowSetupFailedOptions(ex);
				}
			});
			thread.Start();
		}
	}
}
