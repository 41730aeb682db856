using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The engine stand-in under the game's own code: popup fades and pools of clones (the save: SaveTests).</summary>
public class EngineTests
{
    private static ScaleGrowUpAnimationPopup Popup(Component parent)
    {
        var root = Kit.Obj("Popup", parent, typeof(RectTransform), typeof(CanvasGroup));
        return root.AddComponent<ScaleGrowUpAnimationPopup>().Set("PopupWindowRectTransform", Kit.Ui<RectTransform>("Window", root.transform));
    }

    private static Transform Window(BasePopup popup)
    {
        return (Transform)typeof(BasePopup).GetField("PopupWindowRectTransform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(popup);
    }

    [Fact]
    public void SafeShownPopupOpensAfterItsFadesAndClosesBackToNoPopups()
    {
        using var data = new TempData();
        SaveTests.Start();
        var tint = Kit.Ui<Image>("Tint", null);
        Kit.Add<ScreenEffect>("ScreenEffect", null).Set("tint", tint).Init();
        var controller = new GameObject("GameController");
        controller.SetActive(false);
        GameController.Instance = controller.AddComponent<GameController>();
        var popup = Popup(null);
        popup.Init(null);
        var group = popup.GetComponent<CanvasGroup>();

        popup.SafeShow();
        Engine.Step();
        Assert.False(group.interactable);
        Engine.Run(1);
        Assert.True(group.interactable && group.alpha == 1 && tint.enabled);
        Assert.Equal(Vector3.one, Window(popup).localScale);
        Assert.Equal(1, BasePopup.GetCountPopups);

        popup.Close();
        Engine.Step();
        Assert.True(popup.gameObject.activeSelf);
        Engine.Run(1);
        Assert.False(popup.gameObject.activeSelf || tint.enabled);
        Assert.Equal(0, BasePopup.GetCountPopups);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PoolHandsOutClonesWiredInsideThemselves()
    {
        Engine.Reset();
        var prefabs = Kit.Obj("Prefabs", (Component)null);
        prefabs.SetActive(false);
        var prefab = Popup(prefabs.transform);
        var parent = Kit.Ui<RectTransform>("Parent", null);
        var stack = new GOStack<ScaleGrowUpAnimationPopup>();
        stack.Init(prefab.gameObject, parent, 2);

        var first = stack.Get();
        Assert.Same(first, stack.Get());
        Assert.Same(parent, first.transform.parent);
        Assert.Same(first.transform, Window(first).parent);
        first.gameObject.SetActive(true);
        stack.Get().gameObject.SetActive(true);
        Assert.Same(stack.Get().transform, Window(stack.Get()).parent);
        Assert.Equal(3, parent.childCount);
    }
}
