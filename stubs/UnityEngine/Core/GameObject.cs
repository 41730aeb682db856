// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeSelf = active;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            Engine.roots.Add(transform);
        }

        public Transform transform { get; internal set; }

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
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
            return components.OfType<T>().FirstOrDefault();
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
            // Matches the name only, so a name containing '/' is not read as a hierarchy path as
            // it is in Unity.
            return Engine.roots.SelectMany(root => root.Subtree(true)).FirstOrDefault(t => t.go.name == name)?.go;
        }

        // Like Unity: every MonoBehaviour of an active object that declares the method gets it.
        public void SendMessage(string methodName, object value)
        {
            // A message that no component receives passes silently here, whereas Unity by default
            // logs that it had no receiver.
            if (!activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m)
                    Engine.Send(m, methodName, value);
        }
    }
}
