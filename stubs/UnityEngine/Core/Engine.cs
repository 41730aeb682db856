// Stand-in for the Unity engine (the player loop; UnityEngine.Time): frames, lifecycle messages, clock. Engine is not a Unity type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// A fixed 30 frames per second, so each Step advances every clock here by exactly this
        /// much, whereas Unity's frame time varies from frame to frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> doomed = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly string[] loopNames = { "Start", "FixedUpdate", "Update", "LateUpdate" };
        internal static long frame;
        internal static double levelLoadTime;

        private static string dataPath = "save";
        internal static readonly string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static DateTime StartWallClock { get; private set; } = DateTime.Now;

        private static string ClockPath => Path.Combine(DataPath, "clock.txt");

        // The data folder. Its clock starts as far ahead of the wall clock as the last save there left it, so
        // the seconds that `wait` ran ahead are not lost and a saved timer never gains time over a restart.
        public static string DataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                double lead = File.Exists(ClockPath) ? double.Parse(File.ReadAllText(ClockPath), CultureInfo.InvariantCulture) : 0;
                StartWallClock = DateTime.Now.AddSeconds(lead);
            }
        }

        // Kept beside the saved prefs: how far the clock runs ahead of the wall clock now.
        internal static void SaveClock()
        {
            double lead = (StartWallClock.AddSeconds(Now) - DateTime.Now).TotalSeconds;
            File.WriteAllText(ClockPath, Math.Max(0, lead).ToString(CultureInfo.InvariantCulture));
        }

        // Exceptions thrown by game code that the engine called; Unity logs them and goes on.
        public static readonly List<Exception> Errors = new List<Exception>();

        public static IEnumerable<GameObject> Roots => roots.Select(t => t.gameObject).ToArray();

        internal static double Now => frame / 30.0;

        public static void Step()
        {
            frame++;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour m in live)
            {
                if (m.live && !m.started)
                {
                    m.started = true;
                    Call(m, 0);
                }
            }
            // FixedUpdate runs exactly once per frame, just before Update, whereas Unity runs it
            // on its own fixed timestep, zero or several times in a frame.
            Call(live, 1);
            Call(live, 2);
            Resume(false);
            DG.Tweening.DOTween.EngineUpdate(Time.deltaTime);
            Call(live, 3);
            Resume(true);
            Input.down.Clear();
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            SceneManager.LoadPending();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 30.0 - 1e-4);
            for (int i = 0; i < frames; i++)
                Step();
        }

        // The key reads as pressed (GetKeyDown) until the end of the next frame.
        public static void PressKey(KeyCode key)
        {
            Input.down.Add(key);
        }

        public static void SetPaused(bool paused)
        {
            List<MonoBehaviour> live = Live();
            string[] order = paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" };
            foreach (string message in order)
                foreach (MonoBehaviour m in live)
                    Send(m, message, message == "OnApplicationPause" ? paused : !paused);
        }

        // A window over the game (a dialog of the device) takes or gives back the focus; the game is not paused.
        public static void SetFocus(bool focused)
        {
            foreach (MonoBehaviour m in Live())
                Send(m, "OnApplicationFocus", focused);
        }

        public static void Reset()
        {
            foreach (Transform root in roots.ToArray())
                DestroyNow(root.gameObject);
            roots.Clear();
            doomed.Clear();
            coroutines.Clear();
            SceneManager.pending = null;
            Input.down.Clear();
            frame = 0;
            levelLoadTime = 0;
            StartWallClock = DateTime.Now;
            DG.Tweening.DOTween.EngineReset();
            Errors.Clear();
        }

        private static List<MonoBehaviour> Live()
        {
            var all = new List<Transform>();
            foreach (Transform root in roots)
                root.Subtree(true, all);
            return all.SelectMany(t => t.go.components).OfType<MonoBehaviour>().Where(m => m.live).ToList();
        }

        private static void Call(List<MonoBehaviour> live, int message)
        {
            foreach (MonoBehaviour m in live)
                if (m.live && m.started)
                    Call(m, message);
        }

        private static void Call(MonoBehaviour m, int message)
        {
            m.loop ??= loopNames.Select(name => FindMessage(m.GetType(), name, 0)).ToArray();
            if (m.loop[message] != null)
                Invoke(m.loop[message], m, null);
        }

        // Activation changes of a subtree: Awake (once) and OnEnable, or OnDisable and coroutines stopped.
        internal static void ActiveChanged(GameObject g, bool active)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour m))
                    continue;
                if (!active)
                {
                    StopCoroutines(m);
                    m.SetLive(false);
                }
                else if (g.activeInHierarchy)
                    m.Wake();
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (active ? child.gameObject.activeInHierarchy : child.gameObject.activeSelf)
                    ActiveChanged(child.gameObject, active);
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform does nothing here, without the error Unity logs for it.
            if (o.destroyed || o is Transform)
                return;
            if (o is GameObject g)
            {
                ActiveChanged(g, false);
                List<Transform> all = g.transform.Subtree(false);
                foreach (Transform each in all)
                    foreach (Component c in each.go.components.ToArray())
                        if (c is MonoBehaviour m && m.awoken)
                            Send(m, "OnDestroy");
                foreach (Transform each in all)
                {
                    each.go.destroyed = true;
                    foreach (Component c in each.go.components)
                        c.destroyed = true;
                }
                g.transform.Siblings.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    StopCoroutines(m);
                    m.SetLive(false);
                    if (m.awoken)
                        Send(m, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        // The most derived declaration wins (private ones too), as Unity's message lookup does.
        internal static MethodInfo FindMessage(Type type, string name, int argumentCount)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(method => method.Name == name && method.GetParameters().Length <= argumentCount);
            return messages[(type, name)] = found;
        }

        internal static void Send(MonoBehaviour m, string name, params object[] args)
        {
            MethodInfo method = FindMessage(m.GetType(), name, args.Length);
            if (method != null)
                Invoke(method, m, method.GetParameters().Length == 0 ? null : args);
        }

        private static void Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Report(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner))
                    c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.endOfFrame == endOfFrame && frame >= c.frame && Now >= c.wakeTime - 1e-6)
                    Advance(c);
        }

        private static void Advance(Coroutine c)
        {
            bool more = false;
            if (!c.owner.destroyed)
            {
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
            if (c.done)
                return;
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            object instruction = c.routine.Current;
            c.endOfFrame = instruction is WaitForEndOfFrame;
            // Any other yielded value, such as a nested Coroutine or a custom yield instruction,
            // just resumes the next frame here; Unity waits for the nested coroutine to finish or
            // for the instruction to stop waiting.
            c.frame = c.endOfFrame ? frame : frame + 1;
            c.wakeTime = instruction is WaitForSeconds wait ? Now + wait.seconds : 0;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always the fixed frame time, even inside FixedUpdate, where Unity returns fixedDeltaTime
        /// instead.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float timeSinceLevelLoad => (float)(Engine.Now - Engine.levelLoadTime);
        /// <summary>
        /// Counted from the frames stepped, not from real time as in Unity, so it stands still
        /// between Steps and ignores how long a frame really took.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.Now;
    }
}
