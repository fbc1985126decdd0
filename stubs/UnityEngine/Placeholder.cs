// Part of the Unity stand-in (no Unity type): blank stand-ins for the art and prefabs these machines lack.
using System;

namespace UnityEngine
{
    internal static partial class Placeholder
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
    }
}
