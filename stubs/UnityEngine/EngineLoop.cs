// Part of the Unity stand-in (no Unity type): the frame loop that Unity's player runs; the host and tests drive it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        internal sealed class Invocation
        {
            public readonly MonoBehaviour Owner; public readonly string Method; public float At; public readonly float Repeat;
            public Invocation(MonoBehaviour owner, string method, float at, float repeat) { Owner = owner; Method = method; At = at; Repeat = repeat; }
        }

        static readonly List<Object> s_Objects = new List<Object>();
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<Object> s_PendingDestroys = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> s_DelayedDestroys = new List<KeyValuePair<float, Object>>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly Queue<Action> s_Posted = new Queue<Action>();
        static bool s_Initialized;
        internal static bool s_QuitRequested;
        internal static int s_Building;
        internal static event Action s_Resetting;   // other parts of the stand-in clear their state here

        public static event Action Updated;
        public static event Action LateUpdated;
        public static event Action EndOfFrame;

        internal static void Register(Object o) { lock (s_Objects) s_Objects.Add(o); }
        internal static void RegisterGameObject(GameObject go) { lock (s_Objects) s_GameObjects.Add(go); }

        internal static List<Object> AllObjects()
        {
            var list = new List<Object>();
            lock (s_Objects)
            {
                s_Objects.RemoveAll(o => o.m_Destroyed);
                list.AddRange(s_Objects);
                s_GameObjects.RemoveAll(o => o.m_Destroyed);
                foreach (var go in s_GameObjects) { list.Add(go); foreach (var c in go.m_Components) list.Add(c); }
            }
            return list;
        }

        internal static List<GameObject> LiveGameObjects()
        {
            lock (s_Objects) { s_GameObjects.RemoveAll(o => o.m_Destroyed); return new List<GameObject>(s_GameObjects); }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in LiveGameObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToArray())
                    {
                        var mb = c as MonoBehaviour;
                        if (mb != null && mb.m_EnableCalled && Object.IsAlive(mb) && go.activeInHierarchy) yield return mb;
                    }
        }

        // Calls a message on every script of the active objects (OnApplicationPause, OnApplicationQuit, ...).
        internal static void SendToAll(string message, object arg)
        {
            foreach (var go in LiveGameObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour && Object.IsAlive(c)) Messages.Call(c, message, arg);
        }

        // The host tells the scripts that the application is paused or resumed (OnApplicationPause).
        public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

        public static void Post(Action action) { lock (s_Posted) s_Posted.Enqueue(action); }

        public static void Frame()
        {
            if (!s_Initialized) { s_Initialized = true; RunInitializers(); }
            for (;;)
            {
                Action a;
                lock (s_Posted) { if (s_Posted.Count == 0) break; a = s_Posted.Dequeue(); }
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            SceneManagement.SceneManager.ProcessPending();
            Time.Advance();
            foreach (var d in s_DelayedDestroys.ToArray())
                if (d.Key <= Time.time) { s_DelayedDestroys.Remove(d); Object.Destroy(d.Value); }

            // Exactly one FixedUpdate and one physics step run per frame here; Unity runs the
            // fixed step zero or more times to keep up with fixed time. A script started this
            // frame gets its first FixedUpdate only on the next frame, while Unity calls Start
            // before a new script's first FixedUpdate.
            foreach (var mb in Behaviours()) if (mb.m_Started) Messages.Call(mb, "FixedUpdate");
            Physics.Step();
            RunCoroutines(Coroutine.Phase.Fixed);
            foreach (var mb in Behaviours())
                if (!mb.m_Started && mb.m_EnableCalled)
                {
                    mb.m_Started = true;
                    var routine = Messages.Call(mb, "Start") as System.Collections.IEnumerator;
                    if (routine != null && Object.IsAlive(mb) && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
                }
            foreach (var mb in Behaviours()) if (mb.m_Started) Messages.Call(mb, "Update");
            Raise(Updated);
            RunCoroutines(Coroutine.Phase.Update);
            foreach (var inv in s_Invokes.ToArray())
            {
                if (inv.At > Time.time || !s_Invokes.Contains(inv)) continue;
                if (inv.Repeat > 0f) inv.At += inv.Repeat; else s_Invokes.Remove(inv);
                if (Object.IsAlive(inv.Owner)) Messages.Call(inv.Owner, inv.Method);
            }
            Animator.SendEvents();
            foreach (var mb in Behaviours()) if (mb.m_Started) Messages.Call(mb, "LateUpdate");
            Raise(LateUpdated);
            // OnGUI is called once per frame here; Unity calls it once per GUI event, at least for
            // layout and repaint.
            foreach (var mb in Behaviours()) if (mb.m_Started) { GUI.s_Drawer = mb; Messages.Call(mb, "OnGUI"); }
            ProcessDestroys();
            RunCoroutines(Coroutine.Phase.EndOfFrame);
            Raise(EndOfFrame);
            ProcessDestroys();
        }

        static void Raise(Action e)
        {
            if (e == null) return;
            try { e(); } catch (Exception ex) { Debug.LogException(ex); }
        }

        static void RunCoroutines(Coroutine.Phase phase)
        {
            foreach (var co in s_Coroutines.ToArray()) if (co.Ready(phase)) co.Step();
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void ProcessDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                var list = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (var o in list) if (Object.IsAlive(o)) o.DestroyNow();
            }
        }

        // Calls every static method marked [RuntimeInitializeOnLoadMethod] in the loaded assemblies that use the engine.
        static void RunInitializers()
        {
            var engine = typeof(Object).Assembly;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    if (asm != engine && Array.FindIndex(asm.GetReferencedAssemblies(), n => n.Name == engine.GetName().Name) < 0) continue;
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                catch (NotSupportedException) { continue; }
                foreach (var t in types)
                {
                    if (t == null) continue;
                    // Every marked method runs at once on the first frame, whatever load type its
                    // attribute names; Unity runs each one at the point its load type names, such
                    // as after the first scene loads.
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0)
                            try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
        }

        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; ; i++)
            {
                if (done()) return true;
                if (i >= maxFrames || s_QuitRequested) return false;
                Frame();
            }
        }

        public static void Reset()
        {
            foreach (var go in LiveGameObjects()) if (go.transform.m_Parent == null) Object.DestroyImmediate(go);
            foreach (var o in AllObjects()) o.m_Destroyed = true;
            lock (s_Objects) { s_Objects.Clear(); s_GameObjects.Clear(); }
            lock (s_Posted) s_Posted.Clear();
            s_PendingDestroys.Clear();
            s_DelayedDestroys.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            Updated = null; LateUpdated = null; EndOfFrame = null;
            s_QuitRequested = false;
            Time.ResetClock();
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.ResetState();
            Input.ResetState();
            Resources.ResetState();
            Raise(s_Resetting);
        }
    }
}
