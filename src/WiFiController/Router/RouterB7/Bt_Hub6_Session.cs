/*
 * Session state shapes: BtHub6SessionCookie holds request and session counters, the user, a data
 * model and ha1 and nonce strings. BtHub6Datamodel names a model and keeps its namespace list,
 * which starts empty.
 */
using System.Collections.Generic;
namespace WiFiController.Router.RouterB7
{
    public class BtHub6SessionCookie
    {
        public int req_id { get; set; }
        public int sess_id { get; set; }
        public bool basic { get; set; }
        public string user { get; set; }
        public BtHub6Datamodel dataModel { get; set; }
        public string ha1 { get; set; }
        public string nonce { get; set; }
    }

    public class BtHub6Datamodel
    {
        public BtHub6Datamodel()
        {
            nss = new List<Nss>();
        }
        public string name { get; set; }
        public List<Nss> nss { get; set; }
    }

    public class Nss
    {
        public string name { get; set; }
        public string uri { get; set; }
    }
}
