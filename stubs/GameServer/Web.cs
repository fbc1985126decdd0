// Stand-in for the game's web pages, which the in-app web view opens from the web API's host (help, the gacha's terms, a
// festival's or the news's detail): a plain page for the path and query asked, titled by its path.
using System.Net;
using System.Text;

namespace GameServer
{
    static class Web
    {
        public static void Serve(HttpListenerResponse res, string path, string query)
        {
            var body = Encoding.UTF8.GetBytes("<html><head><title>" + WebUtility.HtmlEncode(path) + "</title></head><body>" + WebUtility.HtmlEncode(path + query) + "</body></html>");
            res.StatusCode = 200;
            res.ContentType = "text/html";
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
            res.Close();
        }
    }
}
