/*
 * Sends one asynchronous HTTP request with URL-encoded form fields and hands the reply text to
 * event handlers. Callers set up a request with Url first, then optionally Post or Get, Header and
 * Add, attach OnResponse or OnError, and call Send. Send joins the fields into a UTF-8 body; POST
 * writes it in _HandleRequest before chaining to _HandlePostResponse, while GET goes straight to
 * _HandleResponse. Each completion path ends in Reset, which drops the fields and both handlers,
 * so they must be attached again before every Send.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Care.Library
{
    public class HttpManager
    {
        private const string POST = "POST";
        private const string GET = "GET";

        /// <summary>
        /// Replaced by each Url call; while it is null, Header and Send return without doing
        /// anything.
        /// </summary>
        private HttpWebRequest _req;
        private List<string> _sdata;
        /// <summary>
        /// Filled by Send and read later in the _HandleRequest callback.
        /// </summary>
        private byte[] _dataBytes;

        private string _method;
        private string _contentType = "application/x-www-form-urlencoded";
        public delegate void ResponseHandler(string resData);
        public delegate void ErrorHandler(string msg);

        public event ResponseHandler OnResponse;
        public event ErrorHandler OnError;

        public HttpManager()
        {
            _method = GET;
            this._sdata = new List<string>();

            Reset();
        }

        /// <summary>
        /// Leaves _method and _req as they are, so the next request keeps the last chosen verb
        /// unless Post or Get is called.
        /// </summary>
        public void Reset()
        {
            _sdata.Clear();
            OnResponse = null;
            OnError = null;
        }

        public void Post()
        {
            _method = POST;
        }

        public void Get()
        {
            _method = GET;
        }

        public void Url(string url)
        {
            _req = (HttpWebRequest)WebRequest.Create(url);
        }

        public void Header(string name, string value)
        {
            if (_req == null)
                return;

            _req.Headers[name] = value;
        }

        public void Add(string name, string value)
        {
            // Both parts are percent-escaped, so Add("a b", "x&y") stores "a%20b=x%26y".
            _sdata.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value));
        }

        public void Send()
        {
            if (_req == null)
                return;

            _dataBytes = _ConvertData();

            _req.Method = _method;
            _req.ContentType = _contentType;
            // Only POST declares a body length; GET builds the bytes but never sends them.
            if (_method == POST)
                _req.ContentLength = _dataBytes.Length;

            if (_method == POST)
            {
                _req.BeginGetRequestStream(new AsyncCallback(_HandleRequest), _req);
            }
            else
            {
                _req.BeginGetResponse(new AsyncCallback(_HandleResponse), _req);
            }
        }
        private byte[] _ConvertData()
        {
            // Pairs "a=1" and "b=2" become "a=1&b=2"; no pairs give an empty body.
            var post = string.Join("&", _sdata.ToArray());
            return System.Text.Encoding.UTF8.GetBytes(post);
        }

        private void _HandleRequest(IAsyncResult asyncRes)
        {
            HttpWebRequest req = (HttpWebRequest)asyncRes.AsyncState;

            try
            {
                Stream stream = req.EndGetRequestStream(asyncRes);
                stream.Write(_dataBytes, 0, _dataBytes.Length);
                stream.Close();

                req.BeginGetResponse(new AsyncCallback(_HandlePostResponse), req);
            }
            catch (Exception ex)
            {
                if (OnError != null)
                    OnError(ex.Message);

                // When this path fails, no response callback is started, so OnError is the only
                // notice.
                Reset();
            }
        }

        private void _HandleResponse(IAsyncResult asyncRes)
        {
            try
            {
                HttpWebResponse httpRes = (HttpWebResponse)_req.EndGetResponse(asyncRes);

                Stream stream = httpRes.GetResponseStream();
                StreamReader reader = new StreamReader(stream);

                // Reads the whole body into one string before OnResponse is called.
                string resData = reader.ReadToEnd();

                stream.Close();
                reader.Close();

                if (OnResponse != null)
                    OnResponse(resData);
            }
            catch (WebException webEx)
            {
                if (OnError != null)
                    OnError(webEx.Message);
            }
            catch (Exception ex)
            {
                if (OnError != null)
                    OnError(ex.Message);
            }

            // Runs after the handler returns, on both success and error.
            Reset();
        }

        private void _HandlePostResponse(IAsyncResult asyncRes)
        {
            HttpWebRequest req = (HttpWebRequest)asyncRes.AsyncState;

            try
            {
                HttpWebResponse httpRes = (HttpWebResponse)req.EndGetResponse(asyncRes);

                Stream stream = httpRes.GetResponseStream();
                StreamReader reader = new StreamReader(stream);

                string resData = reader.ReadToEnd();

                stream.Close();
                reader.Close();

                if (OnResponse != null)
                    OnResponse(resData);
            }
            catch (WebException webEx)
            {
                if (OnError != null)
                    OnError(webEx.Message);
            }
            catch (Exception ex)
            {
                if (OnError != null)
                    OnError(ex.Message);
            }

            Reset();
        }
    }
}
