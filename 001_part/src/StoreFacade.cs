/*
 * Picks one store when the component starts and routes purchase requests to it. iPhone selects
 * AppStore, Android selects Hami if a Java plugin reports it was initialized, and otherwise Google
 * billing. Each store's callbacks are logged and re-raised through three store-neutral public
 * events. FCurMarket gates every request, and Google billing only becomes active once its
 * billing-support callback answers true. Disabling the component closes the active store and
 * resets to no market.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Immutable pairing of a product ID with a count; the fields are set only by the constructor.
/// </summary>
public struct ProductIDAndQuantity
{
    private string FProductID;
    private int FQuantity;

    public ProductIDAndQuantity(string pID, int q)
    {
        FProductID = pID;
        FQuantity = q;
    }

    public string ProductID { get { return FProductID; } }

    public int Quantity { get { return FQuantity; } }
}

public class StoreFacade : MonoBehaviour
{

    public enum Market { None, AppStore, AndroidMarket, Hami };
    public string AndroidPublcKey;

    /// <summary>
    /// Success carries a receipt and quantity; the Google path passes an empty receipt and a
    /// quantity of 1.
    /// </summary>
    public delegate void PurchaseSucceededDelegate(string productId, string receipt, int quantity);
    public delegate void PurchaseCanceledDelegate(string error);
    public delegate void PurchaseFailedDelegate(string error);

    public event PurchaseSucceededDelegate PurchaseSucceededEvent;
    public event PurchaseCanceledDelegate PurchaseCanceledEvent;
    public event PurchaseFailedDelegate PurchaseFailedEvent;

    /// <summary>
    /// Selected store; PurchaseProduct and RestoreCompletedTransactions do nothing while it is
    /// None.
    /// </summary>
    private Market FCurMarket;
    private GameObject FiOSManagerObj;
    private GameObject FiOSListenerObj;
    private GameObject FAndroidManagerObj;
    private GameObject FAndroidListenerObj;
    private GameObject FHamiManagerObj;
    private HamiAppsManager FHamiManager;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Runs on disable, not only on destroy, so the store is shut down whenever the component is
    /// turned off.
    /// </summary>
    void OnDisable()
    {
        Close();
    }

    void OnDestroy()
    {
    }

    private void Init()
    {
        Debug.Log("Init");
        try
        {
            switch (Application.platform)
            {
                // AppStore is marked active here, although InitAppStore does no setup.
                case RuntimePlatform.IPhonePlayer:
                    FCurMarket = Market.AppStore;
                    InitAppStore();
                    break;

                case RuntimePlatform.Android:
                    // If the plugin check throws, it reports false, so Android falls back to
                    // Google billing.
                    bool isHami = CheckIsHami();
                    Debug.Log("isHami = " + isHami);
                    if (!isHami)
                    {
                        InitAndoridMarket();
                    }
                    else
                    {
                        InitHami();
                    }
                    break;

                default:
                    FCurMarket = Market.None;
                    break;

            }
            if (FCurMarket == Market.None)
            {
                return;        //沒有任何市場
            }
        }
        catch
        {
            // Any exception during setup resets all references and leaves the market at None.
            ClearResource();
        }
    }


    /// <summary>
    /// Only the currently selected market is closed, and the references are cleared afterwards in
    /// every case.
    /// </summary>
    private void Close()
    {
        if (FCurMarket == Market.AppStore)
        {
            CloseAppStore();
        }
        else if (FCurMarket == Market.AndroidMarket)
        {
            CloseAndroidMarket();
        }
        else if (FCurMarket == Market.Hami)
        {
            CloseHami();
        }
        ClearResource();
    }

    #region AppStore 相關函式

    /// <summary>
    /// 需自行設定平台及初始化條件
    /// </summary>
    private void InitAppStore()
    {

    }

    /// <summary>
    /// 需自行設定關閉條件及程序
    /// </summary>
    private void CloseAppStore()
    {
    }

    /// <summary>
    /// The null check skips raising the event when no handler is attached; the same pattern is used
    /// by every forwarding callback here.
    /// </summary>
    void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
    {
        Debug.Log("purchased product: " + productIdentifier + ", quantity: " + quantity);
        if (PurchaseSucceededEvent != null)
            PurchaseSucceededEvent(productIdentifier, receipt, quantity);
    }

    void purchaseCancelled(string error)
    {
        Debug.Log("purchase cancelled with error: " + error);
        if (PurchaseCanceledEvent != null)
            PurchaseCanceledEvent(error);
    }

    void purchaseFailed(string error)
    {
        Debug.Log("purchase failed with error: " + error);
        if (PurchaseFailedEvent != null)
            PurchaseFailedEvent(error);
    }

    void restoreTransactionsFinished()
    {
        Debug.Log("restoreTransactionsFinished");
    }

    void restoreTransactionsFailed(string error)
    {
        Debug.Log("restoreTransactionsFailed: " + error);
    }

    #endregion

    #region AndroidMarket 相關函式

    /// <summary>
    /// Without a public key it logs an error and returns before creating any objects, leaving the
    /// market at None.
    /// </summary>
    private void InitAndoridMarket()
    {
        Debug.Log("Start Init");
        if (string.IsNullOrEmpty(AndroidPublcKey))
        {
            Debug.LogError("Need valid public key.");
            return;
        }

        FAndroidManagerObj = new GameObject("IABAndroidManager");
        FAndroidManagerObj.AddComponent<IABAndroidManager>();

        FAndroidListenerObj = new GameObject("IABAndroidEventListener");
        FAndroidListenerObj.AddComponent<IABAndroidEventListener>();


        // Handlers are attached before the billing check starts, so its answer can reach
        // billingSupportedEvent.
        IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
        IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
        IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
        IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
        IABAndroidManager.billingSupportedEvent += billingSupportedEvent;

        IABAndroid.init(AndroidPublcKey);
        IABAndroid.startCheckBillingAvailableRequest();

        // The market stays None until billingSupportedEvent confirms support, so purchases
        // requested before then are ignored.
        FCurMarket = Market.None;
    }

    private void InitAndroidMarketComplete()
    {
        FCurMarket = Market.AndroidMarket;
        Debug.Log("Initiail complete");
    }

    /// <summary>
    /// This does nothing unless billing support was confirmed, because only that confirmation sets
    /// the market to AndroidMarket.
    /// </summary>
    private void CloseAndroidMarket()
    {
        if (FCurMarket != Market.AndroidMarket)
            return;

        IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
        IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
        IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
        IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
        IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
        IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;

        IABAndroid.stopBillingService();

    }

    /// <summary>
    /// A true answer activates Google billing; a false answer resets everything to no market.
    /// </summary>
    void billingSupportedEvent(bool isSupported)
    {
        Debug.Log("billingSupportedEvent: " + isSupported);
        if (isSupported)
            InitAndroidMarketComplete();
        else
            ClearResource();
    }

    /// <summary>
    /// The Google callback gives only a product ID, so it is forwarded with an empty receipt and a
    /// quantity of 1.
    /// </summary>
    void purchaseSucceededEvent(string productId)
    {
        Debug.Log("purchaseSucceededEvent: " + productId);
        if (PurchaseSucceededEvent != null)
            PurchaseSucceededEvent(productId, string.Empty, 1);
    }

    /// <summary>
    /// The product ID is passed in the error argument of the store-neutral cancel event.
    /// </summary>
    void purchaseCancelledEvent(string productId)
    {
        Debug.Log("purchaseCancelledEvent: " + productId);
        if (PurchaseCanceledEvent != null)
            PurchaseCanceledEvent(productId);
    }

    /// <summary>
    /// As with cancellation, the product ID travels in the error argument.
    /// </summary>
    void purchaseFailedEvent(string productId)
    {
        Debug.Log("purchaseFailedEvent: " + productId);
        if (PurchaseFailedEvent != null)
            PurchaseFailedEvent(productId);
    }

    void purchaseRefundedEvent(string productId)
    {
        Debug.Log("purchaseRefundedEvent: " + productId);
    }

    void transactionsRestoredEvent()
    {
        Debug.Log("transactionsRestoredEvent");
    }

    void transactionRestoreFailedEvent(string error)
    {
        Debug.Log("transactionRestoreFailedEvent: " + error);
    }
    #endregion

    #region Hami 相關函式

    /// <summary>
    /// Hami becomes the market only if creating the manager and attaching handlers completes
    /// without throwing; on failure the market keeps its earlier value.
    /// </summary>
    private void InitHami()
    {
        try
        {
            FHamiManagerObj = new GameObject("HamiAppsManager");
            FHamiManager = FHamiManagerObj.AddComponent<HamiAppsManager>();
            HamiAppsManager.OnPurchaseComplete += OnPurchaseComplete;
            HamiAppsManager.OnRestoreProductComplete += OnRestoreProductComplete;
            HamiAppsManager.OnGetproductsComplete += OnGetproductsComplete;
            FCurMarket = Market.Hami;
        }
        catch (Exception e)
        {
            Debug.Log("InitHami failed. : " + e.Message);
        }

    }

    private void CloseHami()
    {
    }

    private void OnPurchaseComplete(List<Transaction> transactions)
    {
        Debug.Log("Hami purchase succeeded.");
        // A null or empty list raises no event at all.
        if ((transactions == null) || (transactions.Count == 0))
        {
            Debug.Log("No transations");
            return;
        }
        // Only the last transaction is reported; with three transactions, only the third reaches
        // PurchaseSucceededEvent, with its own quantity and receipt.
        Transaction lastResult = transactions.Last();
        Debug.Log("id=" + lastResult.mProductIdentifier + ", receipt=" + lastResult.mReceipt);
        if (PurchaseSucceededEvent != null)
            PurchaseSucceededEvent(lastResult.mProductIdentifier, lastResult.mReceipt, lastResult.mQuantity);
    }

    private void OnRestoreProductComplete(List<Transaction> transactions)
    {
    }

    private void OnGetproductsComplete(List<Product> products)
    {
        Debug.Log("Get product complete.");
        if ((products == null) || (products.Count == 0))
        {
            Debug.Log("No products");
            return;
        }
        Product lastResult = products.Last();
    }

    /// <summary>
    /// It asks a Java class through JNI whether Hami was initialized. A missing class or any failed
    /// call is caught and reported as false.
    /// </summary>
    private bool CheckIsHami()
    {
        bool isHami = false;
        try
        {
            using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.lorletix.hamiconnect.HamitoolServicActivity"))
            {
                isHami = pluginClass.CallStatic<bool>("isInitializedByAndroid");
            }

        }
        catch
        {
            Debug.Log("Check Hami activity failed.");
        }
        return isHami;
    }

    #endregion


    public Market CurMarket { get { return FCurMarket; } }

    /// <summary>
    /// It drops the object references and sets the market to None, after which every purchase and
    /// restore request is ignored.
    /// </summary>
    private void ClearResource()
    {
        FiOSManagerObj = null;
        FiOSListenerObj = null;
        FAndroidManagerObj = null;
        FAndroidListenerObj = null;
        FHamiManagerObj = null;
        FHamiManager = null;
        FCurMarket = Market.None;
    }


    /// <summary>
    /// This overload buys a single unit.
    /// </summary>
    public void PurchaseProduct(string productIdentifier) { Debug.Log("Got request, id=" + productIdentifier); PurchaseProduct(productIdentifier, 1); }

    public void PurchaseProduct(string productIdentifier, int quantity)
    {
        if (FCurMarket == Market.AppStore)
        {
        }
        else if (FCurMarket == Market.AndroidMarket)
        {
            // Google billing receives only the product ID, so the requested quantity is not used
            // on this path.
            IABAndroid.purchaseProduct(productIdentifier);
        }
        else if ((FCurMarket == Market.Hami) && (FHamiManager != null))
        {
            HamiAppsManager.SetPurchase(productIdentifier, quantity);
        }
    }

    /// <summary>
    /// Only Google billing issues a restore request; every other market does nothing here.
    /// </summary>
    public void RestoreCompletedTransactions()
    {
        if (FCurMarket == Market.AppStore) { }
        else if (FCurMarket == Market.AndroidMarket)
        {
            IABAndroid.restoreTransactions();
        }
    }

    public ProductIDAndQuantity[] GetSavedTransactions()
    {
        List<ProductIDAndQuantity> r = new List<ProductIDAndQuantity>();
        if (FCurMarket == Market.AppStore)
        {
        }
        else if (FCurMarket == Market.AndroidMarket)
        {
        }
        else if (FCurMarket == Market.Hami)
        {
        }
        return r.ToArray();
    }

}
