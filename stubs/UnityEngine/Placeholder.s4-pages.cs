// Part of the Unity stand-in (no Unity type): a component carried by a placeholder in a scene comes with its serialized
// references wired (as Instantiate fills a placeholder's copy), before it wakes.
using System;

namespace UnityEngine
{
    internal static partial class Placeholder
    {
        internal static Component Carried(GameObject go, Type type)
        {
            if (go.m_IsAsset) return go.AddComponent(type);
            // Held as an asset meanwhile (not deactivated: that would stop the object's coroutines), then woken as a copy wakes.
            bool wasActive = go.activeInHierarchy;
            go.m_IsAsset = true;
            var c = go.AddComponent(type);
            Fill(go, 0);
            go.m_IsAsset = false;
            if (wasActive) Life.HierarchyChanged(go, false);
            return c;
        }
    }
}
