// The host's part: panels of the main screen of scene 2 (money, region buttons, x2 button,
// laboratory buttons) with the child structure the game's code reaches by index.
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

internal static partial class MainSceneBuilder
{
    /// <summary>
    /// Child 1 is the diamond block; its child 2 is the store "+" button, whose children 2 (an
    /// Image) and 3 are the ad icon and label that MoneyInformationPanel hides when ads are removed.
    /// </summary>
    private static void BuildMoneyPanel(MainGameWindow mainWindow, GuiController gui, MainSceneRefs refs)
    {
        // The creation order below fixes the child indices the summary relies on. CoinsBlock is
        // child 0, DiamondsBlock child 1 and UniverseInfo child 2; under DiamondsBlock, the store
        // button is child 2, and under it StorePlus and StoreGlow are children 0 and 1. Inserting
        // a sibling earlier would shift these indices.
        var panel = Ui("MoneyInformationPanel", mainWindow, 540, 1830, typeof(MoneyInformationPanel)).GetComponent<MoneyInformationPanel>();
        var coins = Ui("CoinsBlock", panel, 200, 1830);
        // The same coin icon is set both as iconCoin and as nowCoinsInfoIcon.
        var coinIcon = Img("CoinIcon", coins, 80, 1850);
        var cpsIcon = Img("CpsIcon", coins, 80, 1790);
        var diamonds = Ui("DiamondsBlock", panel, 800, 1850);
        var diamondIcon = Img("DiamondIcon", diamonds, 680, 1850);
        var diamondsText = Label("DiamondsText", diamonds, 800, 1850);
        // The "+" button opens the diamond store through the GUI controller.
        var store = Btn("StoreButton", diamonds, 940, 1850, gui.OpenStoreDiamond);
        Img("StorePlus", store, 940, 1850);
        Img("StoreGlow", store, 940, 1850);
        Img("StoreAdIcon", store, 960, 1830);
        // The free-diamond label, store child 3, gets its own FreeDiamondCountLabel component.
        Label("StoreFreeLabel", store, 960, 1810).gameObject.AddComponent<FreeDiamondCountLabel>();
        var universe = Ui("UniverseInfo", panel, 540, 1790);
        // The coin and CPS labels are created here as later children of CoinsBlock, so they do not
        // change the diamond block's indices.
        panel.Set("iconCoin", coinIcon).Set("iconDiamond", diamondIcon).Set("nowCoinsInfoText", Label("CoinsText", coins, 220, 1850))
            .Set("nowCoinsInfoIcon", coinIcon).Set("coinsPerSecondInfoIcon", cpsIcon).Set("coinsPerSecondInfoText", Label("CpsText", coins, 220, 1790))
            .Set("diamondsInfoText", diamondsText).Set("universeInfoObject", universe).Set("universeInfoText", Label("UniverseText", universe, 540, 1790));
        // Stored for Build, which gives this panel to the ResourceAnimator, and for BuildWindow,
        // which gives it to MainGameWindow.
        refs.MoneyInformationPanel = panel;
    }

    /// <summary>
    /// The five region buttons and the lock button are siblings under one layout object, placed
    /// 40 px from the bar's left edge (X2EnableScenario doubles that offset).
    /// </summary>
    private static void BuildRegionButtons(MainGameWindow mainWindow, MainSceneRefs refs)
    {
        // The bar object carries both the controller and the CanvasGroup, so the bar itself is
        // passed as canvasGroup below.
        var bar = Ui("RegionBar", mainWindow, 0, 1620, typeof(RegionButtonsController), typeof(CanvasGroup));
        // With a zero pivot and zero size, the layout's position is its corner at (40, 1620).
        var layout = Ui("RegionButtonsLayout", bar, 40, 1620);
        layout.pivot = Vector2.zero;
        layout.sizeDelta = Vector2.zero;
        var buttons = new GameObject[Constants.MaxNumberOfRegion];
        for (int i = 0; i < buttons.Length; i++)
        {
            // The index is copied into region so that each lambda captures its own value. If the
            // lambdas captured the shared loop variable i, every button would pass the final value
            // of i.
            int region = i;
            // Buttons are spaced 160 px apart. With five regions, they sit at x = 140, 300, 460,
            // 620 and 780, and the lock button follows at 940.
            float x = 140 + i * 160;
            buttons[i] = Btn("RegionButton" + i, layout, x, 1620, () => mainWindow.TryChangeRegion(region)).gameObject;
            Img("RegionIcon" + i, buttons[i].transform, x, 1620);
        }
        // The lock button shares TryChangeRegion and passes -1 instead of a region index.
        var lockButton = Btn("LockRegionButton", layout, 940, 1620, () => mainWindow.TryChangeRegion(-1));
        // The button's own image serves as buttonImage, while the region icon and the lock image
        // are its children.
        lockButton.gameObject.AddComponent<LockRegionProgressButton>().Set("regionImage", Img("LockRegionIcon", lockButton, 940, 1620))
            .Set("buttonImage", lockButton).Set("lockImage", Img("LockImage", lockButton, 940, 1620))
            .Set("progressTextInfo", Label("LockProgress", lockButton, 940, 1570));
        // The glow starts under the first region button (x 140), 55 px below it.
        var glow = Img("RegionGlow", bar, 140, 1565);
        var restart = Btn("RestartButton", bar, 1000, 1520, mainWindow.TryRestartGame);
        // The region buttons are handed over as GameObjects, in region order.
        refs.Regions = bar.GetComponent<RegionButtonsController>().Set("canvasGroup", bar).Set("lockButton", lockButton)
            .Set("restartGameButton", restart).Set("glow", glow).Set("glowRect", glow).Set("regionButtons", buttons);
    }

    /// <summary>
    /// RightEdge sits at x = Screen.width. On a 1080-wide screen, the button at 980 is therefore
    /// 100 px left of it.
    /// </summary>
    private static void BuildDoubleCoins(RectTransform rightEdge, GuiController gui, MainSceneRefs refs)
    {
        var button = Btn("DoubleCoinsInfoTimer", rightEdge, 980, 1300, () => gui.OpenDoubleCoinsForAdsPopup());
        var timeBack = Img("X2TimeBack", button, 980, 1250);
        // The x2 and x4 button and timer icons and the glow ring are stacked at one spot. The time
        // label is a child of its back image, 50 px below the button.
        refs.DoubleCoins = button.gameObject.AddComponent<DoubleCoinsInfoTimer>().Set("timeBack", timeBack)
            .Set("timeText", Label("X2TimeText", timeBack, 980, 1250)).Set("adsIcon", Img("X2AdsIcon", button, 1010, 1330))
            .Set("glowRing", Img("X2GlowRing", button, 980, 1300)).Set("x2ButtonIcon", Img("X2ButtonIcon", button, 980, 1300))
            .Set("x2TimerIcon", Img("X2TimerIcon", button, 980, 1300)).Set("x4ButtonIcon", Img("X4ButtonIcon", button, 980, 1300))
            .Set("x4TimerIcon", Img("X4TimerIcon", button, 980, 1300));
    }

    /// <summary>The bottom buttons; ButtonWithAttention needs this LaboratoryPanel as ancestor.</summary>
    private static void BuildLaboratory(MainGameWindow mainWindow, GuiController gui, MainSceneRefs refs)
    {
        // HintModule is on the panel's own object, so the panel is passed as hintModule. Every
        // button below is a descendant of this panel.
        var panel = Ui("LaboratoryPanel", mainWindow, 540, 120, typeof(LaboratoryPanel), typeof(HintModule)).GetComponent<LaboratoryPanel>();
        // The bottom row runs along y 120, at x = 90, 270, 540, 810 and 990.
        var catShop = LabButton<ButtonInLaboratory>("CatShopButton", panel, 90, ButtonType.CatShop, gui.OpenCatsShopPopup);
        catShop.Set("glowing", Img("CatShopGlow", catShop, 90, 120))
            .Set("skeletonAnimationHead", Ui("CatShopHead", catShop, 90, 150, typeof(SkeletonGraphic)));
        var upgrade = LabButton<ButtonInLaboratory>("UpgradeButton", panel, 270, ButtonType.Upgrade, gui.OpenUpgradePopup);
        upgrade.Set("glowing", Img("UpgradeGlow", upgrade, 270, 120));
        // bestBuy is declared before the call so that the click lambda can name it. The lambda
        // reads the variable only when clicked, after the assignment has filled it.
        BestBuy bestBuy = null;
        bestBuy = LabButton<BestBuy>("BestBuyButton", panel, 540, ButtonType.BestBuy, () => bestBuy.TryBuyHandler());
        bestBuy.Set("icon", Img("BestBuyIcon", bestBuy, 540, 130)).Set("glow", Img("BestBuyGlow", bestBuy, 540, 120))
            .Set("useGlow", true).Set("priceLabel", Label("BestBuyPrice", bestBuy, 540, 60)).Set("catCreateSound", "cat_create");
        // The hat shop and wiki buttons have no attention component and no fields to set.
        Btn("HatShopButton", panel, 810, 120, gui.OpenHatShopPopup);
        Btn("WikiButton", panel, 990, 120, gui.OpenWikiPopup);
        var task = LabButton<TaskButton>("TaskButton", panel, 990, ButtonType.Task, () => refs.TaskController.OpenTaskPopup());
        // LabButton always places the button at y 120, so the task button is moved up afterward.
        // Its attention image moves with it, from (1030, 160) to (1030, 370), the same spot as the
        // new-task marker.
        task.transform.position = new Vector3(990, 330);
        task.Set("newTaskMarker", Img("TaskNewMarker", task, 1030, 370)).Set("progress", Img("TaskProgress", task, 990, 330));
        // BuildTasks runs later in Build and adds the task scenarios to this same controller.
        refs.TaskController.Set("taskButton", task);
        // The highlight parent is a separate object on the main window at its origin, not a child
        // of the panel.
        refs.Laboratory = panel.Set("upgradeButton", upgrade).Set("catShopButton", catShop).Set("bestBuyButton", bestBuy)
            .Set("parentHighlight", Ui("LabHighlight", mainWindow, 0, 0)).Set("hintModule", panel);
    }

    /// <summary>
    /// Each attention image is placed 40 px right of and 40 px above its button, at (x + 40, 160).
    /// </summary>
    private static T LabButton<T>(string name, LaboratoryPanel panel, float x, ButtonType type, UnityAction onClick) where T : ButtonWithAttention
    {
        var button = Btn(name, panel, x, 120, onClick).gameObject;
        return button.AddComponent<T>().Set("buttonType", type).Set("attentionObject", Img(name + "Attention", button.transform, x + 40, 160));
    }
}
