/*
 * Carries hub session state as plain properties: request and session ids, user, ha1, nonce, a
 * basic flag, and a data model naming a set of name and uri pairs.
 */
using System.Collections.Generic;

namespace WifiController.BriviTixSagemcom
{
    public class BriviTixHubSessionCookie
    {
        public int req_id { get; set; }
        public int sess_id { get; set; }

        public bool basic { get; set; }

        public string user { get; set; }

        public BriviTixDatamodel dataModel { get; set; }

        public string ha1 { get; set; }

        public string nonce { get; set; }
    }

    public class BriviTixDatamodel
    {
        
        /// <summary>
        /// Starts nss as an empty list, so entries can be added to a new data model without a null
        /// check.
        /// </summary>
        public BriviTixDatamodel()
        {
            nss = new List<BriviTixNss>();
        }
        public string name { get; set; }
        public List<BriviTixNss> nss { get; set; }
    }

    public class BriviTixNss
    {
        public string name { get; set; }
        public string uri { get; set; }
    }
}
