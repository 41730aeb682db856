// The host's part: the shop popups (cats, upgrades, hats, crystals, the special offer) and the
// cat wiki, with the rows and buttons their classes instantiate.
using UnityEngine;
using UnityEngine.UI;

internal static partial class PopupsBuilder
{
    /// <summary>
    /// This is the key of the offer's store entry. StoreEntry also builds the entry's icon sprite
    /// name from it: "store_" followed by the key.
    /// </summary>
    private const string OfferKey = "com.selrarel.spacecats.specialoffer01";

    /// <summary>
    /// Store builds one entry per key in this order, and each key also names its entry's icon, such
    /// as store_Diamonds_Pack1.
    /// </summary>
    private static readonly string[] StoreKeys =
    {
        "Diamond_Free", "Diamonds_Pack1", "Diamonds_Pack2",
        "Diamonds_Pack3", "Diamonds_Pack4"
    };

    /// <summary>Upgrade slots in the order UpgradeShopPopup wires their confirmation popups.</summary>
    private static readonly (TypeImprovement type, int openedCatsToUnlock, string title, string localizeId)[] Upgrades =
    {
        (TypeImprovement.CreatingCapsuleTime, 4, "Rocket assembly", "rocketassemblydesc"),
        (TypeImprovement.AutoCollectCoins, 5, "Kitty bank", "kittybankdesc"),
        (TypeImprovement.ChanceToGetHigherCatLevel, 6, "Cat laboratory", "higherChanceupgdesc"),
        (TypeImprovement.StartCatLevel, 7, "Catstronaut level", "catstronautlvldesc"),
        (TypeImprovement.UseMagnetTime, 8, "UFO", "lockedufoupgdesc")
    };

    private static CatShopPopup CatShop()
    {
        RectTransform window;
        var popup = Popup<CatShopPopup>("CatShopPopup", "Cat shop", out window);
        var point = Rect("PointToJump", window);
        // PointToJump sits 300 units above the window's pivot in local space.
        point.localPosition = new Vector3(0, 300, 0);
        var list = Rect("CatList", window);
        // Rows placed in CatList are stacked by this layout group with 10 units between them.
        list.gameObject.AddComponent<VerticalLayoutGroup>().spacing = 10;
        Close(popup, window);
        // The bought cat's bubble flies over the shop and lets the taps through.
        var bubble = Img("Bubble", prefabs);
        bubble.gameObject.AddComponent<Bubble>();
        // A CanvasGroup's blocksRaycasts setting also covers the bubble's children, so its whole
        // subtree ignores raycasts.
        bubble.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
        // The bubble and the row are templates under prefabs, not children of the window; the
        // popup gets them as its bubble and row prefabs.
        return popup.Set("pointToJump", point).Set("bubbleCatPrefab", bubble).Set("parentForCatsShopElems", list).Set("catShopElemPrefab", CatRow());
    }

    private static GameObject CatRow()
    {
        var row = Kit.Obj("CatShopElem", prefabs, typeof(RectTransform), typeof(LayoutElement), typeof(CatShopElem));
        // This is the row's preferred height of 100 for the layout group that stacks the rows in
        // CatList.
        row.GetComponent<LayoutElement>().preferredHeight = 100;
        var elem = row.GetComponent<CatShopElem>();
        elem.Set("catImage", Img("CatImage", elem))
            .Set("catNameText", Txt("CatName", elem))
            .Set("catInfoText", Txt("CatInfo", elem))
            .Set("attentionIco", Img("AttentionIcon", elem));
        // The row's buttons target the row's own CatShopElem, not the popup. The coin and diamond
        // buttons get no label, only a Price text each.
        var coins = Btn("BuyForCoinsButton", elem, elem, nameof(CatShopElem.BuyForCoins));
        var diamonds = Btn("BuyForDiamondsButton", elem, elem, nameof(CatShopElem.BuyForDiamonds));
        var locked = Img("Lock", elem);
        var ads = Btn("BuyForAdsButton", elem, elem, nameof(CatShopElem.BuyForAds), "Free");
        // The free ads button starts inactive.
        ads.gameObject.SetActive(false);
        elem.Set("buyForCoinButton", coins).Set("coinPriceText", Txt("Price", coins))
            .Set("buyForCrystallButton", diamonds).Set("diamondPriceText", Txt("Price", diamonds))
            .Set("lockButton", locked).Set("beforeUnlockAmount", Txt("UnlockAmount", locked))
            .Set("adsButton", ads);
        return row;
    }

    private static UpgradeShopPopup UpgradeShop()
    {
        RectTransform window;
        var popup = Popup<UpgradeShopPopup>("UpgradeShopPopup", "Upgrades", out window);
        var list = Rect("UpgradeList", window);
        // The slots array keeps Upgrades order, so improvements[i] is the slot for Upgrades[i].
        var slots = new UpgradeShopElement[Upgrades.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = UpgradeSlot(list, Upgrades[i].type, Upgrades[i].openedCatsToUnlock, Upgrades[i].title, Upgrades[i].localizeId);
        }
        // Check is wired first and Close is added after it, so a click runs Check before the popup
        // closes.
        Btn("CloseButton", window, popup, nameof(UpgradeShopPopup.Check)).onClick.AddPersistentListener(popup, nameof(BasePopup.Close));
        return popup.Set("parentForUpgradeShopElems", list).Set("improvements", slots);
    }

    private static UpgradeShopElement UpgradeSlot(Component list, TypeImprovement type, int openedCatsToUnlock, string title, string localizeId)
    {
        // Each slot is built straight into the list, in the order UpgradeShop passes them.
        var slot = Kit.Obj("UpgradeSlot", list, typeof(RectTransform), typeof(UpgradeShopElement)).GetComponent<UpgradeShopElement>();
        slot.Set("titleUpgradeText", Txt("Title", slot, title))
            .Set("descriptionUpgradeText", Txt("Description", slot))
            .Set("upgradeLevel", Txt("Level", slot));
        var attention = Img("Attention", slot);
        attention.gameObject.SetActive(false);
        var buy = Btn("UpgradeBuyButton", slot, slot, nameof(UpgradeShopElement.Buy));
        // MoneyVisual sits on the buy button and gets both the coin and diamond sprites, with the
        // button's own Image as its substrate.
        var money = buy.gameObject.AddComponent<MoneyVisual>()
            .Set("coinSprite", Kit.Sprite("coin")).Set("diamondSprite", Kit.Sprite("diamond"))
            .Set("coinSubstrate", Kit.Sprite("button_green")).Set("diamondSubstrate", Kit.Sprite("button_blue"))
            .Set("substrate", buy.image).Set("icoMoney", Img("MoneyIcon", buy)).Set("valueMoney", Txt("Price", buy));
        // The hider is drawn last: it covers the row, buy button included, while the row is locked.
        var hider = Img("Hider", slot);
        Txt("Label", hider);
        return slot.Set("improvementBuyButton", money).Set("attention", attention).Set("hider", hider)
            .Set("typeImprovement", type).Set("OpenedCatsToUnlock", openedCatsToUnlock).Set("localizeId", localizeId);
    }

    private static HatShopPopup HatShop()
    {
        RectTransform window;
        var popup = Popup<HatShopPopup>("HatShopPopup", "Hat shop", out window);
        // One template serves both scrolls. It lives under prefabs, and its HatShopScrollElement
        // gets the template's own Image.
        var element = Img("HatShopScrollElement", prefabs);
        element.gameObject.AddComponent<HatShopScrollElement>().Set("image", element);
        // Drawn first, so they take no taps from the swipe areas and buttons above them.
        var bigCat = Img("BigCatImage", window);
        var chosen = Img("HatChosen", window);
        Txt("Label", chosen, "Selected");
        var hatSwipe = Img("HatSwipeArea", window);
        var catSwipe = Img("CatSwipeArea", window);
        popup.Set("swipeHatObject", hatSwipe.gameObject.AddComponent<SwipeScript>())
            .Set("hatScroll", Rect("HatScroll", hatSwipe).gameObject.AddComponent<HatShopScrollRect>().Set("elementTemplate", element))
            .Set("swipeCatObject", catSwipe.gameObject.AddComponent<SwipeScript>())
            .Set("catScroll", Rect("CatScroll", catSwipe).gameObject.AddComponent<HatShopScrollRect>().Set("elementTemplate", element))
            .Set("bigCatImage", bigCat);
        Btn("NextHatButton", window, popup, nameof(HatShopPopup.NextHat));
        Btn("NextCatButton", window, popup, nameof(HatShopPopup.NextCat));
        // The buy and select buttons both call TrySelect. The buy button is built without a label
        // but with its own price text and icon.
        var buy = Btn("HatBuyButton", window, popup, nameof(HatShopPopup.TrySelect));
        popup.Set("chooseButton", Btn("HatSelectButton", window, popup, nameof(HatShopPopup.TrySelect), "Select"))
            .Set("choosenButton", chosen)
            .Set("buyButton", buy).Set("priceText", Txt("Price", buy)).Set("priceIcoImage", Img("PriceIcon", buy))
            .Set("coinSprite", Kit.Sprite("coin")).Set("diamondSprite", Kit.Sprite("diamond"));
        Btn("RobotHatsButton", window, popup, nameof(HatShopPopup.RobotHatChoose), "Robot hats");
        Close(popup, window);
        return popup;
    }

    private static WikiPopup Wiki()
    {
        RectTransform window;
        var popup = Popup<WikiPopup>("WikiPopup", "Cats", out window);
        // The cat button template is built under prefabs and gets cat_unknown as its default
        // sprite.
        var button = Img("WikiCatButton", prefabs);
        button.gameObject.AddComponent<WikiCatButtonScript>()
            .Set("catImage", Img("CatImage", button)).Set("importantIco", Img("ImportantIcon", button))
            .Set("defaultCatSprite", Kit.Sprite("cat_unknown"));
        popup.Set("openText", Txt("OpenedCount", window)).Set("parentForCatButtons", Rect("WikiCatList", window)).Set("wikiCatButtonPrefab", button);
        Close(popup, window);
        return popup;
    }

    private static WikiDetailPopup WikiDetail()
    {
        RectTransform window;
        var popup = Popup<WikiDetailPopup>("WikiDetailPopup", out window);
        var card = Rect("CatCard", window);
        // Only the cat image goes inside the card; the texts and the two arrow buttons sit
        // directly on the window.
        popup.Set("rectTransform", card).Set("catImage", Img("CatImage", card))
            .Set("nameText", Txt("Name", window)).Set("Text", Txt("CoinsPerSecond", window))
            .Set("metersText", Txt("Meters", window)).Set("descriptionText", Txt("Description", window))
            .Set("leftButton", Btn("WikiPrevButton", window, popup, nameof(WikiDetailPopup.PrevCat)))
            .Set("rightButton", Btn("WikiNextButton", window, popup, nameof(WikiDetailPopup.NextCat)))
            .Set("defaultCatSprite", Kit.Sprite("cat_unknown"));
        Close(popup, window);
        return popup;
    }

    private static StoreDiamondPopup Store()
    {
        RectTransform window;
        var popup = Popup<StoreDiamondPopup>("StoreDiamondPopup", "Crystal shop", out window);
        foreach (var key in StoreKeys)
        {
            // Every entry gets this popup as storeDiamondPopup, and the entries come in StoreKeys
            // order.
            StoreEntry(window, key).Set("storeDiamondPopup", popup);
        }
        Close(popup, window);
        return popup;
    }

    /// <summary>
    /// A store entry. Its children are in the order StoreElem.FixedUpdate expects: child 4 (the buy
    /// button) has the price Text as child 0. Paid entries overwrite the texts in Init.
    /// </summary>
    private static StoreElem StoreEntry(Component parent, string key)
    {
        var elem = Kit.Obj("StoreElem", parent, typeof(RectTransform), typeof(StoreElem)).GetComponent<StoreElem>();
        // Title, Description, Icon and Count are created first, in this order, so the buy button
        // after them is child 4. Inserting another child before it would shift that index.
        elem.Set("title", Txt("Title", elem, "Free crystal"))
            .Set("description", Txt("Description", elem, "Watch a video"))
            .Set("ico", Img("Icon", elem, "store_" + key))
            .Set("moneyVisual", Txt("Count", elem, "1"));
        // Unlike the unavailable button, the buy button is given no label, so the Price text added
        // below is the first child this code gives it.
        var buy = Btn("StoreBuyButton", elem, elem, nameof(StoreElem.TryBuy));
        return elem.Set("buttonBuyAvailable", buy).Set("price", Txt("Price", buy))
            .Set("buttonBuyUnavailable", Btn("StoreBuyUnavailableButton", elem, elem, nameof(StoreElem.TryBuy), "Unavailable"))
            .Set("keyOfGoods", key);
    }

    private static OfferPurchasePopup Offer()
    {
        RectTransform window;
        var popup = Popup<OfferPurchasePopup>("OfferPurchasePopup", "Special offer", out window);
        Txt("Message", window, "1000 crystals and no more ads");
        var sale = Img("SaleTip", window);
        Txt("Label", sale, "Sale");
        popup.Set("timerText", Txt("OfferTimer", window)).Set("tipSale", sale)
            .Set("kittyInSpace", Img("KittyInSpace", window)).Set("rocketStart", Img("RocketStart", window))
            .Set("rocketFinish", Img("RocketFinish", window)).Set("stars", Img("Stars", window))
            .Set("offerPurchasesElem", StoreEntry(window, OfferKey));
        // The offer's own buy button calls PressYes on the popup, not on the embedded entry.
        Btn("OfferBuyButton", window, popup, nameof(BasePopup.PressYes), "Buy");
        Close(popup, window);
        return popup;
    }
}
