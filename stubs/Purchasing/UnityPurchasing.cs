// Stand-in for Unity IAP's UnityPurchasing, ConfigurationBuilder and StandardPurchasingModule.
// No billing service here: added products are reported available; InitiatePurchase answers unpaid.
// Test switch: UnityPurchasing.SetNextPurchasePaidForTest() makes only the next InitiatePurchase
// paid. Only a test calls it; nothing in the game, example or stand-ins may.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> defs = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The store ids are ignored and the product id doubles as the store-specific id,
            // whereas Unity IAP takes each store's id from IDs.
            defs.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static bool nextPaid;

        public static void SetNextPurchasePaidForTest() { nextPaid = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener };
            foreach (var d in builder.defs) store.products.byId[d.id] = new Product(d, true);
            Debug.Log("UnityPurchasing: no billing service; " + builder.defs.Count + " product(s) available");
            // The listener is called back at once, within Initialize, whereas Unity IAP
            // initializes asynchronously and reports later.
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions, IUnityChannelExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product, string payload)
            {
                bool paid = nextPaid;
                nextPaid = false;
                if (!paid)
                {
                    Debug.Log("UnityPurchasing: no billing service; purchase declined");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                // The store's payload is itself JSON: the order (with the developer payload) and its signature.
                string order = JsonUtility.ToJson(new Dictionary<string, string> { { "productId", product.definition.id }, { "developerPayload", payload } });
                string storePayload = JsonUtility.ToJson(new Dictionary<string, string> { { "json", order }, { "signature", "" } });
                product.receipt = JsonUtility.ToJson(new UnifiedReceipt { Store = GooglePlay.Name, TransactionID = Guid.NewGuid().ToString(), Payload = storePayload });
                Debug.Log("UnityPurchasing: test purchase paid");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            /// <summary>
            /// This is a no-op; in Unity IAP, this call finishes a transaction left pending.
            /// </summary>
            public void ConfirmPendingPurchase(Product product) { }
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            public void SetStorePromotionOrder(List<Product> products) { }
            public void SetStorePromotionVisibility(Product product, AppleStorePromotionVisibility visibility) { }
            public void RestoreTransactions(Action<bool> callback) { callback(false); }
        }
    }
}
