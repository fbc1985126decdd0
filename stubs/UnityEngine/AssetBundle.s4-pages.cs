// Part of the Unity stand-in for UnityEngine.AssetBundle: a bundle's blank prefab is marked, so that its copy carries
// the component its user asks for (GameObject.s4-pages.cs).
namespace UnityEngine
{
    public partial class AssetBundle
    {
        static Object BundlePrefab(Object asset)
        {
            var go = asset as GameObject;
            if (go != null) go.m_IsBundlePrefab = true;
            return asset;
        }
    }
}
