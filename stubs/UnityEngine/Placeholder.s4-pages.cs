// Part of the Unity stand-in (no Unity type): a component carried by a placeholder in a scene comes with its serialized
// references wired (as Instantiate fills a placeholder's copy) before it and its new parts wake; the references inside the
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
            // Nothing wakes while the parts are wired; then what is new wakes, as a prefab's copy does.
            go.m_IsAsset = true;
            var c = go.AddComponent(type);
            Fill(go, 0);
            go.m_IsAsset = false;
            Wake(go);
            return c;
        }

        static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray()) if (Object.IsAlive(c)) Life.Activate(c);
            foreach (var t in go.transform.m_Children.ToArray()) Wake(t.gameObject);
        }

        // One serialized field of c, or of a [Serializable] class c holds: a blank child carrying the field's type, or a
        // blank asset; a held class has its own fields filled.
        static void FillField(Component c, object holder, FieldInfo f, int depth)
        {
            var ft = f.FieldType;
            if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && !ft.IsArray && !ft.IsGenericType && ObjectCloner.IsSerialized(f))
            {
                var held = f.GetValue(holder);
                if (held != null)
                    foreach (var g in held.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) FillField(c, held, g, depth);
                return;
            }
            if (!typeof(Object).IsAssignableFrom(ft) || !ObjectCloner.IsSerialized(f) || Object.IsAlive((Object)f.GetValue(holder))) return;
            if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft))
            {
                f.SetValue(holder, Create(ft, f.Name));
                return;
            }
            if (ft.IsAbstract) return;
            var child = new GameObject(f.Name);
            child.m_IsAsset = child.m_IsPlaceholder = true;
            if (ft == typeof(RectTransform) || c.transform is RectTransform) child.AddComponent<RectTransform>();
            child.transform.SetParent(c.transform, false);
            // Its component is added while it is still a blank asset: carried now, it would fill its own parts again from the top.
            f.SetValue(holder, ft == typeof(GameObject) ? (Object)child : child.GetComponent(ft) ?? child.AddComponent(ft));
            // Past the depth that is filled, a part with references of its own is taken for a prefab: it stays a blank asset
            // (never woken with them empty), and Instantiate fills its copy.
            child.m_IsAsset = depth >= 2 && Holds(ft);
            Fill(child, depth + 1);
        }

        static bool Holds(Type t)
        {
            for (; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && ObjectCloner.IsSerialized(f)) return true;
            return false;
        }
    }
}
