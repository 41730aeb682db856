// The host's part: the main scene's popups. Each is an inactive template under the popup canvas, as
// GuiController expects (it copies the template on every open), with the prefabs that the popups
// instantiate kept under the scene's inactive prefab holder.
using UnityEngine;
using UnityEngine.UI;

internal static partial class PopupsBuilder
{
    private static RectTransform canvas;
    private static Transform prefabs;

    public static void Build(RectTransform popupCanvas, Transform prefabHolder, GuiController gui)
    {
        canvas = popupCanvas;
        prefabs = prefabHolder;
        gui.Set("catShopPopup", CatShop())
            .Set("upgradeShopPopup", UpgradeShop())
            .Set("hatShopPopup", HatShop())
            .Set("wikiPopup", Wiki())
            .Set("wikiDetailPopup", WikiDetail())
            .Set("settingsPopup", Settings())
            .Set("storeDiamondPopup", Store())
            .Set("offerPurchasePopup", Offer())
            .Set("taskPopup", Task())
            .Set("newCatPopup", NewCat())
            .Set("choosePlanetPopup", ChoosePlanet())
            .Set("newPlanetPopup", Message<ScaleGrowUpAnimationPopup>("NewPlanetPopup", "New planet!", "Your cats have reached a new planet."))
            .Set("successRestartGamePopup", Message<BasePopup>("SuccessRestartGamePopup", "Universe complete!", "Every cat is open. A new universe awaits!"))
            .Set("restartGamePopup", Question("RestartGamePopup", "New universe", "Fly to a new universe? Your cats and coins start over.", "Fly"))
            .Set("noRoomPopup", NoRoom())
            .Set("noCoinsPopup", NoCoins())
            .Set("noDiamondsPopup", Question("NoDiamondsPopup", "Not enough crystals", "Get more crystals in the shop?", "Shop"))
            .Set("noGoodsInformationPopup", Message<NoGoodsInformationPopup>("NoGoodsInformationPopup", "Info", null,
                (popup, window) => popup.Set("message", Txt("Message", window))))
            .Set("doubleCoinsForAdsPopup", DoubleCoins())
            .Set("takeDiamondGoodsPopup", TakeDiamonds())
            .Set("startCollectPopup", StartCollect())
            .Set("timeUpgradeBoughtPopup", Bought<TimeUpgradeBoughtPopup>())
            .Set("kittyBankUpgradeBoughtPopup", Bought<KittyBankUpgradeBoughtPopup>())
            .Set("kittyLaboratoryLevelUpgradeBoughtPopup", Bought<KittyLaboratoryLevelUpgradeBoughtPopup>())
            .Set("kittyLevelUpgradeBoughtPopup", Bought<KittyLevelUpgradeBoughtPopup>())
            .Set("magnetPopup", Magnet())
            .Set("lockedRegionPopup", LockedRegion())
            .Set("progressPlanetPopup", ProgressPlanet())
            .Set("safePopup", Safe())
            .Set("bonusCatPopup", BonusCat())
            .Set("bonusEvolvePopup", BonusEvolve());
    }

    /// <summary>
    /// An inactive popup over the whole popup canvas, its root a clear backdrop that takes the taps
    /// aimed behind it; child 0 is the window its animations move.
    /// </summary>
    private static T Popup<T>(string name, out RectTransform window) where T : BasePopup
    {
        var root = Kit.Obj(name, canvas, typeof(RectTransform), typeof(CanvasGroup), typeof(Image));
        root.SetActive(false);
        root.transform.localPosition = canvas.sizeDelta / 2f;
        ((RectTransform)root.transform).sizeDelta = canvas.sizeDelta;
        root.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        var popup = root.AddComponent<T>();
        window = Img("Window", root.transform).rectTransform;
        popup.Set("PopupWindowRectTransform", window);
        return popup;
    }

    private static T Popup<T>(string name, string title, out RectTransform window) where T : BasePopup
    {
        var popup = Popup<T>(name, out window);
        Txt("Title", window, title);
        return popup;
    }

    /// <summary>A popup with a title, an optional message, the content its class fills in and an OK button.</summary>
    private static T Message<T>(string name, string title, string message, System.Action<T, RectTransform> content = null) where T : BasePopup
    {
        RectTransform window;
        var popup = Popup<T>(name, title, out window);
        if (message != null)
        {
            Txt("Message", window, message);
        }
        content?.Invoke(popup, window);
        Btn("YesButton", window, popup, nameof(BasePopup.PressYes), "OK");
        return popup;
    }

    /// <summary>A popup with a title, a question and Yes / No buttons.</summary>
    private static FallAnimationPopup Question(string name, string title, string question, string yes)
    {
        RectTransform window;
        var popup = Popup<FallAnimationPopup>(name, title, out window);
        Txt("Message", window, question);
        Btn("YesButton", window, popup, nameof(BasePopup.PressYes), yes);
        Btn("NoButton", window, popup, nameof(BasePopup.PressNo), "No thanks");
        return popup;
    }

    private static T Bought<T>() where T : BasePopup
    {
        return Message<T>(typeof(T).Name, "Upgrade bought!", null,
            (popup, window) => popup.Set("congratulationText", Txt("Congratulation", window)));
    }

    private static RectTransform Rect(string name, Component parent)
    {
        return Kit.Ui<RectTransform>(name, parent);
    }

    private static Image Img(string name, Component parent, string sprite = null)
    {
        return Kit.Image(name, parent, sprite);
    }

    private static Text Txt(string name, Component parent, string text = "")
    {
        return Kit.Text(name, parent, text);
    }

    /// <summary>
    /// A button whose On Click list calls target.method (with an optional argument), as the inspector
    /// binds it; a copy of the popup calls its own copy of the target.
    /// </summary>
    private static Button Btn(string name, Component parent, Object target, string method, string label = null, string argument = null)
    {
        var button = Img(name, parent).gameObject.AddComponent<Button>();
        button.onClick.AddPersistentListener(target, method, argument);
        if (label != null)
        {
            Txt("Label", button, label);
        }
        return button;
    }

    private static Button Close(BasePopup popup, Component parent)
    {
        return Btn("CloseButton", parent, popup, nameof(BasePopup.Close));
    }

    private static ProgressBar Progress(string name, Component parent)
    {
        var bar = Img(name, parent, "progress_back").gameObject.AddComponent<ProgressBar>();
        return bar.Set("fillImage", Img("Fill", bar, "progress_fill")).Set("shineFillImage", Img("ShineFill", bar, "progress_shine"));
    }

    /// <summary>The dot spinner shown while an ad loads.</summary>
    private static GameObject Loader(Component parent)
    {
        var loader = Rect("Loader", parent);
        var dots = new Image[3];
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i] = Img("Dot", loader, "loader_dot");
        }
        loader.gameObject.AddComponent<LoadingAnimateScript>().Set("images", dots);
        loader.gameObject.SetActive(false);
        return loader.gameObject;
    }

    /// <summary>The video and diamond buttons shared by NoCoins, BonusCat, BonusEvolve and StartCollect.</summary>
    private static void AdsAndDiamonds(BasePopup popup, Component window, string name, string adsHandler, string diamondsHandler, int diamonds)
    {
        var video = Btn(name + "AdsButton", window, popup, adsHandler);
        var diamond = Btn(name + "DiamondsButton", window, popup, diamondsHandler);
        popup.Set("offeredAmountTitle", Txt("Label", video, "Watch a video"))
            .Set("loader", Loader(video))
            .Set("videoButton", video)
            .Set("videoButtonImage", video.image)
            .Set("videoButtonGreen", Kit.Sprite("button_green"))
            .Set("videoButtonGray", Kit.Sprite("button_gray"))
            .Set("diamondAmount", diamonds)
            .Set("diamondButton", diamond.image)
            .Set("diamondAmountText", Txt("Price", diamond));
    }
}
