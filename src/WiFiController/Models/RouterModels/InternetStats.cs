/*
 * Holds rate statistics as named lists of integer samples plus scalar maximum and rate values. The
 * constructor fills every list with an empty one, so a new instance never exposes a null list.
 */
using System.Collections.Generic;

namespace WiFiController.Models.RouterModels
{
    public class InternetStats
    {
        public InternetStats()
        {
            ds_bps_curr = new List<int>();
            ds_mc_bps_curr = new List<int>();
            ds_guest_bps_curr = new List<int>();
            us_realtime_bps_curr = new List<int>();
            us_default_bps_curr = new List<int>();
            us_background_bps_curr = new List<int>();
            us_important_bps_curr = new List<int>();
            guest_us_bps = new List<int>();
        }

        /// <summary>
        /// Lower-case, underscored names match serialized keys spelled the same way when members
        /// are mapped by name.
        /// </summary>
        public bool dynamic { get; set; }
        public string name { get; set; }
        public string _node { get; set; }
        public string mode { get; set; }
        public int downstream { get; set; }
        /// <summary>
        /// Scalar values are set independently; nothing here derives them from the sample lists.
        /// </summary>
        public int ds_bps_max { get; set; }

        public List<int> ds_mc_bps_curr { get; set; }

        public List<int> ds_bps_curr { get; set; }

        public List<int> ds_guest_bps_curr { get; set; }

        public int ds_bps_curr_max { get; set; }
        public int us_bps_curr_max { get; set; }

        public List<int> us_default_bps_curr { get; set; }
        public int upstream { get; set; }
        public int us_bps_max { get; set; }
        public List<int> us_realtime_bps_curr { get; set; }
        public List<int> us_important_bps_curr { get; set; }
        public List<int> us_background_bps_curr { get; set; }
        public List<int> guest_us_bps { get; set; }
    }
}
