// Stand-in for Unity's UnityEngine.Resources: no asset files are here: every load gives a blank placeholder of the asked type,
// but the app's own text assets, where the host or a test puts them (<dataPath>/Resources/<path>.bytes), load with their bytes.
using System;
using System.IO;

namespace UnityEngine
{
    public class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        static readonly System.Collections.Generic.Dictionary<string, Object> s_Loaded = new System.Collections.Generic.Dictionary<string, Object>();
        // The same path and type give the same asset, as a loaded asset stays loaded.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object o;
            if (!s_Loaded.TryGetValue(key, out o) || !Object.IsAlive(o)) s_Loaded[key] = o = FromFolder(systemTypeInstance, path) ?? Placeholder.Create(systemTypeInstance, path);
            return o;
        }
        internal static void ResetState() { s_Loaded.Clear(); }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(GameObject)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest { m_Asset = Load(path, type) };
            EngineLoop.Post(req.Complete);
            return req;
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var list = new System.Collections.Generic.List<T>();
            foreach (var o in EngineLoop.AllObjects()) if (o is T && Object.IsAlive(o)) list.Add((T)o);
            return list.ToArray();
        }
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            EngineLoop.Post(op.Complete);
            return op;
        }

        static Object FromFolder(Type type, string path)
        {
            var file = Path.Combine(Path.Combine(Application.dataPath, "Resources"), path + ".bytes");
            if (type != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }
    }
}
