// Stand-in for the Tenjin attribution SDK wrapper (TenjinInitializer): purchases are logged and kept in Purchases.
using System.Collections.Generic;
using UnityEngine;

public static class TenjinInitializer
{
    public static readonly List<string> Purchases = new List<string>();

    public static void CompletedAndroidPurchase(string productId, string currencyCode, int quantity, double unitPrice, string purchaseData, string dataSignature)
    {
        string purchase = productId + " " + quantity + " x " + unitPrice + " " + currencyCode;
        Purchases.Add(purchase);
        Debug.Log("Tenjin purchase: " + purchase);
    }
}
