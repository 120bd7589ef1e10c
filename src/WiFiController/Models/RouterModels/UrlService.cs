/*
 * Describes one blockable service: its name, enabled flag, address list, icon path and display
 * name, all as plain settable properties.
 */
using System.Collections.Generic;

namespace WiFiController.Models.RouterModels
{
    public class UrlService
    {
        public bool Enabled { get; set; }
        public UrlServiceName Name { get; set; }
        public List<string> Urls { get; set; }
        public string ImagePath { get; set; }
        public string DisplayName { get; set; }
    }
}
