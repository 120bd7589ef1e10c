/*
 * Generic reply envelope for the router's action protocol, for cases where the payload shape is
 * not fixed. A reply carries uid, id, an error and lists of actions and events. Each action
 * carries callbacks whose parameters hold an untyped value, a uri and a capability schema. The
 * schema is recursive: attributes list children, children list attributes and interfaces, and
 * interface commands declare input and output parameters, so a description can nest to any depth.
 * Flags, restrictions and enum values describe each node's properties and allowed values.
 */
namespace WiFiController.Router.RouterB7
{
    public class BtHub6Response
    {
        public BtHub6ResponseReply reply { get; set; }
    }

    public class BtHub6ResponseReply
    {
        /// <summary>
        /// Only actions and events are pre-created; error stays null until it is set.
        /// </summary>
        public BtHub6ResponseReply()
        {
            actions = new System.Collections.Generic.List<BtHub6ResponseAction>();
            events = new System.Collections.Generic.List<object>();
        }
        public int uid { get; set; }
        public int id { get; set; }
        public BtHub6ResponseError error { get; set; }
        public System.Collections.Generic.List<BtHub6ResponseAction> actions { get; set; }
        public System.Collections.Generic.List<object> events { get; set; }
    }

    /// <summary>
    /// Holds the same code and description pair as BtHub6ResponseResult and BtHub6_Error, but as a
    /// separate type, so values cannot be assigned across them without copying.
    /// </summary>
    public class BtHub6ResponseError
    {
            public int code { get; set; }
            public string description { get; set; }
        }

    public class BtHub6ResponseAction
    {
        public BtHub6ResponseAction()
        {
            callbacks = new System.Collections.Generic.List<BtHub6ResponseCallback>();
        }
        public int uid { get; set; }
        public int id { get; set; }
        public BtHub6ResponseError error { get; set; }
        public System.Collections.Generic.List<BtHub6ResponseCallback> callbacks { get; set; }
    }

    public class BtHub6ResponseCallback
    {
            public int uid { get; set; }
        public BtHub6ResponseResult result { get; set; }
            public string xpath { get; set; }
        public BtHub6ResponseParameters parameters { get; set; }
    }

    public class BtHub6ResponseResult
    {
        public int code { get; set; }
        public string description { get; set; }
    }

    public class BtHub6ResponseParameters
    {
        /// <summary>
        /// value is typed as object, so the payload keeps no static type and the caller has to cast
        /// or convert it for each request it made.
        /// </summary>
        public object value { get; set; }
        public BtHub6ResponseCapability capability { get; set; }
        public string uri { get; set; }
    }

    public class BtHub6ResponseCapability
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BtHub6ResponseFlags flags { get; set; }
        /// <summary>
        /// children is a List and attributes is an array, and neither is initialized here, so both
        /// are null until set and code walking the schema must check both.
        /// </summary>
        public System.Collections.Generic.List<BtHub6ResponseChild> children { get; set; }
        public string defaultvalue { get; set; }
        public BtHub6ResponseRestrictions restrictions { get; set; }
        public BtHub6ResponseAttribute[] attributes { get; set; }

    }
    public class BtHub6ResponseFlags
    {
        public bool value { get; set; }
        public bool config { get; set; }
        public bool xmlchild { get; set; }
        public bool status { get; set; }
        /// <summary>
        /// readonly is a C# keyword, so the property takes a leading underscore.
        /// </summary>
        public bool _readonly { get; set; }
        public bool elementcount { get; set; }
        public bool xmlattribute { get; set; }
        public bool allocindex { get; set; }
        public bool key { get; set; }
        public bool statistic { get; set; }
        public bool node { get; set; }
        public bool capability { get; set; }
        public bool hasdynamicextension { get; set; }
        public bool list { get; set; }
    }
    public class BtHub6ResponseRestrictions
    {
        /// <summary>
        /// Only enumvalues is pre-created. regexp stays null and the numeric bounds default to 0
        /// when absent, so a limit of 0 cannot be told apart from an unset one.
        /// </summary>
        public BtHub6ResponseRestrictions()
        {
            enumvalues = new System.Collections.Generic.List<BtHub6ResponseEnumValues>();
        }
        public int maxlength { get; set; }
      public BtHub6ResponseRegExp regexp { get; set; }
        public System.Collections.Generic.List<BtHub6ResponseEnumValues> enumvalues { get; set; }
        public int minlength { get; set; }
        public int minvalueinclusive { get; set; }
        public int maxvalueinclusive { get; set; }
    }
    public class BtHub6ResponseRegExp
    {
        public string pattern { get; set; }
    }
    public class BtHub6ResponseEnumValues
    {
        public string name { get; set; }
        public string value { get; set; }
        public string description { get; set; }
    }
    public class BtHub6ResponseChild
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BtHub6ResponseFlags flags { get; set; }
        public BtHub6ResponseAttribute[] attributes { get; set; }
        public Interface[] interfaces { get; set; }
    }
    public class BtHub6ResponseAttribute
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BtHub6ResponseFlags flags { get; set; }
        public BtHub6ResponseRestrictions restrictions { get; set; }
        public string defaultvalue { get; set; }
        /// <summary>
        /// An attribute's children are BtHub6ResponseChild entries whose attributes are again
        /// BtHub6ResponseAttribute, so a recursive walk of this tree has no fixed depth limit.
        /// </summary>
        public BtHub6ResponseChild[] children { get; set; }
    }

    public class Interface
    {
        public string name { get; set; }
        public string description { get; set; }
        public string majorversion { get; set; }
        public string minorversion { get; set; }
        /// <summary>
        /// Each interface lists commands, and each command lists its input and output parameters,
        /// which use the same flag set as every other node.
        /// </summary>
        public BtHub6ResponseCommand[] commands { get; set; }
    }
    public class BtHub6ResponseCommand
    {
        public string name { get; set; }
        public BtHub6ResponseInputParameters[] inputparameters { get; set; }
        public BtHub6ResponseOutputParameters[] outputparameters { get; set; }
    }
    /// <summary>
    /// The input and output parameter types carry identical fields but remain separate types.
    /// </summary>
    public class BtHub6ResponseInputParameters
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BtHub6ResponseFlags flags { get; set; }
    }
    public class BtHub6ResponseOutputParameters
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BtHub6ResponseFlags flags { get; set; }
    }
}
