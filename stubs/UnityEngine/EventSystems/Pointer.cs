// Stand-in for the Unity event system's input module (Pointer, a helper for start/): taps and drags on objects.
using System;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    internal static class Pointer
    {
        // A tap on `target`: pointer down, up and click, sent as Unity's input module sends them.
        // Nothing happens when the object is inactive, an enclosing CanvasGroup lets raycasts through or an overlay covers it.
        internal static void Click(GameObject target)
        {
            if (!CanHit(target))
                return;
            var data = new PointerEventData();
            GameObject pressed = Press(target, data);
            Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            if (pressed != null && pressed == HandlerOf<IPointerClickHandler>(target))
                Send<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
        }

        // A drag that starts on `target`: pointer down, then one engine frame per step moving the pointer
        // in screen coordinates from `fromScreen` to `toScreen` (begin-drag with the first move, a drag each
        // step), then one more frame and the release (pointer up, end-drag).
        internal static void Drag(GameObject target, Vector2 fromScreen, Vector2 toScreen, int steps)
        {
            if (!CanHit(target))
                return;
            PointerEventData data = new PointerEventData { position = fromScreen };
            GameObject pressed = Press(target, data);
            GameObject dragged = HandlerOf<IDragHandler>(target);
            for (int i = 1; i <= steps; i++)
            {
                Engine.Step();
                Vector2 next = Vector3.Lerp(fromScreen, toScreen, (float)i / steps);
                data.delta = next - data.position;
                data.position = next;
                if (i == 1 && dragged != null)
                {
                    Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
                    if (pressed != dragged)
                    {
                        Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                        pressed = null;
                    }
                }
                Send<IDragHandler>(dragged, h => h.OnDrag(data));
            }
            Engine.Step();
            data.delta = Vector2.zero;
            Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
        }

        // A scene object is hit through its collider, and Unity's physics raycaster skips one that is off.
        private static bool CanHit(GameObject target)
        {
            Behaviour collider = (Behaviour)target.GetComponent<BoxCollider2D>() ?? target.GetComponent<CircleCollider2D>();
            return target.activeInHierarchy && UiVisibility.GroupsAllow(target, group => group.blocksRaycasts)
                && (collider == null || collider.enabled) && !Covered(target);
        }

        // Unity's raycast takes the topmost graphic: an Image drawn after the target, handling no input itself and
        // taking raycasts, takes the tap when it is the target's sibling (an overlay such as a locked row's hider)
        // or when it fills the screen anywhere in the hierarchy (an open popup's backdrop; the stand-in's scenes size
        // no other graphic). The screen's UI is drawn over the scene's objects.
        private static bool Covered(GameObject target)
        {
            bool after = !(target.transform is RectTransform);
            foreach (GameObject root in Engine.Roots)
                foreach (Transform t in root.transform.Subtree(true))
                {
                    after |= t == target.transform;
                    if (after && !Inside(t, target.transform) && TakesRays(t.gameObject) && (t.parent == target.transform.parent || FillsScreen((RectTransform)t)))
                        return true;
                }
            return false;
        }

        private static bool TakesRays(GameObject go)
        {
            Image image = go.GetComponent<Image>();
            return image != null && image.enabled && go.transform is RectTransform && go.GetComponent<IEventSystemHandler>() == null
                && UiVisibility.GroupsAllow(go, group => group.blocksRaycasts);
        }

        private static bool FillsScreen(RectTransform rect)
        {
            Vector3 scale = rect.LossyScale;
            Vector2 size = new Vector2(rect.sizeDelta.x * Mathf.Abs(scale.x), rect.sizeDelta.y * Mathf.Abs(scale.y));
            Vector2 min = (Vector2)rect.position - new Vector2(size.x * rect.pivot.x, size.y * rect.pivot.y);
            return min.x <= 0 && min.y <= 0 && min.x + size.x >= Screen.width && min.y + size.y >= Screen.height;
        }

        private static bool Inside(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.parent)
                if (t == ancestor)
                    return true;
            return false;
        }

        // Pointer down goes to the nearest object (self or parent) that handles it; the pressed object is that
        // one, else the nearest click handler, as in Unity.
        private static GameObject Press(GameObject target, PointerEventData data)
        {
            GameObject down = HandlerOf<IPointerDownHandler>(target);
            Send<IPointerDownHandler>(down, h => h.OnPointerDown(data));
            return down != null ? down : HandlerOf<IPointerClickHandler>(target);
        }

        private static GameObject HandlerOf<T>(GameObject start) where T : class
        {
            for (Transform t = start.transform; t != null; t = t.parent)
                if (Array.Exists(t.gameObject.GetComponents(typeof(Component)), c => Receives<T>(c)))
                    return t.gameObject;
            return null;
        }

        private static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            if (go == null)
                return;
            Component[] receivers = Array.FindAll(go.GetComponents(typeof(Component)), c => Receives<T>(c));
            foreach (Component receiver in receivers)
                call(receiver as T);
        }

        // Unity's event system skips disabled behaviours and inactive objects.
        private static bool Receives<T>(Component c) where T : class
        {
            return c is T && (!(c is Behaviour behaviour) || (behaviour.enabled && behaviour.gameObject.activeInHierarchy));
        }
    }
}
