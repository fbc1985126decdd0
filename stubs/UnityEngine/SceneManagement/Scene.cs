// Stand-in for Unity's UnityEngine.SceneManagement.Scene: a loaded scene: its name and the root objects it holds.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name; } }
        public bool isLoaded { get { return m_Name != null && SceneManager.s_Loaded.Contains(m_Name); } }
        public bool IsValid() { return m_Name != null; }
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in EngineLoop.LiveGameObjects())
                if (go.transform.parent == null && !go.m_IsAsset && !go.m_DontDestroy && go.m_Scene == m_Name) list.Add(go);
            return list.ToArray();
        }
    }
}
