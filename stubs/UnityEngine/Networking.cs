// Stand-in for the Unity engine's web requests (UnityWebRequest, DownloadHandler, WWW): real GET
// requests through System.Net.Http. The reply is handed to the player loop, where the request is done
// and its AsyncOperation (or the WWW yield) completes.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];
        public byte[] data { get { return bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        internal static readonly HttpClient http = new HttpClient();

        readonly string url;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public float downloadProgress { get { return isDone ? 1f : 0f; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) return operation;
            operation = new UnityWebRequestAsyncOperation();
            Fetch(url, (code, body, err) =>
            {
                responseCode = code;
                downloadHandler.bytes = body;
                isNetworkError = err != null && code == 0;
                error = err;
                isDone = true;
                operation.Complete();
            });
            return operation;
        }

        /// <summary>GETs the url off the loop and posts (status, body, error) back to it; a failed
        /// connection has status 0, an HTTP error status its code.</summary>
        internal static void Fetch(string url, Action<long, byte[], string> done)
        {
            Task.Run(async () =>
            {
                long code = 0; byte[] body = new byte[0]; string err = null;
                try
                {
                    using (var reply = await http.GetAsync(url))
                    {
                        code = (long)reply.StatusCode;
                        body = await reply.Content.ReadAsByteArrayAsync();
                        if (!reply.IsSuccessStatusCode) err = "HTTP/1.1 " + code + " " + reply.ReasonPhrase;
                    }
                }
                catch (Exception e) { err = e.Message; }
                PlayerLoop.Post(() => done(code, body, err));
            });
        }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    /// <summary>The old web request: a GET that the coroutine yielding it waits for. The image it
    /// brings is blank art, as is all art here.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly string url;

        public WWW(string url)
        {
            this.url = url;
            Networking.UnityWebRequest.Fetch(url, (code, body, err) => { error = err; isDone = true; });
        }

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public Texture2D texture { get { return isDone ? new Texture2D(1, 1) { name = url } : null; } }
        public override bool keepWaiting { get { return !isDone; } }
    }
}
