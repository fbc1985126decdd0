// Stand-in for BestHTTP's BestHTTP.HTTPResponse: status line, headers (names in lower case) and body of a reply.
using System.Collections.Generic;

namespace BestHTTP
{
    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string Message { get; internal set; }
        public Dictionary<string, List<string>> Headers { get; internal set; }
        public byte[] Data { get; internal set; }
    }
}
