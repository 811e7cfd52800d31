// Stand-in for OpenIAB billing (OnePF): answers unpaid; a purchase succeeds only once a test has called OpenIAB.PayNextPurchaseForTest for its sku.
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_ONLY_KNOWN }

    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Options
    {
        public int checkInventoryTimeoutMs, discoveryTimeoutMs;
        public bool checkInventory;
        public string[] availableStoreNames, prefferedStoreNames;
        public OptionsVerifyMode verifyMode;
        public SearchStrategy storeSearchStrategy;
    }

    public class Purchase
    {
        public string Sku { get; private set; }
        public string DeveloperPayload { get; private set; }
        public Purchase(string sku, string developerPayload) { Sku = sku; DeveloperPayload = developerPayload; }
    }

    public class Inventory
    {
        readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();
        public bool HasPurchase(string sku) { return purchases.ContainsKey(sku); }
        public Purchase GetPurchase(string sku) { Purchase p; purchases.TryGetValue(sku, out p); return p; }
    }

#pragma warning disable 67
    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent, restoreSucceededEvent;
        public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent, transactionRestoredEvent, restoreFailedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;

        static OpenIABEventManager()
        {
            Engine.resetHooks.Add(() => { foreach (var f in typeof(OpenIABEventManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) f.SetValue(null, null); });
        }

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void InventoryQueried(Inventory inventory) { queryInventorySucceededEvent?.Invoke(inventory); }
        internal static void PurchaseSucceeded(Purchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
        internal static void PurchaseFailed(int code, string error) { purchaseFailedEvent?.Invoke(code, error); }
    }

    public static class OpenIAB
    {
        static readonly HashSet<string> paidByTest = new HashSet<string>();

        // Test-only: the next purchaseProduct of this sku succeeds, once.
        public static void PayNextPurchaseForTest(string sku) { paidByTest.Add(sku); }

        /// <summary>
        /// The body is empty here; OpenIAB records the mapping from a sku to the store's own sku.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { }

        /// <summary>
        /// The options are ignored and billing is reported as supported at once; OpenIAB first
        /// searches for a store and may raise billingNotSupportedEvent.
        /// </summary>
        public static void init(Options options)
        {
            Debug.Log("OpenIAB: billing supported");
            OpenIABEventManager.BillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            Debug.Log("OpenIAB: inventory has no purchases");
            OpenIABEventManager.InventoryQueried(new Inventory());
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (paidByTest.Remove(sku))
            {
                Debug.Log("OpenIAB: purchase paid " + sku);
                OpenIABEventManager.PurchaseSucceeded(new Purchase(sku, developerPayload));
            }
            else
            {
                Debug.Log("OpenIAB: purchase not paid " + sku);
                OpenIABEventManager.PurchaseFailed(1, "not paid");
            }
        }

        /// <summary>
        /// This is only logged here; OpenIAB consumes the purchase with the store and reports the
        /// result through OpenIABEventManager.
        /// </summary>
        public static void consumeProduct(Purchase purchase) { Debug.Log("OpenIAB: consumed " + purchase.Sku); }
    }
}
