// Stand-in of the UniWebView plugin (a native web view over the game): a plain component that keeps the page, frame and visibility it is given and loads nothing (no page runs here).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
#pragma warning disable 67
    public event MessageReceivedDelegate OnMessageReceived;
    public event PageFinishedDelegate OnPageFinished;
#pragma warning restore 67

    readonly List<string> schemes = new List<string>();
    string userAgent = "Mozilla/5.0";

    /// <summary>要显示的页面 (没有网页引擎, 不会加载).</summary>
    public string Url { get; private set; }
    /// <summary>是否显示在画面上.</summary>
    public bool Shown { get; private set; }
    public RectTransform ReferenceRectTransform { get; set; }

    public static void SetWebContentsDebuggingEnabled(bool enabled) { }
    public static void SetAllowInlinePlay(bool flag) { }
    public static void SetAllowAutoPlay(bool flag) { }
    public static void SetAllowJavaScriptOpenWindow(bool flag) { }

    public string GetUserAgent() { return userAgent; }
    public void SetUserAgent(string agent) { userAgent = agent; }
    public void SetZoomEnabled(bool enabled) { }
    public void SetBackButtonEnabled(bool enabled) { }
    public void SetUseWideViewPort(bool flag) { }
    public void SetBouncesEnabled(bool enabled) { }
    public void AddUrlScheme(string scheme) { if (!schemes.Contains(scheme)) schemes.Add(scheme); }
    public void UpdateFrame() { }
    public void Load(string url) { Url = url; }
    public void Stop() { }
    public bool Show() { Shown = true; return true; }
    public bool Hide() { Shown = false; return true; }
    /// <summary>没有页面: 脚本不执行, 回调不来.</summary>
    public void EvaluateJavaScript(string jsString, Action<UniWebViewNativeResultPayload> completionHandler) { }
    public void AddJavaScript(string jsString, Action<UniWebViewNativeResultPayload> completionHandler) { }
}

public class UniWebViewMessage
{
    public string RawMessage { get; private set; }
    public string Path { get; private set; }
    public override string ToString() { return RawMessage; }
}

public class UniWebViewNativeResultPayload
{
    public string resultCode;
    public string data;
}

public static class UniWebViewHelper
{
    /// <summary>StreamingAssets 里的文件的地址.</summary>
    public static string StreamingAssetURLForPath(string path) { return "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, path); }
}
