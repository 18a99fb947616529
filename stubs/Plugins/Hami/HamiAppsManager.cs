// Stand-in for the Hami Apps store plug-in (no store here): nobody pays, so a purchase raises nothing; only a test completes one.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Transaction
{
    public string mProductIdentifier;
    public string mReceipt;
    public int mQuantity;
}

public class Product
{
}

public class HamiAppsManager : MonoBehaviour
{
    public static event Action<List<Transaction>> OnPurchaseComplete;
    public static event Action<List<Transaction>> OnRestoreProductComplete;
    public static event Action<List<Product>> OnGetproductsComplete;

    public static void Reset()
    {
        OnPurchaseComplete = null;
        OnRestoreProductComplete = null;
        OnGetproductsComplete = null;
    }

    public static void SetPurchase(string pProductId, int pQuantity)
    {
        Debug.Log("Hami: purchase " + pProductId + " x" + pQuantity + " not paid");
    }

    /// <summary>
    /// For tests only: the store reports the purchase as paid.
    /// </summary>
    public static void CompletePurchase(string pProductId, int pQuantity, string pReceipt)
    {
        Debug.Log("Hami: purchase " + pProductId + " x" + pQuantity + " paid");
        if (OnPurchaseComplete != null)
            OnPurchaseComplete(new List<Transaction> { new Transaction { mProductIdentifier = pProductId, mReceipt = pReceipt, mQuantity = pQuantity } });
    }
}
