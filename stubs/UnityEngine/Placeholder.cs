// Part of the Unity stand-in (no Unity type): blank stand-ins for the art and prefabs these machines lack. A component
// carried by a placeholder in a scene comes with its serialized references wired (as Instantiate fills a placeholder's
// copy) before it and its new parts wake; the references inside the [Serializable] classes a placeholder's component
// holds are filled as its own are.
using System;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholder
    {
        // A blank object of the asked type: a prefab (GameObject, or one carrying the asked component) or an empty asset.
        internal static Object Create(Type type, string path)
        {
            string name = path == null ? type.Name : path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name);
                go.m_IsAsset = true;
                go.m_IsPlaceholder = true;
                if (type == typeof(RectTransform)) return go.AddComponent<RectTransform>();
                if (!typeof(Component).IsAssignableFrom(type)) return go;
                if (type.IsAbstract) return null;
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            Object o;
            if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(2, 2);
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Material)) o = new Material((Shader)null);
            else if (type == typeof(TextAsset)) o = new TextAsset("");
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) o = ScriptableObject.CreateInstance(type);
            else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(type);
            else return null;
            o.name = name;
            return o;
        }

        // The class a placeholder carries when asked for a type: the type itself, or for an abstract one its concrete subclass
        // in its own assembly that bears the placeholder's name, else the first one by full name.
        internal static Type Concrete(Type type, string name)
        {
            if (!type.IsAbstract) return type;
            Type best = null;
            Type[] types;
            try { types = type.Assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
            foreach (var t in types)
            {
                if (t == null || t.IsAbstract || !type.IsAssignableFrom(t)) continue;
                if (t.Name == name.Replace("(Clone)", "")) return t;
                if (best == null || string.CompareOrdinal(t.FullName, best.FullName) < 0) best = t;
            }
            return best;
        }

        // Fills the object references that the editor would have wired into a placeholder's serialized fields; an object
        // that is no placeholder (a prefab built as it is, or one the game makes) keeps its own.
        internal static void Fill(GameObject root, int depth)
        {
            if (depth > 2) return;
            foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true))
                if (c.gameObject.m_IsPlaceholder)
                    for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                        foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                            FillField(c, c, f, depth);
        }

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
