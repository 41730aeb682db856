// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): hierarchy, sibling order and positions (rotation does not move children).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        internal List<Transform> Siblings => parent is null ? Engine.roots : parent.children;

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, this.parent))
                return;
            bool was = go.activeInHierarchy;
            Vector3 worldPosition = position, worldScale = LossyScale;
            Siblings.Remove(this);
            this.parent = parent;
            Siblings.Add(this);
            if (worldPositionStays)
            {
                localScale = Divide(worldScale, ParentScale, localScale);
                position = worldPosition;
            }
            if (go.activeInHierarchy != was)
                Engine.ActiveChanged(go, !was);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + Multiply(ParentScale, localPosition); }
            set { localPosition = parent is null ? value : Divide(value - parent.position, ParentScale, localPosition); }
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        internal Vector3 LossyScale => Multiply(ParentScale, localScale);

        private Vector3 ParentScale => parent is null ? Vector3.one : parent.LossyScale;

        public Vector3 localEulerAngles { get; set; }

        public Quaternion localRotation
        {
            set { localEulerAngles = value.eulerAngles; }
        }

        private protected static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // A zero divisor keeps the old component, as nothing sensible can be computed.
        private static Vector3 Divide(Vector3 a, Vector3 b, Vector3 old)
        {
            return new Vector3(b.x == 0 ? old.x : a.x / b.x, b.y == 0 ? old.y : a.y / b.y, b.z == 0 ? old.z : a.z / b.z);
        }

        internal virtual void CopyFrom(Transform source)
        {
            localPosition = source.localPosition;
            localEulerAngles = source.localEulerAngles;
            localScale = source.localScale;
        }

        // This transform and its descendants, depth first; activeOnly leaves out inactive objects with their subtrees.
        internal List<Transform> Subtree(bool activeOnly, List<Transform> into = null)
        {
            into ??= new List<Transform>();
            if (!activeOnly || go.activeSelf)
            {
                into.Add(this);
                foreach (Transform child in children)
                    child.Subtree(activeOnly, into);
            }
            return into;
        }

        // AddComponent<RectTransform> replaces the object's Transform in place, as in Unity.
        internal void Replace(Transform old)
        {
            CopyFrom(old);
            parent = old.parent;
            children = old.children;
            foreach (Transform child in children)
                child.parent = this;
            List<Transform> siblings = Siblings;
            siblings[siblings.IndexOf(old)] = this;
            go.components[go.components.IndexOf(old)] = this;
            go.transform = this;
            old.destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            // Taken straight from localPosition here, so the anchors and the parent's rect are
            // ignored; in Unity the two agree only when the anchor reference point lies on the
            // parent's pivot.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - (Vector2)Multiply(sizeDelta, pivot); }
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + (Vector2)Multiply(sizeDelta, pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + (Vector2)Multiply(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + (Vector2)Multiply(sizeDelta, pivot);
            }
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform r)
            {
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
