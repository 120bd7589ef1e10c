/*
 * Supplies a built-in catalogue of blockable services, each a UrlService with a name, an address
 * list and an icon path. GetWellKnownList builds the catalogue from scratch on every call. Each
 * new WellKnownBlackListSites stores its own copy in AllKnownServices and leaves CustomServices
 * for callers to assign. Entries mix IP addresses, bare domains and '*' patterns, and how they are
 * matched is up to whatever consumes them.
 */
using System.Collections.Generic;

namespace WiFiController.Models.RouterModels
{
    /// <summary>
    /// Holds two independent service lists, and nothing here links a service in one list to the
    /// other or checks them for overlap.
    /// </summary>
    public class WellKnownBlackListSites
    {
        /// <summary>
        /// The initializer calls GetWellKnownList for each instance. Editing one instance's list or
        /// its UrlService objects therefore affects neither other instances nor later calls.
        /// </summary>
        public List<UrlService> AllKnownServices { get; set; } = GetWellKnownList();
        /// <summary>
        /// Null until assigned, so readers must check it before iterating.
        /// </summary>
        public List<UrlService> CustomServices { get; set; }

        /// <summary>
        /// Enabled and DisplayName are set on no entry, so every service starts disabled with a
        /// null display name. Callers that show or enable services supply these values themselves.
        /// </summary>
        public static List<UrlService> GetWellKnownList()
        {
            // Strings are kept exactly as written, including mixed case, so comparisons elsewhere
            // see them verbatim. The three ad entries overlap heavily and share one icon, so
            // picking a larger one mostly widens the set rather than replacing it. The Custom
            // entry's only address is a single space.
            var list = new List<UrlService>
            {
                new UrlService() {Name = UrlServiceName.XBox,
                    Urls= new List<string>()
                    {
                        "23.100.122.175", "23.96.52.53", "104.43.195.251", "104.40.211.35", "191.239.213.197"
                    },
                    ImagePath = "Apps/xbox.png"},
                new UrlService(){Name = UrlServiceName.PlayStation,
                    Urls = new List<string>()
                    {
                        "209.200.152.199"
                    },
                    ImagePath = "Apps/playstation.png"},
                new UrlService(){Name = UrlServiceName.Nintendo,
                    Urls = new List<string>()
                    {
                        "nintendo.net", "nintendo.com"
                    },
                    ImagePath = "Apps/nintendo.png"},

                new UrlService(){Name = UrlServiceName.YouTube,
                    Urls = new List<string>()
                    {
                        "youtube.com", "youtube-nocookie.com", "youtube.com", "ytimg.com", "googlevideo.com","youtu.be", "ggpht.com", "googleapis.com", "googlevideo.com"
                    },
                    ImagePath = "Apps/youtube.png"},
                new UrlService(){Name = UrlServiceName.Facebook,
                    Urls = new List<string>()
                    {
                        "facebook.com", "fbcdn.net", "scontent.*.fbcdn.net", "66.220.146.26", "69.63.189.16", "66.220.147.54"
                    },
                    ImagePath = "Apps/facebook.png"},
                new UrlService(){Name = UrlServiceName.Messanger,
                    Urls = new List<string>()
                    {
                        "messenger.com"
                    },
                    ImagePath = "Apps/messanger.png"},
                new UrlService(){Name = UrlServiceName.Snapchat,
                    Urls = new List<string>()
                    {
                        "feelinsonice-hrd.appspot.com", "feelinsonice.appspot.com", "appspot.l.google.com", "appspot.l.google.com", "data.flurry.com","snapchat.com", "snapchat.appspot.com", "sc-analytics.appspot.com", ",feelinsonice-hrd.appspot.com", "feelinsonice.com"
                    },
                    ImagePath = "Apps/snapchat.png"},
                new UrlService(){Name = UrlServiceName.WhatsApp,
                    Urls = new List<string>()
                    {
                        "whatsapp.com", "whatsapp.net"
                    },
                    ImagePath = "Apps/whatsapp.png"},
                new UrlService(){Name = UrlServiceName.Instagram,
                    Urls = new List<string>()
                    {
                        "instagram.com", "cdninstagram.com"
                    },
                    ImagePath = "Apps/instagram.png"},
                new UrlService(){Name = UrlServiceName.Spotify,
                    Urls = new List<string>()
                    {
                        "spotify.com", "spotify.*"
                    },
                    ImagePath = "Apps/spotify.png"},
                new UrlService(){Name = UrlServiceName.Netflix,
                    Urls = new List<string>()
                    {
                        "netflix.com"
                    },
                    ImagePath = "Apps/netflix.png"},
                new UrlService(){Name = UrlServiceName.Pinterest,
                    Urls = new List<string>()
                    {
                        "pinterest.com"
                    },
                    ImagePath = "Apps/pinterest.png"},
                new UrlService(){Name = UrlServiceName.Tumblr,
                    Urls = new List<string>()
                    {
                        "tumblr.com"
                    },
                    ImagePath = "Apps/tumblr.png"},
                new UrlService(){Name = UrlServiceName.Twitch,
                    Urls = new List<string>()
                    {
                        "twitch.com"
                    },
                    ImagePath = "Apps/twitch.png"},
                new UrlService(){Name = UrlServiceName.Twitter,
                    Urls = new List<string>()
                    {
                        "twitter.com", "digg.com"
                    },
                    ImagePath = "Apps/twitter.png"},
                new UrlService(){Name = UrlServiceName.Vine,
                    Urls = new List<string>()
                    {
                        "vine.com", "weishi.qq.com", "qq.com"
                    },
                    ImagePath = "Apps/vine.png"},
                new UrlService(){Name = UrlServiceName.GooglePlus,
                    Urls = new List<string>()
                    {
                        "GooglePlus.com"
                    },
                    ImagePath = "Apps/googleplus.png"},
                new UrlService(){Name = UrlServiceName.Kik,
                    Urls = new List<string>()
                    {
                        "Kik.com", "chatenabled.mail.google.com", "talkgadget.google", "talkgadget.google.*"
                    },
                    ImagePath = "Apps/kik.png"},
                new UrlService(){Name = UrlServiceName.WeChat,
                    Urls = new List<string>()
                    {
                        "WeChat.com"
                    },
                    ImagePath = "Apps/wechat.png"},
                new UrlService(){Name = UrlServiceName.Fortnite,
                    Urls = new List<string>()
                    {
                        "Fortnite.com", "54.86.141.201", "18.205.125.105", "104.28.2.249", "104.28.3.249"
                    },
                    ImagePath = "Apps/fortnite.png"},

                new UrlService(){Name = UrlServiceName.AdsTop10,
                    Urls = new List<string>()
                    { "doubleclick.com", "doubleclick.net", "googleadservices.com", "googlesyndication.com", "google-analytics.com", "omniture.com", "intellitxt.com", "quantserve.com", "2o7.net", "207.net", "admob.com"
                    },
                    ImagePath = "Apps/ads.png"},
                new UrlService(){Name = UrlServiceName.AdsTop25,
                    Urls = new List<string>()
                    { "doubleclick.com", "doubleclick.net", "googleadservices.com", "googlesyndication.com", "google-analytics.com", "omniture.com", "intellitxt.com", "quantserve.com", "2o7.net", "207.net", "adbrite.com", "admob.com", "advertising.com", "foxnetworks.com", "gravity.com", "hitbox.com", "nielsen-online.com", "quantcast.com", "scorecardresearch.com", "esomniture.com", "atwola.com", "channelintelligence.com", "aquantive.com", "adthis.com", "247realmedia.com"
                    },
                    ImagePath = "Apps/ads.png"},
                new UrlService(){Name = UrlServiceName.AdsTop80,
                    Urls = new List<string>()
                    { "adsense.com", "adblade.com", "207.net", "247realmedia.com", "2mdn.net", "2o7.net", "33across.com", "abmr.net", "adbrite.com", "adbureau.net", "adchemy.com", "addthis.com", "addthisedge.com", "admeld.com", "admob.com", "adsonar.com", "advertising.com", "afy11.net", "aquantive.com", "atdmt.com", "atwola.com", "channelintelligence.com", "cmcore.com", "coremetrics.com", "crowdscience.com", "decdna.net", "decideinteractive.com", "doubleclick.com", "doubleclick.net", "esomniture.com", "fimserve.com", "flingwebads.com", "foxnetworks.com", "googleadservices.com", "googlesyndication.com", "google-analytics.com", "gravity.com", "hitbox.com", "imiclk.com", "imrworldwide.com", "insightexpress.com", "insightexpressai.com", "intellitxt.com", "invitemedia.com", "leadback.com", "lindwd.net", "mookie1.com", "myads.com", "netconversions.com", "nexac.com", "nextaction.net", "nielsen-online.com", "offermatica.com", "omniture.com", "omtrdc.net", "pm14.com", "quantcast.com", "quantserve.com", "realmedia.com", "revsci.net", "rightmedia.com", "rmxads.com", "ru4.com", "rubiconproject.com", "samsungadhub.com", "scorecardresearch.com", "sharethis.com", "shopthetv.com", "acoda.net", "targetingmarketplace.com", "themig.com", "trendnetcloud.com", "yieldmanager.com", "yieldmanager.net", "yldmgrimg.net", "youknowbest.com", "yumenetworks.com"
                    },
                    ImagePath = "Apps/ads.png"},

                new UrlService(){Name = UrlServiceName.Custom,
                    Urls = new List<string>()
                    {
                        " "
                    },
                    ImagePath = "Apps/custom.png"},
            };


            // Returns the freshly built list, which the caller owns and may change freely.
            return list;
        }
    }
}
