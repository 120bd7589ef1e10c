/*
 * Builds a scrollable in-app shop screen as one eight-column grid, filled top to bottom by a
 * header row and then by helper methods that each append their own rows. The helpers read the
 * app-wide purchase inventory (the products offered by the store, the unlock product and the
 * purchased product ids) and router details to decide which rows and texts to show. Taps on the
 * rows go to a shared purchase/restore helper, or to a consume routine that clears the stored
 * token and in-memory purchase and then rebuilds the main page. The order of the helper calls in
 * the constructor sets the vertical order of the sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiControllerXamarinFormsProto.Helpers;
using WiFiControllerXamarinFormsProto.InAppPurchaseHelpers;
using Core.Effects;

namespace WiFiControllerXamarinFormsProto.Shop
{
    /// <summary>
    /// Every row is created in code when the page is constructed, so the page shows the inventory
    /// as it stood at that moment and does not refresh itself.
    /// </summary>
    public class BuyOurProductsPage : ContentPage
    {
        /// <summary>
        /// Single layout shared by all populate methods; each one appends rows to it, so it must
        /// exist before any of them runs.
        /// </summary>
        Grid grid;
        /// <summary>
        /// Base size unit for row heights and images, derived from screen width and font scale; row
        /// helpers use it as a fixed row height, so it must be set before they are called.
        /// </summary>
        double widthOfImage;
        public BuyOurProductsPage()
        {
            Title = "In-App Shop";

            //Background color of app
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            grid = new Grid();

            int row = 0;

            // Example: a screen width of 420 gives 60, and a font scale of 1.5 then gives 90;
            // larger text scaling makes the rows and images grow with it.
            widthOfImage = App.ScreenWidth / 7;
            widthOfImage *= App.FontScaleInformation;

            // Eight equal star columns, each one eighth of the width; the row helpers place icons
            // in column 0 and text or buttons across columns 1 to 7.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Header row height is 2.3 units, which leaves room for the 2-unit image below plus
            // some margin; with widthOfImage 60 the row is 138 and the image 120.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfImage * 2.3, GridUnitType.Absolute) });

            var label = new Label { Margin = 5, Text = "Our In-App Store", FontSize = 30, VerticalOptions = LayoutOptions.Center };

            // The title spans columns 1 to 3 and the image spans columns 4 to 7, so together they
            // fill the first row apart from column 0.
            grid.Children.Add(label, column: 1, row: row);
            Grid.SetColumnSpan(label, 3);

            var scheduleImage = new Image
            {
                Source = "purchase.png",
                HeightRequest = widthOfImage * 2,
                MinimumHeightRequest = widthOfImage * 2,
                WidthRequest = widthOfImage * 2,
                MinimumWidthRequest = widthOfImage * 2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit

            };
            // The tint effect recolours the image to the app's gray resource, so its appearance
            // follows the resource dictionary and not the image file.
            scheduleImage.Effects.Add(new TintImageEffect
            {
                TintColor = (Color)Application.Current.Resources["AppGray"],
            });
            grid.Children.Add(scheduleImage, column: 4, row: row);
            Grid.SetColumnSpan(scheduleImage, 4);

            row++;

            // Every helper reads RowDefinitions.Count as its starting row and appends from there,
            // so this call order sets the layout: restore row first, then available items, then
            // purchased items.
            Populate_InAppPurchase_Restore();

            Populate_InAppPurchases_Buy();
            Populate_InAppPurchased_Items();
            

            // Spacing is a grid property, so it applies to every row added above even though it is
            // set afterwards.
            grid.RowSpacing = 15;

            // Wrapping the grid in a ScrollView lets the list scroll when the added rows are
            // taller than the screen.
            var scrollView = new ScrollView
            {
                Content = grid,
                Padding = new Thickness(16, 8, 16, 8),
            };

            Content = scrollView;
        }

        /// <summary>
        /// Adds a tappable row whose label runs the consume routine, which clears the stored
        /// purchase and reloads the app's main page.
        /// </summary>
        void Populate_InAppPurchase_ConsumePurchase()
        {
            // Consume Purchase
            var rowIndex = grid.RowDefinitions.Count;
            // Taking the count before adding a definition makes rowIndex the index of the new row;
            // this pattern is repeated in every row helper.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfImage, GridUnitType.Absolute) });

            var label2 = new Label
            {
                Margin = 5,
                FormattedText = TitleDetailColor("Consume Current Purchase", (Color)Application.Current.Resources["LinkColor"],
                    "Debug Reset Fake Purchase", (Color)Application.Current.Resources["AppGray"]),
                VerticalTextAlignment = TextAlignment.Center,
            };

            var tapGestureRecognizer = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
            tapGestureRecognizer.Tapped += (sender, args) =>
            {
                ConsumePurchase_Clicked(sender, args);
            };
            label2.GestureRecognizers.Add(tapGestureRecognizer);

            grid.Children.Add(label2, column: 1, row: rowIndex);
            Grid.SetColumnSpan(label2, 7);
        }

        /// <summary>
        /// Adds the restore row: a tinted sync icon in column 0 and a two-line label across columns
        /// 1 to 7, both tappable.
        /// </summary>
        void Populate_InAppPurchase_Restore()
        {
            // Restore Purchase
            var rowIndex = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(widthOfImage, GridUnitType.Absolute) });

            var syncIcon = new Image { Source = "sync_black_48dp.png" };
            syncIcon.Effects.Add(new TintImageEffect
            {
                TintColor = (Color)Application.Current.Resources["LinkColor"],
            });

            var label2 = new Label
            {
                Margin = 5,
                FormattedText = TitleDetailColor("Restore Purchases", (Color)Application.Current.Resources["LinkColor"],
                    "Restore all In App Purchases", (Color)Application.Current.Resources["AppGray"]),
                VerticalTextAlignment = TextAlignment.Center,
            };

            var tapGestureRecognizer = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
            tapGestureRecognizer.Tapped += (sender, args) =>
            {
                RestorePurchase_Clicked(sender, args);
            };
            label2.GestureRecognizers.Add(tapGestureRecognizer);
            // The same recognizer is attached to the icon and the label, so tapping either one
            // starts the same restore.
            syncIcon.GestureRecognizers.Add(tapGestureRecognizer);

            grid.Children.Add(label2, column: 1, row: rowIndex);
            Grid.SetColumnSpan(label2, 7);
            grid.Children.Add(syncIcon, column: 0, row: rowIndex);
        }

        /// <summary>
        /// Adds the "Available Items" section, and only when both the store product list and the
        /// unlock product are known; if either is null the method adds nothing, not even the
        /// headers.
        /// </summary>
        void Populate_InAppPurchases_Buy()
        {
            if (App.MyAppIAPInventory.InAppProductsAvailableFromAppStore == null)
            {
                return;
            }
            if (App.MyAppIAPInventory.RestrictionsUnlockedProduct == null)
            {
                return;
            }
            var rowIndex = grid.RowDefinitions.Count;
            // Auto height lets the row size itself to its label, unlike the fixed-height restore
            // row.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // A label with empty title and detail strings, used here as a spacer row above the
            // section title.
            var topTitle = new Label
            {
                Margin = 5,
                FormattedText = GridCellFormattedTextHelper.TitleDetail("", App.FontSizeLarge, "", App.FontSizeMedium),
                VerticalTextAlignment = TextAlignment.Center,

            };
            grid.Children.Add(topTitle, column: 1, row: rowIndex);
            Grid.SetColumnSpan(topTitle, 7);

            rowIndex = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            var availItemsTitle = new Label
            {
                Margin = 5,
                FormattedText = GridCellFormattedTextHelper.TitleDetail("Available Items-", App.FontSizeLarge, "", App.FontSizeMedium),
                VerticalTextAlignment = TextAlignment.Center,

            };
            grid.Children.Add(availItemsTitle, column: 1, row: rowIndex);
            Grid.SetColumnSpan(availItemsTitle, 7);

            // The loop runs once per product offered by the store, and each pass tests the unlock
            // product's id against the purchased ids.
            for (int i = 0; i < App.MyAppIAPInventory.InAppProductsAvailableFromAppStore.Count(); i++)
            {
                // A row is added only while the unlock product's id is not in the purchased list;
                // Populate_InAppPurchased_Items uses the opposite test, so for this product each
                // pass adds a row to exactly one of the two sections.
                if (!App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(App.MyAppIAPInventory.RestrictionsUnlockedProduct.ProductId))
                {
                    rowIndex = grid.RowDefinitions.Count;
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    // The button shows the store's localized price string as its text, so the
                    // price display comes from the billing product and not from the app.
                    var buyButton = new Button
                    {
                        Text = App.MyAppIAPInventory.RestrictionsUnlockedProduct.LocalizedPrice,
                        VerticalOptions = LayoutOptions.Center,
                        BackgroundColor = Color.Green,
                        TextColor = Color.White,
                        FontSize = App.FontSizeLarge
                    };
                    // The button, the icon and the description label all start the same purchase
                    // of the unlock product.
                    buyButton.Clicked += async (s, e) =>
                    {
                        await iapClicked(App.MyAppIAPInventory.RestrictionsUnlockedProduct);
                    };

                    var tapGestureRecognizer = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
                    tapGestureRecognizer.Tapped += async (sender, args) =>
                    {
                        await iapClicked(App.MyAppIAPInventory.RestrictionsUnlockedProduct);
                    };

                    var restrictionsImage = new Image { Source = "tabRestrictions.png" };
                    restrictionsImage.GestureRecognizers.Add(tapGestureRecognizer);
                    restrictionsImage.Effects.Add(new TintImageEffect
                    {
                        TintColor = (Color)Application.Current.Resources["LinkColor"],
                    });

                    // The description depends on the router's scheduler type and on guest network
                    // availability: Router with guest gives the longest text, Router without guest
                    // drops Guest WiFi, App with guest drops scheduling, and any other combination
                    // falls to the last text.
                    var explainText = "";

                    if ((App.AppData.RouterDetails.SchedulerType == WiFiController.Models.RouterModels.ScheduleType.Router) &&
                        (App.AppData.RouterDetails.IsGuestNetworkAvailable == true))
                    {
                        explainText = "Pause, Play and Schedule any devices, toggle Guest WiFi";
                    }
                    else if ((App.AppData.RouterDetails.SchedulerType == WiFiController.Models.RouterModels.ScheduleType.Router) &&
                        (App.AppData.RouterDetails.IsGuestNetworkAvailable == false))
                    {
                        explainText = "Pause, Play and Schedule devices";
                    }
                    else if ((App.AppData.RouterDetails.SchedulerType == WiFiController.Models.RouterModels.ScheduleType.App) &&
                        (App.AppData.RouterDetails.IsGuestNetworkAvailable == true))
                    {
                        explainText = "Pause, Play and toggle Guest WiFi";
                    }
                    else
                    {
                        explainText = "Pause and Play Devices";
                    }

                    var restrictionsTitle = new Label
                    {
                        Margin = 5,
                        FormattedText = GridCellFormattedTextHelper.TitleDetail(explainText,
                            App.FontSizeLarge, "", App.FontSizeMedium),
                        VerticalTextAlignment = TextAlignment.Center,

                    };
                    restrictionsTitle.GestureRecognizers.Add(tapGestureRecognizer);

                    // Layout per item row: icon in column 0, description across columns 1 to 5,
                    // price button across columns 6 to 7.
                    grid.Children.Add(restrictionsImage, column: 0, row: rowIndex);
                    grid.Children.Add(restrictionsTitle, column: 1, row: rowIndex);
                    Grid.SetColumnSpan(restrictionsTitle, 5);
                    grid.Children.Add(buyButton, column: 6, row: rowIndex);
                    Grid.SetColumnSpan(buyButton, 2);
                }

            }
        }

        /// <summary>
        /// Thin async wrapper so every tap handler awaits the same purchase helper with the product
        /// it was given.
        /// </summary>
        async Task iapClicked(InAppBillingProduct itemToPurchase)
        {
            await InAppPurchaseHelper.DoIAPPurchase(itemToPurchase);
        }


        /// <summary>
        /// Mirrors the available-items builder with the same null guards and headers, but adds rows
        /// only when the unlock product is already purchased, and its rows have no button or tap
        /// handler.
        /// </summary>
        void Populate_InAppPurchased_Items()
        {
            if (App.MyAppIAPInventory.InAppProductsAvailableFromAppStore == null)
            {
                return;
            }
            if (App.MyAppIAPInventory.RestrictionsUnlockedProduct == null)
            {
                return;
            }
            var rowIndex = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            var topTitle = new Label
            {
                Margin = 5,
                FormattedText = GridCellFormattedTextHelper.TitleDetail("", App.FontSizeLarge, "", App.FontSizeMedium),
                VerticalTextAlignment = TextAlignment.Center,

            };
            grid.Children.Add(topTitle, column: 1, row: rowIndex);
            Grid.SetColumnSpan(topTitle, 7);

            rowIndex = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            var availItemsTitle = new Label
            {
                Margin = 5,
                FormattedText = GridCellFormattedTextHelper.TitleDetail("Purchased Items-", App.FontSizeLarge, "", App.FontSizeMedium),
                VerticalTextAlignment = TextAlignment.Center,
            };
            grid.Children.Add(availItemsTitle, column: 1, row: rowIndex);
            Grid.SetColumnSpan(availItemsTitle, 7);

            for (int i = 0; i < App.MyAppIAPInventory.InAppProductsAvailableFromAppStore.Count(); i++)
            {
                // The inverse of the test in Populate_InAppPurchases_Buy, so with the product
                // purchased this section shows its rows and that one adds no item rows.
                if (App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(App.MyAppIAPInventory.RestrictionsUnlockedProduct.ProductId))
                {
                    rowIndex = grid.RowDefinitions.Count;
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    var restrictionsImage = new Image { Source = "tabRestrictions.png" };
                    restrictionsImage.Effects.Add(new TintImageEffect
                    {
                        TintColor = (Color)Application.Current.Resources["LinkColor"]
                    });

                    var explainText = "";

                    if ((App.AppData.RouterDetails.SchedulerType == WiFiController.Models.RouterModels.ScheduleType.Router) &&
                        (App.AppData.RouterDetails.IsGuestNetworkAvailable == true))
                    {
                        explainText = "Pause, Play and Schedule any devices, toggle Guest WiFi";
                    }
                    else if ((App.AppData.RouterDetails.SchedulerType == WiFiController.Models.RouterModels.ScheduleType.Router) &&
                        (App.AppData.RouterDetails.IsGuestNetworkAvailable == false))
                    {
                        explainText = "Pause, Play and Schedule devices";
                    }
                    else if ((App.AppData.RouterDetails.SchedulerType == WiFiController.Models.RouterModels.ScheduleType.App) &&
                        (App.AppData.RouterDetails.IsGuestNetworkAvailable == true))
                    {
                        explainText = "Pause, Play and toggle Guest WiFi";
                    }
                    else
                    {
                        explainText = "Pause and Play Devices";
                    }

                    var restrictionsTitle = new Label
                    {
                        Margin = 5,
                        FormattedText = GridCellFormattedTextHelper.TitleDetail(explainText,
                            App.FontSizeLarge, "", App.FontSizeMedium),
                        VerticalTextAlignment = TextAlignment.Center,

                    };

                    grid.Children.Add(restrictionsImage, column: 0, row: rowIndex);
                    grid.Children.Add(restrictionsTitle, column: 1, row: rowIndex);
                    // With no price button, the description spans all seven remaining columns.
                    Grid.SetColumnSpan(restrictionsTitle, 7);
                }

            }
        }

        /// <summary>
        /// Starts a restore through the shared helper; the boolean argument is passed straight
        /// through to it.
        /// </summary>
        async Task RestorePurchase_Clicked(object sender, EventArgs e)
        {
            await InAppPurchaseHelper.DoIAPRestore(true);
        }
        /// <summary>
        /// Reads the saved purchase token, connects to the billing service and consumes the first
        /// configured product id with that token.
        /// </summary>
        async void ConsumePurchase_Clicked(object sender, EventArgs e)
        {
            // The token is read before connecting, and the value read here is the one passed to
            // ConsumePurchaseAsync below.
            string token = await SecureStorage.GetAsync(AppPreferencies.PURCHASE_TOKEN_RESTRICTIONS);

            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync();

                // A failed connection is turned into an exception so that it takes the same path
                // as a billing error and reaches the finally block.
                if (!connected)
                {
                    //Couldn't connect to billing, could be offline, alert user
                    throw new Exception("ConsumePurchase_Clicked: Couldn't connect to billing, could be offline, alert user");
                }

                // The product id is taken from the first entry of AppStatics.OurProductIds, and
                // the same entry is removed from the purchased list below.
                await billing.ConsumePurchaseAsync(AppStatics.OurProductIds[0], token);

            }
            catch (InAppBillingPurchaseException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                // The finally block runs whether the consume succeeded or threw, so disconnecting,
                // removing the token and clearing the purchase happen in every case.
                await billing.DisconnectAsync();
                SecureStorage.Remove(AppPreferencies.PURCHASE_TOKEN_RESTRICTIONS);
                // Removing the id from the in-memory list means the pages built next no longer
                // treat the product as purchased.
                if (App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(AppStatics.OurProductIds[0]))
                {
                    App.MyAppIAPInventory.InAppProductIdsPurchased.Remove(AppStatics.OurProductIds[0]);
                }
                // Replacing MainPage rebuilds the app's main screen from new, so no page keeps
                // showing the old purchase state.
                Application.Current.MainPage = new MainPageCS();

            }

        }


        /// <summary>
        /// Builds a bold title span in the primary text color at large size, followed by an
        /// optional detail span at medium size.
        /// </summary>
        FormattedString TitleDetail(string title, string detail)
        {
            var fs = new FormattedString();
            fs.Spans.Add(new Span
            {
                Text = title ?? "",
                ForegroundColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge,
            });

            // The detail span is added only for a non-empty string and starts with a newline, so
            // it renders on a second line; with null or empty detail the result is just the title.
            if (!String.IsNullOrEmpty(detail))
            {
                fs.Spans.Add(new Span
                {
                    Text = "\n" + detail,
                    FontAttributes = FontAttributes.None,
                    FontSize = App.FontSizeMedium,
                });
            }

            return fs;
        }
        /// <summary>
        /// Same two-span layout as TitleDetail but with caller-chosen colors; for example ("Restore
        /// Purchases", link color, "Restore all In App Purchases", gray) gives a bold link-colored
        /// first line and a gray second line.
        /// </summary>
        FormattedString TitleDetailColor(string title, Color titleColor, string detail, Color detailColor)
        {
            var fs = new FormattedString();
            fs.Spans.Add(new Span
            {
                Text = title ?? "",
                ForegroundColor = titleColor,
                FontAttributes = FontAttributes.Bold,
                FontSize = App.FontSizeLarge,
            });

            // A null or empty detail leaves only the title span, and a null title becomes an empty
            // string so the first span always exists.
            if (!String.IsNullOrEmpty(detail))
            {
                fs.Spans.Add(new Span
                {
                    Text = "\n" + detail,
                    FontAttributes = FontAttributes.None,
                    FontSize = App.FontSizeMedium,
                    TextColor = detailColor
                });
            }

            return fs;
        }
    }
}
