// The host's part: the controllers of scene 2 that MainGameController starts: lessons, tasks,
// combo, pools and the periodic offers, with their serialized values.
using UnityEngine;

internal static partial class MainSceneBuilder
{
    /// <summary>Only lessons whose type is not None can run, so only those are placed, in the order they run.</summary>
    private static void BuildTutorial(MainSceneRefs refs, Transform popupCanvas)
    {
        // Build calls this only after BuildField and BuildWindow, so the cat controller, capsule
        // controller, hand, laboratory buttons, double-coins timer and region bar read from refs
        // here are already filled. Calling it earlier would set null references into the
        // scenarios.
        var tutorial = refs.TutorialController.Set("tutorialHand", refs.TutorialHand);
        // Set returns the component it is called on, so each scenario's fields can be chained
        // straight off Kit.Add. Here the drag-merge lesson gets the hand, the cats and the
        // capsules.
        Kit.Add<DragMergeScenario>("DragMergeScenario", tutorial).Set("tutorialHand", refs.TutorialHand)
            .Set("catController", refs.CatController).Set("capsuleController", refs.CapsuleController);
        // Both shop lessons get popupCanvas as their popup parent, the same canvas that
        // PopupsBuilder.Build later fills with the popups.
        Kit.Add<CatShopEnableScenario>("CatShopEnableScenario", tutorial).Set("tutorialHand", refs.TutorialHand)
            .Set("catShopButton", refs.Laboratory.CatShopButton).Set("popupParent", popupCanvas);
        Kit.Add<UpgradeShopScenario>("UpgradeShopScenario", tutorial).Set("tutorialHand", refs.TutorialHand)
            .Set("upgradeButton", refs.Laboratory.UpgradeButton).Set("popupParent", popupCanvas);
        // This lesson gets the window, the x2 timer and the region bar instead of the tutorial
        // hand.
        Kit.Add<X2EnableScenario>("X2EnableScenario", tutorial).Set("mainGameWindow", refs.MainGameWindow)
            .Set("doubleCoinsInfoTimer", refs.DoubleCoins).Set("regionButtonsController", refs.Regions);
    }

    private static void BuildTasks(MainSceneRefs refs)
    {
        // Eight tasks are created in a fixed order. The first four pay in coins and the last four
        // pay in diamonds.
        var tasks = refs.TaskController;
        // Traced through Task: MaxCount is 25 and RewardValue is 500 coins. The localization keys
        // become "task_tap25times_header" and "task_tap25times_text".
        Task<Tap25Times>(tasks, TypeTaskScenario.Tap25Times, "tap25times", 25, 500, TypeMoney.Coin).Set("catController", refs.CatController);
        // Only tasks that watch another controller get a reference to it. Merge5Cats and the other
        // bare calls get only their type and info.
        Task<Open2Capsules>(tasks, TypeTaskScenario.Open2Capsules, "open2capsules", 2, 300, TypeMoney.Coin)
            .Set("capsuleController", refs.CapsuleController);
        Task<Merge5Cats>(tasks, TypeTaskScenario.Merge5Cats, "merge5cats", 5, 1000, TypeMoney.Coin);
        Task<Buy2CatsInShop>(tasks, TypeTaskScenario.Buy2CatsInShop, "buy2catsinshop", 2, 2000, TypeMoney.Coin);
        // The combo task is counted in combo bonuses, so it needs the combo controller built in
        // Build.
        Task<Do2ComboBonus>(tasks, TypeTaskScenario.Do2ComboBonus, "do2combobonus", 2, 3, TypeMoney.Diamond)
            .Set("comboTapController", refs.ComboTapController);
        Task<Research3Upgrades>(tasks, TypeTaskScenario.Research3Upgrades, "research3upgrades", 3, 5, TypeMoney.Diamond);
        Task<Buy2CatsDiamond>(tasks, TypeTaskScenario.Buy2CatsDiamond, "buy2catsdiamond", 2, 5, TypeMoney.Diamond);
        Task<Open2Locations>(tasks, TypeTaskScenario.Open2Locations, "open2locations", 2, 10, TypeMoney.Diamond);
    }

    /// <summary>
    /// Creates one task scenario under the task controller and fills its type and a new TaskInfo.
    /// The key only shapes the two localization keys, as "task_" + key + "_header" and "task_" +
    /// key + "_text".
    /// </summary>
    private static T Task<T>(TaskController tasks, TypeTaskScenario type, string key, int count, double reward, TypeMoney money) where T : TaskScenario
    {
        var info = new TaskInfo
        {
            MaxCount = count,
            RewardValue = reward,
            CurrentTypeMoney = money,
            HeaderLocalizationKey = "task_" + key + "_header",
            TaskTextLocalizationKey = "task_" + key + "_text"
        };
        // The child object is named after the class, so for example the Merge5Cats task sits on an
        // object called "Merge5Cats".
        return Kit.Add<T>(typeof(T).Name, tasks).Set("typeTaskScenario", type).Set("info", info);
    }

    private static void BuildCombo(RectTransform canvas, MainSceneRefs refs)
    {
        // The panel, the text and the reward group are siblings on the main canvas, not children
        // of one another. The text sits 60 px above the panel and the reward group 100 px below
        // it.
        var panel = Ui("ComboPanel", canvas, 540, 1480);
        var text = Label("ComboText", canvas, 540, 1540);
        // The tween component goes on the same object that is set as animateText below.
        text.gameObject.AddComponent<BasicTween>();
        var reward = Ui("ComboReward", canvas, 540, 1380);
        // The fill and the bonus icon are children of the panel, with the icon 120 px to the left
        // of the fill. The two header and value labels are children of the reward group.
        refs.ComboTapController.Set("comboPanel", panel).Set("comboFill", Img("ComboFill", panel, 540, 1480)).Set("animateText", text)
            .Set("rewardGroup", reward).Set("rewardTextHeader", Label("ComboRewardHeader", reward, 540, 1400))
            .Set("rewardTextValue", Label("ComboRewardValue", reward, 540, 1350)).Set("bonusIcon", Img("ComboBonusIcon", panel, 420, 1480))
            .Set("catController", refs.CatController).Set("GetBonusSound", "combo_bonus").Set("tapPow", 0.1f).Set("downPow", 0.3f);
        // StageSettings was added next to ComboTapController in Build, so GetComponent finds it on
        // the same object. The four stages are kept in array order, and the last one repeats the
        // first stage's key, colour and frequency.
        refs.ComboTapController.GetComponent<StageSettings>().Set("stage", new[]
        {
            Stage("tap", Color.white, 1f),
            Stage("speedup", Color.yellow, 1.5f),
            Stage("pushmore", new Color(1f, 0.5f, 0f, 1f), 2.5f),
            Stage("tap", Color.white, 1f)
        });
    }

    /// <summary>
    /// Builds a Stage by name. For example, Stage("pushmore", orange (1, 0.5, 0, 1), 2.5f) gives a
    /// stage with that key, colour and a frequency of 2.5.
    /// </summary>
    private static Stage Stage(string key, Color color, float frequency)
    {
        return new Stage().Set("localizedKey", key).Set("color", color).Set("frequency", frequency);
    }

    /// <summary>The screen pools and the controllers with nothing to set, then MainGameController's fields.</summary>
    private static void BuildPools(RectTransform canvas, Transform controllers, Transform prefabs, GuiController gui, MainSceneRefs refs)
    {
        // The pool sits at the canvas origin. Its prefab is made under the inactive Prefabs
        // holder, so the template itself stays inactive.
        var cps = Ui("CpsFlyPool", canvas, 0, 0, typeof(AnimatingCpsObjectsPool)).GetComponent<AnimatingCpsObjectsPool>()
            .Set("cpsObjectPrefab", Img("CpsFly", prefabs, 0, 0));
        // This needs refs.CapsuleProgress, which BuildWindow sets. The pool is placed under the
        // capsule button at the button's own position (960, 1450), and its prefab label reads
        // "-1".
        var minus = Ui("MinusSecondPool", refs.CapsuleProgress, 960, 1450, typeof(MinusSecondObjectsPool))
            .GetComponent<MinusSecondObjectsPool>().Set("minusSecondPrefab", Label("MinusSecond", prefabs, 0, 0, "-1"));
        // The controllers that need no fields are created inline under Controllers while
        // MainGameController's fields are being set. Because of that, they are added after every
        // controller that Build made earlier.
        refs.MainGameController.Set("guiController", gui).Set("gameController", refs.GameController)
            .Set("testOnMobileController", Kit.Add<TestOnMobileController>("TestOnMobileController", controllers))
            .Set("sparkObjectPool", Kit.Add<SparkObjectPool>("SparkPool", controllers))
            .Set("smallRocketObjectsPool", Kit.Add<SmallRocketObjectsPool>("SmallRocketPool", controllers))
            .Set("animatingCpsObjectsPool", cps).Set("minusSecondObjectsPool", minus).Set("tutorialController", refs.TutorialController)
            .Set("offerPurchasesController", Kit.Add<OfferPurchasesController>("OfferPurchasesController", controllers)
                .Set("firstOpenOfferPurchaseSound", "offer"))
            .Set("taskController", refs.TaskController).Set("comboTapController", refs.ComboTapController)
            .Set("bonusEvolveController", Kit.Add<BonusEvolveController>("BonusEvolveController", controllers))
            .Set("safeController", refs.SafeController)
            .Set("bonusCatController", Kit.Add<BonusCatController>("BonusCatController", controllers))
            .Set("X2WindowController", Kit.Add<X2WindowController>("X2WindowController", controllers));
    }
}
