/*
 * Builds request objects for the hub: GetLoginRequest assembles a request with one logIn action,
 * and GetVersionInfoRequest returns a bare request wrapper.
 */
using System.Collections.Generic;
using WifiController.BriviTixSagemcom.Requests;

namespace WifiController.BriviTixSagemcom.Helper
{
    class BriviTix_Request_Helper
    {
        public static BriviTix_Request GetLoginRequest()
        {
            // Content gets id 0, priority on, and fixed cnonce and authkey values, so every call
            // yields the same header.
            BriviTix_Request request = new BriviTix_Request() { request = new BriviTix_RequestContent() {  id = 0, priority = true, cnonce = 12332, authkey = "authkey" } };

            // The single action logs in user admin, with persistent given as the string true and
            // times asked for in ISO_8601 form; its nss list stays empty from the session options
            // constructor.
            BriviTix_Request_Action actions = new BriviTix_Request_Action()
            {
                id = 0,
                method = "logIn",
                parameters = new BriviTix_Request_Parameters()
                {
                    user = "admin",
                    persistent = "true",
                    sessionoptions = new BriviTix_Request_SessionOptions()
                    {
                        timeformat = "ISO_8601"
                    }
                }
            };
            // Replaces the empty list made by the content constructor with a list holding just
            // this action.
            request.request.actions = new List<BriviTix_Request_Action>() { actions };
            return request;
        }
        public static BriviTix_Request GetVersionInfoRequest()
        {
            BriviTix_Request request = new BriviTix_Request();
            return request;
        }
    }
}
