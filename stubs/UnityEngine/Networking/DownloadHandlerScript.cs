// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerScript: a handler whose subclass takes each chunk
// (ReceiveData) as it arrives.
namespace UnityEngine.Networking
{
    public partial class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript() { }

        // The preallocated buffer only bounds the chunk size in Unity; the chunks here come in their own arrays.
        public DownloadHandlerScript(byte[] preallocatedBuffer) { }
    }
}
