// Stand-in for Unity UI rendering (UiVisibility, a helper for start/): whether an object would be seen on screen.
using System;

namespace UnityEngine.UI
{
    internal static class UiVisibility
    {
        // Active in hierarchy; its Graphic, if any, enabled and not transparent; no enclosing CanvasGroup at alpha 0.
        internal static bool IsVisible(GameObject go)
        {
            if (!go.activeInHierarchy)
                return false;
            Graphic graphic = go.GetComponent<Graphic>();
            if (graphic != null && (!graphic.enabled || graphic.color.a <= 0f))
                return false;
            return GroupsAllow(go, group => group.alpha > 0f);
        }

        // True when every enabled CanvasGroup on the object and its parents passes the test.
        internal static bool GroupsAllow(GameObject go, Func<CanvasGroup, bool> allows)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !allows(group))
                    return false;
            }
            return true;
        }
    }
}
