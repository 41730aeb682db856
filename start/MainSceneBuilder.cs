// The host's part: scene 2, the main scene, built as Unity loads it: the root stays inactive while
// objects, components, serialized fields and button bindings are made, then it is activated. The
// popups come from PopupsBuilder. UI objects are placed in screen pixels (1080x1920), the field in
// world units seen by the orthographic camera.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

internal static partial class MainSceneBuilder
{
    /// <summary>
    /// The Share button in BuildWindow sends this text.
    /// </summary>
    private const string ShareText = "I am merging cats! Come and play with me.";

    public static void Build()
    {
        // The root stays inactive until every field is set. Components added under an inactive
        // object get no Awake until it is activated, so they first run with their fields already
        // filled.
        var root = Kit.Obj("Main", (Transform)null);
        root.SetActive(false);
        var refs = new MainSceneRefs();

        var camera = Kit.Obj("Main Camera", root.transform, typeof(Camera)).GetComponent<Camera>();
        // The camera sits 10 units in front of the field at z 0. A size of 5 is half the view
        // height in world units, so 10 units show from top to bottom.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographicSize = 5;

        // Created in this order, as it is the order of Awake: the screen's own Awakes (TaskButton
        // hides itself) run before MainGameController's.
        var field = Kit.Obj("Field", root.transform, typeof(CatsLifeZone)).transform;
        var ufo = Kit.Obj("Ufo", root.transform).transform;
        var canvas = Canvas("MainCanvas", root.transform);
        var popupCanvas = Canvas("PopupCanvas", root.transform);
        var controllers = Kit.Obj("Controllers", root.transform).transform;
        var prefabs = Kit.Obj("Prefabs", root.transform).transform;
        // Objects under this inactive holder are inactive in the hierarchy, so the prefab
        // templates built under it never run and are never seen.
        prefabs.gameObject.SetActive(false);

        // MainGameController is added first among the controllers, and the others follow in the
        // order they are listed here.
        refs.MainGameController = Kit.Add<MainGameController>("MainGameController", controllers);
        refs.GameController = Kit.Add<GameController>("GameController", controllers);
        var gui = Kit.Add<GuiController>("GuiController", controllers);
        refs.TutorialController = Kit.Add<TutorialController>("TutorialController", controllers);
        refs.TaskController = Kit.Add<TaskController>("TaskController", controllers);
        // Kit.Obj puts StageSettings on the same object as the combo controller, and BuildCombo
        // later finds it there with GetComponent.
        refs.ComboTapController = Kit.Obj("ComboTapController", controllers, typeof(ComboTapController), typeof(StageSettings)).GetComponent<ComboTapController>();
        refs.SafeController = Kit.Add<SafeController>("SafeController", controllers);
        var resourceAnimator = Kit.Add<ResourceAnimator>("ResourceAnimator", controllers);
        var smartHint = Kit.Add<SmartHintController>("SmartHintController", controllers);
        var share = Kit.Add<Dordevel.ShareController>("ShareController", controllers);
        // No reference is kept, because nothing here sets fields on it.
        Kit.Add<NotifacationController>("NotifacationController", controllers);

        // BuildField and BuildWindow fill the refs that every Set below reads. They must run
        // before the resource animator, GUI, game and hint controllers are set.
        BuildField(field, ufo, prefabs, refs);
        BuildWindow(canvas, field, ufo, gui, share, refs);
        // The screen effect lives under the popup canvas. Its tint covers the screen centre at
        // (540, 960) and starts fully transparent and disabled.
        var screenEffect = Kit.Add<ScreenEffect>("ScreenEffect", popupCanvas);
        var tint = Img("Tint", screenEffect, 540, 960);
        tint.color = new Color(0, 0, 0, 0);
        tint.enabled = false;
        screenEffect.Set("tint", tint);

        resourceAnimator.Set("moneyPanel", refs.MoneyInformationPanel).Set("flyParent", popupCanvas)
            .Set("arrivalSound", "coin").Set("cashSound", "cash");
        gui.Set("mainGameWindow", refs.MainGameWindow).Set("resourceAnimator", resourceAnimator)
            .Set("screenEffect", screenEffect).Set("backGroundChanger", refs.Background)
            .Set("horizontalScrollSnap", refs.Pager).Set("mainCanvasGroup", canvas).Set("popupCanvasGroup", popupCanvas)
            .Set("popupParent", popupCanvas);
        // The game controller gets the Ufo transform as periodicMagnetController, because
        // BuildField put that controller on the Ufo.
        refs.GameController.Set("canCapsuleDecrementTime", true).Set("animateCPSChanging", true)
            .Set("showSmallRocketsAtSecondWorld", true).Set("hidePlanetsPanelAtFirstWorld", true)
            .Set("mainGameWindow", refs.MainGameWindow).Set("horizontalScrollSnap", refs.Pager)
            .Set("regionButtonsController", refs.Regions)
            .Set("capsuleController", refs.CapsuleController).Set("doubleCoinsInfoTimer", refs.DoubleCoins)
            .Set("periodicMagnetController", ufo).Set("catController", refs.CatController).Set("guiController", gui);
        smartHint.Set("panel", refs.Laboratory).Set("tutorialHand", refs.TutorialHand)
            .Set("bestBuyButton", refs.Laboratory.BestBuyButton).Set("catShopButton", refs.Laboratory.CatShopButton)
            .Set("upgradeButton", refs.Laboratory.UpgradeButton);

        // These steps read refs that BuildWindow filled: BuildTutorial needs the hand and
        // laboratory buttons, and BuildPools needs the capsule progress.
        BuildTutorial(refs, popupCanvas);
        BuildTasks(refs);
        BuildCombo(canvas, refs);
        BuildPools(canvas, controllers, prefabs, gui, refs);

        // Popups are built last, and only then is the root activated, so the Awake of every object
        // runs at that point.
        PopupsBuilder.Build(popupCanvas, prefabs, gui);
        root.SetActive(true);
    }

    private static RectTransform Canvas(string name, Transform parent)
    {
        // The pivot is set to zero and the size to the screen's size as read at build time, so the
        // canvas spans the screen from its bottom-left corner.
        var rect = Kit.Obj(name, parent, typeof(RectTransform), typeof(CanvasGroup)).GetComponent<RectTransform>();
        rect.pivot = Vector2.zero;
        rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        return rect;
    }

    /// <summary>Places a UI object at a screen position.</summary>
    private static T At<T>(T part, float x, float y) where T : Component
    {
        // This sets the world position, not the anchored or local position, so the coordinates do
        // not depend on the parent's position. A parent moved afterward still carries its children
        // along.
        part.transform.position = new Vector3(x, y);
        return part;
    }

    /// <summary>A UI object at a screen position, with the given components.</summary>
    private static RectTransform Ui(string name, Component parent, float x, float y, params Type[] components)
    {
        // Extra components are added after the object is placed, in the order given.
        var rect = At(Kit.Ui<RectTransform>(name, parent), x, y);
        foreach (var type in components)
        {
            rect.gameObject.AddComponent(type);
        }
        return rect;
    }

    private static Image Img(string name, Component parent, float x, float y)
    {
        return At(Kit.Image(name, parent), x, y);
    }

    private static Text Label(string name, Component parent, float x, float y, string text = "")
    {
        return At(Kit.Text(name, parent, text), x, y);
    }

    private static Button Btn(string name, Component parent, float x, float y, UnityAction onClick)
    {
        return At(Kit.Button(name, parent, onClick), x, y);
    }

    /// <summary>A scene object at a local position (world units under the field).</summary>
    private static GameObject World(string name, Component parent, float x, float y, params Type[] components)
    {
        // Unlike At, this sets the local position, so the coordinates are relative to the parent.
        var go = Kit.Obj(name, parent, components);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }
}
