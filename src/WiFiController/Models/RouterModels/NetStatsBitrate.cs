/*
 * Converts the per-class bitrate sample lists in an InternetUsDsBpsStats snapshot into chartable
 * BitrateStats collections: three downstream series and five upstream series. The stats
 * constructor and NetStatsBitrateUpdate both send every list through PopulateData. PopulateData
 * scales each sample to the unit chosen by BitrateType and labels it by its position. The update
 * method also copies the peak values. BitrateType must be set before a fill, because the
 * conversion reads it at that moment.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WiFiController.Models.RouterModels
{
    public class NetStatsBitrate
    {
        public int DownstreamBpsMax { get; set; }
        public int DownstreamBpsCurrentMax { get; set; }
        /// <summary>
        /// Read during each fill, so changing it later does not rescale series already built. The
        /// initializer runs before any constructor body, so the stats constructor always fills in
        /// Kbps.
        /// </summary>
        public BitrateType BitrateType { get; set; } = BitrateType.Kbps;
        public ObservableCollection<BitrateStats> DlDataInternet { get; set; }
        public ObservableCollection<BitrateStats> DlDataGuest { get; set; }
        public ObservableCollection<BitrateStats> DlDataMedia { get; set; }

        public int UpstreamBpsMax { get; set; }
        public int UpstreamBpsCurrentMax { get; set; }
        public ObservableCollection<BitrateStats> UpDataDefault { get; set; }
        public ObservableCollection<BitrateStats> UpDataRealTime { get; set; }
        public ObservableCollection<BitrateStats> UpDataBackground { get; set; }
        public ObservableCollection<BitrateStats> UpDataPrioritized { get; set; }
        public ObservableCollection<BitrateStats> UpDataGuest { get; set; }

        /// <summary>
        /// Leaves every series empty and all four peak values at zero.
        /// </summary>
        public NetStatsBitrate()
        {
            DlDataInternet = new ObservableCollection<BitrateStats>();
            DlDataGuest = new ObservableCollection<BitrateStats>();
            DlDataMedia = new ObservableCollection<BitrateStats>();

            UpDataDefault = new ObservableCollection<BitrateStats>();
            UpDataRealTime = new ObservableCollection<BitrateStats>();
            UpDataBackground = new ObservableCollection<BitrateStats>();
            UpDataPrioritized = new ObservableCollection<BitrateStats>();
            UpDataGuest = new ObservableCollection<BitrateStats>();
        }

        /// <summary>
        /// Fills only the series, so the four peak properties stay at zero after this constructor.
        /// </summary>
        public NetStatsBitrate(InternetUsDsBpsStats netStats)
        {
            DlDataInternet = PopulateData(netStats.ds_bps_curr);
            DlDataGuest = PopulateData(netStats.ds_guest_bps_curr);
            DlDataMedia = PopulateData(netStats.ds_mc_bps_curr);

            UpDataDefault = PopulateData(netStats.us_default_bps_curr);
            UpDataRealTime = PopulateData(netStats.us_realtime_bps_curr);
            UpDataBackground = PopulateData(netStats.us_background_bps_curr);
            UpDataPrioritized = PopulateData(netStats.us_important_bps_curr);
            UpDataGuest = PopulateData(netStats.guest_us_bps);
        }

        /// <summary>
        /// Each series property gets a new collection, so anything still holding an earlier
        /// instance keeps the old samples. A null list inside netStats throws when PopulateData
        /// reads its Count.
        /// </summary>
        public void NetStatsBitrateUpdate(InternetUsDsBpsStats netStats)
        {
            DownstreamBpsMax = netStats.ds_bps_max;
            DownstreamBpsCurrentMax = netStats.ds_bps_curr_max;

            DlDataInternet = PopulateData(netStats.ds_bps_curr);
            DlDataGuest = PopulateData(netStats.ds_guest_bps_curr);
            DlDataMedia = PopulateData(netStats.ds_mc_bps_curr);

            UpstreamBpsMax = netStats.us_bps_max;
            UpstreamBpsCurrentMax = netStats.us_bps_curr_max;
            UpDataDefault = PopulateData(netStats.us_default_bps_curr);
            UpDataRealTime = PopulateData(netStats.us_realtime_bps_curr);
            UpDataBackground = PopulateData(netStats.us_background_bps_curr);
            UpDataPrioritized = PopulateData(netStats.us_important_bps_curr);
            UpDataGuest = PopulateData(netStats.guest_us_bps);
        }

        /// <summary>
        /// The output keeps the input's order and length, and an empty list gives an empty
        /// collection.
        /// </summary>
        private ObservableCollection<BitrateStats> PopulateData(List<int> bps)
        {
            var data = new ObservableCollection<BitrateStats>();

            for (int i = 0; i < bps.Count; i++)
            {
                // Labels step back by five per index: index 0 gives "-0" and index 3 gives "-15".
                string keyText = $"-{i*5}";

                // Integer division truncates: 1,234,567 becomes 1234 in Kbps and 1 in Mbps, and
                // any sample under 1000 shows as 0 Kbps. Only the property for the chosen unit is
                // set, and a BitrateType with no case here adds no entry for that sample.
                switch (BitrateType)
                {
                    case BitrateType.Kbps:
                        data.Add(new BitrateStats()
                        {
                            SnapshotTime = keyText,
                            Kbps = bps[i] / 1000
                        });
                        break;

                    case BitrateType.Mbps:
                        data.Add(new BitrateStats()
                        {
                            SnapshotTime = keyText,
                            Mbps = bps[i] / 1000000
                        });
                        break;

                    case BitrateType.Bps:
                        data.Add(new BitrateStats()
                        {
                            SnapshotTime = keyText,
                            Bps = bps[i]
                        });
                        break;
                }
            }

            return data;
        }
    }
}
