// Stand-in for the store's billing service (no purchase can be made here): every purchase is refused unless a test sets TestOnlyAnswerPaid.
using System;
using UnityEngine;

public class IAPService
{
    /// <summary>
    /// Test-only: a test sets it to make purchases answer paid. Nothing in the game sets it.
    /// </summary>
    public static bool TestOnlyAnswerPaid;

    public void PurchaseProduct(string productId, Action<bool> callback)
    {
        Debug.Log("IAPService: purchase of " + productId + (TestOnlyAnswerPaid ? " paid" : " refused"));
        callback(TestOnlyAnswerPaid);
    }
}
