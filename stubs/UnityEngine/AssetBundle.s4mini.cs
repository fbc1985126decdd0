// Stand-in for Unity's UnityEngine.AssetBundle (the assets a bundle holds): a prefab that the host or a test builds is
// put in under its asset name and loads from any bundle as itself; other names load as blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AssetBundle
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        // The prefab becomes an asset: it gets no messages itself, its copies do.
        public static void AddPrefab(string name, GameObject prefab)
        {
            prefab.m_IsAsset = true;
            s_Prefabs[name] = prefab;
        }

        static Object Held(string name, Type type)
        {
            GameObject prefab;
            if (name == null || !s_Prefabs.TryGetValue(name, out prefab) || !IsAlive(prefab)) return null;
            if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
            return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
        }
    }
}
