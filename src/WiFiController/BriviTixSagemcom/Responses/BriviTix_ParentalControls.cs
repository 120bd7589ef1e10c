/*
 * Models a parental control reply with the same reply, action and callback nesting as the generic
 * reply, but with the value typed as a ParentalControl object. That object bundles an enable
 * switch with rules, time slot lists, restriction lists and MAC address lists, and each rule holds
 * its time slots, MAC addresses and restrictions as strings beside its access settings. A
 * capability tree with its own flag, attribute and child types describes the data, and a separate
 * type holds the match and target fields of one firewall rule.
 */
using System;
using System.Collections.Generic;
using WifiController.BriviTixSagemcom.Entities;
using WifiController.BriviTixSagemcom.Responses;

namespace WifiController.BriviTixSagemcom.Responses
{
    public class BriviTix_Reply_ParentalControls
    {
        public BriviTix_Reply_ParentalControl reply { get; set; }
    }

    public class BriviTix_Reply_ParentalControl
    {
        /// <summary>
        /// events and actions start empty; the callbacks of each action have no initializer, so
        /// they stay null on a new action.
        /// </summary>
        public BriviTix_Reply_ParentalControl()
        {
            events = new List<object>();
            actions = new List<Sagemcom_Action_ParentalControl>();
        }
        public int uid { get; set; }
        public int id { get; set; }
        /// <summary>
        /// Uses Sagemcom_Error, which has the same code and description members as
        /// Segemcom_CodeDescription but is a distinct type, so values of one cannot be assigned to
        /// the other.
        /// </summary>
        public Sagemcom_Error error { get; set; }
        public List<Sagemcom_Action_ParentalControl> actions { get; set; }
        public List<object> events { get; set; }
    }

    public class Sagemcom_Error
    {
        public int code { get; set; }
        public string description { get; set; }
    }

    public class Sagemcom_Action_ParentalControl
    {
        public int uid { get; set; }
        public int id { get; set; }
        public Sagemcom_Error error { get; set; }
        public List<Sagemcom_Callback_ParentalControl> callbacks { get; set; }
    }

    public class Sagemcom_Callback_ParentalControl
    {
        public int uid { get; set; }
        public Sagemcom_Error result { get; set; }
        public string xpath { get; set; }
        public Sagemcom_Parameters_ParentalControl parameters { get; set; }
    }

    public class Sagemcom_Parameters_ParentalControl
    {
        /// <summary>
        /// Typed rather than object, so a parental control payload maps straight onto
        /// Sagemcom_Value_ParentalControl, which wraps exactly one ParentalControl.
        /// </summary>
        public Sagemcom_Value_ParentalControl value { get; set; }
        public Sagemcom_Capability capability { get; set; }
    }

    public class Sagemcom_Value_ParentalControl
    {
        public Sagemcom_Parentalcontrol ParentalControl { get; set; }
    }

    public class Sagemcom_Parentalcontrol
    {
        /// <summary>
        /// All four lists start empty, so a new object can be walked or filled without null checks;
        /// RestrictionLists holds untyped objects.
        /// </summary>
        public Sagemcom_Parentalcontrol()
        {
            Rules = new List<Sagemcom_Rule>();
            TimeSlotLists = new List<Sagemcom_Timeslotlist>();
            RestrictionLists = new List<object>();
            MACAddressLists = new List<Sagemcom_Macaddresslist>();
        }
        public bool Enable { get; set; }
        public List<Sagemcom_Rule> Rules { get; set; }
        public List<Sagemcom_Timeslotlist> TimeSlotLists { get; set; }
        public List<object> RestrictionLists { get; set; }
        public List<Sagemcom_Macaddresslist> MACAddressLists { get; set; }
    }

    public class Sagemcom_Rule
    {
        public int uid { get; set; }
        public bool Enable { get; set; }
        public string Alias { get; set; }
        public int Priority { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// TimeSlots, Restrictions and MACAddresses are single strings, while the matching
        /// collections on Sagemcom_Parentalcontrol are lists; this class holds no typed link
        /// between them.
        /// </summary>
        public string TimeSlots { get; set; }
        public string WANAccess { get; set; }
        public string LANAccess { get; set; }
        public string RestrictionAccess { get; set; }
        public string Restrictions { get; set; }
        public string MACAddresses { get; set; }
    }

    public class Sagemcom_Timeslotlist
    {
        public Sagemcom_Timeslotlist()
        {
            TimeSlots = new List<Sagemcom_Timeslot>();
        }
        public int uid { get; set; }
        public string Alias { get; set; }
        /// <summary>
        /// Always and the TimeSlots list are independent fields; this type sets no rule on how they
        /// combine.
        /// </summary>
        public bool Always { get; set; }
        public List<Sagemcom_Timeslot> TimeSlots { get; set; }
    }

    public class Sagemcom_Timeslot
    {
        public int uid { get; set; }
        /// <summary>
        /// WeekDays, StartTime and EndTime are plain ints; no unit, range or encoding is fixed by
        /// this type.
        /// </summary>
        public int WeekDays { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }
    }

    public class Sagemcom_Macaddresslist
    {
        public int uid { get; set; }
        public string Alias { get; set; }
        /// <summary>
        /// AllDevices sits beside a MACAddresses string and an IPAddress string, and this type does
        /// not tie the three together.
        /// </summary>
        public bool AllDevices { get; set; }
        public string MACAddresses { get; set; }
        public string IPAddress { get; set; }
    }

    public class Sagemcom_Capability
    {
        /// <summary>
        /// attributes starts empty, while flags stays null until set.
        /// </summary>
        public Sagemcom_Capability()
        {
            attributes = new List<BriviTix_Attribute>();
        }
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BriviTix_Flags flags { get; set; }
        public List<BriviTix_Attribute> attributes { get; set; }
    }

    /// <summary>
    /// A smaller flag set than Segemcom_ResponseFlags, with no readonly, key or status members, and
    /// a distinct type, so the two cannot be swapped.
    /// </summary>
    public class BriviTix_Flags
    {
        public bool node { get; set; }
        public bool config { get; set; }
        public bool capability { get; set; }
        public bool xmlchild { get; set; }
        public bool hasdynamicextension { get; set; }
        public bool value { get; set; }
        public bool list { get; set; }
    }

    /// <summary>
    /// Attributes hold a list of BriviTix_Child, and a child holds no attributes, so this tree
    /// stops two levels below the capability, unlike the mutually nesting types of the generic
    /// reply.
    /// </summary>
    public class BriviTix_Attribute
    {
        public BriviTix_Attribute()
        {
            children = new List<BriviTix_Child>();
        }
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BriviTix_Flags flags { get; set; }
        public string defaultvalue { get; set; }
        public List<BriviTix_Child> children { get; set; }
    }

    public class BriviTix_Child
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BriviTix_Flags flags { get; set; }
    }

    /// <summary>
    /// One firewall rule: match fields for interfaces, addresses, masks, protocol, ports and DSCP,
    /// most with an Exclude flag, plus target, logging, creator and dates.
    /// </summary>
    public class BriviTix_Value_FirewallRule
    {
        public int uid { get; set; }
        public bool Enable { get; set; }
        public string Status { get; set; }
        public int Order { get; set; }
        public string Alias { get; set; }
        public string Description { get; set; }
        public string Target { get; set; }
        public string TargetChain { get; set; }
        public bool Log { get; set; }
        /// <summary>
        /// CreationDate is a DateTime but ExpiryDate is a string, so the two need different
        /// handling when read.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public string ExpiryDate { get; set; }
        public string SourceInterface { get; set; }
        public bool SourceInterfaceExclude { get; set; }
        public bool SourceAllInterfaces { get; set; }
        public string DestInterface { get; set; }
        public bool DestInterfaceExclude { get; set; }
        public bool DestAllInterfaces { get; set; }
        public int IPVersion { get; set; }
        public string DestIP { get; set; }
        public string DestMask { get; set; }
        public bool DestIPExclude { get; set; }
        public string SourceIP { get; set; }
        public string SourceMask { get; set; }
        public bool SourceIPExclude { get; set; }
        public string Protocol { get; set; }
        public bool ProtocolExclude { get; set; }
        /// <summary>
        /// DestPort and DestPortRangeMax are separate ints, both zero on a new instance, so an
        /// unset port reads as zero.
        /// </summary>
        public int DestPort { get; set; }
        public int DestPortRangeMax { get; set; }
        public bool DestPortExclude { get; set; }
        public int SourcePort { get; set; }
        public int SourcePortRangeMax { get; set; }
        public bool SourcePortExclude { get; set; }
        public int DSCP { get; set; }
        public bool DSCPExclude { get; set; }
        public string Service { get; set; }
        public string MacId { get; set; }
        public int ProtocolNumber { get; set; }
        public string Creator { get; set; }
    }
}
