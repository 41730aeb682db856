// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField;
        internal bool persistent;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeSelfField = active;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            Engine.roots.Add(transform);
        }

        public Transform transform { get; internal set; }

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy =>
            activeSelfField && (transform.parentField is null || transform.parentField.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed)
                return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (activeInHierarchy != was)
                Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type) && type.IsInstanceOfType(transform))
                return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            if (c is Transform t)
                t.Replace(transform);
            else
                components.Add(c);
            if (c is MonoBehaviour m && activeInHierarchy)
                m.Wake();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(type.IsInstanceOfType).ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (Transform root in Engine.roots)
            {
                GameObject found = Find(root, name);
                if (found is not null)
                    return found;
            }
            return null;
        }

        private static GameObject Find(Transform t, string name)
        {
            if (!t.gameObject.activeSelfField)
                return null;
            if (t.gameObject.name == name)
                return t.gameObject;
            foreach (Transform child in t.children)
            {
                GameObject found = Find(child, name);
                if (found is not null)
                    return found;
            }
            return null;
        }

        // Like Unity: every MonoBehaviour of an active object that declares the method gets it.
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m)
                    Engine.Send(m, methodName, value);
        }
    }
}
