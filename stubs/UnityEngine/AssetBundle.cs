// Stand-in for Unity's UnityEngine.AssetBundle: a bundle file read from disk, or one from downloaded bytes, which must
// carry a Unity bundle signature. An asset that the host or a test provides under a name is what every bundle gives for
// that name, as a built bundle holds the prefab with its own components; other names give blank placeholders of the
// asked type. Its list of asset paths is the one the host or a test gives for the file's name; a bundle given none lists none.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal string m_Path;
        public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0u, 0ul); }
        public static AssetBundle LoadFromFile(string path, uint crc) { return LoadFromFile(path, crc, 0ul); }
        /// <summary>
        /// crc and offset are ignored here: no checksum is checked and the file is not read from
        /// the offset, as Unity would do.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (!System.IO.File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle { m_Path = path, name = System.IO.Path.GetFileName(path) };
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return LoadFromFileAsync(path, 0u, 0ul); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) { return LoadFromFileAsync(path, crc, 0ul); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset)
        {
            var req = new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path, crc, offset) };
            EngineLoop.Post(req.Complete);
            return req;
        }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type) { return Provided(name, type) ?? Placeholder.Create(type, name); }
        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return Request(new[] { LoadAsset(name, type) }); }
        /// <summary>
        /// The LoadAll methods in this stub always give nothing, where Unity gives every asset in
        /// the bundle.
        /// </summary>
        public Object[] LoadAllAssets() { return new Object[0]; }
        public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
        public Object[] LoadAllAssets(Type type) { return new Object[0]; }
        public AssetBundleRequest LoadAllAssetsAsync() { return Request(new Object[0]); }
        public AssetBundleRequest LoadAllAssetsAsync<T>() { return Request(new Object[0]); }
        public AssetBundleRequest LoadAllAssetsAsync(Type type) { return Request(new Object[0]); }
        static AssetBundleRequest Request(Object[] assets)
        {
            var req = new AssetBundleRequest { m_Assets = assets };
            EngineLoop.Post(req.Complete);
            return req;
        }
        public string[] GetAllAssetNames() { return ProvidedNames(name); }
        /// <summary>
        /// Always false in this stub, while Unity gives true for a name the bundle holds.
        /// </summary>
        public bool Contains(string name) { return false; }
        /// <summary>
        /// unloadAllLoadedObjects is ignored: assets already loaded are never destroyed, even where
        /// Unity would destroy them for true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { DestroyImmediate(this); }
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object { return new[] { LoadAsset<T>(name) }; }
        public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string name) { return Request(new[] { LoadAsset(name, typeof(T)) }); }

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

        static readonly Dictionary<string, string[]> s_Names = new Dictionary<string, string[]>();

        public static void ProvideNames(string bundleName, params string[] assetNames)
        {
            lock (s_Names) s_Names[bundleName] = assetNames;
        }

        static string[] ProvidedNames(string bundleName)
        {
            string[] names;
            lock (s_Names) return bundleName != null && s_Names.TryGetValue(bundleName, out names) ? (string[])names.Clone() : new string[0];
        }

        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            if (binary == null || binary.Length < 5 || Encoding.ASCII.GetString(binary, 0, 5) != "Unity")
            {
                Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
                return null;
            }
            return new AssetBundle { name = "Memory" };
        }
    }
}
