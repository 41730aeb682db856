// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager): scenes are builders registered by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static Action pending;

        public static void Register(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        // Carried out at the end of the current frame (Engine.Step).
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = builders[sceneBuildIndex];
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            Action build = pending;
            pending = null;
            foreach (Transform root in Engine.roots.ToArray())
                if (!root.gameObject.persistent)
                    Engine.DestroyNow(root.gameObject);
            Engine.levelLoadTime = Engine.Now;
            build();
        }
    }
}
