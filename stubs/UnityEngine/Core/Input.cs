// Stand-in for the Unity engine (UnityEngine.Input, KeyCode): keys pressed through Engine.PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }
}
