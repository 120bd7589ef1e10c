/*
 * Holds one bitrate reading as Bps, Kbps and Mbps values plus a snapshot time stored as text;
 * nothing here converts between the units.
 */
namespace WiFiController.Models.RouterModels
{
    public class BitrateStats
    {

        public BitrateStats()
        {
        }

        public int Bps { get; set; }
        public double Kbps { get; set; }
        public double Mbps { get; set; }

        public string SnapshotTime { get; set; }
    }
}
