// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): hierarchy, sibling order and positions (rotation does not move children).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();
        private Vector3 localPositionField;
        private Vector3 euler;
        private Vector3 scale = Vector3.one;

        internal List<Transform> Siblings => parentField is null ? Engine.roots : parentField.children;

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            for (Transform t = parent; t is not null; t = t.parentField)
                if (ReferenceEquals(t, this))
                    return;
            if (ReferenceEquals(parent, parentField))
                return;
            bool was = go.activeInHierarchy;
            Vector3 worldPosition = position, worldScale = LossyScale;
            Siblings.Remove(this);
            parentField = parent;
            Siblings.Add(this);
            if (worldPositionStays)
            {
                scale = Divide(worldScale, ParentScale, scale);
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

        public Vector3 localPosition
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Vector3 position
        {
            get { return parentField is null ? localPositionField : parentField.position + Multiply(ParentScale, localPositionField); }
            set { localPositionField = parentField is null ? value : Divide(value - parentField.position, ParentScale, localPositionField); }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal Vector3 LossyScale => Multiply(ParentScale, scale);

        private Vector3 ParentScale => parentField is null ? Vector3.one : parentField.LossyScale;

        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = value; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(euler); }
            set { euler = value.eulerAngles; }
        }

        private static Vector3 Multiply(Vector3 a, Vector3 b)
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
            localPositionField = source.localPositionField;
            euler = source.euler;
            scale = source.scale;
        }

        // AddComponent<RectTransform> replaces the object's Transform in place, as in Unity.
        internal void Replace(Transform old)
        {
            CopyFrom(old);
            parentField = old.parentField;
            children = old.children;
            foreach (Transform child in children)
                child.parentField = this;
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
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Scale(sizeDelta, pivot); }
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + Scale(sizeDelta, pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Scale(sizeDelta, new Vector2(1f - pivot.x, 1f - pivot.y)); }
            set
            {
                Vector2 min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + Scale(sizeDelta, pivot);
            }
        }

        private static Vector2 Scale(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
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
