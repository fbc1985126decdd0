// Part of the Unity stand-in (no Unity type): a component carried by a placeholder in a scene comes with its serialized
// references wired (as Instantiate fills a placeholder's copy), before it wakes; and the references inside the
// [Serializable] classes a placeholder's component holds are filled as its own are.
using System;
using System.Reflection;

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

        // A serialized field holding an instance of a [Serializable] class (not an asset, text, array or list).
        static bool IsHolder(FieldInfo f)
        {
            var t = f.FieldType;
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !t.IsGenericType && ObjectCloner.IsSerialized(f);
        }

        static void FillNested(Component c, object holder, int depth)
        {
            if (holder == null || depth > 2) return;
            foreach (var f in holder.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (IsHolder(f)) { FillNested(c, f.GetValue(holder), depth + 1); continue; }
                var ft = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(ft) || !ObjectCloner.IsSerialized(f) || Object.IsAlive((Object)f.GetValue(holder))) continue;
                if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) { f.SetValue(holder, Create(ft, f.Name)); continue; }
                if (ft.IsAbstract) continue;
                var child = new GameObject(f.Name);
                child.m_IsAsset = child.m_IsPlaceholder = true;
                if (ft == typeof(RectTransform) || c.transform is RectTransform) child.AddComponent<RectTransform>();
                child.transform.SetParent(c.transform, false);
                child.m_IsAsset = false;
                f.SetValue(holder, ft == typeof(GameObject) ? (Object)child : child.GetComponent(ft) ?? child.AddComponent(ft));
                Fill(child, depth + 1);
            }
        }
    }
}
