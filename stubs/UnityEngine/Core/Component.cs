// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): lookups, enabled, coroutines.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        // Unity's rule: without includeInactive only objects active in the hierarchy are searched.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return new T[0];
            return transform.Subtree(!includeInactive).SelectMany(t => t.go.components).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy)
                    continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                    return;
                enabledField = value;
                if (this is MonoBehaviour m && m.awoken && !destroyed)
                    m.SetLive(value && go.activeInHierarchy);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live; // OnEnable ran and OnDisable not yet
        internal bool started;
        internal MethodInfo[] loop;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            SetLive(enabledField && !destroyed && go.activeInHierarchy);
        }

        internal void SetLive(bool value)
        {
            if (live == value)
                return;
            live = value;
            Engine.Send(this, value ? "OnEnable" : "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>
        /// A name with no such method throws NullReferenceException here, where Unity logs an error
        /// instead.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMessage(GetType(), methodName, 0).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }
}
