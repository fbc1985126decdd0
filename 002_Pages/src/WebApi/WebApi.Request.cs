/*
 * Wraps BestHTTP requests as UniRx observables. get and post wrap request in a micro-coroutine,
 * which applies headers, body, timeouts and optional pinning, polls each frame until the request
 * ends or the subscription is cancelled, and then turns the outcome into a Result. A Result with
 * no error is emitted once, followed by completion. Any other outcome reaches OnError as a
 * Request.Exception carrying the Result. The static constructor enables BestHTTP's alternate SSL
 * default and creates the one SslVerifyer used by all pinned requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;
using UniRx;

namespace WebApi
{
    public static class Request
    {
        /// <summary>
        /// Carries the failed Result so subscribers can read its status code, message and headers
        /// from OnError.
        /// </summary>
        public class Exception : System.Exception
        {
            public Exception() { }
            public Exception(string message) : base(message) { }
            public Exception(string message, Exception innerException) : base(message, innerException) { }
            protected Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

            public Exception(Result res)
            {
                this.Result = res;
            }
            public Result Result { get; private set; }
        }
        static SslVerifyer sslVerifyer_g = null;
        static Request()
        {
            HTTPManager.UseAlternateSSLDefaultValue = true;
            sslVerifyer_g = new SslVerifyer();
        }

        public struct Result
        {
            public enum Status
            {
                None,
                APIError,
                Timeout,
                Unkown,
            }

            /// <summary>
            /// The chained this() zeroes every field before setup fills them from the response.
            /// </summary>
            public Result(HTTPResponse res, HTTPRequestStates status) : this()
            {
                setup(res, status);
            }
            public byte[] Bytes { get; private set; }
            /// <summary>
            /// Decodes Bytes as UTF-8 on first read and caches the string; it is empty when no body
            /// was kept, which is the case for every status other than None.
            /// </summary>
            public string Text
            {
                get {
                    if (Bytes == null) { return string.Empty; }
                    if (!string.IsNullOrEmpty(dataAsText_)) { return dataAsText_; }
                    return dataAsText_ = System.Text.Encoding.UTF8.GetString(Bytes, 0, Bytes.Length);
                }
            }
            public Dictionary<string, List<string>> ResponseHeaders { get; private set; }
            public int StatusCode { get; private set; }
            public string Message { get; private set; }
            public Status ErrorStatus { get; private set; }

            string dataAsText_;

            /// <summary>
            /// Headers, message and status code are copied only when a response exists; Bytes is
            /// set inside setErrorStatus.
            /// </summary>
            void setup(HTTPResponse res, HTTPRequestStates status)
            {
                setErrorStatus(res, status);
                if (res != null)
                {
                    ResponseHeaders = res.Headers;
                    Message = res.Message;
                    StatusCode = res.StatusCode;
                }
            }

            /// <summary>
            /// Maps the request's end state to a Status. A finished request with code 400 or above,
            /// say 404, becomes APIError and keeps no body, while a 200 keeps res.Data and becomes
            /// None.
            /// </summary>
            void setErrorStatus(HTTPResponse res, HTTPRequestStates status)
            {
                switch (status)
                {
                    case HTTPRequestStates.Finished:
                        if (res.StatusCode >= 400)
                        {
                            ErrorStatus = Status.APIError;
                        }
                        else
                        {
                            Bytes = res.Data;
                            ErrorStatus = Status.None;
                        }
                        break;
                    case HTTPRequestStates.Error:
                    case HTTPRequestStates.Aborted:
                        ErrorStatus = Status.APIError;
                        break;
                    case HTTPRequestStates.ConnectionTimedOut:
                    case HTTPRequestStates.TimedOut:
                        ErrorStatus = Status.Timeout;
                        break;
                    default:
                        ErrorStatus = Status.Unkown;
                        break;
                }
            }
        }
        /// <summary>
        /// Nothing is sent until the observable is subscribed, and each subscription starts its own
        /// request.
        /// </summary>
        public static IObservable<Result> get(Uri uri, Dictionary<string, string> header, TimeSpan timeout, bool isSSLPinning)
        {
            return Observable.FromMicroCoroutine<Result>((obs, cancel) => request(obs, cancel, uri, HTTPMethods.Get, header, null, timeout, isSSLPinning));
        }
        public static IObservable<Result> post(Uri uri, Dictionary<string, string> header, byte[] body, TimeSpan timeout, bool isSSLPinning)
        {
            return Observable.FromMicroCoroutine<Result>((obs, cancel) => request(obs, cancel, uri, HTTPMethods.Post, header, body, timeout, isSSLPinning));
        }
        static IEnumerator request(IObserver<Result> obs, CancellationToken cancel, Uri uri, HTTPMethods methods, Dictionary<string, string> header, byte[] body, TimeSpan timeout, bool isSSLPinning)
        {
            HTTPRequest request = new HTTPRequest(uri, methods);
            if (header != null)
            {
                foreach (var kv in header)
                {
                    request.AddHeader(kv.Key, kv.Value);
                }
            }
            if (body != null) { request.RawData = body; }
            // Pinning switches this request to the BouncyCastle-based SSL path so the shared
            // SslVerifyer judges the chain.
            if (isSSLPinning)
            {
                request.UseAlternateSSL = true;
                request.CustomCertificateVerifyer = sslVerifyer_g;
            }
            // The same span bounds both connecting and the whole request.
            request.Timeout = timeout;
            request.ConnectTimeout = timeout;
            request.Send();
            // The micro-coroutine advances this loop once per frame; it ends when the request
            // stops advancing or the subscription is disposed.
            while (request.MoveNext() && !cancel.IsCancellationRequested)
            {
                yield return null;
            }
            // After cancellation the observer receives no notification.
            if (cancel.IsCancellationRequested)
            {
                yield break;
            }

            Result res = new Result(request.Response, request.State);
            switch (res.ErrorStatus)
            {
                case Request.Result.Status.None:
                    break;
                case Request.Result.Status.APIError:
                case Request.Result.Status.Unkown:
                    break;
                case Request.Result.Status.Timeout:
                    break;
            }
            // Disposed only after the Result has copied what it needs from the response.
            request.Dispose();
            request = null;

            // Only a None status counts as success; timeouts, API errors and unknown states all go
            // to OnError.
            if (res.ErrorStatus == Result.Status.None)
            {
                obs.OnNext(res);
                obs.OnCompleted();
            }
            else
            {
                obs.OnError(new Exception(res));
            }
        }
    }
}
