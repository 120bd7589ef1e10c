/*
 * Models a generic hub reply in nested levels: a reply holds actions, each action holds callbacks,
 * and each callback carries a result, an xpath and parameters. Parameters give an untyped value
 * plus a capability tree with type, flags, restrictions, attributes and children, reaching down to
 * interfaces, commands and their input and output parameters. Errors and results at every level
 * share the code and description pair.
 */
using System.Collections.Generic;
using WifiController.BriviTixSagemcom.Entities;

namespace WifiController.BriviTixSagemcom.Responses
{
    public class BriviTixResponse
    {
        public BriviTixResponseReply reply { get; set; }
    }

    public class BriviTixResponseReply
    {
        /// <summary>
        /// actions and events start empty, so walking a new reply never meets null lists at this
        /// level.
        /// </summary>
        public BriviTixResponseReply()
        {
            actions = new List<BriviTixResponseAction>();
            events = new List<object>();
        }
        /// <summary>
        /// Reply and action each carry uid, id and error; a callback carries uid and a result
        /// instead.
        /// </summary>
        public int uid { get; set; }
        public int id { get; set; }
        public Segemcom_CodeDescription error { get; set; }
        public List<BriviTixResponseAction> actions { get; set; }
        public List<object> events { get; set; }
    }

    public class BriviTixResponseAction
    {
        public BriviTixResponseAction()
        {
            callbacks = new List<BriviTixResponseCallback>();
        }
        public int uid { get; set; }
        public int id { get; set; }
        public Segemcom_CodeDescription error { get; set; }
        public List<BriviTixResponseCallback> callbacks { get; set; }
    }

    public class BriviTixResponseCallback
    {
        public int uid { get; set; }
        public Segemcom_CodeDescription result { get; set; }
        public string xpath { get; set; }
        public BriviTixResponseParameters parameters { get; set; }
    }

    public class BriviTixResponseParameters
    {
        /// <summary>
        /// Typed object, so this class fixes no shape for the payload; callers must cast or convert
        /// it themselves.
        /// </summary>
        public object value { get; set; }
        public BriviTixResponseCapability capability { get; set; }
        public string uri { get; set; }
    }

    public class BriviTixResponseCapability
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public Segemcom_ResponseFlags flags { get; set; }
        /// <summary>
        /// children and attributes have no initializer, so both are null on a new capability until
        /// set.
        /// </summary>
        public List<BriviTixResponseChild> children { get; set; }
        public string defaultvalue { get; set; }
        public BriviTixResponseRestrictions restrictions { get; set; }
        public BriviTixResponseAttribute[] attributes { get; set; }
    }

    public class BriviTixResponseRestrictions
    {
        /// <summary>
        /// Only enumvalues is initialized; regexp stays null on a new instance and the int bounds
        /// default to zero, so a zero limit reads the same as one never set.
        /// </summary>
        public BriviTixResponseRestrictions()
        {
            enumvalues = new List<BriviTixResponseEnumValues>();
        }
        public int maxlength { get; set; }
        public BriviTixResponseRegExp regexp { get; set; }
        public List<BriviTixResponseEnumValues> enumvalues { get; set; }
        public int minlength { get; set; }
        public int minvalueinclusive { get; set; }
        public int maxvalueinclusive { get; set; }
    }
    public class BriviTixResponseRegExp
    {
        public string pattern { get; set; }
    }

    public class BriviTixResponseEnumValues
    {
        public string name { get; set; }
        public string value { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// A child holds attributes and an attribute holds children, so the capability tree can nest to
    /// any depth through these two types.
    /// </summary>
    public class BriviTixResponseChild
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public Segemcom_ResponseFlags flags { get; set; }
        public BriviTixResponseAttribute[] attributes { get; set; }
        public BriviTixInterface[] interfaces { get; set; }
    }

    public class BriviTixResponseAttribute
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public Segemcom_ResponseFlags flags { get; set; }
        public BriviTixResponseRestrictions restrictions { get; set; }
        public string defaultvalue { get; set; }
        public BriviTixResponseChild[] children { get; set; }
    }

    /// <summary>
    /// Major and minor versions are strings, so comparing them as numbers needs parsing first.
    /// </summary>
    public class BriviTixInterface
    {
        public string name { get; set; }
        public string description { get; set; }
        public string majorversion { get; set; }
        public string minorversion { get; set; }
        public BriviTixResponseCommand[] commands { get; set; }
    }

    /// <summary>
    /// Input and output parameter types have identical members but are separate classes, so a value
    /// of one cannot be assigned to the other.
    /// </summary>
    public class BriviTixResponseCommand
    {
        public string name { get; set; }
        public BriviTixResponseInputParameters[] inputparameters { get; set; }
        public BriviTixResponseOutputParameters[] outputparameters { get; set; }
    }

    public class BriviTixResponseInputParameters
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public Segemcom_ResponseFlags flags { get; set; }
    }

    public class BriviTixResponseOutputParameters
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public Segemcom_ResponseFlags flags { get; set; }
    }
}
