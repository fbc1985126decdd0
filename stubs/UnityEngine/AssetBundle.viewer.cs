// Stand-in for Unity's UnityEngine.AssetBundle (its list of assets): the asset paths a built bundle file holds, as the
// host or a test gives them for the file's name; a bundle given none lists none.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AssetBundle
    {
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
    }
}
