/*
 * Models the outgoing request: a wrapper holds content with id, session id, priority, cnonce,
 * authkey and a list of actions, each naming a method with its parameters. Session options,
 * context flags, capability flags and nss entries nest under the parameters, while a separate
 * get-value action type carries an xpath and options instead.
 */
using System.Collections.Generic;

namespace WifiController.BriviTixSagemcom.Requests
{
    public class BriviTix_Request
    {
        public BriviTix_RequestContent request { get; set; }
    }

    public class BriviTix_RequestContent
    {
        /// <summary>
        /// Starts actions empty, so a new request has a list to add to rather than null.
        /// </summary>
        public BriviTix_RequestContent()
        {
            actions = new List<BriviTix_Request_Action>();
        }
        public int id { get; set; }
        public string sessionid { get; set; }
        public bool priority { get; set; }
        public List<BriviTix_Request_Action> actions { get; set; }
        /// <summary>
        /// Typed long while the ids are int; the helper assigns an int literal, which widens
        /// implicitly.
        /// </summary>
        public long cnonce { get; set; }
        public string authkey { get; set; }
    }

    public class BriviTix_Request_Action
    {
        public int id { get; set; }
        public string method { get; set; }
        public BriviTix_Request_Parameters parameters { get; set; }
    }

    /// <summary>
    /// Not derived from BriviTix_Request_Action, so it cannot be placed in the typed actions list
    /// of BriviTix_RequestContent.
    /// </summary>
    public class BriviTix_Request_ActionGetValue
    {
        public int id { get; set; }
        public string method { get; set; }
        public string xpath { get; set; }
        public BriviTix_Request_Options options { get; set; }
    }
    public class BriviTix_Request_Options
    {
        public BriviTix_Request_CapabilityFlagsGetValues capabilityflags { get; set; }
    }

    public class BriviTix_Request_Parameters
    {
        public string user { get; set; }
        /// <summary>
        /// Held as a string, so the login helper passes true in quotes rather than as a bool.
        /// </summary>
        public string persistent { get; set; }
        public BriviTix_Request_SessionOptions sessionoptions { get; set; }
    }

    public class BriviTix_Request_SessionOptions
    {
        /// <summary>
        /// Starts nss as an empty list; the login request adds no entries, so there it stays empty.
        /// </summary>
        public BriviTix_Request_SessionOptions()
        {
            nss = new List<BriviTix_Request_Nss>();
        }
        public List<BriviTix_Request_Nss> nss { get; set; }
        public string language { get; set; }
        public BriviTix_Request_ContextFlags contextflags { get; set; }
        public int capabilitydepth { get; set; }
        public BriviTix_Request_CapabilityFlags capabilityflags { get; set; }
        public string timeformat { get; set; }
    }

    public class BriviTix_Request_ContextFlags
    {
        public bool getcontentname { get; set; }
        public bool localtime { get; set; }
    }

    public class BriviTix_Request_CapabilityFlags
    {
        public bool name { get; set; }
        public bool defaultvalue { get; set; }
        public bool restriction { get; set; }
        public bool description { get; set; }
    }
    public class BriviTix_Request_CapabilityFlagsGetValues
    {
        /// <summary>
        /// Has a leading underscore because interface is a C# keyword.
        /// </summary>
        public bool _interface { get; set; }
    }
    
    public class BriviTix_Request_Nss
    {
        public string name { get; set; }
        public string uri { get; set; }
    }


}
