/*
 * Runs a real HTTP exchange. A local HttpListener answers one request with a reply chosen by the
 * test, while WebApi.Request.post is subscribed and engine frames are pumped until it finishes.
 * Each test then checks what the server saw and what the observable produced: a Result on success,
 * or a Request.Exception carrying the error status for an HTTP error or a timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.WebApi
{
    // One call of WebApi.Request.post (002_Pages/src/WebApi/WebApi.Request.cs) through the BestHTTP stand-in,
    // against a loopback server started here.
    public class WebApiRequestTests
    {
        /// <summary>
        /// Serves exactly one request on a background task. It records the request, lets the test's
        /// callback write the response, then closes it.
        /// </summary>
        sealed class Server : IDisposable
        {
            readonly HttpListener listener_ = new HttpListener();
            public readonly Uri Uri;
            /// <summary>
            /// Header and Body are set before the answer is written, so they are filled by the time
            /// the client sees any reply.
            /// </summary>
            public string Header;
            public string Body;

            public Server(Action<HttpListenerResponse> answer)
            {
                // Binding port 0 lets the system pick a free port. The probe is stopped so that
                // HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Uri = new Uri("http://127.0.0.1:" + port + "/api/test");
                listener_.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener_.Start();
                Task.Run(() =>
                {
                    // Blocks until the first request arrives; later requests are never served.
                    var ctx = listener_.GetContext();
                    Header = ctx.Request.Headers["X-Test"];
                    Body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    answer(ctx.Response);
                    ctx.Response.Close();
                });
            }

            public void Dispose() { listener_.Close(); }
        }

        static (global::WebApi.Request.Result result, Exception error) post(Uri uri, TimeSpan timeout)
        {
            // Resetting the loop keeps work queued by an earlier test from running in these
            // frames.
            EngineLoop.Reset();
            global::WebApi.Request.Result result = default;
            Exception error = null;
            bool done = false;
            var header = new Dictionary<string, string> { { "X-Test", "yes" }, { "Content-Type", "application/x-www-form-urlencoded" } };
            global::WebApi.Request.post(uri, header, Encoding.UTF8.GetBytes("a=1"), timeout, false)
                .Subscribe(r => result = r, e => { error = e; done = true; }, () => done = true);
            // The reply comes on a worker thread: frames run until it is posted back, within a few seconds.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done && clock.Elapsed < TimeSpan.FromSeconds(10))
            {
                EngineLoop.Frame();
                System.Threading.Thread.Sleep(1);
            }
            // The ten-second cap makes a missing reply fail here instead of hanging the test run.
            Assert.True(done);
            return (result, error);
        }

        [Fact]
        public void PostSendsHeadersAndBodyAndReadsTheReply()
        {
            using var server = new Server(res =>
            {
                res.Headers["X-Compress-Encrypt"] = "none";
                var bytes = Encoding.UTF8.GetBytes("{\"ok\":1}");
                res.OutputStream.Write(bytes, 0, bytes.Length);
            });

            var (result, error) = post(server.Uri, TimeSpan.FromSeconds(10));

            Assert.Null(error);
            Assert.Equal("yes", server.Header);
            Assert.Equal("a=1", server.Body);
            Assert.Equal(200, result.StatusCode);
            Assert.Equal("{\"ok\":1}", result.Text);
            // Response header names come back lowercased, with each value held as a list.
            Assert.Equal("none", result.ResponseHeaders["x-compress-encrypt"][0]);
        }

        [Fact]
        public void StatusFrom400IsAnApiErrorWithoutData()
        {
            // 503 with an empty body: any status from 400 up is reported as APIError, with Text
            // empty.
            using var server = new Server(res => res.StatusCode = 503);

            var (_, error) = post(server.Uri, TimeSpan.FromSeconds(10));

            var ex = Assert.IsType<global::WebApi.Request.Exception>(error);
            Assert.Equal(global::WebApi.Request.Result.Status.APIError, ex.Result.ErrorStatus);
            Assert.Equal(503, ex.Result.StatusCode);
            Assert.Equal(string.Empty, ex.Result.Text);
        }

        [Fact]
        public void NoReplyInTimeIsATimeout()
        {
            // The server sleeps 1500 ms, well past the 300 ms timeout, so post fails with Timeout
            // before any reply.
            using var server = new Server(res => System.Threading.Thread.Sleep(1500));

            var (_, error) = post(server.Uri, TimeSpan.FromMilliseconds(300));

            var ex = Assert.IsType<global::WebApi.Request.Exception>(error);
            Assert.Equal(global::WebApi.Request.Result.Status.Timeout, ex.Result.ErrorStatus);
        }
    }
}
