/*
 * Shows the router's event log as a scrolling list of text lines, one per entry, with each entry's
 * fields joined by ", ". The constructor draws an empty list, then starts a refresh.
 * RefreshRouterLogs fetches on a background task while a popup shows and the Refresh button is
 * disabled. On success it rebuilds the view from routerLogs via PopulateGrid, and on a
 * SystemException it only dismisses the popup and re-enables the button.
 */
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WiFiControllerXamarinFormsProto.HelperPages;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WiFiControllerXamarinFormsProto
{
    public class RouterLogsMainPage : ContentPage
    {
        /// <summary>
        /// Disabled when a refresh starts and re-enabled on both outcomes, so the toolbar cannot
        /// start a second fetch while one runs.
        /// </summary>
        private ToolbarItem refreshToolbar;
        /// <summary>
        /// Each inner list holds the fields of one log entry. It starts empty, so the first grid
        /// has no rows until a fetch succeeds.
        /// </summary>
        List<List<string>> routerLogs { get; set; }

        public RouterLogsMainPage()
        {
            Title = "Router Logs";
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            routerLogs = new List<List<string>>();
            refreshToolbar = new ToolbarItem("Refresh", "refresh.png", () =>
            {
                refreshToolbar.IsEnabled = false;
                RefreshRouterLogs();
            }, ToolbarItemOrder.Default);
            ToolbarItems.Add(refreshToolbar);
            View grid = PopulateGrid();

            Content = new ScrollView
            {
                Content = grid
            };
            // Runs after Content is set, so the empty grid shows at once and the fetch replaces it
            // later.
            RefreshRouterLogs();
        }
        private void RefreshRouterLogs()
        {
            // The fetch runs off the UI thread, so every view change inside is queued back through
            // MainThread.BeginInvokeOnMainThread.
            new Task(() =>
            {
                var overlay = new PopupOverlay("Refreshing Router Logs...", "Please Wait");
                try
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.ShowPopup(overlay);
                    });
                    // If this throws a SystemException, routerLogs keeps its previous value and
                    // the view on screen is left as it was.
                    routerLogs = App.Controller.GetEventLog();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        overlay.PopupDismiss();
                        refreshToolbar.IsEnabled = true;
                        Content = new ScrollView
                        {
                            Content = PopulateGrid()
                        };
                    });
                }
                catch (SystemException)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        overlay.PopupDismiss();
                        refreshToolbar.IsEnabled = true;
                    });
                }
            }).Start();
        }
        private View PopulateGrid()
        {
            Grid labelGrid = new Grid();
            //add columns to grid
            labelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            //add rows to grid  
            for (int i = 0; i < routerLogs.Count; i++)
            {
                labelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // For example, an entry ["a", "b", "c"] becomes the label text "a, b, c", placed
                // in row i of the single auto-width column.
                string joined = string.Join(", ", routerLogs[i].ToArray());
                Label labelStatus = new Label
                {
                    Text = joined,
                    TextColor = (Color)Application.Current.Resources["TextPrimaryColor"],
                    FontSize = App.FontSizeMedium
                };
                labelGrid.Children.Add(labelStatus, 0, i);
            }
            labelGrid.Margin = 8;
            return labelGrid;
        }
    }
}
