// Stand-in for Unity IAP's listener, controller and extension interfaces, its enums, its receipt
// shapes and CrossPlatformValidator (declared only as a field type).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    /// <summary>
    /// Unity IAP's controller also has FetchAdditionalProducts, which this stub lacks.
    /// </summary>
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension { }
    public interface IUnityChannelExtensions : IStoreExtension { }

    /// <summary>
    /// Unity IAP's IAppleExtensions has more members than these three.
    /// </summary>
    public interface IAppleExtensions : IStoreExtension
    {
        void SetStorePromotionOrder(List<Product> products);
        void SetStorePromotionVisibility(Product product, AppleStorePromotionVisibility visibility);
        void RestoreTransactions(Action<bool> callback);
    }

    public enum AppleStorePromotionVisibility { Default, Hide, Show }
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    [Serializable]
    public class UnifiedReceipt
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    [Serializable]
    public class UnityChannelPurchaseReceipt
    {
        public string storeSpecificId;
        public string transactionId;
        public string orderQueryToken;
    }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// This class is empty, unlike Unity IAP's, which checks receipts through its Validate method.
    /// </summary>
    public class CrossPlatformValidator { }
}
