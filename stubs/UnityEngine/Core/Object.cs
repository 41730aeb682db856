// Stand-in for the Unity engine (UnityEngine.Object): names, destroyed-equals-null, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        private static bool Dead(Object o)
        {
            return o is null || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            return Dead(x) ? Dead(y) : !Dead(y) && ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !Dead(exists);
        }

        public static void Destroy(Object obj)
        {
            if (!Dead(obj))
                Engine.doomed.Add(obj);
        }

        /// <summary>
        /// A Component passed here fails the cast, whereas Unity applies the call to that
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, false);
        }

        // Copies the hierarchy and the serialized fields; references into the copied hierarchy are
        // re-pointed to their copies, as Unity does.
        private static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
            if (parent is null && worldPositionStays)
                root.transform.position = source.transform.position;
            else
                root.transform.SetParent(parent, worldPositionStays);
            root.SetActive(source.activeSelf);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false);
            map[source] = copy;
            if (source.transform is RectTransform)
                copy.AddComponent<RectTransform>();
            copy.transform.CopyFrom(source.transform);
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component k = copy.AddComponent(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)k).enabledField = b.enabledField;
                map[c] = k;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        private static readonly object Skip = new object();

        // Stand-ins of the engine and libraries: all their fields are state Unity would keep.
        private static bool IsStub(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("Unity") || ns.StartsWith("Spine");
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            // Up to MonoBehaviour and its bases (object included), which hold the engine's own state.
            for (Type t = source.GetType(); !t.IsAssignableFrom(typeof(MonoBehaviour)); t = t.BaseType)
            {
                bool stub = IsStub(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized || !stub && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))
                        continue;
                    object value = CopyValue(f.GetValue(source), map);
                    if (value != Skip)
                        f.SetValue(target, value);
                }
            }
        }

        // Skip = a value Unity would not serialize: the copy keeps its own default.
        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null reference to a plain class stays null in the copy here, where Unity's
            // serializer would put a fresh default instance of a [Serializable] class.
            if (v is null || v is string || v.GetType().IsValueType)
                return v;
            // An object that was already copied is reused, so two fields sharing one plain object
            // still share its copy, whereas Unity's serializer gives each field its own copy.
            if (map.TryGetValue(v, out object done))
                return done;
            if (v is Object)
                return v;
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate e in d.GetInvocationList())
                    if (e.Target is Object o)
                        result = Delegate.Combine(result, Delegate.CreateDelegate(d.GetType(), CopyValue(o, map), e.Method));
                return result;
            }
            Type t = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(Element(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object e in (IList)v)
                    copy.Add(Element(e, map));
                return copy;
            }
            if (t.Assembly != typeof(Object).Assembly || !t.IsSerializable && !IsStub(t))
                return Skip;
            object clone = JsonUtility.New(t);
            map[v] = clone;
            CopyFields(v, clone, map);
            return clone;
        }

        private static object Element(object v, Dictionary<object, object> map)
        {
            object copy = CopyValue(v, map);
            return copy == Skip ? v : copy;
        }
    }
}
