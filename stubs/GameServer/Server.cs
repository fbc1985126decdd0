// Stand-in for the game's web API server and its server list ("reception"): an HTTP server on
// 127.0.0.1 that reads the bodies WebApi.Client sends (MessagePack, ciphered as Brarovik.Cipher does,
// or a JSON form) and answers the start-up endpoints with plain data in the same format; GETs under /asset/ get the
// asset host's files (Tables.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public sealed partial class Server : IDisposable
    {
        // The client's default key and IV (WebApi/Client.cs), used before a user has its own key.
        public const string DefaultKey = "NETWORK_HASH_PLACEHOLDER_0000000";
        public const string DefaultIV = "IV_PLACEHOLDER16";

        readonly HttpListener listener_ = new HttpListener();
        readonly Thread thread_;
        readonly Api api_;

        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

        /// <summary>The server list (reception) names no server while this is set (tests of start-up's error path).</summary>
        public bool EmptyServerList { get; set; }

        /// <summary>What api/v2/relay/login hands over: the relay stand-in's port on this machine and its cipher; unset, that path answers 404.</summary>
        public RelayAgent Relay { get; set; }

        /// <summary>The multi-play lobbies the server holds (Multi.cs).</summary>
        public Multi Multi { get; } = new Multi();

        /// <summary>The account of requests that carry no token (the tests' pages, which sign in none): user 1.</summary>
        public User Guest { get { return api_.Guest; } }

        /// <summary>The account of that user id (the guest's for 1), or null.</summary>
        public User Account(long userId)
        {
            return api_.Account(userId);
        }

        /// <summary>The character a new account starts with, in slot 0, with its two weapons and two pieces of equipment (Tables.Account.cs holds their rows).</summary>
        public static Dictionary<string, object> Starter()
        {
            Func<string, string, long, object> arma = (kind, id, number) => Api.map(kind + "_id", id, kind + "_number", number, "level", 1L, "gradeup_count", 0L,
                "exp", 0L, "passive_skills", new List<object>(), "quality", 0L, "memoca_slots", new List<object>(), "is_favorite", false, "equipped_unit_id", StarterId);
            return Api.map("slot", 0L,
                "unit", Api.map("unit_id", StarterId, "level", 1L, "gradeup_count", 0L, "exp", 0L, "passive_skills", new List<object>(), "affection_point", 0L,
                    "costume_id", "costume_001_b_001", "accessory_ids", new List<object>(), "combat_weapon_number", 1L, "shooting_weapon_number", 2L,
                    "arm_number", 1L, "leg_number", 2L, "sp_skill_id", "sp_001", "created_at", 0L),
                "weapons", new List<object> { arma("weapon", "wepshort_001", 1), arma("weapon", "weplong_001", 2) },
                "equipments", new List<object> { arma("equipment", "eqarm_001", 1), arma("equipment", "eqleg_001", 2) });
        }

        public const string StarterId = "chara_001", StarterTitleId = "title_001";

        public sealed class RelayAgent
        {
            public int Port;
            public string SessionId, Key, Nonce, MacKey;
        }

        /// <summary>Raised on a pool thread for each web API call answered: its path and status.</summary>
        public event Action<string, int> Answered;

        /// <summary>Paths in the order they were called (tests read it).</summary>
        public List<string> Calls { get { return api_.Calls; } }

        public Server(int port)
        {
            Port = port;
            api_ = new Api(this);
            listener_.Prefixes.Add(BaseUrl + "/");
            listener_.Start();
            thread_ = new Thread(run) { IsBackground = true, Name = "GameServer" };
            thread_.Start();
        }

        void run()
        {
            while (listener_.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener_.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => handle(ctx));
            }
        }

        void handle(HttpListenerContext ctx)
        {
            try
            {
                var req = ctx.Request;
                var res = ctx.Response;
                var path = req.Url.AbsolutePath.TrimStart('/');
                if (path.StartsWith("asset/"))
                {
                    lock (Calls) Calls.Add(path);
                    var file = Tables.File(path);
                    if (file != null) reply(res, 200, "application/octet-stream", file, null);
                    else Assets.Serve(res, path);
                    return;
                }
                if (req.HttpMethod == "GET")
                {
                    Web.Serve(res, path, req.Url.Query);
                    return;
                }
                byte[] body;
                using (var ms = new MemoryStream())
                {
                    req.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }

                var isJson = (req.ContentType ?? string.Empty).StartsWith("application/x-www-form-urlencoded");
                string key = null, iv = null;
                var token = req.Headers["X-BRAROVIK-APP-SET-PT"] ?? string.Empty;
                var param = isJson ? Body.ReadForm(body) : Body.ReadPacked(body, api_.KeysFor(token), out key, out iv);
                if (param == null)
                {
                    reply(res, 400, "text/plain", Encoding.UTF8.GetBytes("unreadable body"), null);
                    return;
                }

                int status;
                var answer = api_.Answer(path, param, token, out status);
                // (Listed once answered: what a test reads of the account after seeing the call is the answer's.)
                lock (Calls) Calls.Add(path);
                Answered?.Invoke(path, status);
                if (answer == null)
                {
                    reply(res, status, "text/plain", Encoding.UTF8.GetBytes(path + ": " + status), null);
                    return;
                }

                if (isJson)
                {
                    reply(res, status, "application/json", Encoding.UTF8.GetBytes(Body.WriteJson(answer)), null);
                }
                else
                {
                    // The reply is Base64 text; with a key it is ciphered first and the header says so.
                    var packed = Body.WritePacked(answer);
                    var text = key == null ? Convert.ToBase64String(packed) : Convert.ToBase64String(Brarovik.Cipher.EncryptRJ128Byte(key, iv, packed));
                    reply(res, status, "text/plain", Encoding.ASCII.GetBytes(text), key == null ? null : "cipher");
                }
            }
            catch (Exception ex)
            {
                try { reply(ctx.Response, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message), null); } catch (Exception) { }
            }
        }

        static void reply(HttpListenerResponse res, int status, string contentType, byte[] body, string compressEncrypt)
        {
            res.StatusCode = status;
            res.ContentType = contentType;
            if (compressEncrypt != null)
            {
                res.Headers["x-compress-encrypt"] = compressEncrypt;
            }
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
            res.Close();
        }

        public void Dispose()
        {
            save();
            try { listener_.Stop(); listener_.Close(); } catch (Exception) { }
        }
    }
}
