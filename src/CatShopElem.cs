/*
 * Fills one cat row in the shop from player progress and sets which purchase buttons it shows.
 * Init reads how many of this cat were bought with coins and with diamonds, shows sprite and
 * localized text, computes both prices and either locks the row or enables buying. The buy methods
 * only raise TryBuyEvent with a money type, and the listener does the actual purchase. While
 * willShowAds is set, FixedUpdate checks on every physics step whether to replace the diamond
 * button with a rewarded-ad button. The static ad counter is shared by every row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class CatShopElem : MonoBehaviour
{
    /// <summary>
    /// Static, so it counts ad purchases across all rows. FixedUpdate stops offering the ad button
    /// once it reaches 2.
    /// </summary>
    private static int countShowedAdsForCat = 0;

    [SerializeField] private Image catImage;
    [SerializeField] private Text catNameText;
    [SerializeField] private Text catInfoText;
    [SerializeField] private GameObject attentionIco;
    [SerializeField] private GameObject buyForCoinButton;
    [SerializeField] private GameObject buyForCrystallButton;
    [SerializeField] private GameObject lockButton;
    [SerializeField] private GameObject adsButton;

    [SerializeField] private Text coinPriceText;
    [SerializeField] private Text diamondPriceText;
    [SerializeField] private Text beforeUnlockAmount;
    public Action<CatShopElem, TypeMoney> TryBuyEvent;

    private int idCat;
    private int countBoughForCoins;
    private bool willShowAds;
    private bool canTakeCat = false;

    private const float BasePrice = 560;
    private const float BaseBoughtCoef = 1.15f;
    private const float IdCatPriceFacor = 2.8f;
    private int diamondPrice;
    private long coinPrice;

    public void Init(int idCat, bool willShowAds)
    {
        this.idCat = idCat;
        this.willShowAds = willShowAds;

        countBoughForCoins = PlayerData.PlayerProgressData.GetCountOfBoughtCat(idCat, TypeMoney.Coin);
        int countBoughtForDiamond = PlayerData.PlayerProgressData.GetCountOfBoughtCat(idCat, TypeMoney.Diamond);

        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, idCat);

        catImage.sprite = catInfo.ChangedCatSprite;
        catNameText.text = Dordevel.Localizator.Translate(catInfo.ChangedName);
        catInfoText.text = string.Format("{0}\n{1}", string.Format(Dordevel.Localizator.Translate("produce"), catInfo.CoinPerSecond), string.Format(Dordevel.Localizator.Translate("purchased"), countBoughForCoins));

        diamondPriceText.text = (diamondPrice = GetDiamondsPriceForCat(catInfo.PriceDiamond, countBoughtForDiamond)).ToString();
        coinPriceText.text = GameHelper.FormatPrice(coinPrice = GetCoinsPriceForCat(idCat, countBoughForCoins));

        // Example: with 10 cats opened, cat 6 gives 10 - 6 = 4, so it is locked, while cat 5 gives
        // 5 and can be bought. Cat 0 is never locked.
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() - idCat <= 4 && idCat != 0) // можно за монеты брать только котика до 4 номера ниже открытого
        {
            buyForCoinButton.SetActive(false);
            buyForCrystallButton.SetActive(false);
            lockButton.SetActive(true);
            beforeUnlockAmount.gameObject.transform.localEulerAngles = Vector3.zero;
            // Shows how many more cats must be opened. With 10 opened, cat 6 gives 6 - 10 + 5 = 1.
            beforeUnlockAmount.text = (idCat - PlayerData.PlayerProgressData.GetCountOpenedCats() + 5).ToString();
        }
        else
        {
            if (!PlayerData.PlayerProgressData.IsCatWasSeenAtStore(idCat))
            {
                attentionIco.SetActive(true);
                // Marks the cat as seen on first display, so the attention icon appears only once
                // per cat.
                PlayerData.PlayerProgressData.CatWasSeen(idCat);
            }
            else
            {
                attentionIco.SetActive(false);
            }
            buyForCoinButton.SetActive(true);
            buyForCrystallButton.SetActive(true);
            lockButton.SetActive(false);
        }

        // Cat 24 hides every purchase button and the attention icon, overriding either branch
        // above.
        if (idCat == 24) // если последний котик
        {
            buyForCoinButton.SetActive(false);
            buyForCrystallButton.SetActive(false);
            lockButton.SetActive(false);
            attentionIco.SetActive(false);
        }
    }

    public void Refresh()  // если отменили взять кота за дименты 
    {
        // Re-running Init recomputes both prices and the button states from current progress.
        // Resetting canTakeCat lets the ad-offer analytics fire again.
        Init(idCat, willShowAds);
        canTakeCat = false;
    }

    public Sprite GetSpriteOfCat => catImage.sprite;
    public int GetIdCat => idCat;
    public Vector3 GetPositionOfCatImage => catImage.transform.position;
    public int GetDiamondPrice => diamondPrice;
    public long GetCoinsPrice => coinPrice;

    public void BuyForCoins()
    {
        // Repeats Init's lock rule, so a locked row never raises a coin purchase.
        if (PlayerData.PlayerProgressData.GetCountOpenedCats() - idCat <= 4 && idCat != 0)
        {
            return;
        }
        if (TryBuyEvent != null)
        {
            TryBuyEvent(this, TypeMoney.Coin);
        }
    }
    public void BuyForDiamonds()
    {
        Debug.Log("BuyForDiamonds");
        if (TryBuyEvent != null)
        {
            TryBuyEvent(this, TypeMoney.Diamond);
            Debug.Log("BuyForDiamonds Diamond");
        }
    }
    public void BuyForAds()
    {
        // The shared counter goes up before the event is raised, even when no listener is
        // attached.
        countShowedAdsForCat++;
        if (TryBuyEvent != null)
        {
            TryBuyEvent(this, TypeMoney.Free);
        }
    }

    public GameObject GetBuyForCoinsButton() //для анимации
    {
        return buyForCoinButton;
    }

    /// <summary>
    /// Price is 560 × 2.8^idCat × 1.15^countBought, truncated to a long. Example: cat 2 bought once
    /// gives 560 × 7.84 × 1.15 = 5048.96, which becomes 5048.
    /// </summary>
    private long GetCoinsPriceForCat(int idCat, int countBought)
    {
        double basePrice = BasePrice;

        for (int i = 0; i < idCat; i++)
        {
            basePrice = basePrice * IdCatPriceFacor;
        }
        for (int j = 0; j < countBought; j++)
        {
            basePrice = basePrice * BaseBoughtCoef;
        }
        return (long)basePrice;
    }

	private int GetDiamondsPriceForCat(int basePriceDiamond, int countBought)
    {
        // Adds one diamond for each full five bought. A base of 3 with 7 bought gives 3 + 1 = 4.
        return basePriceDiamond + Mathf.FloorToInt(countBought / 5f);
    }

    private void FixedUpdate()
    {
        if (!willShowAds)
        {
            return;
        }

        bool isLoadedRewardVideo = Dordevel.DordevelLocator.getPlugin().IsRewardedVideoLoaded;

        // Offers the ad only when all of these hold: fewer than 2 ads used, the session count
        // above 1, no active tutorial and a loaded rewarded video.
        if (countShowedAdsForCat < 2 && PlayerData.PlayerStatisticData.GetNowSession() > 1 && !TutorialController.Instance.IsTutorialActive() && isLoadedRewardVideo)
        {
            adsButton.SetActive(true);

			// When getIsRemoveAd returns true, this branch leaves both the ad button and the
			// diamond button hidden.
			if (AdUtils.getIsRemoveAd()) {
				adsButton.SetActive(false);
            }

			buyForCrystallButton.SetActive(false);
            // canTakeCat limits the analytics request to once per offer until Refresh resets it.
            if (!canTakeCat) //для статистика
            {
                Analitics.AdsRequestFreeCat(idCat);
                canTakeCat = true;
            }

        }
        else
        {
            adsButton.SetActive(false);
            buyForCrystallButton.SetActive(true);
        }
    }
}
