// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest: a real GET through System.Net (HttpWebRequest, or
// FileWebRequest for file: URLs) on a pool thread. The received chunks, and then the end of the request, are handed
// to the main thread through EngineLoop.Post, where the download handler gets them as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        volatile bool m_Aborted;
        long m_ContentLength = -1, m_Received;
        Dictionary<string, string> m_ResponseHeaders;
        UnityWebRequestAsyncOperation m_Operation;
        Action<Action> m_Dispatch = EngineLoop.Post;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool chunkedTransfer { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        // True on a failure to reach the server or read its answer (not on an HTTP error status).
        public bool isError { get; private set; }

        public float downloadProgress
        {
            get
            {
                if (isDone) return 1f;
                return m_ContentLength > 0 ? Mathf.Clamp01((float)m_Received / m_ContentLength) : 0f;
            }
        }

        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAssetBundle(uri, 0u) };
        }

        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAssetBundle(uri, hash, crc) };
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return m_ResponseHeaders;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            m_Operation = new UnityWebRequestAsyncOperation(this);
            var target = url;
            ThreadPool.QueueUserWorkItem(_ => Transfer(target));
            return m_Operation;
        }

        // Runs the whole request on the calling (main) thread, as Unity's WWW does for a local file it waits on.
        internal void SendNow()
        {
            m_Operation = new UnityWebRequestAsyncOperation(this);
            m_Dispatch = a => a();
            Transfer(url);
        }

        void Transfer(string target)
        {
            WebResponse response = null;
            string failure = null;
            long code = 0;
            try
            {
                var request = WebRequest.Create(target);
                var http = request as HttpWebRequest;
                // Chunked sending is always off and chunkedTransfer is never read, unlike Unity,
                // which applies it to the request.
                if (http != null) http.SendChunked = false;
                try { response = request.GetResponse(); }
                catch (WebException e)
                {
                    if (e.Response == null) throw;
                    response = e.Response;
                }
                var httpResponse = response as HttpWebResponse;
                var headers = new Dictionary<string, string>();
                foreach (string key in response.Headers.AllKeys) headers[key] = response.Headers[key];
                if (httpResponse != null)
                {
                    code = (long)httpResponse.StatusCode;
                    headers["STATUS"] = "HTTP/" + httpResponse.ProtocolVersion + " " + code + " " + httpResponse.StatusDescription;
                }
                long length = response.ContentLength;
                m_Dispatch(() => Begin(code, headers, length));

                using (var stream = response.GetResponseStream())
                {
                    var buffer = new byte[64 * 1024];
                    int n;
                    while (!m_Aborted && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        var chunk = new byte[n];
                        Buffer.BlockCopy(buffer, 0, chunk, 0, n);
                        m_Dispatch(() => Receive(chunk));
                    }
                }
                if (m_Aborted) failure = "Request aborted";
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                if (response != null) response.Close();
            }
            m_Dispatch(() => Finish(failure));
        }

        void Begin(long code, Dictionary<string, string> headers, long length)
        {
            responseCode = code;
            m_ResponseHeaders = headers;
            m_ContentLength = length;
            if (downloadHandler != null && length >= 0) downloadHandler.InvokeReceiveContentLength((int)length);
        }

        void Receive(byte[] chunk)
        {
            if (m_Aborted) return;
            m_Received += chunk.Length;
            m_Operation.progress = downloadProgress;
            if (downloadHandler != null && !downloadHandler.InvokeReceiveData(chunk, chunk.Length)) Abort();
        }

        void Finish(string failure)
        {
            if (isDone) return;
            isError = failure != null;
            error = failure ?? (responseCode >= 400 ? m_ResponseHeaders["STATUS"] : null);
            isDone = true;
            if (downloadHandler != null) downloadHandler.InvokeCompleteContent(failure == null);
            m_Operation.Complete();
        }

        public void Abort()
        {
            m_Aborted = true;
        }

        public void Dispose()
        {
            Abort();
            if (downloadHandler != null) downloadHandler.Dispose();
        }
    }
}
