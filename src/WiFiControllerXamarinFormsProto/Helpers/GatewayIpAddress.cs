/*
 * Fetches the gateway IP address by resolving the platform's IGatewayIpAddress implementation from
 * the Xamarin.Forms DependencyService as a shared global instance and calling it.
 */
using System;
using WiFiControllerXamarinFormsProto.Interfaces;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Helpers
{
    public class GatewayIpAddress
    {        
        public static String GetGatewayIpAddress()
        {            
            return
                DependencyService.Resolve<IGatewayIpAddress>(DependencyFetchTarget.GlobalInstance)
                    .GetGatewayIpAddress();
        }
    }
}
