/*
 * Provides documentation as lists of sections; both getters return a new, empty list on every
 * call.
 */
using System.Collections.Generic;

namespace WiFiController.Documentation
{
    public class Documentation
    {
        public Documentation()
        {
        }
        public List<Section> GetUserManual()
        {
            return new List<Section>();
        }
        public List<Section> GetPrivavyPolicy()
        {
            return new List<Section>();
        }
    }

}
