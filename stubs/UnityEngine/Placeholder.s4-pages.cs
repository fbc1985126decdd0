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
            bool wasActive = go.m_ActiveSelf;
            if (wasActive) go.SetActive(false);
            var c = go.AddComponent(type);
            go.m_IsAsset = true;
            Fill(go, 0);
            go.m_IsAsset = false;
            if (wasActive) go.SetActive(true);
            return c;
        }
    }
}
