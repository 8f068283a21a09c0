// Stand-in of the UniWebView web view plugin: a plain stand-in with no browser; it plays the block editor page's part that the code calls (workspace XML, SceneInfo, OnBlocksLoaded, messages from the page), the user's edits come from the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

/// <summary>页面发来的消息 (scheme://path?args).</summary>
public class UniWebViewMessage
{
    public string RawMessage { get; private set; }
    public string Scheme { get; private set; }
    public string Path { get; private set; }

    public UniWebViewMessage(string url)
    {
        RawMessage = url;
        int sep = url.IndexOf("://", StringComparison.Ordinal);
        Scheme = sep < 0 ? "" : url.Substring(0, sep);
        string rest = sep < 0 ? url : url.Substring(sep + 3);
        int q = rest.IndexOf('?');
        Path = (q < 0 ? rest : rest.Substring(0, q)).TrimEnd('/');
    }

    public override string ToString() { return RawMessage; }
}

/// <summary>执行一段脚本的结果: resultCode "0" 为成功, data 是结果 (字符串).</summary>
public class UniWebViewNativeResultPayload
{
    public string resultCode;
    public string data;
}

public static class UniWebViewHelper
{
    public static string StreamingAssetURLForPath(string path)
    {
        return "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, path);
    }
}

/// <summary>
/// 网页视图. 没有浏览器: 积木编辑器页面的那一份在这里, 只有代码调用的那些:
/// 页面加载完 (下一帧) 发 OnPageFinished; 页面留着工作区 XML, setXmlAndCleanUndo(字符串) 设它 (没有参数: 清空),
/// getXmlText() 把它作为 JSON 字符串的内容交回; SceneInfo.x = ... 记下; OnBlocksLoaded() 等别的脚本都答成功;
/// location.reload 重新加载 (工作区清空). 脚本的结果都在下一帧回来, 像真的页面一样是异步的.
/// 用户在页面上拼积木, 页面发消息, 由宿主 (Player 的命令) 调 HostSetWorkspace, HostMessage.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
    public event PageFinishedDelegate OnPageFinished;
    public event MessageReceivedDelegate OnMessageReceived;

    const string EmptyWorkspace = "<xml xmlns=\"https://developers.google.com/blockly/xml\"></xml>";
    static readonly List<UniWebView> pages = new List<UniWebView>();
    static readonly JsonSerializerOptions JsonText = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    readonly Queue<Action> pending = new Queue<Action>();
    readonly List<string> schemes = new List<string> { "uniwebview" };
    readonly Dictionary<string, string> sceneInfo = new Dictionary<string, string>();
    readonly List<string> scripts = new List<string>();
    string userAgent = "Mozilla/5.0 (Linux; Android)";
    string url;
    string workspace = EmptyWorkspace;
    bool visible;

    public RectTransform ReferenceRectTransform { get; set; }

    /// <summary>
    /// These static setters do nothing here, while the plugin passes each setting to the native web
    /// view.
    /// </summary>
    public static void SetWebContentsDebuggingEnabled(bool enabled) { }
    public static void SetAllowInlinePlay(bool flag) { }
    public static void SetAllowAutoPlay(bool flag) { }
    public static void SetAllowJavaScriptOpenWindow(bool flag) { }

    public void SetUserAgent(string agent) { userAgent = agent; }
    public string GetUserAgent() { return userAgent; }
    public void SetZoomEnabled(bool enabled) { }
    public void SetBackButtonEnabled(bool enabled) { }
    public void SetUseWideViewPort(bool flag) { }
    public void SetBouncesEnabled(bool enabled) { }
    public void AddUrlScheme(string scheme) { if (!schemes.Contains(scheme)) schemes.Add(scheme); }
    public void UpdateFrame() { }
    public void Stop() { }
    /// <summary>
    /// Show and Hide only set the flag that HostVisible reads; no native view is drawn or hidden,
    /// unlike the plugin.
    /// </summary>
    public void Show() { visible = true; }
    public void Hide() { visible = false; }

    /// <summary>打开页面: 新页面的工作区是空的; 下一帧加载完.</summary>
    public void Load(string url)
    {
        this.url = url;
        if (!pages.Contains(this)) pages.Add(this);
        workspace = EmptyWorkspace;
        sceneInfo.Clear();
        scripts.Clear();
        // The page always "finishes" on the next frame with status 200 without fetching anything,
        // whereas the plugin reports the real load result once the native view has loaded the URL.
        pending.Enqueue(() => { if (OnPageFinished != null) OnPageFinished(this, 200, url); });
    }

    public void AddJavaScript(string jsString, Action<UniWebViewNativeResultPayload> completionHandler)
    {
        scripts.Add(jsString);
        Answer(completionHandler, "0", "");
    }

    /// <summary>
    /// No JavaScript runs in this stub. Only the getXmlText, setXmlAndCleanUndo, SceneInfo
    /// assignment, location.reload and alert forms are recognised by prefix, and any other script
    /// is answered with success and empty data, unlike the plugin, which evaluates it in the page.
    /// </summary>
    public void EvaluateJavaScript(string jsString, Action<UniWebViewNativeResultPayload> completionHandler)
    {
        scripts.Add(jsString);
        string js = jsString.Trim().TrimEnd(';').Trim();
        if (js.StartsWith("getXmlText(", StringComparison.Ordinal))
        {
            string text = JsonSerializer.Serialize(workspace, JsonText);
            Answer(completionHandler, "0", text.Substring(1, text.Length - 2));
        }
        else if (js.StartsWith("setXmlAndCleanUndo(", StringComparison.Ordinal) && js.EndsWith(")", StringComparison.Ordinal))
        {
            string arg = js.Substring("setXmlAndCleanUndo(".Length, js.Length - "setXmlAndCleanUndo(".Length - 1);
            try
            {
                // 没有参数 (undefined): 工作区清空
                workspace = arg.Trim() == "" ? EmptyWorkspace : JsonSerializer.Deserialize<string>(arg) ?? EmptyWorkspace;
                Answer(completionHandler, "0", "");
            }
            catch (JsonException)
            {
                Debug.LogWarning("page: setXmlAndCleanUndo wants a string, got " + arg);
                Answer(completionHandler, "-1", "SyntaxError");
            }
        }
        else if (js.StartsWith("SceneInfo.", StringComparison.Ordinal) && js.Contains("="))
        {
            int eq = js.IndexOf('=');
            sceneInfo[js.Substring("SceneInfo.".Length, eq - "SceneInfo.".Length).Trim()] = js.Substring(eq + 1).Trim();
            Answer(completionHandler, "0", "");
        }
        else if (js.StartsWith("location.reload(", StringComparison.Ordinal))
        {
            Answer(completionHandler, "0", "");
            if (url != null) Load(url);
        }
        else
        {
            if (js.StartsWith("alert(", StringComparison.Ordinal)) Debug.Log("page alert: " + js.Substring(6).TrimEnd(')'));
            Answer(completionHandler, "0", "");
        }
    }

    void Answer(Action<UniWebViewNativeResultPayload> handler, string code, string data)
    {
        if (handler != null) pending.Enqueue(() => handler(new UniWebViewNativeResultPayload { resultCode = code, data = data }));
    }

    /// <summary>这一帧之前排下的页面回答 (回答里再排的, 下一帧).</summary>
    void Update()
    {
        for (int n = pending.Count; n > 0 && pending.Count > 0; n--) pending.Dequeue()();
    }

    void OnDestroy() { pages.Remove(this); }

    static IEnumerable<UniWebView> Pages { get { return pages.Where(p => p != null).ToList(); } }

    // ---- 宿主 (Player 的命令, 测试): 用户在页面上的操作 ----

    /// <summary>用户在积木编辑器里拼好了积木: 每个打开的页面的工作区换成这段 Blockly XML.</summary>
    public static void HostSetWorkspace(string xml)
    {
        foreach (var p in Pages) p.workspace = xml;
    }

    /// <summary>第一个打开的页面的工作区 XML (没有页面为 null).</summary>
    public static string HostWorkspace { get { var p = Pages.FirstOrDefault(); return p == null ? null : p.workspace; } }

    /// <summary>第一个打开的页面上 SceneInfo.name 最后被设的值 (脚本原文), 没有为 null.</summary>
    public static string HostSceneInfo(string name)
    {
        var p = Pages.FirstOrDefault();
        return p != null && p.sceneInfo.TryGetValue(name, out string v) ? v : null;
    }

    /// <summary>第一个打开的页面 (这次加载以来) 执行过的脚本, 按顺序 (AddJavaScript 和 EvaluateJavaScript); 没有页面为空.</summary>
    public static IList<string> HostScripts { get { var p = Pages.FirstOrDefault(); return p == null ? new List<string>() : p.scripts.ToList(); } }

    /// <summary>有打开的页面在显示.</summary>
    public static bool HostVisible { get { return Pages.Any(p => p.visible); } }

    /// <summary>页面发来一条消息 (如 "dorritor://loadAllBlocks"): 注册过这个 scheme 的页面收到.</summary>
    public static void HostMessage(string url)
    {
        var message = new UniWebViewMessage(url);
        foreach (var p in Pages)
            if (p.schemes.Contains(message.Scheme) && p.OnMessageReceived != null) p.OnMessageReceived(p, message);
    }
}
