using System;
using System.Text;
using Xunit;

namespace Game.Tests.WebApi
{
    // The web API body cipher (001_Care/src/Brarovik/Cipher.cs) as WebApi/Client.cs calls it:
    // a request body is ciphered to bytes, a reply arrives as Base64 text of ciphered bytes.
    public class CipherTests
    {
        const string Iv = "IV_PLACEHOLDER16";

        [Fact]
        public void RequestBodyCipheredWithTheUserKeyReadsBackAsReply()
        {
            var key = "0123456789abcdef0123456789abcdef";
            var body = Encoding.UTF8.GetBytes("\u0082\u00a1d\u00a7Android\u00a6req_id\u00cd\u0012\u0034");

            var sent = Brarovik.Cipher.EncryptRJ128Byte(key, Iv, body);
            var read = Brarovik.Cipher.DecryptRJ128Byte(key, Iv, Convert.ToBase64String(sent));

            Assert.NotEqual(body, sent);
            Assert.Equal(0, sent.Length % 16);
            Assert.Equal(body, read);
        }
    }
}
