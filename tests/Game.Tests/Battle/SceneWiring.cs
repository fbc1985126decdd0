using UniRx;
using UnityEngine;

namespace Game.Tests.Battle
{
    // What the tests that build a prefab share beside the Common tests' set: parts, bundles, a tap.
    internal static class SceneWiring
    {
        internal static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = typeof(global::Defense.ExitBtn).IsAssignableFrom(typeof(T)) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        internal static global::UI.NumericText.Root Number(GameObject parent, string name)
        {
            var root = Child<global::UI.NumericText.Root>(parent, name);
            Common.Wiring.set(root, "text_", root.gameObject.AddComponent<UnityEngine.UI.Text>());
            return root;
        }

        // A bundle the game keeps loaded, holding the given assets: an empty file whose path the asset path
        // converter knows for the bundle's name (isFullPath as the caller asks for it), the assets given by name.
        internal static void KeepBundle(string name, bool isFullPath, params Object[] assets)
        {
            var bundle = System.IO.Path.Combine(System.IO.Path.GetTempPath(), name + ".unity3d");
            System.IO.File.WriteAllBytes(bundle, new byte[0]);
            UI.FullscreenWindowTests.keepBundlePath(bundle, isFullPath, name);
            ServiceLocator<IO.AssetCache>.Instance.loadAsync("", bundle, AssetBundle.LoadFromFile(bundle)).Subscribe();
            foreach (var asset in assets) AssetBundle.Provide(asset.name, asset);
        }

        // A prefab built by a test: kept under an asset, so it wakes only as an instance.
        internal static GameObject AsPrefab(GameObject root)
        {
            root.transform.SetParent(Resources.Load<GameObject>("test-prefabs").transform, false);
            root.SetActive(true);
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
