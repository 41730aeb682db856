// Stand-in for the billing plugin (PayUtils): every payment is declined and reaches the store's failure path
// (Store.BuyFail); only a test's own SucceedNextPaymentForTest() lets the next one through (Store.BuyComplite).
using UnityEngine;

public static class PayUtils
{
    private static bool succeedNext;

    public static void SucceedNextPaymentForTest()
    {
        succeedNext = true;
    }

    public static void doPayment(string key)
    {
        bool paid = succeedNext;
        succeedNext = false;
        Debug.Log("PayUtils.doPayment(" + key + "): " + (paid ? "paid" : "not paid"));
        if (paid)
            Store.BuyComplite(key);
        else
            Store.BuyFail();
    }
}
