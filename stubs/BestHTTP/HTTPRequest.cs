// Stand-in for BestHTTP's BestHTTP.HTTPRequest: sends a real request through HttpWebRequest on a worker thread;
// the outcome (Response, State) is set on the main thread through UnityEngine.EngineLoop.Post.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace BestHTTP
{
    public class HTTPRequest : IDisposable
    {
        readonly Uri uri_;
        readonly HTTPMethods method_;
        readonly List<KeyValuePair<string, string>> headers_ = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods method)
        {
            uri_ = uri;
            method_ = method;
            Timeout = TimeSpan.FromSeconds(60);
            ConnectTimeout = TimeSpan.FromSeconds(20);
        }

        public byte[] RawData { get; set; }
        public TimeSpan Timeout { get; set; }
        public TimeSpan ConnectTimeout { get; set; }
        /// <summary>Kept only, as HTTPManager.UseAlternateSSLDefaultValue: requests go through the system's TLS.</summary>
        public bool UseAlternateSSL { get; set; }
        /// <summary>
        /// Never read here, unlike BestHTTP, whose alternate TLS passes the server's certificates
        /// to this verifier.
        /// </summary>
        public Org.BouncyCastle.Crypto.Tls.ICertificateVerifyer CustomCertificateVerifyer { get; set; }
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }

        public void AddHeader(string name, string value)
        {
            headers_.Add(new KeyValuePair<string, string>(name, value));
        }

        public void Send()
        {
            State = HTTPRequestStates.Queued;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                HTTPResponse res;
                HTTPRequestStates state = run(out res);
                UnityEngine.EngineLoop.Post(() =>
                {
                    // Only State and Response change; no completion callback is called, unlike
                    // BestHTTP's HTTPRequest.
                    if (State == HTTPRequestStates.Aborted) { return; }
                    Response = res;
                    State = state;
                });
            });
        }

        /// <summary>True while the request has not stopped (polled once a frame).</summary>
        public bool MoveNext()
        {
            return State < HTTPRequestStates.Finished;
        }

        public void Dispose()
        {
            if (MoveNext()) { State = HTTPRequestStates.Aborted; }
        }

        HTTPRequestStates run(out HTTPResponse res)
        {
            res = null;
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(uri_);
                req.Method = method_ == HTTPMethods.Post ? "POST" : "GET";
                // Timeout bounds each read or write and ConnectTimeout the whole wait for the
                // response. In BestHTTP, ConnectTimeout covers only connecting and Timeout covers
                // the whole request.
                req.Timeout = (int)ConnectTimeout.TotalMilliseconds;
                req.ReadWriteTimeout = (int)Timeout.TotalMilliseconds;
                req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                foreach (var kv in headers_)
                {
                    switch (kv.Key.ToLowerInvariant())
                    {
                        case "content-type": req.ContentType = kv.Value; break;
                        case "user-agent": req.UserAgent = kv.Value; break;
                        // The caller's Accept-Encoding is not sent, because AutomaticDecompression
                        // adds its own; BestHTTP would send the caller's header.
                        case "accept-encoding": break;
                        default: req.Headers[kv.Key] = kv.Value; break;
                    }
                }
                if (RawData != null)
                {
                    req.ContentLength = RawData.Length;
                    using (var s = req.GetRequestStream()) { s.Write(RawData, 0, RawData.Length); }
                }
                HttpWebResponse wres;
                try
                {
                    wres = (HttpWebResponse)req.GetResponse();
                }
                catch (WebException ex)
                {
                    // 4xx and 5xx come here, but the reply itself arrived.
                    wres = ex.Response as HttpWebResponse;
                    if (wres == null) { throw; }
                }
                using (wres)
                {
                    res = new HTTPResponse { StatusCode = (int)wres.StatusCode, Message = wres.StatusDescription, Headers = new Dictionary<string, List<string>>() };
                    foreach (string name in wres.Headers.AllKeys)
                    {
                        res.Headers[name.ToLowerInvariant()] = new List<string>(wres.Headers.GetValues(name));
                    }
                    using (var body = wres.GetResponseStream())
                    using (var mem = new MemoryStream())
                    {
                        var buf = new byte[8192];
                        int n;
                        while ((n = body.Read(buf, 0, buf.Length)) > 0) { mem.Write(buf, 0, n); }
                        res.Data = mem.ToArray();
                    }
                }
                return HTTPRequestStates.Finished;
            }
            catch (WebException ex)
            {
                return ex.Status == WebExceptionStatus.Timeout ? HTTPRequestStates.TimedOut : HTTPRequestStates.Error;
            }
            catch (IOException)
            {
                return HTTPRequestStates.Error;
            }
        }
    }
}
