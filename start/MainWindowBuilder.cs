// The host's part: the main screen of scene 2 (MainGameWindow and its panels, the backgrounds and
// the laboratory buttons), each button bound to the handler the game binds it to.
using UnityEngine;
using UnityEngine.UI.Extensions;

internal static partial class MainSceneBuilder
{
    private static void BuildWindow(RectTransform canvas, Transform field, Transform ufo, GuiController gui, Dordevel.ShareController share, MainSceneRefs refs)
    {
        // The backgrounds are created before the window on the same canvas. Later siblings draw on
        // top, so the backgrounds draw beneath the window.
        BuildBackground(canvas, field, ufo, refs);

        // Zero size at the origin: MainGameWindow.Start resets offsetMax to zero, which then moves nothing.
        var windowRect = Ui("MainGameWindow", canvas, 0, 0, typeof(MainGameWindow));
        windowRect.sizeDelta = Vector2.zero;
        var mainWindow = windowRect.GetComponent<MainGameWindow>();
        refs.MainGameWindow = mainWindow;
        BuildMoneyPanel(mainWindow, gui, refs);
        // Settings sits at the top left and Share at the top right, on the same row as the
        // progress bar between them.
        Btn("SettingsButton", mainWindow, 60, 1730, gui.OpenSettingsPopup);
        Btn("ShareButton", mainWindow, 1020, 1730, () => share.Share(ShareText));

        // The ProgressBar is added to the button's own object, and both fill images are its
        // children at the same spot.
        var progress = Btn("ProgressBar", mainWindow, 540, 1730, gui.OpenProgressPlanetPopup).gameObject.AddComponent<ProgressBar>();
        progress.Set("fillImage", Img("ProgressFill", progress, 540, 1730)).Set("shineFillImage", Img("ProgressShine", progress, 540, 1730));

        BuildRegionButtons(mainWindow, refs);

        // The method group needs refs.GameController, which Build created earlier. Creating the
        // delegate from a null instance would throw.
        var capsule = Btn("CapsuleProgress", mainWindow, 960, 1450, refs.GameController.CapsuleClickHandler).gameObject.AddComponent<CapsuleProgress>();
        var timeBack = Img("CapsuleTimeBack", capsule, 960, 1400);
        capsule.Set("capsuleIcon", Img("CapsuleIcon", capsule, 960, 1450)).Set("filledCapsule", Img("CapsuleFill", capsule, 960, 1450))
            .Set("shineImage", Img("CapsuleShine", capsule, 960, 1450)).Set("timeBack", timeBack)
            .Set("timeTextImage", Label("CapsuleTime", timeBack, 960, 1400)).Set("fullTextImage", Img("CapsuleFull", capsule, 960, 1400));
        // Stored so that BuildPools can place the minus-second pool under this button.
        refs.CapsuleProgress = capsule;

        var magnet = Btn("MagnetButton", mainWindow, 120, 1450, gui.OpenMagnetPopup).gameObject.AddComponent<MagnetProgress>();
        // The CanvasGroup sits on the magnet's own object, which is passed below as canvasGroup.
        magnet.gameObject.AddComponent<CanvasGroup>();
        magnet.Set("canvasGroup", magnet).Set("filledMagnet", Img("MagnetFill", magnet, 120, 1450))
            .Set("timeTextImage", Label("MagnetTime", magnet, 120, 1400));

        var safe = Btn("SafeButton", mainWindow, 120, 1300, gui.OpenSafePopup);
        // SafeController was created in Build and gets its button, marker and diamond label here.
        refs.SafeController.Set("button", safe).Set("marker", Img("SafeMarker", safe, 160, 1340))
            .Set("diamondsText", Label("SafeDiamonds", safe, 120, 1260));

        // Right-edge anchor: the x2 button and the offer tab are placed by anchoredPosition.x,
        // negative inside the screen, positive beyond its right edge.
        var rightEdge = Ui("RightEdge", mainWindow, Screen.width, 0);
        // On a 1080-wide screen, the x2 button's x of 980 works out to an offset of -100 from this
        // anchor.
        BuildDoubleCoins(rightEdge, gui, refs);
        var offerTab = Btn("OfferTab", rightEdge, Screen.width, 1150, mainWindow.TryOpenOfferPopup).gameObject;
        offerTab.AddComponent<CanvasGroup>();
        // The offer tab starts at offset 0 from RightEdge. The tab component is set to show at -90
        // and hide at 250, switching in 0.3 s.
        var tab = offerTab.AddComponent<TabButtonSpript>().Set("showedXPosition", -90f).Set("hiddenXPosition", 250f).Set("animationTime", 0.3f);
        var offerTimer = Img("OfferTimer", offerTab.transform, Screen.width, 1100);
        // The chest image is passed under the field name "ches". The timer text is a child of the
        // timer image.
        offerTab.AddComponent<OfferPurchaseTab>().Set("ches", Img("OfferChest", offerTab.transform, Screen.width, 1150))
            .Set("timer", offerTimer).Set("timerText", Label("OfferTimerText", offerTimer, Screen.width, 1100));
        // MainGameWindow.Start switches this legacy button off by name.
        Ui("OfferPurchaseButton", mainWindow, 0, 0);

        // The laboratory is built before the window's own fields are set, because mainButtonPanel
        // reads refs.Laboratory.
        BuildLaboratory(mainWindow, gui, refs);
        mainWindow.Set("moneyInformationPanel", refs.MoneyInformationPanel).Set("regionButtonsController", refs.Regions)
            .Set("offerPurchaseTab", tab).Set("magnetProgress", magnet).Set("progress", progress).Set("capsuleProgress", capsule)
            .Set("mainButtonPanel", refs.Laboratory).Set("hhs", refs.Pager).Set("safeController", refs.SafeController);

        // The hand shows a tap on what lies under it, and lets the tap through.
        var hand = Ui("TutorialHand", canvas, 540, 960, typeof(TutorialHand), typeof(CanvasGroup)).GetComponent<TutorialHand>();
        hand.GetComponent<CanvasGroup>().blocksRaycasts = false;
        hand.Set("simpleHandTransform", Img("Hand", hand, 540, 960)).Set("clickHandGameObject", Img("HandClick", hand, 540, 960));
        // The hand starts hidden.
        hand.gameObject.SetActive(false);
        refs.TutorialHand = hand;
    }

    /// <summary>Five region backgrounds of three images each, one page per region.</summary>
    private static void BuildBackground(RectTransform canvas, Transform field, Transform ufo, MainSceneRefs refs)
    {
        var changer = Ui("Backgrounds", canvas, 0, 0, typeof(BackGroundChangerScript)).GetComponent<BackGroundChangerScript>();
        // The under and above images come before the pager, so the pager's pages draw on top of
        // them.
        var under = Img("BackgroundUnder", changer, 540, 960);
        var above = Img("BackgroundAbove", changer, 540, 960);
        refs.Pager = Ui("RegionPager", changer, 540, 960, typeof(HorizontalScrollSnap)).GetComponent<HorizontalScrollSnap>();
        var pages = Ui("RegionPages", refs.Pager, 540, 960);
        var backgrounds = new Transform[Constants.MaxNumberOfRegion];
        for (int i = 0; i < backgrounds.Length; i++)
        {
            // The pages are one screen width apart. On a 1080-wide screen, region 0 is at x 540
            // and region 1 at x 1620.
            float x = 540 + i * Screen.width;
            backgrounds[i] = Ui("Region" + i, pages, x, 960);
            // Each page has three images: sky at y 1300, ground at y 500 and decor at y 800.
            Img("Region" + i + "Sky", backgrounds[i], x, 1300);
            Img("Region" + i + "Ground", backgrounds[i], x, 500);
            Img("Region" + i + "Decor", backgrounds[i], x, 800);
        }
        // The changer gets the field and Ufo transforms along with the pager, and eases with
        // InOutQuad.
        refs.Background = changer.Set("backGroundAboveImage", above).Set("backGroundUnderImage", under).Set("backgrounds", backgrounds)
            .Set("gameObjectsTransform", field).Set("ufoTransform", ufo)
            .Set("easeAnimate", DG.Tweening.Ease.InOutQuad).Set("horizontalScrollSnap", refs.Pager);
    }
}
