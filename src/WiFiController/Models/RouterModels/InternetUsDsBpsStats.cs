/*
 * Same statistics as InternetStats, but Newtonsoft.Json also accepts an alternate key for six of
 * the lists. Each alternate is a set-only property marked JsonProperty, which Json.NET fills even
 * when private, and its setter stores into the matching public list. Having no getter, these
 * aliases are never written out, so serialized output uses only the public names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WiFiController.Models.RouterModels
{
    public class InternetUsDsBpsStats
    {
        public InternetUsDsBpsStats()
        {
            ds_bps_curr = new List<int>();
            ds_mc_bps_curr = new List<int>();
            ds_guest_bps_curr = new List<int>();
            us_realtime_bps_curr = new List<int>();
            us_default_bps_curr = new List<int>();
            us_background_bps_curr = new List<int>();
            us_important_bps_curr = new List<int>();
            guest_us_bps = new List<int>();
            // These assignments go through the alias setters, replacing lists created a few lines
            // above with new empty ones; the end state is still all empty lists.
            mc_current_bps = new List<int>();
            ds_current_bps = new List<int>();
            prio_default_bps = new List<int>();
            prio_realtime_bps = new List<int>();
            prio_high_bps = new List<int>();
            prio_low_bps = new List<int>();
        }

        public bool dynamic { get; set; }
        public string name { get; set; }
        public string _node { get; set; }
        public string mode { get; set; }
        public int downstream { get; set; }
        public int ds_bps_max { get; set; }

        public List<int> ds_mc_bps_curr { get; set; }
        [JsonProperty("mc_current_bps")]
        List<int> mc_current_bps { set => ds_mc_bps_curr = value; }

        public List<int> ds_bps_curr { get; set; }

        /// <summary>
        /// Example: JSON {"ds_current_bps":[10,20]} leaves ds_bps_curr as [10,20]. If both this key
        /// and ds_bps_curr appear, the one later in the document wins.
        /// </summary>
        [JsonProperty("ds_current_bps")]
        List<int> ds_current_bps { set => ds_bps_curr = value; }

        public List<int> ds_guest_bps_curr { get; set; }

        public int ds_bps_curr_max { get; set; }

        public int us_bps_curr_max { get; set; }

        public int upstream { get; set; }
        public int us_bps_max { get; set; }

        public List<int> us_default_bps_curr { get; set; }
        [JsonProperty("prio_default_bps")]
        List<int> prio_default_bps { set => us_default_bps_curr = value; }

        public List<int> us_realtime_bps_curr { get; set; }
        [JsonProperty("prio_realtime_bps")]
        List<int> prio_realtime_bps { set => us_realtime_bps_curr = value; }

        public List<int> us_important_bps_curr { get; set; }
        /// <summary>
        /// Unlike the other aliases this one is public, so code can also assign it, which replaces
        /// us_important_bps_curr.
        /// </summary>
        [JsonProperty("prio_high_bps")]
        public List<int> prio_high_bps { set => us_important_bps_curr = value; }

        public List<int> us_background_bps_curr { get; set; }
        [JsonProperty("prio_low_bps")]
        List<int> prio_low_bps { set => us_background_bps_curr = value; }
        public List<int> guest_us_bps { get; set; }

    }
}
