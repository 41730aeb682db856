/*
 * Offers collected coins three ways: take them as they are, double them by watching a rewarded
 * video, or double them by spending a set number of diamonds. SetCoins stores the amount and fills
 * both labels. Every path ends by adding coins through PlayerData and closing. The video button
 * starts gray with a loader until AdsDebug, polling every half second, sees a loaded video and
 * enables it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartCollectPopup : FallAnimationPopup {
    bool IsAdsLoaded { get { return Dordevel.DordevelLocator.getPlugin().IsRewardedVideoLoaded; } }

    [Header("Settings of popup window"), Space, Header("Ordinary coins:")] [SerializeField]
    Image coinIcon;
    [SerializeField]
    Text coinText;

    [Header("X2 coins:"), SerializeField] Image coinIconX2;
    [SerializeField]
    Text offeredAmount;

    [Header("Ads button:"), SerializeField]
    Button videoButton;
    [SerializeField]
    Image videoButtonImage;
    [SerializeField]
    Sprite videoButtonGreen;
    [SerializeField]
    Sprite videoButtonGray;
    [SerializeField]
    Text offeredAmountTitle;
    [SerializeField]
    GameObject loader;
    [SerializeField]
    GameObject[] slidingObjects;
    

    [Header("Diamond button:")]
    [SerializeField]
    int diamondAmount;
    [SerializeField]
    Image diamondButton;
    [SerializeField]
    Text diamondAmountText;

    double coins;

    protected override void Init()
    {
        base.Init();
        
        // The video button is hidden when ads have been removed.
        if (!AdUtils.getIsRemoveAd()) {
            videoButton.gameObject.SetActive(true);
        } else {
            videoButton.gameObject.SetActive(false);
        }

        // Until a video is loaded the button stays gray and cannot be clicked; AdsDebug reverses
        // this later.
        if (!IsAdsLoaded)
        {
            loader.SetActive(true);
            videoButtonImage.sprite = videoButtonGray;
            videoButton.interactable = false;
        }
    }

    void LaunchSliding(GameObject target)
    {
        // Each object bobs up by 5 to 15 units over 1 to 2 seconds and back again, forever.
        float yChange = Random.Range(5f, 15f);
        float time = Random.Range(1f, 2f);
        target.transform.DOLocalMoveY(target.transform.localPosition.y + yChange, time).SetLoops(-1, LoopType.Yoyo);
    }

    void Start()
    {
        FreeDiamondCounterController.GetInstance().ResetCounter();
        
        // Random start delays of 0 to 1.5 seconds keep the objects out of step.
        for (int i = 0; i < slidingObjects.Length; ++i) {
            var time = Random.Range(0f, 1.5f);
            StartCoroutine(SlidingDelay(time, slidingObjects[i]));
        }
        
        StartCoroutine(AdsDebug());
    }

    IEnumerator SlidingDelay(float time, GameObject target) {
        yield return new WaitForSeconds(time);

        // The ad check runs once, when the delay ends; an object whose delay ends before a video
        // loads never slides.
        if(IsAdsLoaded)
            LaunchSliding(target);
    }

    public void SetCoins(double coins)
    {
        this.coins = coins;
        coinText.text = GameHelper.FormatPrice(coins);
        // The doubled offer, so 1500 coins shows 3000.
        offeredAmount.text = GameHelper.FormatPrice(coins * 2);
        diamondAmountText.text = diamondAmount.ToString();
        // Rebuilds the diamond button's layout immediately so it fits the new amount text this
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(diamondButton.rectTransform);
    }

    IEnumerator AdsDebug()
    {
        while (true)
        {
            // Waits in half-second steps; the outer loop always breaks after one pass, so the
            // setup below runs only once.
            while(!IsAdsLoaded)
                yield return new WaitForSeconds(0.5f);
            
            videoButton.gameObject.SetActive(IsAdsLoaded);
            offeredAmount.gameObject.SetActive(true);
            offeredAmountTitle.gameObject.SetActive(true);
            videoButtonImage.sprite = videoButtonGreen;
            loader.SetActive(false);
            videoButton.interactable = true;
            break;
        }            
    }

    public void Take ()
    {
        GuiController.Instance.ResourceAnimator.SetAnimation(coinIcon, TypeMoney.Coin, TakeCoinsAndClosePopup, 5, 0.25f, .1f, true)
            .AddTextVisual(coinText, coins)
            .AddSound();
    }

    public void TakeX2byDiamonds()
    {
        // The result of RemoveMoney decides the path: on success the diamonds are spent and the
        // coins doubled, otherwise the button shakes and turns gray.
        if (PlayerData.PlayerResourcesData.RemoveMoney(diamondAmount, TypeMoney.Diamond))
        {
            DoubleCoins();
        }
        else
        {
            AnimateButton();
        }
    }

    void AnimateButton() {
        // Completes any running tween on the button first, so a repeated shake starts from its
        // resting position.
        diamondButton.transform.DOKill(true);
        diamondButton.transform.DOShakePosition(0.25f, Vector3.left, 10, 90, false, true);
        diamondButton.sprite = videoButtonGray;
    }

    public void TakeX2Coins()
    {
        // DoubleCoins runs only from the ad's reward callback, and analytics records the doubled
        // amount.
        AdsBehaviour.ShowRewardInterstitial(delegate
        {
            DoubleCoins();
            Analitics.AdsShowX2(coins * 2);
        });
    }


    void DoubleCoins()
    {
        System.Action action = () =>
        {
            // Adds the coins times 2, so 1500 becomes 3000, then closes.
            TakeCoinsAndClosePopup(2);
        };

        GuiController.Instance.ResourceAnimator.SetAnimation(coinIconX2, TypeMoney.Coin, action, 5, 0.25f, .1f, true)
            .AddTextVisual(offeredAmount, coins*2)
            .AddSound();
    }
    /// <summary>
    /// Both overloads add the coins times a multiplier, 1 here, and then close the popup.
    /// </summary>
    void TakeCoinsAndClosePopup()
    {
        PlayerData.PlayerResourcesData.AddMoney(coins, TypeMoney.Coin);
        Close();
    }

    void TakeCoinsAndClosePopup(float multiply = 1)
    {
        PlayerData.PlayerResourcesData.AddMoney(coins * multiply, TypeMoney.Coin);
        Close();
    }
}
