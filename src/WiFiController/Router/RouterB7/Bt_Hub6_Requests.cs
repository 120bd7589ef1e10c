/*
 * Request shapes for one router's request and action protocol, plus a helper that builds two
 * ready-made requests. Each request wraps a content object with an id, session id, priority flag,
 * action list, cnonce and authkey. Each action names a method and carries either parameters or an
 * xpath with options. The Bt6A_ family uses an int sessionid and int cnonce, while the
 * BtSmartHub6_ family uses a string sessionid and long cnonce. Constructors start the action and
 * nss lists empty rather than null.
 */
using System.Collections.Generic;

namespace WiFiController.Router.RouterB7
{
    internal class BtSmartHub6_Request_Helper
    {
        /// <summary>
        /// Builds a login request with one logIn action for user admin. The ids, cnonce and authkey
        /// are fixed literals, so every call yields an identical request and nothing varies per
        /// session.
        /// </summary>
        public static BtSmartHub6_Request GetLoginRequest()
        {
            var result = new BtSmartHub6_Request
            {
                request = new BtSmartHub6_RequestContent
                {
                    id = 0,
                    priority = true,
                    cnonce = 12332,
                    authkey = "authkey"
                }
            };
            // Only timeformat is set on the session options. nss stays the empty list from its
            // constructor, language and both flag objects stay null, and capabilitydepth stays 0.
            var requestaction = new BtSmartHub6_Request_Action
            {
                id = 0,
                method = "logIn",
                parameters = new BtSmartHub6_Request_Parameters
                {
                    user = "admin",
                    persistent = "true",
                    sessionoptions = new BtSmartHub6_Request_SessionOptions
                    {
                        timeformat = "ISO_8601"
                    }
                }
            };
            // Replaces the empty list that the content constructor created with a one-element
            // list, so the request carries exactly this one action.
            result.request.actions = new List<BtSmartHub6_Request_Action>() { requestaction };
            return result;
        }
        /// <summary>
        /// BtSmartHub6_Request has no constructor, so the returned wrapper's request property is
        /// null and the caller must set the content and actions.
        /// </summary>
        public static BtSmartHub6_Request GetVersionInfoRequest()
        {
            var result = new BtSmartHub6_Request();
            return result;
        }
    }

    public class BtHub6Requests
    {
    }

    public class Bt6A_RequestBody
    {
        public Bt6A_Request request { get; set; }
    }
    public class Bt6A_Request
    {
        public Bt6A_Request()
        {
            actions = new List<Bt6A_Action>();
        }
        public int id { get; set; }
        public int sessionid { get; set; }
        public bool priority { get; set; }
        public List<Bt6A_Action> actions { get; set; }
        public int cnonce { get; set; }
        public string authkey { get; set; }
    }
    public class Bt6A_Action
    {
        public int id { get; set; }
        public string method { get; set; }
        public string xpath { get; set; }
        public Bt6A_Options options { get; set; }
    }
    public class Bt6A_Options
    {
        public Bt6A_CapabilityFlags capabilityflags { get; set; }
    }
    public class Bt6A_CapabilityFlags
    {
        /// <summary>
        /// interface is a C# keyword, so the property carries a leading underscore;
        /// BtSmartHub6_Request_CapabilityFlagsGetValues uses the same name.
        /// </summary>
        public bool _interface { get; set; }
    }

    public class BtSmartHub6_Request
    {
        public BtSmartHub6_RequestContent request { get; set; }
    }
    public class BtSmartHub6_RequestContent
    {
        public BtSmartHub6_RequestContent()
        {
            actions = new List<BtSmartHub6_Request_Action>();
        }
        public int id { get; set; }
        public string sessionid { get; set; }
        public bool priority { get; set; }
        public List<BtSmartHub6_Request_Action> actions { get; set; }
        /// <summary>
        /// cnonce is a long here but an int on Bt6A_Request, so a value above int.MaxValue fits
        /// only this type.
        /// </summary>
        public long cnonce { get; set; }
        public string authkey { get; set; }
    }
    public class BtSmartHub6_Request_Action
    {
        public int id { get; set; }
        public string method { get; set; }
        public BtSmartHub6_Request_Parameters parameters { get; set; }
    }
    /// <summary>
    /// Read-style action: in place of parameters it carries an xpath and options whose capability
    /// flags hold the single _interface switch, mirroring Bt6A_Action.
    /// </summary>
    public class BtSmartHub_Request_ActionGetValue
    {
        public int id { get; set; }
        public string method { get; set; }
        public string xpath { get; set; }
        public BtSmartHub6_Request_Options options { get; set; }
    }
    public class BtSmartHub6_Request_Options
    {
        public BtSmartHub6_Request_CapabilityFlagsGetValues capabilityflags { get; set; }
    }
    public class BtSmartHub6_Request_Parameters
    {
        public string user { get; set; }
        /// <summary>
        /// persistent is a string, which is why the login helper sets the text "true" rather than a
        /// bool.
        /// </summary>
        public string persistent { get; set; }
        public BtSmartHub6_Request_SessionOptions sessionoptions { get; set; }
    }
    public class BtSmartHub6_Request_SessionOptions
    {
        public BtSmartHub6_Request_SessionOptions()
        {
           nss = new List<BtSmartHub6_Request_Nss>();
        }
        public List<BtSmartHub6_Request_Nss> nss { get; set; }
        public string language { get; set; }
        public BtSmartHub6_Request_ContextFlags contextflags { get; set; }
        public int capabilitydepth { get; set; }
        public BtSmartHub6_Request_CapabilityFlags capabilityflags { get; set; }
        public string timeformat { get; set; }
    }
    public class BtSmartHub6_Request_ContextFlags
    {
        public bool getcontentname { get; set; }
        public bool localtime { get; set; }
    }
    public class BtSmartHub6_Request_CapabilityFlags
    {
        public bool name { get; set; }
        public bool defaultvalue { get; set; }
        public bool restriction { get; set; }
        public bool description { get; set; }
    }
    public class BtSmartHub6_Request_CapabilityFlagsGetValues
    {
        public bool _interface { get; set; }
    }
    public class BtSmartHub6_Request_Nss
    {
        public string name { get; set; }
        public string uri { get; set; }
    }
}
