/*
 * Holds in-app purchase state: store products, bought product ids and one product. The
 * restrictions flag is worked out on each read from the bought-id list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Plugin.InAppBilling;
using Syncfusion.Licensing;
using WiFiControllerXamarinFormsProto.InAppPurchaseHelpers;

namespace WiFiControllerXamarinFormsProto.InAppPurchaseHelpers
{
    public class IAPInventory
    {
        public IEnumerable<InAppBillingProduct> InAppProductsAvailableFromAppStore { get; set; }

        public List<string> InAppProductIdsPurchased { get; set; }

        public InAppBillingProduct RestrictionsUnlockedProduct { get; set; }

        public IAPInventory()
        {
            // Starting with an empty list lets IsRestrictionsPurchased be read before any ids are
            // loaded without a null reference.
            InAppProductIdsPurchased = new List<string> { };
        }

        bool isRestrictionsPurchased = false;

        public bool IsRestrictionsPurchased {
            get { return InAppProductIdsPurchased.Contains(AppStatics.OurProductIds[0]); }
            set { isRestrictionsPurchased = value; }
        }
    }
}
