/*
 * Handles in-app purchases through Plugin.InAppBilling: loading product info, restoring owned
 * products, checking ownership and buying. Results are recorded in App.MyAppIAPInventory, whose
 * InAppProductIdsPurchased list each path checks before adding, so an id appears once. Each store
 * operation connects first and disconnects in a finally block. On iOS the
 * ixvevio.restrictions.unlock product can also count as owned through the ORIGVERSION value in
 * SecureStorage or a platform IWiFiInformation check, without querying the store.
 */
using System.Collections.Generic;
using Plugin.InAppBilling;
using Xamarin.Forms;
using System.Linq;
using System.Threading.Tasks;
using System;
using WiFiControllerXamarinFormsProto;
using WiFiControllerXamarinFormsProto.HelperPages;
using WiFiControllerXamarinFormsProto.Interfaces;
using WiFiController.Models.Azure;
using WiFiControllerXamarinFormsProto.Helpers;
using Xamarin.Essentials;

namespace WiFiControllerXamarinFormsProto.InAppPurchaseHelpers
{
    public class InAppPurchaseHelper
    {
        /// <summary>
        /// Fetches store details for AppStatics.OurProductIds into the inventory and picks out the
        /// unlock product; returns false if the connection fails or any exception is thrown, and
        /// true otherwise.
        /// </summary>
        public static async Task<bool> DoIAPGetInfoAsync()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(true);

                if (!connected)
                {
                    return false;
                }

                var iapInventory = App.MyAppIAPInventory;
                var productsAvailable = await billing.GetProductInfoAsync(ItemType.InAppPurchase, AppStatics.OurProductIds);
                // The inventory list is replaced, not merged, before the loop scans it; if no
                // product matches, RestrictionsUnlockedProduct keeps whatever value it held
                // before.
                iapInventory.InAppProductsAvailableFromAppStore = productsAvailable;

                foreach (InAppBillingProduct prod in App.MyAppIAPInventory.InAppProductsAvailableFromAppStore)
                {
                    if (prod.ProductId == "ixvevio.restrictions.unlock")
                    {
                        App.MyAppIAPInventory.RestrictionsUnlockedProduct = prod;
                    }
                }
            }
            catch (InAppBillingPurchaseException ex)
            {
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                // Runs on every exit, including the early false return when the connection fails.
                await billing.DisconnectAsync();
            }
            return true;
        }

        private bool RestoreiOSProduct()
        {
            return false;
        }

        /// <summary>
        /// Adds each owned product id from AppStatics.OurProductIds to the inventory. Failures are
        /// handled per product: any exception from one id is caught and the loop moves on, so a
        /// restore can finish with only some ids recorded.
        /// </summary>
        public static async Task DoIAPRestore(bool verifyRemote)
        {
            foreach (string product in AppStatics.OurProductIds)
            {
                // On iOS the unlock product has two shortcuts before the store is asked. The
                // ORIGVERSION pre-check is skipped here when verifyRemote is true, though
                // WasItemPurchased runs it anyway. The platform ownership check adds the id and
                // skips the store query.
                if (product == "ixvevio.restrictions.unlock" && Device.RuntimePlatform == Device.iOS)
                {
                    if (!verifyRemote)
                    {
                        if (await IosPreCheck(product))
                        {
                            continue;
                        }
                    }

                    if (DependencyService.Resolve<IWiFiInformation>().IsBlockingIapAlreadyOwned())
                    {
                        if (App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(product))
                        {
                            continue;
                        }
                        App.MyAppIAPInventory.InAppProductIdsPurchased.Add(product);
                        continue;
                    }
                }

                try
                {
                    if (await WasItemPurchased(product, verifyRemote) && !App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(product))
                    {
                        App.MyAppIAPInventory.InAppProductIdsPurchased.Add(product);
                    }

                }
                catch (InAppBillingPurchaseException ex)
                {
                    // Every PurchaseError case breaks without action, so billing errors are
                    // ignored just like other exceptions.
                    switch (ex.PurchaseError)
                    {
                        case PurchaseError.AppStoreUnavailable:
                            break;
                        case PurchaseError.BillingUnavailable:
                            break;
                        case PurchaseError.GeneralError:
                            break;
                        case PurchaseError.InvalidProduct:
                            break;
                        case PurchaseError.ItemUnavailable:
                            break;
                        case PurchaseError.PaymentInvalid:
                            break;
                        case PurchaseError.PaymentNotAllowed:
                            break;
                        case PurchaseError.DeveloperError:
                            break;
                        case PurchaseError.ProductRequestFailed:
                            break;
                        case PurchaseError.RestoreFailed:
                            break;
                        case PurchaseError.ServiceUnavailable:
                            break;
                        case PurchaseError.UserCancelled:
                            break;
                        case PurchaseError.AlreadyOwned:
                            break;
                        case PurchaseError.NotOwned:
                            break;
                    }
                }
                catch (Exception ex)
                { }
            }
        }

        /// <summary>
        /// Connects and asks the store for the purchases of ItemType.InAppPurchase, returning true
        /// when one matches productId or the iOS pre-check passes. The two branches differ only in
        /// order: with verifyRemote the store list is fetched before the pre-check, and without it
        /// the pre-check runs first and a pass returns without querying the store. Both branches
        /// still need a connection.
        /// </summary>
        public static async Task<bool> WasItemPurchased(string productId, bool verifyRemote)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(true);

                if (!connected)
                {
                    // This plain Exception is caught by the general catch below, logged and
                    // rethrown wrapped, so callers see a connection failure as an Exception, not
                    // as a false return.
                    throw new Exception("Restore Purchase : Couldn't connect to billing, could be offline");
                }

                if (verifyRemote)
                {
                    IInAppBillingVerifyPurchase verifier = DependencyService.Get<IInAppBillingVerifyPurchase>();
                    IEnumerable<InAppBillingPurchase> purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                    if (await IosPreCheck(productId))
                    {
                        return true;
                    }

                    if (purchases?.Any(p => p.ProductId == productId) == true)
                    {
                        return true;
                    }

                    return false;
                }
                else
                {
                    if (await IosPreCheck(productId))
                    {
                        return true;
                    }

                    IEnumerable<InAppBillingPurchase> purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                    if (purchases?.Any(p => p.ProductId == productId) == true)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (InAppBillingPurchaseException iapex)
            {
                // A billing error is rethrown as a new InAppBillingPurchaseException with the same
                // PurchaseError, so callers can still switch on the error code.
                throw new InAppBillingPurchaseException(iapex.PurchaseError, new Exception("Restore Purchas Failed"));
            }
            catch (Exception ex)
            {
                AppLogger.LogInfo($"WasItemPurchased : Something has gone wrong: {ex}");
                throw new Exception($"Restore Purchase : Something has gone wrong : {ex}");
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        private static async Task<bool> IosPreCheck(string productId)
        {
            if (productId == "ixvevio.restrictions.unlock" && Device.RuntimePlatform == Device.iOS)
            {
                try
                {
                    string origVersion = await SecureStorage.GetAsync(AppPreferencies.ORIGVERSION);
                    if (string.IsNullOrEmpty(origVersion))
                    {
                        return false;
                    }

                    Version origVersionAsVersion = new Version(origVersion);
                    Version version110 = new Version("1.1.0.0");

                    if (origVersionAsVersion < version110)
                    {
                        if (!App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(productId))
                        {
                            App.MyAppIAPInventory.InAppProductIdsPurchased.Add(productId);
                        }
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;// no valid version stored so can't use this purchase
                }
            }
            return false;
        }

        /// <summary>
        /// Buys one product and reports the outcome by replacing MainPage, showing the purchase on
        /// success or any other state, or else the billing exception or other exception. An early
        /// return when billing cannot connect only logs and shows no page.
        /// </summary>
        public static async Task DoIAPPurchase(InAppBillingProduct iapBillingProduct)
        {
            string productId = iapBillingProduct.ProductId;
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(true);

                if (!connected)
                {
                    AppLogger.LogInfo("Purchase : Couldn't connect to billing, could be offline, alert user");
                    return;
                }

                IInAppBillingVerifyPurchase verifier = DependencyService.Resolve<IInAppBillingVerifyPurchase>();

                AppLogger.LogInfo("PurchaseAsync");
                var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase, verifier);

                //possibility that a null came back or an exception
                if (purchase == null)
                {
                    AppLogger.LogInfo("Purchase : Not purchased, alert the user");
                    // Throwing ServiceUnavailable here routes a null result into the
                    // billing-exception catch, so it ends on the same error page as a store error.
                    throw new InAppBillingPurchaseException(PurchaseError.ServiceUnavailable);
                }

                AppLogger.LogInfo($"State={purchase.State} ID={purchase.Id} Payload={purchase.Payload} DateUtc={purchase.TransactionDateUtc}");

                //purchased!
                switch (purchase.State)
                {
                    // Only Purchased and Restored record the id; the other states change nothing
                    // but still reach the status page with the purchase object.
                    case PurchaseState.Purchased:
                    case PurchaseState.Restored:
                        {
                            if (!App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(iapBillingProduct.ProductId))
                            {
                                App.MyAppIAPInventory.InAppProductIdsPurchased.Add(iapBillingProduct.ProductId);
                            }
                        }
                        break;
                    case PurchaseState.Deferred:
                        break;
                    case PurchaseState.FreeTrial:
                        break;
                    case PurchaseState.PaymentPending:
                        break;
                    case PurchaseState.Pending:
                        break;
                    case PurchaseState.Unknown:
                        break;
                }

                // The page swap is posted to the main thread because MainPage may only be changed
                // there, and the awaited calls above do not guarantee resuming on it.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new NavigationPage(new PurchaseStatusUpdatePage(purchase));
                });

            }
            catch (InAppBillingPurchaseException iAPEx)
            {
                switch (iAPEx.PurchaseError)
                {
                    // For AlreadyOwned, ownership is confirmed with a remote check and recorded.
                    // That call opens its own billing connection while this one is still open, and
                    // any failure from it is ignored. The error page is still shown afterwards.
                    case PurchaseError.AlreadyOwned:
                        {
                            //attempt a restore as though we already own the product. 
                            try
                            {
                                if (await WasItemPurchased(productId, true) && !App.MyAppIAPInventory.InAppProductIdsPurchased.Contains(productId))
                                {
                                    App.MyAppIAPInventory.InAppProductIdsPurchased.Add(productId);
                                }
                            }
                            catch (Exception)
                            {
                                //ignore
                            }
                        }
                        break;
                    case PurchaseError.UserCancelled:
                        break;
                    case PurchaseError.DeveloperError:
                        break;
                    case PurchaseError.AppStoreUnavailable:
                        break;
                    case PurchaseError.BillingUnavailable:
                        break;
                    case PurchaseError.ProductRequestFailed:
                        break;
                    case PurchaseError.ServiceUnavailable:
                        break;
                    case PurchaseError.NotOwned:
                        break;
                    case PurchaseError.PaymentInvalid:
                        break;
                    case PurchaseError.PaymentNotAllowed:
                        break;
                    case PurchaseError.ItemUnavailable:
                        break;
                    case PurchaseError.RestoreFailed:
                        break;
                    case PurchaseError.InvalidProduct:
                        break;
                    case PurchaseError.GeneralError:
                        break;
                }

                AppLogger.LogInfo($"Purchase : InAppBillingPurchaseException ==== {iAPEx.PurchaseError} ====, alert user {iAPEx}");
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // This page is set directly, without the NavigationPage wrapper used for the
                    // success and general-error pages.
                    Application.Current.MainPage = new PurchaseStatusUpdatePage(iAPEx);
                });
            }
            catch (Exception ex)
            {
                AppLogger.LogInfo($"Purchase : Something bad has occurred, alert user {ex}");

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new NavigationPage(new PurchaseStatusUpdatePage(ex));
                });
            }
            finally
            {
                // Disconnects on every path, including the early return after a failed connection
                // and after each catch.
                await billing.DisconnectAsync();
            }
            return;
        }
    }
}
