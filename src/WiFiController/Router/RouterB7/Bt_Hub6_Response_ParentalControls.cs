/*
 * Typed reply tree for a parental-control read from the router. The reply holds an error and a
 * list of actions, and each action holds its own error and a list of callbacks. Each callback
 * carries a result, the xpath it answered and parameters. Those parameters hold a value wrapping
 * the ParentalControl settings and a capability describing their schema. ParentalControl groups an
 * enable switch with rules, time-slot lists, restriction lists and MAC address lists. Reply,
 * action and callback levels all reuse BtHub6_Error, so a failure can appear at any of the three
 * depths.
 */
using System.Collections.Generic;

namespace WiFiController.Router.RouterB7
{
    public class BtHub6_Reply_ParentalControls
    {
        public BtHub6_Reply_ParentalControl reply { get; set; }
    }
    public class BtHub6_Reply_ParentalControl
    {
        /// <summary>
        /// Pre-creates the events and actions lists; each action's callbacks list has no
        /// constructor and stays null until set.
        /// </summary>
        public BtHub6_Reply_ParentalControl()
        {
            events = new List<object>();
            actions = new List<BtHub6_Action_ParentalControl>();
        }
        public int uid { get; set; }
        public int id { get; set; }
        public BtHub6_Error error { get; set; }

        public List<BtHub6_Action_ParentalControl> actions { get; set; }
        public List<object> events { get; set; }
    }
    public class BtHub6_Error
    {
        public int code { get; set; }
        public string description { get; set; }
    }
    public class BtHub6_Action_ParentalControl
    {
        public int uid { get; set; }
        public int id { get; set; }
        public BtHub6_Error error { get; set; }
        public List<BtHub6_Callback_ParentalControl> callbacks { get; set; }
    }
    public class BtHub6_Callback_ParentalControl
    {
        public int uid { get; set; }
        /// <summary>
        /// Named result but typed as BtHub6_Error, so its code and description report this
        /// callback's outcome.
        /// </summary>
        public BtHub6_Error result { get; set; }
        public string xpath { get; set; }
        public BtHub6_Parameters_ParentalControl parameters { get; set; }
    }
    public class BtHub6_Parameters_ParentalControl
    {
        public BtHub6_Value_ParentalControl value { get; set; }
        public BtHub6_Capability capability { get; set; }
    }
    public class BtHub6_Value_ParentalControl
    {
        public BtHub6_Parentalcontrol ParentalControl { get; set; }
    }
    public class BtHub6_Parentalcontrol
    {
        /// <summary>
        /// Every list starts empty, so a ParentalControl built without any lists still yields empty
        /// collections to iterate.
        /// </summary>
        public BtHub6_Parentalcontrol()
        {
            Rules = new List<BtHub6_Rule>();
            TimeSlotLists = new List<BtHub6_Timeslotlist>();
            RestrictionLists = new List<object>();
            MACAddressLists = new List<BtHub6_Macaddresslist>();
        }
        public bool Enable { get; set; }
        public List<BtHub6_Rule> Rules { get; set; }
        public List<BtHub6_Timeslotlist> TimeSlotLists { get; set; }
        public List<object> RestrictionLists { get; set; }
        public List<BtHub6_Macaddresslist> MACAddressLists { get; set; }
    }
    public class BtHub6_Rule
    {
        public int uid { get; set; }
        public bool Enable { get; set; }
        public string Alias { get; set; }
        public int Priority { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// TimeSlots and MACAddresses are single strings here, not lists, and nothing in this type
        /// links them to the TimeSlotLists or MACAddressLists entries.
        /// </summary>
        public string TimeSlots { get; set; }
        public string WANAccess { get; set; }
        public string LANAccess { get; set; }
        public string RestrictionAccess { get; set; }
        public string Restrictions { get; set; }
        public string MACAddresses { get; set; }
    }
    public class BtHub6_Timeslotlist
    {
        public BtHub6_Timeslotlist()
        {
            TimeSlots = new List<BtHub6_Timeslot>();
        }
        public int uid { get; set; }
        public string Alias { get; set; }
        public bool Always { get; set; }
        public List<BtHub6_Timeslot> TimeSlots { get; set; }
    }
    public class BtHub6_Timeslot
    {
        public int uid { get; set; }
        /// <summary>
        /// Weekdays and times are bare ints, and this type does not define how they are encoded.
        /// </summary>
        public int WeekDays { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }
    }
    public class BtHub6_Macaddresslist
    {
        public int uid { get; set; }
        public string Alias { get; set; }
        /// <summary>
        /// AllDevices sits beside an explicit MACAddresses string, and nothing here decides which
        /// one takes precedence.
        /// </summary>
        public bool AllDevices { get; set; }
        public string MACAddresses { get; set; }
        public string IPAddress { get; set; }
    }
    public class BtHub6_Capability
    {
        public BtHub6_Capability()
        {
            attributes = new List<BtHub6_Attribute>();
        }
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BtHub6_Flags flags { get; set; }

        public List<BtHub6_Attribute> attributes { get; set; }
    }
    public class BtHub6_Flags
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
    /// Attribute children are BtHub6_Child entries, which carry no children of their own. The
    /// capability tree here is therefore at most capability, attribute, child deep.
    /// </summary>
    public class BtHub6_Attribute
    {
        public BtHub6_Attribute()
        {
            children = new List<BtHub6_Child>();
        }
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BtHub6_Flags flags { get; set; }
        public string defaultvalue { get; set; }
        public List<BtHub6_Child> children { get; set; }
    }
    public class BtHub6_Child
    {
        public string name { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public BtHub6_Flags flags { get; set; }
    }
}
