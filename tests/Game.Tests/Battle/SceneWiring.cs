using System.Reflection;
using UnityEngine;

namespace Game.Tests.Battle
{
    // What the editor would have serialized into a prefab, set by the tests that build one; and a tap.
    internal static class SceneWiring
    {
        internal static void Set(object o, string field, object value)
        {
            FieldInfo f = null;
            for (var t = o.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(o, value);
        }

        internal static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = typeof(global::Defense.ExitBtn).IsAssignableFrom(typeof(T)) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        internal static global::UI.NumericText.Root Number(GameObject parent, string name)
        {
            var root = Child<global::UI.NumericText.Root>(parent, name);
            Set(root, "text_", root.gameObject.AddComponent<UnityEngine.UI.Text>());
            return root;
        }

        // A tap in the middle of the screen and the frames it takes to reach the game.
        internal static void Tap()
        {
            UnityEngine.Input.Click(new Vector2(300, 400));
            for (int i = 0; i < 3; ++i) EngineLoop.Frame();
        }
    }
}
