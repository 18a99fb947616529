// Stand-in for the in-app billing plug-in's manager component: hands the store's answers to its events on its next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
    public static event Action<bool> billingSupportedEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseCancelledEvent;
    public static event Action<string> purchaseRefundedEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action transactionsRestoredEvent;
    public static event Action<string> transactionRestoreFailedEvent;

    // The store's answers, waiting for a manager's Update (as native messages do).
    private static readonly Queue<Action> FPending = new Queue<Action>();

    /// <summary>
    /// Drops every queued answer and every subscriber, so a new GameHost.Start hears nothing from
    /// an earlier run.
    /// </summary>
    public static void Reset()
    {
        FPending.Clear();
        billingSupportedEvent = null;
        purchaseSucceededEvent = null;
        purchaseCancelledEvent = null;
        purchaseRefundedEvent = null;
        purchaseFailedEvent = null;
        transactionsRestoredEvent = null;
        transactionRestoreFailedEvent = null;
    }

    internal static void Send(Action pRaise)
    {
        FPending.Enqueue(pRaise);
    }

    void Update()
    {
        while (FPending.Count > 0)
            FPending.Dequeue()();
    }

    internal static void RaiseBillingSupported(bool pSupported)
    {
        Debug.Log("Billing: billing supported = " + pSupported);
        if (billingSupportedEvent != null)
            billingSupportedEvent(pSupported);
    }

    internal static void RaisePurchaseSucceeded(string pProductId)
    {
        if (purchaseSucceededEvent != null)
            purchaseSucceededEvent(pProductId);
    }

    internal static void RaisePurchaseCancelled(string pProductId)
    {
        if (purchaseCancelledEvent != null)
            purchaseCancelledEvent(pProductId);
    }

    internal static void RaisePurchaseFailed(string pProductId)
    {
        if (purchaseFailedEvent != null)
            purchaseFailedEvent(pProductId);
    }

    internal static void RaiseTransactionsRestored()
    {
        if (transactionsRestoredEvent != null)
            transactionsRestoredEvent();
    }
}
