// The host's part: the remaining popups of the main scene: settings, tasks, new cats and planets,
// and the coin and crystal offers.
using UnityEngine;
using UnityEngine.UI;

internal static partial class PopupsBuilder
{
    private static SettingsPopup Settings()
    {
        RectTransform window;
        var popup = Popup<SettingsPopup>("SettingsPopup", out window);
        // SettingsPopup.Refresh hides child 2 of the window's child 0.
        var panel = Rect("Panel", window);
        var sound = Btn("SoundToggle", panel, popup, nameof(SettingsPopup.ToggleSound), "Sound");
        var music = Btn("MusicToggle", panel, popup, nameof(SettingsPopup.ToggleMusic), "Music");
        // This is the third child of Panel, index 2, so it is the image Refresh hides. Adding a
        // child above it would make Refresh hide a different one.
        Img("RestorePurchases", panel);
        Btn("MoreGamesButton", panel, popup, nameof(SettingsPopup.MoreGames), "More games");
        // Title and the close button are added after Panel, so they never come before it among the
        // window's children.
        Txt("Title", window, "Settings");
        Close(popup, window);
        // The state labels are made here as the last children of their buttons, and each button's
        // own Image goes to the popup along with them.
        return popup.Set("soundState", Txt("SoundState", sound)).Set("buttonSound", sound.image)
            .Set("musicState", Txt("MusicState", music)).Set("buttonMusic", music.image)
            .Set("activeSprite", Kit.Sprite("toggle_on")).Set("disableSprite", Kit.Sprite("toggle_off"));
    }

    private static TaskPopup Task()
    {
        RectTransform window;
        var popup = Popup<TaskPopup>("TaskPopup", "Task", out window);
        // The active-task and no-task panels are both built and handed to the popup. Nothing in
        // this builder hides either one, so both start active.
        var active = Rect("ActiveTaskPanel", window);
        popup.Set("ActiveTaskPanel", active).Set("headerLabel", Txt("Header", active)).Set("taskLabel", Txt("TaskText", active))
            .Set("progress", Progress("TaskProgress", active)).Set("progressText", Txt("ProgressText", active))
            .Set("rewardLabel", Txt("Reward", active)).Set("rewardIcon", Img("RewardIcon", active));
        // The action button is built without label text. Its Label child is added in the return
        // below and handed over as buttonLabel.
        var button = Btn("TaskActionButton", active, popup, nameof(TaskPopup.TaskAction));
        var none = Rect("NoActiveTaskPanel", window);
        Txt("Message", none, "No task right now. Come back later!");
        Close(popup, window);
        return popup.Set("button", button).Set("buttonLabel", Txt("Label", button)).Set("NoActiveTaskPanel", none)
            .Set("coins", Kit.Sprite("coin")).Set("diamond", Kit.Sprite("diamond"))
            .Set("buttonStartTask", Kit.Sprite("button_blue")).Set("buttonFinishTask", Kit.Sprite("button_green"))
            .Set("coinTextColor", new Color(1f, 0.85f, 0.2f, 1f)).Set("diamondTextColor", new Color(0.4f, 0.9f, 1f, 1f));
    }

    private static NewCatPopup NewCat()
    {
        RectTransform window;
        var popup = Popup<NewCatPopup>("NewCatPopup", "New cat!", out window);
        popup.Set("imageCat", Img("CatImage", window)).Set("nameCat", Txt("CatName", window)).Set("descriptionCat", Txt("CatDescription", window));
        // RegionProgress and RegionOpened are separate children of the window, and each is handed
        // to the popup as a whole transform along with its parts.
        var progress = Rect("RegionProgress", window);
        popup.Set("progressTransform", progress).Set("progress", Progress("Progress", progress)).Set("progressText", Txt("ProgressText", progress));
        var region = Rect("RegionOpened", window);
        Txt("Label", region, "New planet opened!");
        var diamond = Img("BonusDiamond", window, "diamond");
        Txt("Label", diamond, "+1");
        // Close is not called here, so YesButton, which calls PressYes, is the only button this
        // builder adds.
        Btn("YesButton", window, popup, nameof(BasePopup.PressYes), "OK");
        return popup.Set("regionTransform", region).Set("imageIconRegion", Img("RegionIcon", region)).Set("bonusDiamond", diamond);
    }

    private static ChoosePlanetPopup ChoosePlanet()
    {
        RectTransform window;
        var popup = Popup<ChoosePlanetPopup>("ChoosePlanetPopup", "Choose a planet", out window);
        var planets = new Button[3];
        for (int i = 0; i < planets.Length; i++)
        {
            // PlanetButton0 to PlanetButton2 differ only in the index text given as the last
            // argument, "0" to "2".
            planets[i] = Btn("PlanetButton" + i, window, popup, nameof(ChoosePlanetPopup.ClickOnPlanet), null, i.ToString());
        }
        var confirm = Img("ConfirmPlanet", window).gameObject.AddComponent<ConfirmPlanet>();
        confirm.Set("planet", Img("PlanetImage", confirm)).Set("namePlanet", Txt("PlanetName", confirm)).Set("description", Txt("PlanetDescription", confirm));
        Btn("ConfirmPlanetButton", confirm, popup, nameof(ChoosePlanetPopup.ChoosePlanet), "Fly here");
        // The back button targets the ConfirmPlanet itself rather than the popup, so Hide runs on
        // the confirmation window.
        Btn("ConfirmBackButton", confirm, confirm, nameof(ConfirmPlanet.Hide), "Back");
        // It is deactivated only after its children are built, so the confirmation window starts
        // hidden with all its parts in place.
        confirm.gameObject.SetActive(false);
        return popup.Set("confirmPlanetWindow", confirm).Set("planetButton", planets);
    }

    private static NoRoomPopup NoRoom()
    {
        // Message receives a lambda that gets the popup and its window and adds this popup's extra
        // parts. Here catImages gets a one-element array.
        return Message<NoRoomPopup>("NoRoomPopup", "No room", "The planet is full. Merge cats to make room.",
            (popup, window) => popup.Set("catImages", new[] { Img("CatImage", window) }).Set("countText", Txt("Count", window)));
    }

    private static NoCoinsPopup NoCoins()
    {
        RectTransform window;
        var popup = Popup<NoCoinsPopup>("NoCoinsPopup", "Not enough coins", out window);
        popup.Set("coinsIcon", Img("CoinsIcon", window, "coin")).Set("coinsReward", Txt("CoinsReward", window));
        AdsAndDiamonds(popup, window, "NoCoins", nameof(NoCoinsPopup.GetByAds), nameof(NoCoinsPopup.GetByDiamonds), 3);
        // NoButton calls PressNo, and this popup gets no Close button.
        Btn("NoButton", window, popup, nameof(BasePopup.PressNo), "No thanks");
        return popup;
    }

    private static BonusCatPopup BonusCat()
    {
        RectTransform window;
        var popup = Popup<BonusCatPopup>("BonusCatPopup", "Bonus cat", out window);
        popup.Set("cat", Img("CatImage", window));
        AdsAndDiamonds(popup, window, "BonusCat", nameof(BonusCatPopup.GetByAds), nameof(BonusCatPopup.GetbyDiamonds), 5);
        Close(popup, window);
        return popup;
    }

    private static BonusEvolvePopup BonusEvolve()
    {
        RectTransform window;
        var popup = Popup<BonusEvolvePopup>("BonusEvolvePopup", "Evolve your newest cat!", out window);
        popup.Set("catBeforeEvolve", Img("CatBefore", window)).Set("catAfterEvolve", Img("CatAfter", window));
        AdsAndDiamonds(popup, window, "Evolve", nameof(BonusEvolvePopup.EvolveByAds), nameof(BonusEvolvePopup.EvolvebyDiamonds), 5);
        Close(popup, window);
        return popup;
    }

    private static StartCollectPopup StartCollect()
    {
        RectTransform window;
        var popup = Popup<StartCollectPopup>("StartCollectPopup", "Welcome back!", out window);
        Txt("Message", window, "Your cats earned while you were away:");
        // Only this second coin icon goes into slidingObjects; the plain CoinIcon beside it is not
        // in the array.
        var x2 = Img("CoinIconX2", window, "coin");
        popup.Set("coinIcon", Img("CoinIcon", window, "coin")).Set("coinText", Txt("Coins", window))
            .Set("coinIconX2", x2).Set("offeredAmount", Txt("OfferedAmount", window))
            .Set("slidingObjects", new[] { x2.gameObject });
        Btn("TakeButton", window, popup, nameof(StartCollectPopup.Take), "Take");
        AdsAndDiamonds(popup, window, "TakeX2", nameof(StartCollectPopup.TakeX2Coins), nameof(StartCollectPopup.TakeX2byDiamonds), 5);
        return popup;
    }

    private static DoubleCoinsForAdsPopup DoubleCoins()
    {
        RectTransform window;
        var popup = Popup<DoubleCoinsForAdsPopup>("DoubleCoinsForAdsPopup", "Double coins", out window);
        Txt("Message", window, "Watch a video and your cats earn double coins for 15 minutes.");
        var shines = new DiamondShineScript[2];
        for (int i = 0; i < shines.Length; i++)
        {
            var shine = Img("DiamondShine", window, "shine");
            // The shines get delays of 0.5 and 1.5 (i + 0.5), so they do not start together. Both
            // share animationTime 0.6 and the same start and end rotation about z.
            shines[i] = shine.gameObject.AddComponent<DiamondShineScript>().Set("myTransform", shine).Set("delayTime", i + 0.5f)
                .Set("animationTime", 0.6f).Set("startRotate", new Vector3(0, 0, 90)).Set("endRotate", new Vector3(0, 0, 180));
        }
        Btn("NoButton", window, popup, nameof(BasePopup.PressNo), "No thanks");
        // Watching the ad is the yes answer. WatchAdButton calls PressYes and NoButton calls
        // PressNo, and there is no close button.
        Btn("WatchAdButton", window, popup, nameof(BasePopup.PressYes), "Watch");
        return popup.Set("diamonds", shines);
    }

    private static TakeDiamondGoodsPopup TakeDiamonds()
    {
        RectTransform window;
        var popup = Popup<TakeDiamondGoodsPopup>("TakeDiamondGoodsPopup", "Crystals for you!", out window);
        popup.Set("glowImage", Img("Glow", window)).Set("imageGoods", Img("Goods", window))
            .Set("countText", Txt("Count", window)).Set("DiamondIcon", Img("DiamondIcon", window, "diamond"));
        // The take button is the only button this popup gets, because Close is not called.
        Btn("TakeDiamondsButton", window, popup, nameof(TakeDiamondGoodsPopup.OnTakeButtonClick), "Take");
        return popup;
    }

    private static MagnetPopup Magnet()
    {
        RectTransform window;
        var popup = Popup<MagnetPopup>("MagnetPopup", "UFO", out window);
        Txt("Message", window, "The UFO merges a pair of equal cats for you.");
        Btn("UseMagnetButton", window, popup, nameof(BasePopup.PressYes), "Use");
        Close(popup, window);
        return popup;
    }

    private static LockedRegionPopup LockedRegion()
    {
        // numbers[i] holds sprite "number_" + (i + 1), so numbers[0] is number_1 and numbers[5] is
        // number_6. The array is built before Message and captured by the lambda.
        var numbers = new Sprite[6];
        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i] = Kit.Sprite("number_" + (i + 1));
        }
        return Message<LockedRegionPopup>("LockedRegionPopup", "Planet locked", "Open more cats on the newest planet to fly here. Cats missing:",
            (popup, window) => popup.Set("numberImage", Img("MissingCats", window)).Set("numbers", numbers));
    }

    private static ProgressPlanetPopup ProgressPlanet()
    {
        return Message<ProgressPlanetPopup>("ProgressPlanetPopup", "Universe progress", "Open every cat of the last planet to fly further.",
            (popup, window) => popup.Set("progress", Progress("Progress", window)).Set("progressText", Txt("ProgressText", window)));
    }

    private static SafePopup Safe()
    {
        RectTransform window;
        var popup = Popup<SafePopup>("SafePopup", "Crystal safe", out window);
        popup.Set("glowImage", Img("Glow", window)).Set("diamondAmount", Txt("DiamondAmount", window));
        // Unlike the other two buttons, this one is built with no label, so its Price text, added
        // in the chain below, is the only Text this code gives it.
        var take = Btn("SafeTakeButton", window, popup, nameof(SafePopup.OnButtonClick));
        // C# evaluates the chain's arguments left to right, so after SafeTakeButton the window
        // gets SafeOkButton and then SafeTakeUnavailableButton, with the close button last. Both
        // the active and the unavailable take button call OnButtonClick.
        popup.Set("buttonOk", Btn("SafeOkButton", window, popup, nameof(BasePopup.PressYes), "OK"))
            .Set("buttonActive", take).Set("price", Txt("Price", take))
            .Set("buttonNotActive", Btn("SafeTakeUnavailableButton", window, popup, nameof(SafePopup.OnButtonClick), "Unavailable"))
            .Set("keyOfGoods", "Diamond_Safe");
        Close(popup, window);
        return popup;
    }
}
