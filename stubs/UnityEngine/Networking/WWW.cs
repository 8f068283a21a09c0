// Engine stand-in (UnityEngine): WWW, a download waited on in a coroutine (a file: URL is read from disk, anything else goes through UnityWebRequest).
using System;
using System.IO;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly UnityWebRequest request;
        readonly UnityWebRequestAsyncOperation operation;
        readonly string fileText, fileError;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                try { fileText = File.ReadAllText(new Uri(url).LocalPath); }
                catch (Exception ex) { fileError = ex.Message; }
                return;
            }
            request = new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };
            operation = request.SendWebRequest();
        }

        public string url { get; private set; }
        public bool isDone { get { return request == null || operation.isDone; } }
        public string error { get { return request == null ? fileError : isDone ? request.error : null; } }
        public string text { get { return request == null ? fileText ?? "" : isDone && request.downloadHandler.bytes != null ? request.downloadHandler.text : ""; } }
        public override bool keepWaiting { get { return !isDone; } }
    }
}
