/*
 * Shows recent router bitrates as a Syncfusion stacked-area chart, with three downlink series and
 * five uplink series. The page constructor seeds each bound collection from the stored
 * App.AppData.NetStatsBitrate history through BitrateHelper. While the page is visible and the
 * router reports internet stats, a five-second timer fetches a fresh snapshot. The new values are
 * written into the same BitrateStats items on the main thread, and the chart redraws from their
 * change notifications. Downlink rates are kept positive and uplink rates negative, so the two
 * directions fall on opposite sides of zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Timers;
using WiFiController.Models.RouterModels;
using WiFiControllerXamarinFormsProto.InAppPurchaseHelpers;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.InternetStats
{
    /// <summary>
    /// One chart point. It raises PropertyChanged on every set, so a series listening for property
    /// changes redraws when an existing point is edited in place.
    /// </summary>
    public class BitrateStats : INotifyPropertyChanged
    {
        private int rate;
        private string snapshotTime;

        public int Rate
        {
            set
            {
                rate = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Rate"));
            }
            get => rate;
        }

        public string SnapshotTime
        {
            set
            {
                snapshotTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SnapshotTime"));
            }
            get => snapshotTime;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class BitrateHelper
    {
        /// <summary>
        /// Rebuilds updateSource from the stored downlink history, one point per entry, converting
        /// Kbps to int. The labels step back five seconds per index, so index 2 gets "-10".
        /// </summary>
        public static void PopulateDataDl(ObservableCollection<BitrateStats> updateSource, ObservableCollection<WiFiController.Models.RouterModels.BitrateStats> updateFrom)
        {
            updateSource.Clear();
            for (int i = 0; i < updateFrom.Count; i++)
            {
                // The five-second step matches the page's TimeIntervalSecs of 5. Changing one
                // without the other would mislabel the time axis.
                string snapshotTime = $"-{i * 5}";
                updateSource.Add(new BitrateStats{SnapshotTime = snapshotTime, Rate = (int) updateFrom[i].Kbps});
            }
        }

        /// <summary>
        /// Same as PopulateDataDl, but each rate is negated after the int conversion so uplink
        /// points plot below zero. A stored 300 Kbps becomes -300.
        /// </summary>
        public static void PopulateDataUp(ObservableCollection<BitrateStats> updateSource, ObservableCollection<WiFiController.Models.RouterModels.BitrateStats> updateFrom)
        {
            updateSource.Clear();
            for (int i = 0; i < updateFrom.Count; i++)
            {
                string snapshotTime = $"-{i * 5}";
                updateSource.Add(new BitrateStats{SnapshotTime = snapshotTime, Rate = (int) updateFrom[i].Kbps * -1});
            }
        }

        /// <summary>
        /// Overwrites existing points in place rather than replacing them, so the chart's bindings
        /// stay attached. Each raw bps value is negated and then divided with integer division. For
        /// example, 2,500,000 with rateToBits 1000 gives -2500, and 1,999 gives -1 because the
        /// division truncates toward zero.
        /// </summary>
        public static void UpdateStatsUl(ObservableCollection<BitrateStats> updateSource, List<int> bitrateStreamFrom, int rateToBits)
        {
            // If the point count differs from the new stream length, nothing is updated and the
            // old values stay on screen. Populate must therefore have produced the same number of
            // points the snapshot delivers.
            if (updateSource.Count != bitrateStreamFrom.Count)
            {
                return;
            }
            
            for (int i = 0; i < bitrateStreamFrom.Count; i++)
            {
                updateSource[i].SnapshotTime = $"-{i * 5}";
                updateSource[i].Rate = -1 * bitrateStreamFrom[i] / rateToBits;
            }
        }
        
        /// <summary>
        /// Downlink counterpart of UpdateStatsUl with no negation. For example, 750,000 bps with
        /// rateToBits 1000 shows as 750.
        /// </summary>
        public static void UpdateStatsDl(ObservableCollection<BitrateStats> updateSource, List<int> bitrateStreamFrom, int rateToBits)
        {
            if (updateSource.Count != bitrateStreamFrom.Count)
            {
                return;
            }
            
            for (int i = 0; i < bitrateStreamFrom.Count; i++)
            {
                updateSource[i].SnapshotTime = $"-{i * 5}";
                updateSource[i].Rate = bitrateStreamFrom[i] / rateToBits;
            }
        }
    }
    
    public class NetStatsCurrentPage : ContentPage
    {
        /// <summary>
        /// Created anew in each OnAppearing and stopped in OnDisappearing, so OnDisappearing
        /// depends on OnAppearing having run first.
        /// </summary>
        private System.Timers.Timer timer;
        private ObservableCollection<BitrateStats> DlDataInternet { get; set; }
        private ObservableCollection<BitrateStats> DlDataGuest { get; set; }
        private ObservableCollection<BitrateStats> DlDataMedia { get; set; }
        private ObservableCollection<BitrateStats> UpDataDefault { get; set; }
        private ObservableCollection<BitrateStats> UpDataGuest { get; set; }
        private ObservableCollection<BitrateStats> UpDataRealTime { get; set; }
        private ObservableCollection<BitrateStats> UpDataBackground { get; set; }
        private ObservableCollection<BitrateStats> UpDataPrioritized { get; set; }
        
        private SfChart MyChart;
        private double TimeIntervalSecs { get; set; } = 5;

        /// <summary>
        /// Divisor from raw bps to the display unit chosen in the app data. It stays at 1000 if the
        /// switch below matches no case.
        /// </summary>
        private int RateToBits = 1000; 
            
        public NetStatsCurrentPage()
        {
            BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];

            // For example, Mbps sets the divisor to 1,000,000, so a snapshot value of 3,400,000
            // shows as 3.
            switch (App.AppData.NetStatsBitrate.BitrateType)
            {
                case BitrateType.Bps:
                    RateToBits = 1;
                    break;
                case BitrateType.Kbps:
                    RateToBits = 1000;
                    break;
                case BitrateType.Mbps:
                    RateToBits = 1000_000;
                    break;
            }

            Title = "Net Stats";
            // The chart must exist before SizeChart, which sets its size requests.
            MyChart = new SfChart();
            MyChart.BackgroundColor = (Color)Application.Current.Resources["backgroundColor"];
            MyChart.AreaBackgroundColor = (Color)Application.Current.Resources["CellBackground"];
            SizeChart();
            
            DlDataInternet = new ObservableCollection<BitrateStats>();
            DlDataGuest = new ObservableCollection<BitrateStats>();
            DlDataMedia = new ObservableCollection<BitrateStats>();
            
            UpDataDefault = new ObservableCollection<BitrateStats>();
            UpDataGuest = new ObservableCollection<BitrateStats>();
            UpDataRealTime = new ObservableCollection<BitrateStats>();
            UpDataBackground = new ObservableCollection<BitrateStats>();
            UpDataPrioritized = new ObservableCollection<BitrateStats>();

            // The seeding happens once, here. Later timer ticks only edit these points, so their
            // count must match each snapshot's list lengths.
            BitrateHelper.PopulateDataDl(DlDataInternet, App.AppData.NetStatsBitrate.DlDataInternet);
            BitrateHelper.PopulateDataDl(DlDataGuest, App.AppData.NetStatsBitrate.DlDataGuest);
            BitrateHelper.PopulateDataDl(DlDataMedia, App.AppData.NetStatsBitrate.DlDataMedia);
            
            BitrateHelper.PopulateDataUp(UpDataDefault, App.AppData.NetStatsBitrate.UpDataDefault);
            BitrateHelper.PopulateDataUp(UpDataGuest, App.AppData.NetStatsBitrate.UpDataGuest);
            BitrateHelper.PopulateDataUp(UpDataRealTime, App.AppData.NetStatsBitrate.UpDataRealTime);
            BitrateHelper.PopulateDataUp(UpDataBackground, App.AppData.NetStatsBitrate.UpDataBackground);
            BitrateHelper.PopulateDataUp(UpDataPrioritized, App.AppData.NetStatsBitrate.UpDataPrioritized);

            CategoryAxis PrimaryAxis = new CategoryAxis();
            PrimaryAxis.Title.Text = "Time";
            PrimaryAxis.Title.TextColor = (Color) Application.Current.Resources["TextSecondaryColor"];
            MyChart.PrimaryAxis = PrimaryAxis;
            
            NumericalAxis SecondaryAxis = new NumericalAxis();
            // The unit name comes from the enum value itself, so the axis label follows the same
            // setting as RateToBits.
            SecondaryAxis.Title.Text = $"Uplink (UL)     {App.AppData.NetStatsBitrate.BitrateType.ToString()}     Downlink (DL)";
            SecondaryAxis.Title.TextColor =(Color)Application.Current.Resources["TextSecondaryColor"];
            MyChart.SecondaryAxis = SecondaryAxis;

            // ListenPropertyChange lets in-place edits to Rate and SnapshotTime made by the timer
            // redraw the series without replacing ItemsSource.
            StackingAreaSeries InternetSeries = new StackingAreaSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0,
                ListenPropertyChange = true,
                ItemsSource = DlDataInternet,
                XBindingPath = "SnapshotTime",
                YBindingPath = "Rate",
                Label = "Internet (DL)"
            };

            StackingAreaSeries GuestSeries = new StackingAreaSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0,
                ListenPropertyChange = true,
                ItemsSource = DlDataGuest,
                Label = "Guest (DL)",
                XBindingPath = "SnapshotTime",
                YBindingPath = "Rate"
            };
            
            StackingAreaSeries MediaSeries = new StackingAreaSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0,
                ListenPropertyChange = true,
                ItemsSource = DlDataMedia,
                Label = "Media (DL)",
                XBindingPath = "SnapshotTime",
                YBindingPath = "Rate"
            };
            
            MyChart.Series.Add(InternetSeries);
            MyChart.Series.Add(GuestSeries);
            MyChart.Series.Add(MediaSeries);
            
            // The uplink series are bound to the negated collections, so they stack on the
            // opposite side of zero from the three downlink series added above.
            StackingAreaSeries DefaultSeries = new StackingAreaSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0,
                ListenPropertyChange = true,
                ItemsSource = UpDataDefault,
                Label = "Default (UL)",
                XBindingPath = "SnapshotTime",
                YBindingPath = "Rate"
            };
            
            StackingAreaSeries UpGuestSeries = new StackingAreaSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0,
                ListenPropertyChange = true,
                ItemsSource = UpDataGuest,
                Label = "Guest (UL)",
                XBindingPath = "SnapshotTime",
                YBindingPath = "Rate"
            };
            
            StackingAreaSeries RealTimeSeries = new StackingAreaSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0,
                ListenPropertyChange = true,
                ItemsSource = UpDataRealTime,
                Label = "Realtime (UL)",
                XBindingPath = "SnapshotTime",
                YBindingPath = "Rate"
            };
            
            StackingAreaSeries BackgroundSeries = new StackingAreaSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0,
                ListenPropertyChange = true,
                ItemsSource = UpDataBackground,
                Label = "Background (UL)",
                XBindingPath = "SnapshotTime",
                YBindingPath = "Rate"
            };
            
            StackingAreaSeries PrioritizedSeries = new StackingAreaSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0,
                ListenPropertyChange = true,
                ItemsSource = UpDataPrioritized,
                Label = "Prioritized (UL)",
                XBindingPath = "SnapshotTime",
                YBindingPath = "Rate"
            };
            
            MyChart.Series.Add(DefaultSeries);
            MyChart.Series.Add(UpGuestSeries);
            MyChart.Series.Add(RealTimeSeries);
            MyChart.Series.Add(BackgroundSeries);
            MyChart.Series.Add(PrioritizedSeries);

            // A failure while setting up the legend is swallowed so the page still builds and
            // shows the chart.
            try
            {
                MyChart.Legend.IsVisible = true;
                MyChart.Legend.OverflowMode = ChartLegendOverflowMode.Scroll;
            }
            catch (Exception)
            {
                // ignored
            }

            StackLayout stackLayout = new StackLayout
            {
                Children = {MyChart}
            };

            Content = stackLayout;
        }

        /// <summary>
        /// Stopping the timer halts snapshot polling while the page is hidden. The page then asks,
        /// through MessagingCenter, for landscape to be prevented again and resizes the chart to
        /// the current screen.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            timer.Stop();
            MessagingCenter.Send(this, "PreventLandscape");
            SizeChart();
        }

        /// <summary>
        /// A fresh timer is made on every appearance. It is only wired to Timer_Elapsed and started
        /// when the router reports internet stats; otherwise the chart keeps its seeded history and
        /// Stop later acts on an idle timer.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            timer = new System.Timers.Timer();
            if (App.AppData.RouterDetails.IsInternetStatsAvailable)
            {
                // TimeIntervalSecs is in seconds and Interval is in milliseconds, so 5 becomes
                // 5000.
                timer.Interval = TimeIntervalSecs * 1000;
                timer.Enabled = true;
                timer.Elapsed += Timer_Elapsed;
                timer.Start();
            }
            // Landscape is allowed only while this page is showing, and SizeChart re-reads the
            // screen size for the new orientation.
            MessagingCenter.Send(this, "AllowLandscape");
            SizeChart();
        }

        /// <summary>
        /// Sizes the chart from the app's stored screen size, at 70% of the height and 90% of the
        /// width. For example, an 800 by 400 screen gives a height of 560 and a width of 360.
        /// </summary>
        private void SizeChart()
        {
            var screenWidth = App.ScreenWidth;
            var screenHeight = App.ScreenHeight;
            MyChart.MinimumHeightRequest = screenHeight * 0.7;
            MyChart.HeightRequest = screenHeight * 0.7;
            MyChart.WidthRequest = screenWidth * 0.9;
            MyChart.MinimumWidthRequest = screenWidth * 0.9;
            MyChart.VerticalOptions = LayoutOptions.CenterAndExpand;
            MyChart.HorizontalOptions = LayoutOptions.CenterAndExpand;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, so the snapshot fetch runs off the
        /// UI thread. Only the collection edits are handed to the main thread, where the bound
        /// chart must be changed.
        /// </summary>
        void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
                var netStats = App.Controller.InternetBitrateSnapshot();
                // An empty snapshot list skips the tick and leaves the chart unchanged. Only the
                // first snapshot entry is used.
                if (netStats.Count > 0)
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // The downlink streams are ds_bps_curr, ds_guest_bps_curr and
                        // ds_mc_bps_curr, in the same order as the Internet, Guest and Media
                        // series.
                        BitrateHelper.UpdateStatsDl(DlDataInternet, netStats[0].ds_bps_curr, RateToBits);
                        BitrateHelper.UpdateStatsDl(DlDataGuest, netStats[0].ds_guest_bps_curr, RateToBits);
                        BitrateHelper.UpdateStatsDl(DlDataMedia, netStats[0].ds_mc_bps_curr, RateToBits);
                        
                        // The uplink lists map onto the five uplink series in the order they were
                        // added to the chart. Each is negated inside UpdateStatsUl.
                        BitrateHelper.UpdateStatsUl(UpDataDefault, netStats[0].us_default_bps_curr, RateToBits);
                        BitrateHelper.UpdateStatsUl(UpDataGuest, netStats[0].guest_us_bps, RateToBits);
                        BitrateHelper.UpdateStatsUl(UpDataRealTime, netStats[0].us_realtime_bps_curr, RateToBits);
                        BitrateHelper.UpdateStatsUl(UpDataBackground, netStats[0].us_background_bps_curr, RateToBits);
                        BitrateHelper.UpdateStatsUl(UpDataPrioritized, netStats[0].us_important_bps_curr, RateToBits);
                    });
                }
        }
    }
}
