// Stand-in for Unity's UnityEngine.AssetBundle (built contents): an asset that the host or a test provides under a
// name is what every bundle gives for that name, as a built bundle holds the prefab with its own components; other
// names stay blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AssetBundle
    {
        static readonly Dictionary<string, Object> s_Provided = new Dictionary<string, Object>();

        public static void Provide(string assetName, Object asset)
        {
            lock (s_Provided) s_Provided[assetName] = asset;
        }

        static Object Provided(string name, Type type)
        {
            Object asset;
            lock (s_Provided) if (name == null || !s_Provided.TryGetValue(name, out asset) || !IsAlive(asset)) return null;
            var go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (go != null && (type == typeof(GameObject) || type == typeof(Object))) return go;
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }
}
