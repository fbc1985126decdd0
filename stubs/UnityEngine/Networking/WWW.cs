// Stand-in for Unity's UnityEngine.WWW: a GET started at construction, over UnityWebRequest; a local file (file:)
// is read at once, as Unity waits for one.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest m_Request;
        uint m_Crc;
        AssetBundle m_AssetBundle;

        public WWW(string url)
        {
            m_Request = new UnityWebRequest(url) { downloadHandler = new DownloadHandlerBuffer() };
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) m_Request.SendNow();
            else m_Request.Send();
        }

        // There is no bundle cache here: the bundle is downloaded each time.
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
        {
            return new WWW(url) { m_Crc = crc };
        }

        public string url { get { return m_Request.url; } }
        public bool isDone { get { return m_Request.isDone; } }
        public float progress { get { return m_Request.downloadProgress; } }
        public string error { get { return m_Request.error; } }
        public byte[] bytes { get { return m_Request.downloadHandler.data; } }
        public string text { get { return m_Request.downloadHandler.text; } }
        public override bool keepWaiting { get { return !isDone; } }

        public Dictionary<string, string> responseHeaders
        {
            get { return m_Request.GetResponseHeaders() ?? new Dictionary<string, string>(); }
        }

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                if (isDone) tex.LoadImage(bytes);
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_AssetBundle == null && isDone && error == null) m_AssetBundle = AssetBundle.LoadFromMemory(bytes, m_Crc);
                return m_AssetBundle;
            }
        }

        // No audio is decoded here: the clip stands for the downloaded sound, named after its file.
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return new AudioClip { name = System.IO.Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) };
        }

        // Letters, digits and "-_." stay; a space becomes '+'; every other UTF-8 byte becomes %XX.
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (var b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c >= '0' && c <= '9' || c == '-' || c == '_' || c == '.') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public void Dispose()
        {
            m_Request.Dispose();
        }
    }
}
