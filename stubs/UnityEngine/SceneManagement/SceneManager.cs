// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: a scene is the root objects that the host builds under the scene's name (RegisterScene); loading one replaces the objects of the scene before.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public partial class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        internal static readonly List<string> s_Loaded = new List<string>();
        internal static string s_Active = "";
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        /// <summary>
        /// This event uses System.Action, while Unity declares sceneLoaded as UnityAction&lt;Scene,
        /// LoadSceneMode&gt;. Only lambdas and method groups subscribe the same way against both.
        /// </summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The host registers how to build a scene: build creates the scene's root objects.
        public static void RegisterScene(string sceneName, Action build) { s_Builders[sceneName] = build; }

        public static Scene GetActiveScene() { return new Scene(s_Active); }
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!s_Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(mode == LoadSceneMode.Single ? sceneName : "+" + sceneName, op));
            return op;
        }

        // Runs at the start of a frame: loads the scenes asked for (those allowed to activate).
        internal static void ProcessPending()
        {
            foreach (var p in s_Pending.ToArray())
            {
                if (!p.Value.allowSceneActivation) { p.Value.progress = 0.9f; continue; }
                s_Pending.Remove(p);
                bool additive = p.Key.StartsWith("+");
                string name = additive ? p.Key.Substring(1) : p.Key;
                if (!additive)
                {
                    foreach (var go in EngineLoop.LiveGameObjects())
                        if (go.transform.parent == null && !go.m_DontDestroy && !go.m_IsAsset) Object.DestroyImmediate(go);
                    s_Loaded.Clear();
                    s_Active = name;
                    Time.LevelLoaded();
                }
                Build(name);
                if (!s_Loaded.Contains(name)) s_Loaded.Add(name);
                var h = sceneLoaded;
                if (h != null) h(new Scene(name), additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
                p.Value.Complete();
            }
        }

        // Builds the scene's objects with no messages, then wakes them all, as a loaded scene does.
        static void Build(string name)
        {
            var before = new HashSet<GameObject>(EngineLoop.LiveGameObjects());
            EngineLoop.s_Building++;
            string prev = s_Active;
            s_Active = name;
            try { s_Builders[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { EngineLoop.s_Building--; }
            s_Active = prev == "" ? name : prev;
            var created = EngineLoop.LiveGameObjects().FindAll(g => !before.Contains(g));
            foreach (var go in created) if (go.m_IsAsset && go.m_Building) { go.m_IsAsset = false; go.m_Building = false; go.m_Scene = name; }
            foreach (var go in created) if (go.transform.parent == null && go.activeInHierarchy) Life.HierarchyChanged(go, false);
        }

        internal static void ResetState() { s_Builders.Clear(); s_Loaded.Clear(); s_Pending.Clear(); s_Active = ""; sceneLoaded = null; }
    }
}
