// Stand-in for the BestHTTP library: requests handed on to System.Net.Http. A request runs on a
// background task; its callback runs on the player loop, with a null response when the connection
// failed or timed out, as BestHTTP does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Forms;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public enum HTTPMethods { Get, Post }

    public class HTTPRequest
    {
        static readonly ConcurrentDictionary<TimeSpan, HttpClient> clients = new ConcurrentDictionary<TimeSpan, HttpClient>();

        readonly HTTPMethods method;
        readonly OnRequestFinishedDelegate callback;
        HTTPFormBase form;

        public HTTPRequest(Uri uri, HTTPMethods method) : this(uri, method, null) { }
        public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            this.method = method;
            this.callback = callback;
        }

        public Uri Uri { get; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);

        public void setFiledData(HTTPFormBase form) { this.form = form; }

        public HTTPRequest Send()
        {
            Task.Run(Run);
            return this;
        }

        async Task Run()
        {
            HTTPResponse response = null;
            try
            {
                HttpClient client = clients.GetOrAdd(ConnectTimeout, t => new HttpClient(new SocketsHttpHandler { ConnectTimeout = t })
                    { Timeout = System.Threading.Timeout.InfiniteTimeSpan });
                using (var cts = new CancellationTokenSource(Timeout))
                using (var message = new HttpRequestMessage(method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri))
                {
                    if (method == HTTPMethods.Post)
                        message.Content = new FormUrlEncodedContent(form != null ? form.Fields : new List<KeyValuePair<string, string>>());
                    using (HttpResponseMessage reply = await client.SendAsync(message, cts.Token))
                        response = new HTTPResponse((int)reply.StatusCode, await reply.Content.ReadAsByteArrayAsync(cts.Token));
                }
            }
            catch (Exception e)
            {
                // Failures are only logged here; BestHTTP also records them on the request (its
                // State and Exception), which this stub lacks.
                UnityEngine.Debug.LogWarning("HTTP request failed: " + Uri + " " + e.Message);
            }
            if (callback != null) UnityEngine.PlayerLoop.Post(() => callback(this, response));
        }
    }

    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, byte[] data) { StatusCode = statusCode; Data = data; }

        public int StatusCode { get; }
        public byte[] Data { get; }
        public string DataAsText { get { return System.Text.Encoding.UTF8.GetString(Data); } }
    }
}

namespace BestHTTP.Forms
{
    public class HTTPFormBase
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public HTTPFormBase() { }
        public void AddField(string name, string value) { Fields.Add(new KeyValuePair<string, string>(name, value)); }
    }
}
