// Stand-in for the game's asset host: an asset bundle asked for under asset/ is a blank bundle (the signature that
// Unity's bundle reader checks and nothing else), as the Unity stand-in's assets are blank; other files are 404.
using System.Net;
using System.Text;

namespace GameServer
{
    static class Assets
    {
        public static void Serve(HttpListenerResponse res, string path)
        {
            var bundle = path.EndsWith(".unity3d");
            var body = bundle ? Encoding.ASCII.GetBytes("UnityFS\0") : Encoding.UTF8.GetBytes(path + ": 404");
            res.StatusCode = bundle ? 200 : 404;
            res.ContentType = "application/octet-stream";
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
            res.Close();
        }
    }
}
