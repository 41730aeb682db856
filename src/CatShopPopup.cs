/*
 * Shows a scrollable list of cats the player can buy, and handles purchases for coins, diamonds or
 * a rewarded ad. Init builds one element per opened cat, subscribes to each element's buy request
 * and scrolls the list toward the newest cats. TryBuyHandler first checks the cat's region for
 * room, then charges the chosen currency and passes the purchase to CatBoughtHandler, which spawns
 * the cat and plays a pooled bubble. When money is short, the shop closes and opens a matching
 * popup that can reopen it. Two static flags carry the double-coins offer to a later Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CatShopPopup : FallAnimationPopup
{
    /// <summary>
    /// Static, so both flags outlive a single shop instance. x2popupShown becomes true only after
    /// the double-coins popup has actually opened.
    /// </summary>
    private static bool x2popupShown;
    private static bool needToShowX2popoup;


    [Header("Settings of popup window")]
    
    private GOStack<Bubble> bubbleCatStack;

    [SerializeField]
    private GameObject pointToJump;
    [SerializeField]
    private GameObject bubbleCatPrefab;

    [SerializeField]
    private Transform parentForCatsShopElems;
    [SerializeField]
    private GameObject catShopElemPrefab;

    private List<CatShopElem> shopElements;


    public static Action CatBought;
    public static Action CatBoughtByDiamond;

    private RectTransform scrollPanel;


    /// <summary>
    /// Valid only after Init has filled shopElements, and Init always creates at least one element.
    /// </summary>
    public GameObject GetBuyForCoinsButtonInTheFirstElement()
    {
        return shopElements[0].GetBuyForCoinsButton();
    }


    protected override void Init()
    {
        base.Init();

        this.scrollPanel = this.parentForCatsShopElems.GetComponent<RectTransform>();
        this.bubbleCatStack = new GOStack<Bubble>();
        // Pool of bubble objects parented to the popup window, created with 5 entries;
        // CatBoughtHandler takes one per purchase.
        this.bubbleCatStack.Init(this.bubbleCatPrefab, PopupWindowRectTransform.transform, 5);

        int openedCats = PlayerData.PlayerProgressData.GetCountOpenedCats();
        int catsInUniverse = CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse);
        // At least one element is built even with zero opened cats, and never more than the
        // universe holds: 0 opened gives 1, and 40 opened in a 30-cat universe gives 30.
        int count = Mathf.Clamp(openedCats, 1, catsInUniverse);
        this.shopElements = new List<CatShopElem>(catsInUniverse);
        this.ShowCatElements(count);
        this.bubbleCatStack.Reset();
        // Scrolls so that about six elements sit before the newest one. With 10 opened cats,
        // element height 100, spacing 10 and top padding 20, y = 4 * 110 + 20 = 460. With fewer
        // than 6 opened cats the offset is negative.
        this.scrollPanel.anchoredPosition = this.scrollPanel.anchoredPosition
            .SetY((openedCats - 6) * (this.shopElements[0].GetComponent<LayoutElement>().preferredHeight + this.scrollPanel.GetComponent<VerticalLayoutGroup>().spacing)
            + this.scrollPanel.GetComponent<VerticalLayoutGroup>().padding.top);
    }

    private void ShowCatElements(int count)
    {
        for (int i = 0; i < count; i++)
        {
            CatShopElem shopElement = Instantiate(this.catShopElemPrefab, this.parentForCatsShopElems)
                .GetComponent<CatShopElem>();
            shopElement.transform.localScale = Vector3.one;
            shopElement.TryBuyEvent += this.TryBuyHandler;
            // The second argument is true only for the element five places before the last. For
            // example, count 8 marks index 3, and with fewer than 5 elements none is marked.
            shopElement.Init(i, i == (count - 5));
            this.shopElements.Add(shopElement);
        }
    }


    private void TryBuyHandler(CatShopElem elem, TypeMoney typeMoney)
    {
        var catDbItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, elem.GetIdCat);
        // Capsules count toward the limit only for region 0. When the region is full, no money is
        // taken: the no-room popup opens and the shop closes.
        if ((catDbItem.IdRegion == 0 ? PlayerData.PlayerResourcesData.GetCountCapsules : 0) + PlayerData.PlayerResourcesData.GetCountCatsByRegion(catDbItem.IdRegion) >= Constants.MaxNumberOfObjectsInRegion)
        {
            GuiController.Instance.OpenNoRoomPopup(elem.GetIdCat, false);
            Close();
            return;
        }

        switch (typeMoney)
        {
            case TypeMoney.Coin:
                // A false result from RemoveMoney means the balance was short, and nothing else in
                // this branch runs.
                if (PlayerData.PlayerResourcesData.RemoveMoney(elem.GetCoinsPrice, TypeMoney.Coin))
                {
                    CatBoughtHandler(elem);
                    PlayerData.PlayerProgressData.CatWasBought(elem.GetIdCat, TypeMoney.Coin);
                    GuiController.Instance.MainGameWindow.RefreshAttentions();
                    elem.Refresh();

                    // Logged after CatWasBought, so the bought count passed here already includes
                    // this purchase.
                    Analitics.TryBuyCat(TypeMoney.Coin, elem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(elem.GetIdCat, TypeMoney.Coin), true);

                    if (CatBought != null)
                    {
                        CatBought.Invoke();
                    }
                }
                else
                {
                    Analitics.TryBuyCat(TypeMoney.Coin, elem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(elem.GetIdCat, TypeMoney.Coin), false);
                    CallNoCoinsPopup();
                }
                break;
            case TypeMoney.Diamond:
                if (PlayerData.PlayerResourcesData.RemoveMoney(elem.GetDiamondPrice, TypeMoney.Diamond))
                {
                    CatBoughtHandler(elem);
                    // Raised before CatWasBought, whereas the coin branch raises CatBought after
                    // the purchase is recorded.
                    if (CatBoughtByDiamond != null)
                    {
                        CatBoughtByDiamond.Invoke();
                    }
                    PlayerData.PlayerProgressData.CatWasBought(elem.GetIdCat, TypeMoney.Diamond);
                    GuiController.Instance.MainGameWindow.RefreshAttentions();
                    elem.Refresh();

                    Analitics.TryBuyCat(TypeMoney.Diamond, elem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(elem.GetIdCat, TypeMoney.Diamond), true);
                }
                else
                {
                    Analitics.TryBuyCat(TypeMoney.Diamond, elem.GetIdCat, PlayerData.PlayerProgressData.GetCountOfBoughtCat(elem.GetIdCat, TypeMoney.Diamond), false);
                    CallNoDiamondsPopup();
                }
                break;
            case TypeMoney.Free:
                // With ads removed, this case does nothing. Otherwise no money is charged and
                // CatWasBought is not called; the cat is created only inside the reward callback.
                if (!AdUtils.getIsRemoveAd())
                {
                    Debug.Log("ok TryBuyHandler");
                    AdsBehaviour.ShowRewardInterstitial(delegate
                    {
                        CatBoughtHandler(elem);
                        PlayerData.PlayerStatisticData.BoughtVideoCreatureCount++;
                        Analitics.AdsShowFreeCat(elem.GetIdCat);
                        Debug.Log("BoughtVideoCreatureCount = " + PlayerData.PlayerStatisticData.BoughtVideoCreatureCount);
                    }, null);
                }
                break;
        }
    }

    private void CatBoughtHandler(CatShopElem elem)
    {
        GameController.Instance.CreateCat(
            idNewCat: elem.GetIdCat,
            position: CatsLifeZone.GetRandomVector2,
            willShowLight: true,
            willShowCat: true);

        // The flying bubble is skipped while a tutorial is active, but the cat itself is still
        // created.
        if (!TutorialController.Instance.IsTutorialActive())
        {
            var bubble = this.bubbleCatStack.Get();
            bubble.ShowAt(elem.GetPositionOfCatImage, Vector3.one, elem.GetSpriteOfCat, this.pointToJump);
        }
    }


    private void CallNoCoinsPopup()
    {
        // The shop closes before the flag below is set, so this Close does not show the
        // double-coins popup; a later Close of a cat shop does.
        this.Close();
        Action closeAndOpenCatShopPopup = () =>
                {
                    GuiController.Instance.OpenCatsShopPopup();
                };
        // With ads removed, the no-coins popup is not opened. Otherwise either answer reopens the
        // cat shop.
        if (!AdUtils.getIsRemoveAd())
        {
            BasePopup popup = GuiController.Instance.OpenNoCoinsForCatsPopup();
            popup.NoEvent += closeAndOpenCatShopPopup;
            popup.YesEvent += closeAndOpenCatShopPopup;
        }

        if (CanShowX2Popup())
        {
            needToShowX2popoup = true;
        }
    }

    private bool CanShowX2Popup()
    {
        // Offered once for the lifetime of the static flag, and only after more than 5 cats are
        // opened.
        return !x2popupShown && PlayerData.PlayerProgressData.GetCountOpenedCats() > 5;
    }

    private void CallNoDiamondsPopup()
    {
        this.Close();
        Action closeAndOpenCatShopPopup = () =>
                {
                    GuiController.Instance.OpenCatsShopPopup();
                };
        // Only the No answer is wired to reopen the shop here.
        var popup = GuiController.Instance.OpenNoDiamondsPopup();
        popup.NoEvent += closeAndOpenCatShopPopup;
    }

    public override void Close()
    {
        base.Close();
        
        if (needToShowX2popoup)
        {
            // The flag is set only if the open call returns true, so a failed open leaves the
            // offer pending for the next Close.
            if (!x2popupShown && GuiController.Instance.OpenDoubleCoinsForAdsPopup())
            {
                x2popupShown = true;
            }
        }
    }
}
