// The host's part: scene 1, the comic shown on the first run: pages under ComicsController.Parent
// and the button that pages through them.
using UnityEngine;

internal static class ComicsSceneBuilder
{
    private const int PageCount = 4;

    public static void Build()
    {
        var root = Kit.Obj("Comics", (Transform)null, typeof(Canvas));
        root.SetActive(false);
        Kit.Obj("Camera", root.transform, typeof(Camera));
        var controller = Kit.Add<ComicsController>("ComicsController", root.transform);
        var pages = Kit.Obj("Pages", root.transform).transform;
        for (int i = 1; i <= PageCount; i++)
        {
            var page = Kit.Image("Page" + i, pages, "comics_page" + i);
            page.gameObject.AddComponent<ComicsStepController>();
            Kit.Text("PageText", page, i + "/" + PageCount);
            page.gameObject.SetActive(false);
        }
        controller.Parent = pages;
        Kit.Button("NextButton", root.transform, controller.OnNext);
        root.SetActive(true);
    }
}
