// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerBuffer: keeps the whole body in memory (here also the
// base of the texture and asset-bundle handlers, which read that body).
using System.IO;

namespace UnityEngine.Networking
{
    public partial class DownloadHandlerBuffer : DownloadHandler
    {
        readonly MemoryStream m_Buffer = new MemoryStream();

        protected override byte[] GetData() { return m_Buffer.ToArray(); }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            m_Buffer.Write(data, 0, dataLength);
            return true;
        }
    }
}
