// Stand-in for the billing plugin (PayUtils): every payment is declined and reaches the store's failure path
// (Store.BuyFail).
using UnityEngine;

public static class PayUtils
{
    public static void doPayment(string key)
    {
        Debug.Log("PayUtils.doPayment(" + key + "): not paid");
        Store.BuyFail();
    }
}
