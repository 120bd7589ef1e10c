using System;
using WiFiController.Models;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterDetection;
using WiFiController.Router.RouterA;
using WiFiController.Router.RouterB7;
using WiFiController.Router.RouterD3;
using WiFiController.Router.RouterF8;
using WiFiController.Router.RouterH;
using WiFiController.Router.RouterL;
using WiFiController.Router.RouterN3;
using WiFiController.Router.RouterS;
using WiFiController.Router.RouterT1;
using WiFiController.Router.RouterV;
using WifiController.BriviTixSagemcom;
using WifiController.Ixmeria;

namespace WifiController
{
    /// <summary>
    /// Picks the router's controller from the type code the router detection gave.
    /// A family of routers with a detector goes through it.
    /// </summary>
    public class Controller_WiFiBlocker
    {
        public Controller_WiFiBlocker(AppData appData)
        {
            AppData = appData;
        }

        public AppData AppData { get; set; }

        public IControllerInterface Init(RouterDetectionResponse routerDetectionResponse)
        {
            switch (routerDetectionResponse.RouterTypeCode)
            {
                case RouterTypeCode.Router005:
                case RouterTypeCode.Router006:
                case RouterTypeCode.Router007:
                case RouterTypeCode.Router011:
                case RouterTypeCode.Router014:
                    return new Controller_ConnectBox(AppData).Init();
                case RouterTypeCode.Router016:
                case RouterTypeCode.Router052:
                    return new Controller_F8(AppData).Init();
                case RouterTypeCode.Router019:
                case RouterTypeCode.Router020:
                case RouterTypeCode.Router055:
                case RouterTypeCode.Router068:
                    return new Controller_S(AppData).Init();
                case RouterTypeCode.Router045:
                    return new Controller_F(AppData).Init();
                case RouterTypeCode.Router001:
                    return new Router001(AppData);
                case RouterTypeCode.Router002:
                    return new Router002(AppData);
                case RouterTypeCode.Router003:
                    return new Router003(AppData);
                case RouterTypeCode.Router004:
                    return new Router004(AppData);
                case RouterTypeCode.Router009:
                    return new Router009(AppData);
                case RouterTypeCode.Router010:
                    return new Router010(AppData);
                case RouterTypeCode.Router012:
                    return new Router012(AppData);
                case RouterTypeCode.Router013:
                    return new Router013(AppData);
                case RouterTypeCode.Router015:
                    return new Router015(AppData);
                case RouterTypeCode.Router017:
                    return new Router017(AppData);
                case RouterTypeCode.Router022:
                    return new Router022(AppData);
                case RouterTypeCode.Router024:
                    return new Router024(AppData);
                case RouterTypeCode.Router026:
                    return new Router026(AppData);
                case RouterTypeCode.Router027:
                    return new Router027(AppData);
                case RouterTypeCode.Router028:
                    return new Router028(AppData);
                case RouterTypeCode.Router029:
                    return new Router029(AppData);
                case RouterTypeCode.Router030:
                    return new Router030(AppData);
                case RouterTypeCode.Router032:
                    return new Router032(AppData);
                case RouterTypeCode.Router033:
                    return new Router033(AppData);
                case RouterTypeCode.Router034:
                    return new Router034(AppData);
                case RouterTypeCode.Router035:
                    return new Router035(AppData);
                case RouterTypeCode.Router036:
                    return new Router036(AppData);
                case RouterTypeCode.Router037:
                    return new Router037(AppData);
                case RouterTypeCode.Router038:
                    return new Router038(AppData);
                case RouterTypeCode.Router039:
                    return new Router039(AppData);
                case RouterTypeCode.Router040:
                    return new Router040(AppData);
                case RouterTypeCode.Router041:
                    return new Router041(AppData);
                case RouterTypeCode.Router042:
                    return new Router042(AppData);
                case RouterTypeCode.Router046:
                    return new Router046(AppData);
                case RouterTypeCode.Router047:
                    return new Router047(AppData);
                case RouterTypeCode.Router049:
                    return new Router049(AppData);
                case RouterTypeCode.Router050:
                    return new Router050(AppData);
                case RouterTypeCode.Router053:
                    return new Router053(AppData);
                case RouterTypeCode.Router054:
                    return new Router054(AppData);
                case RouterTypeCode.Router057:
                    return new Router057(AppData);
                case RouterTypeCode.Router058:
                    return new Router058(AppData);
                case RouterTypeCode.Router062:
                    return new Router062(AppData);
                case RouterTypeCode.Router063:
                    return new Router063(AppData);
                case RouterTypeCode.Router065:
                    return new Router065(AppData);
                case RouterTypeCode.Router067:
                    return new Router067(AppData);
                case RouterTypeCode.Router070:
                    return new Router070(AppData);
                case RouterTypeCode.Router074:
                    return new Router074(AppData);
                case RouterTypeCode.Router076:
                    return new Router076(AppData);
                case RouterTypeCode.Router077:
                    return new Router077(AppData);
                case RouterTypeCode.Router083:
                    return new Router083(AppData);
                case RouterTypeCode.Router084:
                    return new Router084(AppData);
                case RouterTypeCode.Router086:
                    return new Router086(AppData);
                case RouterTypeCode.Router087:
                    return new Router087(AppData);
                case RouterTypeCode.Router092:
                    return new Router092(AppData);
                case RouterTypeCode.Router093:
                    return new Router093(AppData);
                case RouterTypeCode.Router094:
                    return new Router094(AppData);
                case RouterTypeCode.Router095:
                    return new Router095(AppData);
                case RouterTypeCode.Router097:
                    return new Router097(AppData);
                case RouterTypeCode.Router099:
                    return new Router099(AppData);
                case RouterTypeCode.Router100:
                    return new Router100(AppData);
                case RouterTypeCode.Router101:
                    return new Router101(AppData);
                case RouterTypeCode.Router104:
                    return new Router104(AppData);
            }

            throw new Exception("Router Not Detected!");
        }
    }
}
