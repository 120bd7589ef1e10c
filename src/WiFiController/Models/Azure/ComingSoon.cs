/*
 * Describes an upcoming feature with its description and due date.
 */
using System;

namespace WiFiController.Models.Azure
{
    public class ComingSoon
    {
        public string Feature { get; set; }
        public string Description { get; set; }
        public DateTime DueDate { get; set; }
    }
}
