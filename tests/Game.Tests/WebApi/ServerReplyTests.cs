using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using Xunit;

namespace Game.Tests.WebApi
{
    // One request in the client's wire format (WebApi/Client.cs sendHttpCall: JsonTablePacker body,
    // Brarovik.Cipher, octet-stream) to the game server stand-in, and its reply read back the way
    // the client reads it (x-compress-encrypt, Base64 cipher text, UnpackHashtable, Decoder.Generator).
    public class ServerReplyTests
    {
        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static HttpResponseMessage post(GameServer.Server server, string api, string key, string iv, Dictionary<string, object> param)
        {
            var body = Brarovik.Cipher.EncryptRJ128Byte(key, iv, new JsonTablePacker().Pack(param));
            var content = new ByteArrayContent(body);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            using (var http = new HttpClient())
            {
                return http.PostAsync(server.BaseUrl + "/" + api, content).Result;
            }
        }

        [Fact]
        public void GetPropertyReplyDecodesAsTheClientReadsIt()
        {
            using (var server = new GameServer.Server(FreePort()))
            {
                // A client that has not logged in yet ciphers with an empty key and IV.
                var res = post(server, "api/v2/user/get_property", string.Empty, string.Empty,
                    new Dictionary<string, object> { { "d", "device" }, { "req_id", 7u }, { "need_profile", true }, { "need_resource", true } });

                Assert.Equal("cipher", res.Headers.GetValues("x-compress-encrypt").Single());
                var bytes = Brarovik.Cipher.DecryptRJ128Byte(string.Empty, string.Empty, res.Content.ReadAsStringAsync().Result);
                var reply = new JsonTablePacker().UnpackHashtable(bytes);
                var decoded = (global::WebApi.Decoder.Api.User.GetProperty)new global::WebApi.Decoder.Generator().process("api/v2/user/get_property", reply);

                Assert.Equal(0, decoded.ResultCode);
                Assert.Equal(7, decoded.ReqId);
                Assert.True(decoded.ServerTime > 0);
                Assert.Equal("Player1", decoded.Result.Profile.Name);
                Assert.Equal(100, decoded.Result.Resource.Energy);
            }
        }
    }
}
