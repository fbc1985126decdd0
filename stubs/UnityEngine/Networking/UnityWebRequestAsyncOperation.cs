// Stand-in for Unity's UnityEngine.Networking.UnityWebRequestAsyncOperation: the operation of a sent request,
// done when the request has finished.
namespace UnityEngine.Networking
{
    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }
    }
}
