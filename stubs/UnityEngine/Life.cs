// Part of the Unity stand-in (no Unity type): runs MonoBehaviour life messages as the engine does.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Life
    {
        // A component added to, or enabled on, an active game object: Awake once, then OnEnable.
        internal static void Activate(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, "Awake");
                if (!Object.IsAlive(mb) || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.m_Enabled && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || !mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Messages.Call(mb, "OnDisable");
        }

        // go and its descendants; with onlyActiveSelf, not those below a descendant that is itself inactive.
        static void Collect(GameObject go, List<GameObject> list, bool onlyActiveSelf)
        {
            list.Add(go);
            foreach (var t in go.transform.m_Children.ToArray())
                if (!onlyActiveSelf || t.gameObject.m_ActiveSelf) Collect(t.gameObject, list, onlyActiveSelf);
        }

        // Called after the active state of go (or its parent) changed; wasActive is its activeInHierarchy before.
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            var list = new List<GameObject>();
            Collect(go, list, true);
            foreach (var g in list)
            {
                if (now && !g.activeInHierarchy) continue;
                foreach (var c in g.m_Components.ToArray())
                {
                    if (!Object.IsAlive(c)) continue;
                    if (now) Activate(c);
                    else
                    {
                        Deactivate(c);
                        var mb = c as MonoBehaviour;
                        if (mb != null) mb.StopAllCoroutines();
                    }
                }
            }
        }

        // Tells the enabled scripts of go (and, with children, of its active descendants) that its transform changed.
        internal static void Notify(GameObject go, string message, bool children)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.m_EnableCalled && Object.IsAlive(mb)) Messages.Call(mb, message);
            }
            if (children) foreach (var t in go.transform.m_Children.ToArray()) Notify(t.gameObject, message, true);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.activeInHierarchy) { go.m_ActiveSelf = false; HierarchyChanged(go, true); }
            var all = new List<GameObject>();
            Collect(go, all, false);
            foreach (var g in all)
            {
                foreach (var c in g.m_Components.ToArray()) Finish(c);
                g.m_Destroyed = true;
            }
            var parent = go.transform.m_Parent;
            if (parent != null) parent.m_Children.RemoveAll(t => ReferenceEquals(t, go.transform));  // by reference: Equals is false for a destroyed object
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            Deactivate(c);
            Finish(c);
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
        }

        static void Finish(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                EngineLoop.s_Invokes.RemoveAll(i => i.Owner == mb);
                if (mb.m_Awoken) Messages.Call(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
        }
    }
}
