/*
 * Keeps a "best buy" button pointing at the coin-bought cat the player can best afford in the
 * current region, and buys that cat on click. Start subscribes to purchase and region-change
 * events and starts a coroutine that refreshes every few seconds. Each refresh rebuilds the list
 * of candidate ids, then Calculate picks optimalCatId and optimalPrice. ChangeIconActivity then
 * updates the label and, only when the pick changed, the icon and glow. TryBuyHandler spends the
 * stored optimalPrice, so it depends on the last refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class BestBuy : ButtonWithAttention {

    public event Action BestBuyEvent;

    /// <summary>
    /// startID and endID bound the current region's id range; countAvailableCats is compared
    /// against absolute cat ids, not a per-region count.
    /// </summary>
    private int startID, endID, countAvailableCats;
    [SerializeField] Image icon;
    [SerializeField] Transform glow;
    [SerializeField] bool useGlow;
    [SerializeField] Text priceLabel;
    [SerializeField] SoundName catCreateSound;
    /// <summary>
    /// Subtracted from the opened-cat count, so candidates stop one id short of that count.
    /// </summary>
    private int blocking = 1;
    private int refreshRate = 3;
    private List<int> id;
    public List<int> Id {
        get {
            if (id == null) {
                id = new List<int>();
            }
            return id;
        }
        set {
            if (id == null) {
                id = new List<int>();
            }
            id = value;
        }
    }
    private int optimalCatId = 0;
    /// <summary>
    /// Starts at int.MinValue so the first Calculate, which yields at least -1, always differs and
    /// sets the icon.
    /// </summary>
    private int oldOptimalCatId = int.MinValue;
    private long optimalPrice = 0;
    /// <summary>
    /// Set by a region change; makes the next Calculate use int.MinValue instead of -1 as
    /// "nothing", so the icon is reset even if no cat was affordable before either.
    /// </summary>
    private bool resetActivity;
    public bool Active { get; set; }

    void Start() {
        Subscribe();
        StartCoroutine(AutoRefresh());
    }

    void Subscribe() {
        CatShopPopup.CatBought += Refresh;
        GameController.Instance.guiController.EndChangeRegionEvent += RefreshWithResetActivity;
    }

    void Unsubscribe() {
        CatShopPopup.CatBought -= Refresh;
        GameController.Instance.guiController.EndChangeRegionEvent -= RefreshWithResetActivity;
    }

    void OnDestroy() {
        Unsubscribe();
    }

    /// <summary>
    /// Runs until the object is destroyed, also catching coin changes that raise no event here.
    /// </summary>
    private IEnumerator AutoRefresh() {
        while (true) {
            Refresh();
            yield return new WaitForSeconds(refreshRate);
        }
    }

    private void Refresh() {
        Init();
        Calculate();
    }

    private void RefreshWithResetActivity() {
        resetActivity = true;
        Refresh();
    }

    private void Init() {
        InitCats();
    }

    private void InitCats() {
        Id.Clear();
        int countOpenedCats = PlayerData.PlayerProgressData.GetCountOpenedCats();
        // Example: 5 opened cats gives 4, so ids startID up to 3; any result of 0 or less is
        // raised to 1.
        countAvailableCats = countOpenedCats - blocking;
        countAvailableCats = countAvailableCats <= 0 ? 1 : countAvailableCats;
        startID = PlayerData.ActualRegion * Constants.CatsInEachRegion;
        endID = Constants.CatsInEachRegion * (PlayerData.ActualRegion + 1) - 1;
        // For a later region startID can already be at or past countAvailableCats, which leaves Id
        // empty.
        for (int i = startID; i < countAvailableCats; i++) {
            if (i > endID) {
                return;
            }
            Id.Add(i);
        }
    }

    private void Calculate() {
        double countCoins = PlayerData.PlayerResourcesData.Coins;
        // -1 means no affordable pick; see resetActivity for the int.MinValue case.
        optimalCatId = !resetActivity ? -1 : int.MinValue;
        resetActivity = false;
        switch (Id.Count) {
            case 0:
                // With no candidates and region 1 still closed, the region's first cat is offered
                // whatever the coins, so buying may end in the no-coins popup.
                if (!PlayerData.PlayerProgressData.IsRegionOpened(1)) {
                    optimalCatId = startID;
                    optimalPrice = GetPrice(startID);
                }
                break;
            case 1:
                long price = GetPrice(Id[0]);
                if (price <= countCoins) {
                    optimalCatId = Id[0];
                    optimalPrice = price;
                }
                break;
            default:
                // Walks adjacent pairs; a later qualifying pair overwrites an earlier one, so the
                // highest-index match wins. Example: current cat 100 now and 110 next, so 210 for
                // two; next cat 150 is cheaper, so it is picked once coins reach 150.
                for (int i = 0; i < Id.Count - 1; i++) {
                    long singlePrice = GetPrice(Id[i]);
                    long doublePrice = GetPrice(Id[i], true);
                    long nextCatPrice = GetPrice(Id[i + 1]);
                    if (nextCatPrice < doublePrice) {
                        if (countCoins >= nextCatPrice) {
                            optimalCatId = Id[i + 1];
                            optimalPrice = nextCatPrice;
                        }
                    }
                    else {
                        // When two of the current cat cost no more than the next cat, the current
                        // cat is picked if coins cover both, but only the single price is stored.
                        if (countCoins >= doublePrice) {
                            optimalCatId = Id[i];
                            optimalPrice = singlePrice;
                        }
                    }
                }
                break;
        }
        ChangeIconActivity();
        SaveOldCatId();
    }

    /// <summary>
    /// With dual, adds the price of the following unit, giving the cost of buying this cat twice in
    /// a row.
    /// </summary>
    private long GetPrice(int catId, bool dual = false) {
        int countBought = PlayerData.PlayerProgressData.GetCountOfBoughtCat(catId, TypeMoney.Coin);
        long nextUnitPrice = !dual ? 0 : GetCoinsPriceForCat(catId, countBought + 1);
        return GetCoinsPriceForCat(catId, countBought) + nextUnitPrice;
    }

    private void SaveOldCatId() {
        oldOptimalCatId = optimalCatId;
    }

    private void ChangeIconActivity() {
        UpdatePriceLabel();
        // The label is refreshed every time, but the icon animates only when the pick changes.
        if (optimalCatId == oldOptimalCatId) {
            return;
        }
        if (optimalCatId >= 0) {
            IconSetActive(true);
        }
        else {
            IconSetActive(false);
        }
    }

    void UpdatePriceLabel() {
        string priceText = string.Empty;
        // With no pick, shows the region's first cat price if it is within the available range,
        // else the "Unavailable" text.
        if (startID < countAvailableCats) {
            priceText = GameHelper.FormatPrice(GetPrice(startID), true);
        }
        else {
            priceText = Localizator.localized("Unavailable");
        }
        priceLabel.text = optimalCatId < 0 ? priceText : GameHelper.FormatPrice(GetPrice(optimalCatId), true);
    }

    /// <summary>
    /// Active shows the picked cat at full alpha; inactive shows the region's first cat at half
    /// alpha. Both play the pulse.
    /// </summary>
    void IconSetActive(bool active) {
        Active = active;
        if (active) {
            icon.sprite = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, optimalCatId).CatSprite;
            icon.color = Color.white.SetAlpha(1);
            StartIconAnimationScale();
            if (glow != null && useGlow) {
                GlowSetActive(true);
            }
        }
        else {
            StartIconAnimationScale();
            icon.sprite = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, startID).CatSprite;
            icon.color = Color.white.SetAlpha(0.5f);
            if (glow != null && useGlow) {
                GlowSetActive(false);
            }
        }
    }

    public void GlowSetActive(bool active) {
        if (active) {
            glow.gameObject.SetActive(true);
            glow.localScale = Vector3.zero;
            glow.DOScale(Vector3.one, 0.15f).SetEase(Ease.Linear);
        }
        else {
            glow.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InCubic).OnComplete(() => {
                glow.gameObject.SetActive(false);
            });
        }
    }

    private void StartIconAnimationScale() {
        icon.transform.localScale = Vector3.one;
        // Kills running tweens after the scale reset so repeated refreshes don't stack pulses; the
        // yoyo runs up to 1.3 and back once.
        icon.transform.DOKill();
        icon.transform.DOScale(Vector3.one * 1.3f, 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InSine);
    }

    public void TryBuyHandler() {
        if (optimalCatId < 0) {
            return;
        }
        CatDBItem catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, optimalCatId);
        // Region 0 also counts capsules toward the room limit; the no-room popup is skipped while
        // the tutorial runs.
        int countCats = catInfo.IdRegion == 0 ? PlayerData.PlayerResourcesData.GetCountCapsules : 0;
        countCats += PlayerData.PlayerResourcesData.GetCountCatsByRegion(catInfo.IdRegion);
        if (countCats >= Constants.MaxNumberOfObjectsInRegion && !TutorialController.Instance.IsTutorialActive()) {
            GuiController.Instance.OpenNoRoomPopup(optimalCatId);
            return;
        }

        if (PlayerData.PlayerResourcesData.RemoveMoney(optimalPrice, TypeMoney.Coin)) {
            GameController.Instance.CreateCat(optimalCatId, CatsLifeZone.GetRandomVector2, true, true);
            // Recording the purchase raises countBought, so the Refresh below reprices this cat.
            PlayerData.PlayerProgressData.CatWasBought(optimalCatId, TypeMoney.Coin);
            GuiController.Instance.MainGameWindow.RefreshAttentions();
            Refresh();
            SoundController.Play2D(catCreateSound);
            PlayerData.PlayerStatisticData.BoughtBestBuyCreatureCount += 1;
            GameController.Instance.CatController.StartLightingActiveCats();
            if (BestBuyEvent != null) {
                BestBuyEvent();
            }
        }
        else {
            CallNoCoinsPopup();
        }
    }

    private void CallNoCoinsPopup() {
        GuiController.Instance.OpenNoCoinsPopup();
    }

    /// <summary>
    /// Price is BasePrice × IdCatPriceFacor^idCat × BaseBoughtCoef^countBought, truncated. Example:
    /// base 100, factor 2, coef 1.1, id 2, bought 1 gives 440.
    /// </summary>
    private long GetCoinsPriceForCat(int idCat, int countBought) {
        double baseCoinsCost = Constants.BasePrice;
        for (int i = 0; i < idCat; i++) {
            baseCoinsCost *= Constants.IdCatPriceFacor;
        }
        for (int i = 0; i < countBought; i++) {
            baseCoinsCost *= Constants.BaseBoughtCoef;
        }
        return (long)baseCoinsCost;
    }

}
