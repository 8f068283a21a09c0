// Engine stand-in (UnityEngine.Networking): UnityWebRequest doing real HTTP on a background task, completed in the player loop; UBLOCKLY_API points the app's API host at this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public byte[] data { get; internal set; }
    }
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        /// <summary>后台线程做完后, 在主线程 (播放循环查询时) 完成.</summary>
        public override bool isDone
        {
            get
            {
                if (!done && webRequest.finished) Complete();
                return done;
            }
        }
    }

    public class UnityWebRequest
    {
        /// <summary>应用的 API 主机 (占位); 设置 UBLOCKLY_API 把它换成本机的地址.</summary>
        public const string ApiHost = "api.codeclass.example";
        /// <summary>
        /// Every request shares this client, which has a 30 second timeout. After that, Send
        /// reports "Request timeout". Unity's UnityWebRequest has no timeout unless its timeout
        /// property is set above zero.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = TimeSpan.FromSeconds(30) };

        static int inFlight;
        static readonly object gate = new object();

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders;
        internal volatile bool finished;

        readonly string url;
        readonly string method;
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }
        public Dictionary<string, string> GetResponseHeaders() { return responseHeaders; }

        /// <summary>设置 UBLOCKLY_API 时, 应用 API 地址的协议和主机换成它的值.</summary>
        public static string Resolve(string url)
        {
            var api = Environment.GetEnvironmentVariable("UBLOCKLY_API");
            if (string.IsNullOrEmpty(api) || !Uri.TryCreate(url, UriKind.Absolute, out var u) || u.Host != ApiHost) return url;
            return api.TrimEnd('/') + u.PathAndQuery;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            lock (gate) inFlight++;
            Task.Run(Send);
            return op;
        }

        async Task Send()
        {
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(method), Resolve(url));
                if (uploadHandler?.data != null) msg.Content = new ByteArrayContent(uploadHandler.data);
                foreach (var h in requestHeaders)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        if (msg.Content == null) msg.Content = new ByteArrayContent(new byte[0]);
                        msg.Content.Headers.Remove("Content-Type");
                        msg.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
                    }
                    else if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value))
                        msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using (var resp = await client.SendAsync(msg))
                {
                    var body = await resp.Content.ReadAsByteArrayAsync();
                    if (downloadHandler != null) downloadHandler.bytes = body;
                    responseHeaders = resp.Headers.Concat(resp.Content.Headers)
                        .GroupBy(h => h.Key).ToDictionary(g => g.Key, g => string.Join(", ", g.SelectMany(h => h.Value)));
                    if (!resp.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception ex)
            {
                error = ex is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            finally
            {
                finished = true;
                lock (gate)
                {
                    inFlight--;
                    Monitor.PulseAll(gate);
                }
            }
        }

        /// <summary>播放循环每帧前调用: 有请求在路上时等它回来 (最多 maxMilliseconds), 让模拟时间的运行也能收到回复.</summary>
        internal static void Settle(int maxMilliseconds)
        {
            lock (gate)
            {
                var end = DateTime.UtcNow.AddMilliseconds(maxMilliseconds);
                while (inFlight > 0)
                {
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(gate, left)) return;
                }
            }
        }
    }
}
