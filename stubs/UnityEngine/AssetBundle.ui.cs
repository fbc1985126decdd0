// Stand-in for Unity's UnityEngine.AssetBundle (the download part): a bundle from downloaded bytes, which must carry
// a Unity bundle signature; its assets are blank placeholders as for a bundle from disk.
using System.Text;

namespace UnityEngine
{
    public partial class AssetBundle
    {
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
