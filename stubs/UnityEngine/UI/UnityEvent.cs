// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent, UnityAction): listeners run in order on Invoke.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Bindings made in the scene (by start/): copied by Instantiate with the target re-pointed, as in Unity.
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                call.Invoke();
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        // For start/: binds the public method `method` of `target`, with an optional argument converted to its parameter type.
        internal void AddPersistentListener(Object target, string method, string argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument });
        }

        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string method;
            public string argument;

            public void Invoke()
            {
                if (target == null)
                    return;
                int count = argument == null ? 0 : 1;
                MethodInfo info = Array.Find(target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance),
                    m => m.Name == method && m.GetParameters().Length == count);
                if (info == null)
                    throw new MissingMethodException(target.GetType().Name, method);
                object[] args = count == 0 ? null
                    : new[] { Convert.ChangeType(argument, info.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }
}
