/*
 * A persistent singleton that wraps Unity IAP for consumable products. OnInit stores the product
 * IDs and starts initialization. The store then calls back OnInitialized or OnInitializeFailed.
 * BuyProductID shows a Root overlay, saves one result callback and starts a purchase.
 * ProcessPurchase or OnPurchaseFailed later invokes that callback, clears it and hides the
 * overlay. Receipts are passed on to AndroidPluginManager for parsing and server calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
public class IABManager : MonoBehaviour, IStoreListener
{

    string               m_orderid       = "";
    string               m_transid       = "";
    string               m_receipt       = "";
    string               m_productId     = "";
    string               m_purchaseState = "";
    string               m_purchaseToken = "";
    string               m_developerPayload = "";
    string               m_signature        = "";

    public int           m_ItemID {get; set;}
    /// <summary>
    /// Built lazily by getInstance from a prefab that must carry this component and a child named
    /// Root.
    /// </summary>
    private static IABManager instance = null;
    private GameObject   m_obj = null;
    private bool         m_bInit;
    private CrossPlatformValidator validator;

    public static IABManager getInstance
    {
        get
        {
            if (null == instance)
            {
                GameObject obj = Instantiate(Resources.Load("System/IABManager")) as GameObject;
                obj.name = "IABManager";
                DontDestroyOnLoad(obj);
                // Root starts hidden; purchase code shows it while a purchase is in progress.
                obj.transform.Find("Root").gameObject.SetActive(false);
                instance = obj.GetComponent<IABManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Serializable shape for JsonUtility parsing of a store receipt: store name, transaction ID
    /// and payload.
    /// </summary>
    [System.Serializable]
    private class receiptData
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    /// <summary>
    /// Serializable shape of a receipt payload: the purchase JSON plus its signature.
    /// </summary>
    [System.Serializable]
    private class PayloadData
    {
        public string json;
        public string signature;
    }

    /// <summary>
    /// Serializable shape of the purchase JSON's fields.
    /// </summary>
    [System.Serializable]
    private class jsonData
    {
        public string orderId;
        public string packageName;
        public string productId;
        public string purchaseTime;
        public string purchaseState;
        public string developerPayload;
        public string purchaseToken;
    }

    /// <summary>
    /// Static, so IsInitialized stays true after a scene change; both are set only by
    /// OnInitialized.
    /// </summary>
    private static IStoreController storeController;
    private static IExtensionProvider extensionProvider;
    private IUnityChannelExtensions m_UnityChannelExtensions;
    public List<string> m_ListProductID;

    /// <summary>
    /// m_bInit turns true as soon as initialization is requested, before the store answers, so
    /// BuyProductID also checks IsInitialized.
    /// </summary>
    public void OnInit(List<string> _productIDs)
    {
        Debug.Log("OnInit");
        m_ListProductID = _productIDs;
        InitializePurchasing();
        m_bInit = true;
    }

    private bool IsInitialized()
    {
        Debug.Log("IsInitialized");
        return storeController != null && extensionProvider != null;
    }

    /// <summary>
    /// Called by Unity IAP once the store is ready. On platforms other than Android it also
    /// configures Apple store promotions for the listed products.
    /// </summary>
    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        Debug.Log("OnInitialized : PASS");
        storeController = sc;
        extensionProvider = ep;
        m_UnityChannelExtensions = ep.GetExtension<IUnityChannelExtensions>();

        if (Application.platform != RuntimePlatform.Android)
        {     
            List<Product> products = new List<Product>();
            for (int i = 0; i < m_ListProductID.Count; i++)
            {
                storeController.products.WithID(m_ListProductID[i]);
            }

            IAppleExtensions extension = ep.GetExtension<IAppleExtensions>();
            extension.SetStorePromotionOrder(products);
            // Every listed product gets the default promotion visibility.
            for (int i = 0; i < m_ListProductID.Count; i++)
            {
                extension.SetStorePromotionVisibility(storeController.products.WithID(m_ListProductID[i]), AppleStorePromotionVisibility.Default);
            }
        }
    }

    /// <summary>
    /// Returns early once the controller and provider exist. Otherwise it registers every ID as a
    /// consumable under the same ID on the Apple and Google stores and starts asynchronous
    /// initialization.
    /// </summary>
    public void InitializePurchasing()
    {
        Debug.Log("InitializePurchasing");
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (string productID in m_ListProductID)
        {
            Debug.Log("problem to " + productID + " : " + new IDs() {
                { productID, AppleAppStore.Name },
		        { productID, GooglePlay.Name }
	        });
            builder.AddProduct(productID, ProductType.Consumable, new IDs() {
                { productID, AppleAppStore.Name },
		        { productID, GooglePlay.Name }
	        });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// A product ID of "-" and a call before OnInit both return without invoking the callback. In
    /// the Windows editor the callback gets true at once with no store involved.
    /// </summary>
    public void BuyProductID(string productId, System.Action<bool> _callBack)
    {
        if (productId == "-")
        {
            Debug.Log("------------------------------------------is Test");
            return;
        }

        if (m_bInit == false)
        {
            return;
        }

        gameObject.transform.Find("Root").gameObject.SetActive(true);

        m_pAction = _callBack;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            m_pAction(true);
            Debug.Log("------------------------------------------is Unity Editor");
            return;
        }

        Debug.Log("------------------------------------------BuyProductID");
        try
        {

            // The failure branches below only log; the saved callback fires only from
            // ProcessPurchase or OnPurchaseFailed.
            if (IsInitialized())
            {
                Product product = storeController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // The developer payload is an MD5 of product ID, user ID and a timestamp
                    // concatenated, so it varies for each attempt.
                    storeController.InitiatePurchase(product, AndroidPluginManager.GetInstance().Md5Sum(productId + MainSystem.account.userID + AndroidPluginManager.GetInstance().Timestamp()));
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    /// <summary>
    /// Holds a single pending result; a second BuyProductID before the first completes replaces the
    /// first callback.
    /// </summary>
    private System.Action<bool> m_pAction;

    /// <summary>
    /// Restore is attempted only on iPhone and macOS players; every other platform just logs.
    /// </summary>
    public void RestorePurchase()
    {
        Debug.Log("RestorePurchase");
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            Debug.Log("IPhonePlayer");

            var apple = extensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((bool result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("not IPhonePlayer");
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
    }

    /// <summary>
    /// IDs are compared ordinally and case-sensitively. With a callback waiting it receives true;
    /// otherwise Utillity.SetIABItem grants the item. The callback is cleared either way, and
    /// returning Complete tells the store the purchase needs no further confirmation.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        foreach(string productID in m_ListProductID)
        {
            Debug.Log(productID);
            if (String.Equals(args.purchasedProduct.definition.id, productID, StringComparison.Ordinal))
            {
                Debug.Log(productID + "를 지급");
                if(m_pAction != null)
                {
                    m_pAction(true);
                }
                else
                {
                    Utillity.SetIABItem(productID);
                }
                break;
            }
        }
        m_pAction = null;
        UnifiedReceipt unifiedReceipt = JsonUtility.FromJson<UnifiedReceipt>(args.purchasedProduct.receipt);
        // When the unified receipt has a payload, the order query token from its Unity Channel
        // receipt is kept in m_orderid.
        if (null != unifiedReceipt && !string.IsNullOrEmpty(unifiedReceipt.Payload))
        {
            UnityChannelPurchaseReceipt unityChannelPurchaseReceipt = JsonUtility.FromJson<UnityChannelPurchaseReceipt>(unifiedReceipt.Payload);
            Debug.LogFormat("UnityChannel receipt: storeSpecificId = {0}, transactionId = {1}, orderQueryToken = {2}", unityChannelPurchaseReceipt.storeSpecificId, unityChannelPurchaseReceipt.transactionId, unityChannelPurchaseReceipt.orderQueryToken);
            m_orderid = unityChannelPurchaseReceipt.orderQueryToken;
        }

        string receipt = args.purchasedProduct.receipt;       
        Debug.Log("_receipt = " + receipt);    
        AndroidPluginManager.GetInstance().ParsingReciept(receipt);
        gameObject.transform.Find("Root").gameObject.SetActive(false);
        return PurchaseProcessingResult.Complete;
    }
    
    /// <summary>
    /// Expects at least eight comma-separated fields; field 1 is skipped and "android" is passed in
    /// its place. For example "a,b,c,d,e,f,g,h" gives
    /// ReceiptMap_AND("a","android","c","d","e","f","g","h"); fewer fields throw
    /// IndexOutOfRangeException.
    /// </summary>
    public void IAPCallreciept(string reciept)
    {
        Debug.Log("call reciept = " + reciept);
        String[] strArray = reciept.Split(',');
        AndroidPluginManager.GetInstance().CallHttpConnection_receipt(AndroidPluginManager.GetInstance().ReceiptMap_AND(strArray[0], "android", strArray[2], strArray[3], strArray[4], strArray[5], strArray[6], strArray[7]));
    }

    public void Confirm() { }

    /// <summary>
    /// Marks the product pending and yields every frame until five seconds of Time.time pass. It
    /// then confirms through the store controller, so that controller must already be set.
    /// </summary>
    IEnumerator ConfirmPendingPurchaseAfterDelay(Product p)
    {
        m_PendingProducts.Add(p.definition.id);
        Debug.Log("Delaying confirmation of " + p.definition.id + " for 5 seconds.");
        float end = Time.time + 5f;
        while (Time.time < end)
        {
            yield return null;
        }
        Debug.Log("Confirming purchase of " + p.definition.id);
        storeController.ConfirmPendingPurchase(p);
        m_PendingProducts.Remove(p.definition.id);
    }

    /// <summary>
    /// Reports false to the waiting callback, clears it and hides the overlay.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        if (m_pAction != null)
        {
            m_pAction(false);
        }
        m_pAction = null;
        gameObject.transform.Find("Root").gameObject.SetActive(false);
    }

    HashSet<string> m_PendingProducts = new HashSet<string>();
}
