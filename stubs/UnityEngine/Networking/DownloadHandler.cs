// Stand-in for Unity's UnityEngine.Networking.DownloadHandler: receives a request's body on the main thread.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public partial class DownloadHandler : IDisposable
    {
        public bool isDone { get; private set; }

        public byte[] data { get { return GetData(); } }

        public string text { get { return GetText(); } }

        protected virtual byte[] GetData() { return null; }

        protected virtual string GetText()
        {
            var bytes = GetData();
            // Always decodes as UTF-8; Unity takes the charset from the response's Content-Type
            // and uses UTF-8 only when it has none.
            return bytes != null ? Encoding.UTF8.GetString(bytes) : null;
        }

        protected virtual bool ReceiveData(byte[] data, int dataLength) { return true; }

        protected virtual void ReceiveContentLength(int contentLength) { }

        protected virtual void CompleteContent() { }

        protected virtual float GetProgress() { return 0f; }

        internal bool InvokeReceiveData(byte[] data, int dataLength) { return ReceiveData(data, dataLength); }

        internal void InvokeReceiveContentLength(int contentLength) { ReceiveContentLength(contentLength); }

        internal void InvokeCompleteContent(bool succeeded)
        {
            isDone = true;
            if (succeeded) CompleteContent();
        }

        public virtual void Dispose() { }
    }
}
