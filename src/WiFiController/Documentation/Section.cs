/*
 * A titled documentation section holding ordered paragraph strings.
 */
using System.Collections.Generic;

namespace WiFiController.Documentation
{
    public class Section
    {
        public Section()
        {
            // Avoids null paragraphs; Title stays null until set.
            Paragraph = new List<string>();
        }
        public  string Title { get; set; }
        public List<string> Paragraph { get; set; }
    }
}
