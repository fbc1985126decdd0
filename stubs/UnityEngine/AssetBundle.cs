// Stand-in for Unity's UnityEngine.AssetBundle: a bundle file read from disk; its assets are those provided under their names (AssetBundle.tools.cs), else blank placeholders of the asked type.
using System;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        internal string m_Path;
        public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0u, 0ul); }
        public static AssetBundle LoadFromFile(string path, uint crc) { return LoadFromFile(path, crc, 0ul); }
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
        public bool Contains(string name) { return false; }
        public void Unload(bool unloadAllLoadedObjects) { DestroyImmediate(this); }
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object { return new[] { LoadAsset<T>(name) }; }
        public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string name) { return Request(new[] { LoadAsset(name, typeof(T)) }); }
    }
}
