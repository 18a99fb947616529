// Stand-in for the Android in-app billing plug-in (no store here): billing is supported, but nobody pays, so every purchase ends unpaid.
using UnityEngine;

public static class IABAndroid
{
    public static bool Running { get; private set; }

    public static void Reset()
    {
        Running = false;
    }

    public static void init(string pPublicKey)
    {
        Running = !string.IsNullOrEmpty(pPublicKey);
        Debug.Log("Billing: init " + (Running ? "with a public key" : "without a public key, service not started"));
    }

    public static void startCheckBillingAvailableRequest()
    {
        bool supported = Running;
        IABAndroidManager.Send(() => IABAndroidManager.RaiseBillingSupported(supported));
    }

    /// <summary>
    /// Opens the payment sheet; no payment is made here, so it closes cancelled (failed when the service is not running).
    /// </summary>
    public static void purchaseProduct(string pProductId)
    {
        if (Running)
        {
            Debug.Log("Billing: purchase " + pProductId + " not paid, cancelled");
            IABAndroidManager.Send(() => IABAndroidManager.RaisePurchaseCancelled(pProductId));
        }
        else
        {
            Debug.Log("Billing: purchase " + pProductId + " failed, the service is not running");
            IABAndroidManager.Send(() => IABAndroidManager.RaisePurchaseFailed(pProductId));
        }
    }

    /// <summary>
    /// For tests only: the store reports pProductId as paid.
    /// </summary>
    public static void CompletePurchase(string pProductId)
    {
        Debug.Log("Billing: purchase " + pProductId + " paid");
        IABAndroidManager.RaisePurchaseSucceeded(pProductId);
    }

    public static void restoreTransactions()
    {
        // Nothing was ever paid, so there is nothing to restore.
        IABAndroidManager.Send(IABAndroidManager.RaiseTransactionsRestored);
    }

    public static void stopBillingService()
    {
        Running = false;
        Debug.Log("Billing: service stopped");
    }
}
