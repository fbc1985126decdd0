// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerAssetBundle: loads the downloaded body as an AssetBundle.
namespace UnityEngine.Networking
{
    public sealed partial class DownloadHandlerAssetBundle : DownloadHandlerBuffer
    {
        readonly uint m_Crc;
        AssetBundle m_AssetBundle;

        public DownloadHandlerAssetBundle(string url, uint crc)
        {
            m_Crc = crc;
        }

        /// <summary>
        /// The hash is ignored, so nothing is cached by it as Unity does.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, Hash128 hash, uint crc) : this(url, crc) { }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_AssetBundle == null && isDone) m_AssetBundle = AssetBundle.LoadFromMemory(GetData(), m_Crc);
                return m_AssetBundle;
            }
        }
    }
}
