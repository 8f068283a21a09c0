// Stand-in of the ShareSDK share/sign-in SDK (cn.sharesdk.unity3d: ShareSDK, ShareContent, ResponseState, PlatformType, MiniJSON): a plain stand-in, answers as a device with no share or QQ app installed.
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState { Begin, Success, Fail, Cancel }

    public enum PlatformType { Unknown, QQ }

    /// <summary>要分享的内容: 各项记在一张表里.</summary>
    public class ShareContent
    {
        readonly Hashtable content = new Hashtable();
        public void SetText(string v) { content["text"] = v; }
        public void SetImageUrl(string v) { content["imageUrl"] = v; }
        public void SetTitle(string v) { content["title"] = v; }
        public void SetTitleUrl(string v) { content["titleUrl"] = v; }
        public void SetSite(string v) { content["site"] = v; }
        public void SetSiteUrl(string v) { content["siteUrl"] = v; }
        public void SetUrl(string v) { content["url"] = v; }
        public void SetComment(string v) { content["comment"] = v; }
        public void SetMusicUrl(string v) { content["musicUrl"] = v; }
        public void SetShareType(int v) { content["type"] = v; }
        public void SetHidePlatforms(string[] v) { content["hidePlatforms"] = v; }
    }

    /// <summary>
    /// 分享和登录. 这台设备上没有可分享的应用, 也没有 QQ: 分享, 授权, 取用户信息都立即以失败回答,
    /// 从来没有授权过.
    /// </summary>
    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler shareHandler;
        public EventHandler authHandler;
        public EventHandler showUserHandler;

        int reqID;

        /// <summary>失败的回答; 错误写在调用方读的键下.</summary>
        static Hashtable Error(string message)
        {
            return new Hashtable { { "error_mag", message } };
        }

        /// <summary>
        /// Ignores its arguments and shows no menu, calling shareHandler at once with Fail; the
        /// real SDK opens a platform menu at x, y and reports the outcome through shareHandler
        /// afterwards.
        /// </summary>
        public void ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y)
        {
            if (shareHandler != null) shareHandler(++reqID, ResponseState.Fail, PlatformType.Unknown, Error("没有可以分享的应用"));
        }

        public void Authorize(PlatformType platform)
        {
            if (authHandler != null) authHandler(++reqID, ResponseState.Fail, platform, Error(platform + " 客户端未安装"));
        }

        /// <summary>
        /// Fixed false here; the real SDK reports whether the platform holds a stored
        /// authorization.
        /// </summary>
        public bool IsAuthorized(PlatformType platform) { return false; }

        /// <summary>
        /// Empty body: nothing is cleared, whereas the real SDK drops the stored authorization for
        /// the platform.
        /// </summary>
        public void CancelAuthorize(PlatformType platform) { }

        public void GetUserInfo(PlatformType platform)
        {
            if (showUserHandler != null) showUserHandler(++reqID, ResponseState.Fail, platform, Error(platform + " 没有授权"));
        }

        /// <summary>授权信息 (没有授权: 空表).</summary>
        public Hashtable GetAuthInfo(PlatformType platform) { return new Hashtable(); }
    }

    /// <summary>把表, 列表, 字符串, 数字, 布尔写成 JSON.</summary>
    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            var sb = new StringBuilder();
            Write(sb, json);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v)
        {
            switch (v)
            {
                case null: sb.Append("null"); break;
                case string s: WriteString(sb, s); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case IDictionary d:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry e in d)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteString(sb, e.Key.ToString());
                        sb.Append(':');
                        Write(sb, e.Value);
                    }
                    sb.Append('}');
                    break;
                case IEnumerable list:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (var item in list)
                    {
                        if (!firstItem) sb.Append(',');
                        firstItem = false;
                        Write(sb, item);
                    }
                    sb.Append(']');
                    break;
                case char c: WriteString(sb, c.ToString()); break;
                case int _: case long _: case short _: case byte _: case uint _: case ulong _: case float _: case double _: case decimal _:
                    sb.Append(((System.IConvertible)v).ToString(CultureInfo.InvariantCulture));
                    break;
                default: WriteString(sb, v.ToString()); break;
            }
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
