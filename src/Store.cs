using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Dordevel;


public class Store : IStoreListener
{
    public static Action InitedEvent;
    public static Action BuyProcedureEndEvent;
    public static Action<int, TypeMoney> BuyCompliteEvent;

    public static string SoundFine;
    public static string SoundFatal;

    private static Store instance;
    private static IExtensionProvider mStoreExtensionProvider;

    static TweenCallback callback;

    private static bool inited;

    static Store()
    {

    }

    public static void Init()
    {
        if (!inited)
        {
            instance = new Store();

            inited = true;
        }
    }

    public static bool IsInitialized()
    {
        return inited;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        mStoreExtensionProvider = extensions;
        if(InitedEvent != null)
            InitedEvent();
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        var isPurchaseValid = true;
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try
        {
            var result = validator.Validate(args.purchasedProduct.receipt);

            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            isPurchaseValid = false;
        }

        if (isPurchaseValid)
        {
            DordevelLocator.getPlugin().SendEvent("inapp_purchased", args.purchasedProduct.receipt);
            BuyComplite(args.purchasedProduct.definition.id);
            TenjinInappPurchased(args);
        }
        else
        {
            SoundController.Play2D(SoundFatal);
            if (BuyProcedureEndEvent != null)
                BuyProcedureEndEvent();
            var item = StoreItems.Get(args.purchasedProduct.definition.id);
            Analitics.TryBuyInappDiamonds(args.purchasedProduct.definition.id, item.CountGoods, false);
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        var delay = 1f;

        if (callback == null)
            callback = Init;
        DOVirtual.DelayedCall(delay, callback, true);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (BuyProcedureEndEvent != null)
            BuyProcedureEndEvent();
        var item = StoreItems.Get(product.definition.id);
        Analitics.TryBuyInappDiamonds(product.definition.id, item.CountGoods, false);
    }

    public static void BuyGoods(string key)
    {
        Debug.Log("" + new System.Diagnostics.StackTrace().ToString());
        #if UNITY_EDITOR
        PayUtils.doPayment(key);
        #elif UNITY_ANDROID || UNITY_IOS
        PayUtils.doPayment(key);
        #else
        PayUtils.doPayment(key);
        #endif
    }

    public static string GetProductLocalizedPriceById(string productId)
    {
        if (IsInitialized())
        {
            Debug.Log("productId: " + productId);
            Debug.Log("Store.mStoreController is null");
            return "￥6.00";
        }
        return string.Empty;
    }

    public static string GetProductLocalizedTitleById(string productId)
    {
        return string.Empty;
    }

    public static string GetProductLocalizedDescriptionById(string productId)
    {
        return string.Empty;
    }

    public static void BuyComplite(string key)
    {
        List<string> keys = StoreItems.AllKeys;
        keys.Remove("Diamond_Free");

        if (keys.Contains(key))
        {
            if(key == "com.selrarel.spacecats.specialoffer01" || key == "com.selrarel.spacecats.noads1")
            {
                PlayerData.IsAdsActive = false;
                Debug.Log("ADS DISABLED ON DIAMOND BUY");
                DordevelLocator.getPlugin().DisableAds();
            }

            if(key == "com.selrarel.spacecats.specialoffer01")
            {
                int count = 4 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).Level;
                if(count > 0)
                {
                    for (int i = 0; i <count; i++)
                    {
                        PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).AddLevel();
                    }
                }
            }
            GuiController.Instance.MainGameWindow.StretchBorders(PlayerData.IsAdsActive);
        }

        Debug.Log("BuyComplite for: " + key);

        var item = StoreItems.Get(key);
        if (item != null)
        {
            if (item.Product == TypeProduct.Free && item.TypeMoney == TypeMoney.Diamond)
                Analitics.AdsShowFreeDiamond();
            int count = item.CountGoods;
            Analitics.TryBuyInappDiamonds(key, count);

            if (BuyCompliteEvent != null)
                BuyCompliteEvent(count, item.TypeMoney);
            if (BuyProcedureEndEvent != null)
                BuyProcedureEndEvent();
        }
        else
        {
            SoundController.Play2D(SoundFatal);
            if (BuyProcedureEndEvent != null)
                BuyProcedureEndEvent();
        }
    }

    public static void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            if (mStoreExtensionProvider == null)
                return;

            // Fetch the Apple store-specific subsystem.
            var apple = mStoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
            });
        }
    }

    private void TenjinInappPurchased(PurchaseEventArgs args)
    {
        Dictionary<string, object> storeSpecificObject =
                        (Dictionary<string, object>)MiniJson.JsonDecode(args.purchasedProduct.receipt);
        if (storeSpecificObject != null)
        {
            Dictionary<string, object> objInput =
                (Dictionary<string, object>)MiniJson.JsonDecode((string)storeSpecificObject["Payload"]);
            string json = (string)objInput["json"];
            string signature = (string)objInput["signature"];

            TenjinInitializer.CompletedAndroidPurchase(args.purchasedProduct.definition.id, args.purchasedProduct.metadata.isoCurrencyCode,
                                                       1, Convert.ToDouble(args.purchasedProduct.metadata.localizedPrice), json, signature);
        }
    }

    public static void BuyFail()
    {
        SoundController.Play2D(Store.SoundFatal);
        if (Store.BuyProcedureEndEvent != null)
            Store.BuyProcedureEndEvent();
    }
}
