// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo;
// a plain stand-in written from the game's callers). It answers unpaid: a purchase fails with a billing error and
// the inventory holds no purchases, unless a test's own call has marked a product paid: then the purchase succeeds
// and the store owns it. Events are raised at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class GoogleIAB
    {
        /// <summary>Google's BILLING_UNAVAILABLE response; IAPManager shows it as a plain error (not -1005 cancel, not 7 owned).</summary>
        public const int BillingUnavailable = 3;

        /// <summary>Google's ITEM_ALREADY_OWNED response.</summary>
        public const int AlreadyOwned = 7;

        static readonly HashSet<string> paid = new HashSet<string>(), owned = new HashSet<string>();

        public static void init(string publicKey) { Debug.Log("GoogleIAB.init"); }

        public static void purchaseProduct(string sku)
        {
            if (owned.Contains(sku))
                GoogleIABManager.RaisePurchaseFailed("Item already owned", AlreadyOwned);
            else if (paid.Contains(sku) && owned.Add(sku))
                GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = sku });
            else
                GoogleIABManager.RaisePurchaseFailed("Purchase failed: billing unavailable", BillingUnavailable);
        }

        public static void queryInventory(string[] skus)
        {
            List<GooglePurchase> purchases = new List<GooglePurchase>();
            List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
            foreach (string sku in skus)
            {
                skuInfos.Add(new GoogleSkuInfo { productId = sku });
                if (owned.Contains(sku)) purchases.Add(new GooglePurchase { productId = sku });
            }
            GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos);
        }

        /// <summary>Test-only: the next purchaseProduct(productId) is paid; the store then owns it (queryInventory lists
        /// it, a purchase again answers already owned).</summary>
        public static void MarkPaidForTest(string productId) { paid.Add(productId); }

        /// <summary>Test-only: forgets every product marked paid.</summary>
        public static void ClearForTest() { paid.Clear(); owned.Clear(); }
    }

    public static class GoogleIABManager
    {
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;

        internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
        internal static void RaisePurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
        internal static void RaisePurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
    }

    public class GooglePurchase
    {
        public string productId;
    }

    public class GoogleSkuInfo
    {
        public string productId;
    }
}
