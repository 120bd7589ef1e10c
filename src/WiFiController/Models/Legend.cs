/*
 * Data holders: Legend pairs a LegendEnum id with title, description and image text; AppLegends
 * keeps a list of them that starts empty.
 */
using System.Collections.Generic;

namespace WiFiController.Models
{
    public class Legend
    {
        public LegendEnum LegendId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
    }

    public class AppLegends
    {
        public List<Legend> Legends = new List<Legend>();
    }
}
