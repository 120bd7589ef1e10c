/*
 * Models a time rule reply with reply, action and callback nesting as in the generic reply, but
 * each callback's value is a list of rules. A rule has a name, enabled and cumulative switches, a
 * list of weekday entries each with an interval string and a contingent number, and a list of
 * device references. The capability keeps children and attributes as untyped arrays.
 */
using System.Collections.Generic;
using WifiController.BriviTixSagemcom.Entities;

namespace WifiController.BriviTixSagemcom.Responses
{
    public class SegemcomTimeRulesResponse
    {
        public SegemcomTimeRulesResponseReply reply { get; set; }
    }

    public class SegemcomTimeRulesResponseReply
    {
        /// <summary>
        /// actions and events start empty, so a new reply can be walked without null checks.
        /// </summary>
        public SegemcomTimeRulesResponseReply()
        {
            actions = new List<SegemcomTimeRulesResponse_Action>();
            events = new List<object>();
        }
        public int uid { get; set; }
        public int id { get; set; }
        public Segemcom_CodeDescription error { get; set; }
        public List<SegemcomTimeRulesResponse_Action> actions { get; set; }
        public List<object> events { get; set; }
    }

    public class SegemcomTimeRulesResponse_Value
    {
        public SegemcomTimeRulesResponse_Value()
        {
            // WeekDays starts empty but Devices has no initializer, so Devices is null on a new
            // rule until set.
            WeekDays = new List<SegemcomTimeRulesResponse_Weekday>();
        }
        public int uid { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Cumulative { get; set; }
        public List<SegemcomTimeRulesResponse_Weekday> WeekDays { get; set; }
        public List<SegemcomTimeRulesResponse_Device> Devices { get; set; }
    }

    public class SegemcomTimeRulesResponse_Weekday
    {
        public int uid { get; set; }
        public string Interval { get; set; }
        public int Contingent { get; set; }
    }

    public class SegemcomTimeRulesResponse_Device
    {
        public int uid { get; set; }
        public string Ref { get; set; }
    }

    public class SegemcomTimeRulesResponse_Action
    {
        public int uid { get; set; }
        public int id { get; set; }
        public Segemcom_CodeDescription error { get; set; }
        /// <summary>
        /// callbacks is an array with no initializer, unlike the lists at reply level, so it is
        /// null on a new action.
        /// </summary>
        public SegemcomTimeRulesResponse_Callback[] callbacks { get; set; }
    }

    public class SegemcomTimeRulesResponse_Callback
    {
        public int uid { get; set; }
        public Segemcom_CodeDescription result { get; set; }
        public string xpath { get; set; }
        public SegemcomTimeRulesResponse_Parameters parameters { get; set; }
    }

    public class SegemcomTimeRulesResponse_Parameters
    {
        public SegemcomTimeRulesResponse_Parameters()
        {
            // value starts as an empty list, so a new callback with no rules can still be
            // iterated.
            value = new List<SegemcomTimeRulesResponse_Value>();
        }
        public List<SegemcomTimeRulesResponse_Value> value { get; set; }
        public SegemcomTimeRulesResponse_Capability capability { get; set; }
    }

    public class SegemcomTimeRulesResponse_Capability
    {
        public string name { get; set; }
        public string type { get; set; }
        public Segemcom_ResponseFlags flags { get; set; }
        public object[] children { get; set; }
        public object[] attributes { get; set; }
    }
}
