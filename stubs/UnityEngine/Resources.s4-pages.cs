// Part of the Unity stand-in for UnityEngine.Resources: the app's own text assets, where the host or a test puts them
// (<dataPath>/Resources/<path>.bytes), load with their bytes; everything else stays a blank placeholder.
using System;
using System.IO;

namespace UnityEngine
{
    public partial class Resources
    {
        static Object FromFolder(Type type, string path)
        {
            var file = Path.Combine(Path.Combine(Application.dataPath, "Resources"), path + ".bytes");
            if (type != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }
    }
}
