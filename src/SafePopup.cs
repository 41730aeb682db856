/*
 * Shows how many diamonds a safe holds and, when the safe is active, lets the player claim them
 * through a rewarded video. SetInfo picks which buttons are visible and starts an endless glow
 * spin. In the active case InitIap either refreshes the buy button at once or waits for the
 * store's InitedEvent. TryBuy treats a visible active button as permission to buy: Buy starts the
 * safe purchase, subscribes the static end handler and requests the ad. RewardSuccessSafe credits
 * the stored safe diamonds, resets them and calls the end handler, which unsubscribes itself and
 * finishes the purchase.
 */
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SafePopup : ScaleGrowUpAnimationPopup
{
    [Header("Settings of popup window"), SerializeField]
    Text diamondAmount;

    [Header("Ok button"), SerializeField]
    Button buttonOk;

    [Header("IAP button")]
    StoreItems.StoreItem item;
    [SerializeField]
    StoreGoodsKey keyOfGoods;
    [SerializeField]
    Button buttonActive;
    [SerializeField]
    Button buttonNotActive;
    [SerializeField]
    Text price;
    [SerializeField]
    Transform glowImage;
    [SerializeField]
    SoundName moneyCashSound;
    [SerializeField]
    SoundName failBuySound;

    Tweener tweenTaking;
    Tweener glowing;

    protected override void Init()
    {
        base.Init();
        StoreController.Instance.SetSounds(moneyCashSound, failBuySound);
    }

    public void SetInfo(int count, bool active)
    {
        // For an active safe the not-active button shows until RefreshPrice swaps in the active
        // one, which happens only once the store is ready.
        if (active)
        {
            buttonOk.gameObject.SetActive(false);
            buttonActive.gameObject.SetActive(false);
            buttonNotActive.gameObject.SetActive(true);
            InitIap();
        } else
        {
            buttonOk.gameObject.SetActive(true);
            buttonActive.gameObject.SetActive(false);
            buttonNotActive.gameObject.SetActive(false);
        }

        diamondAmount.text = count.ToString();
        // One full turn every 3 seconds at constant speed, restarting forever until OnDestroy
        // kills it.
        glowing = glowImage.DOLocalRotate(new Vector3(0, 0, -360), 3, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    void InitIap()
    {
        item = StoreItems.Get(keyOfGoods);

        // On a rooted device the not-active button stays, so TryBuy falls through to FailBuy with
        // the rooted message.
        if (StoreController.Instance.IsInitialized())
        {
            if (!PlayerData.Root)
                RefreshPrice();
        }
        else
            StoreController.Instance.InitedEvent += ReInit;
    }

    public void OnButtonClick()
    {
        Debug.Log("gameObject.name: " + gameObject.name);
        TryBuy();
    }

    void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so this holds whether or not
        // InitIap had to wait.
        StoreController.Instance.InitedEvent -= ReInit;
        if (tweenTaking != null)
            tweenTaking.Kill(false);
        tweenTaking = null;
        if (glowing != null)
            glowing.Kill(false);
        glowing = null;
    }

    void ReInit()
    {
        // Unsubscribes before retrying so a later InitedEvent does not run InitIap again.
        StoreController.Instance.InitedEvent -= ReInit;
        InitIap();
    }
    void RefreshPrice()
    {
        // With ads removed the active button stays hidden, which sends TryBuy to FailBuy.
        if (!AdUtils.getIsRemoveAd())
        {
            buttonActive.gameObject.SetActive(true);
        }
        else
        {
            buttonActive.gameObject.SetActive(false);
        }

        buttonNotActive.gameObject.SetActive(false);

        // Strips only the first "RUB" from the store's localized price, so "99 RUB" becomes "99 ".
        price.text = new Regex("RUB").Replace(StoreController.Instance.GetProductLocalizedPriceById(item.Key), string.Empty, 1);

        price.gameObject.GetComponent<Text>().text = "免费";
    }

    public void TryBuy()
    {
        // Whether the active button is visible decides between buying and the failure message.
        if (buttonActive.gameObject.activeInHierarchy)
        {
            Close();
            Buy();
        }
        else
            FailBuy();
    }

    void Buy()
    {

        SafeController.StartPurchase();

        // The handler is static, so it can later be removed no matter which popup instance added
        // it.
        StoreController.Instance.BuyProcedureEndEvent += BuyProcedureEndHandler;

        AdUtils.loadRewardVideoAdSafe();
    }

    void FailBuy()
    {
        SoundController.Play2D(failBuySound);
        GuiController.Instance.OpenNoGoodsInformation(PlayerData.Root ? "rooted_device" : "Unavailable_Info");
    }

    static void BuyProcedureEndHandler()
    {
        StoreController.Instance.BuyProcedureEndEvent -= BuyProcedureEndHandler;
        SafeController.FinishPurchase();
    }

    void PurchaseCompliteHandler(int count, TypeMoney typeMoney)
    {
        PlayerData.PlayerResourcesData.AddMoney(PlayerData.PlayerResourcesData.SafeDiamonds, TypeMoney.Diamond);

        StoreController.Instance.BuyCompliteEvent -= PurchaseCompliteHandler;
        PlayerData.PlayerResourcesData.ResetSafeDiamond();
        GameController.Instance.mainGameWindow.SafeController.CheckMarker();
    }

    void LogComponent(GameObject target, string mark)
    {
        Component[] components = target.GetComponents(typeof(Component));

        for (int i = 0; i < components.Length; ++i)
            Debug.Log(mark + components[i]);
    }

    public void RewardSuccessSafe(string succ)
    {
        // Credits the whole stored safe amount rather than the count passed to SetInfo, then
        // zeroes it and refreshes the safe marker.
        PlayerData.PlayerResourcesData.AddMoney(PlayerData.PlayerResourcesData.SafeDiamonds, TypeMoney.Diamond);

        StoreController.Instance.BuyCompliteEvent -= PurchaseCompliteHandler;
        PlayerData.PlayerResourcesData.ResetSafeDiamond();
        GameController.Instance.mainGameWindow.SafeController.CheckMarker();
        // Ends the flow begun in Buy: removes the end handler and calls
        // SafeController.FinishPurchase.
        BuyProcedureEndHandler();
    }
}
