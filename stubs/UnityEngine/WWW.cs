// Stand-in for UnityEngine.WWW (engine stand-in): a real HTTP GET, or a POST of raw bytes, through HttpClient.
// Every request goes through the proxy named by the http_proxy setting (default http://127.0.0.1:8080), so the
// addresses written in the game reach the local stand-in server and nothing else.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static HttpClient client;
        static string clientProxy;
        readonly Task task;
        byte[] data = new byte[0];
        string failure;

        public static string Proxy
        {
            get { return Environment.GetEnvironmentVariable("http_proxy") is string p && p.Length > 0 ? p : "http://127.0.0.1:8080"; }
        }

        static HttpClient Client
        {
            get
            {
                if (client == null || clientProxy != Proxy)
                    (client, clientProxy) = (new HttpClient(new HttpClientHandler { Proxy = new WebProxy(Proxy), UseProxy = true }) { Timeout = TimeSpan.FromSeconds(30) }, Proxy);
                return client;
            }
        }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            task = Run(request);
        }

        async Task Run(HttpRequestMessage request)
        {
            try
            {
                HttpResponseMessage response = await Client.SendAsync(request).ConfigureAwait(false);
                data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { failure = e.GetBaseException().Message; }
        }

        internal bool Wait(int milliseconds = -1) { return task.Wait(milliseconds); }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { Wait(); return failure; } }
        public byte[] bytes { get { Wait(); return data; } }
        public string text { get { Wait(); return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
        public void Dispose() { }
    }
}
