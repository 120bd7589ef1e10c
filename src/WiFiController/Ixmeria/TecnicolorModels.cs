/*
 * Plain property-bag types that carry values for an authentication exchange, a nested menu
 * structure, a device list and a MAC filter list, with no logic beyond constructors. The menu
 * types form a tree: IxmeriaMenuItems holds one IxmeriaMenu plus a list of IxmeriaMainmenu
 * entries, and IxmeriaMenu holds seven typed lists, one per section. Constructors create the lists
 * empty so a new object can be appended to without null checks, while scalar properties start null
 * until assigned. Every value is a string except one property typed object.
 */
using System.Collections.Generic;

namespace WifiController.Ixmeria
{
    class TecnicolorModels
    {
    }

    /// <summary>
    /// Holds a single string with no parsing or validation, so an absent value simply stays null.
    /// </summary>
    public class IxmeriaIsAuthenticated
    {
        public string  AUTH { get; set; }
    }
    /// <summary>
    /// All three values are plain strings set by the caller; the type enforces no format, length or
    /// presence.
    /// </summary>
    public class Authenticate1Request
    {
        public string CSRFtoken { get; set; }
        public string I { get; set; }
        public string A { get; set; }
    }

    /// <summary>
    /// Both values stay null when nothing assigns them, so readers must check before using either.
    /// </summary>
    public class Authenticate1Response
    {
        public string s { get; set; }
        public string B { get; set; }
    }


    public class Authenticate2Response
    {
        public string M { get; set; }
    }

    public class IxmeriaMenuItems
    {
        /// <summary>
        /// Creates mainmenu as an empty list so entries can be added at once; menu is left null, so
        /// code reaching into menu's section lists must assign or check it first.
        /// </summary>
        public IxmeriaMenuItems()
        {
            mainmenu = new List<IxmeriaMainmenu>();
        }
        public IxmeriaMenu menu { get; set; }
        public List<IxmeriaMainmenu> mainmenu { get; set; }
    }
    public class IxmeriaMenu
    {
        /// <summary>
        /// All seven section lists start empty, so iterating a freshly built IxmeriaMenu yields
        /// zero entries instead of throwing; any setter can still replace a list with null
        /// afterwards.
        /// </summary>
        public IxmeriaMenu()
        {
            StatusSupport = new List<IxmeriaMenuStatussupport>();
            Sharing = new List<IxmeriaMenuSharing>();
            Settings = new List<IxmeriaMenuSetting>();
            Phone = new List<IxmeriaMenuPhone>();
            Internet = new List<IxmeriaMenuInternet>();
            Overview = new List<IxmeriaMenuOverview>();
            WiFi = new List<IxmeriaMenuWifi>();
        }
        public List<IxmeriaMenuStatussupport> StatusSupport { get; set; }
        public List<IxmeriaMenuSharing> Sharing { get; set; }
        public List<IxmeriaMenuSetting> Settings { get; set; }
        public List<IxmeriaMenuPhone> Phone { get; set; }
        public List<IxmeriaMenuInternet> Internet { get; set; }
        public List<IxmeriaMenuOverview> Overview { get; set; }
        public List<IxmeriaMenuWifi> WiFi { get; set; }

    }

    /// <summary>
    /// The section entry types overlap on fields such as idgeneric, link and pid, but each declares
    /// a different subset and none shares a base type, so a value from one section cannot be
    /// handled as another without copying fields across.
    /// </summary>
    public class IxmeriaMenuStatussupport
    {
        public string idgeneric { get; set; }
        public string textgeneric { get; set; }
        public string link { get; set; }
        public string allowedcountry { get; set; }
        public string pid { get; set; }
        public string modegeneric { get; set; }
        public string parentidgeneric { get; set; }
        public string textvox { get; set; }
        /// <summary>
        /// Typed object, unlike modenz in the other sections, so it accepts any assigned value and
        /// callers must cast or convert it before treating it as text.
        /// </summary>
        public object modenz { get; set; }
        public string modevox { get; set; }
        public string textnz { get; set; }
        public string idvox { get; set; }
    }

    public class IxmeriaMenuSharing
    {
        public string idgeneric { get; set; }
        public string textvox { get; set; }
        public string link { get; set; }
        public string allowedcountry { get; set; }
        public string pid { get; set; }
        public string modevox { get; set; }
        public string parentidvox { get; set; }
    }

    public class IxmeriaMenuSetting
    {
        public string idgeneric { get; set; }
        public string textgeneric { get; set; }
        public string link { get; set; }
        public string allowedcountry { get; set; }
        public string pid { get; set; }
        public string modegeneric { get; set; }
        public string parentidgeneric { get; set; }
        public string modenz { get; set; }
        public string modevox { get; set; }
        public string textvox { get; set; }
        public string parentidnz { get; set; }
    }

    public class IxmeriaMenuPhone
    {
        public string idgeneric { get; set; }
        public string textgeneric { get; set; }
        public string link { get; set; }
        public string allowedcountry { get; set; }
        public string pid { get; set; }
        public string modegeneric { get; set; }
        public string parentidgeneric { get; set; }
        public string parentidnz { get; set; }
        public string modenz { get; set; }
    }

    public class IxmeriaMenuInternet
    {
        public string parentidgeneric { get; set; }
        public string pid { get; set; }
        public string link { get; set; }
        public string idgeneric { get; set; }
        public string textgeneric { get; set; }
        public string allowedcountry { get; set; }
        public string textvox { get; set; }
        public string modevox { get; set; }
        public string idvox { get; set; }
        public string modegeneric { get; set; }
        public string modenz { get; set; }
        public string text { get; set; }
    }

    public class IxmeriaMenuOverview
    {
        public string idgeneric { get; set; }
        public string textgeneric { get; set; }
        public string link { get; set; }
        public string pid { get; set; }
        public string parentidgeneric { get; set; }
    }

    public class IxmeriaMenuWifi
    {
        public string idgeneric { get; set; }
        public string textgeneric { get; set; }
        public string link { get; set; }
        public string allowedcountry { get; set; }
        public string pid { get; set; }
        public string modegeneric { get; set; }
        public string parentidgeneric { get; set; }
        public string textvox { get; set; }
        public string modenz { get; set; }
        public string modevox { get; set; }
    }

    /// <summary>
    /// Top-level entry; unlike the section types it carries label and id, and holds two separate
    /// link fields instead of one.
    /// </summary>
    public class IxmeriaMainmenu
    {
        public string linkgeneric { get; set; }
        public string pid { get; set; }
        public string label { get; set; }
        public string id { get; set; }
        public string allowedcountry { get; set; }
        public string linkvox { get; set; }
    }
    /// <summary>
    /// One entry per device, with mac, name and ip all kept as unparsed strings, so no address
    /// format is checked here.
    /// </summary>
    public class Ixmeria3000DeviceList
    {
        public string mac { get; set; }
        public string name { get; set; }
        public string ip { get; set; }
    }

    /// <summary>
    /// index is a string, not a number, so sorting or arithmetic on it needs an explicit
    /// conversion; compared as text, "10" orders before "9".
    /// </summary>
    public class Ixmeria3000MacFilterList
    {
        public string mac { get; set; }
        public string rule_name { get; set; }
        public string index { get; set; }
    }

}
