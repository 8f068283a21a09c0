/*
 * Wraps a UniWebView component as a WebCtrlSpec: Init stores the host GameObject, and Start must
 * follow to add and configure the web view, size it by that object's RectTransform and hook its
 * page-finished and message events. Page messages arrive through registered URL schemes and are
 * dispatched by path to handlers in a dictionary. Update, called repeatedly, resizes the view when
 * the rect changes. JavaScript evaluation hands out increasing sequence numbers so results can be
 * reported to WebCtrl under that number.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UblocklyEditor;
using UnityEngine;

namespace DORRITOR.Runtime
{
    class UniWebViewCtrl : WebCtrlSpec
    {
        /// <summary>
        /// Created in Start; Open, Show, Hide, Update and EvaluateJavaScript dereference it, so
        /// they need Start to have run.
        /// </summary>
        UniWebView webView;
        RectTransform RectTransform;
        /// <summary>
        /// Last seen size; Update compares against it so UpdateFrame runs only when the size
        /// changes.
        /// </summary>
        Rect Rect;
        private Dictionary<string, UniWebView.MessageReceivedDelegate> MsgHandlers;
        private GameObject gameObj;
        private GameObject listener;
        /// <summary>
        /// Shared by both evaluate methods; pre-increment makes the first id 1, while -1 marks "no
        /// callback".
        /// </summary>
        private long seq = 0;

        public override void Init(GameObject gameObj)
        {
            this.gameObj = gameObj;
        }
        public override void Start(GameObject listener)
        {
            this.listener = listener;
            // Exceptions are logged and swallowed, so Start returns normally even if setup stopped
            // partway.
            try
            {
                // Built before events are hooked at the end, so no message can arrive before the
                // dictionary exists.
                InitMsgHandlers();

                RectTransform = gameObj.GetComponent<RectTransform>();
                webView = gameObj.AddComponent<UniWebView>();
                // Page scripts can see " UBlockly" at the end of navigator.userAgent.
                webView.SetUserAgent(webView.GetUserAgent() + " UBlockly");

                UniWebView.SetWebContentsDebuggingEnabled(true);
                UniWebView.SetAllowInlinePlay(true);
                UniWebView.SetAllowAutoPlay(true);
                UniWebView.SetAllowJavaScriptOpenWindow(true);

                webView.SetZoomEnabled(false);
                webView.SetBackButtonEnabled(false);
                webView.SetUseWideViewPort(true);
                webView.SetBouncesEnabled(false);

                webView.ReferenceRectTransform = RectTransform;
                Rect = RectTransform.rect;

                // Navigations using these schemes raise OnMessageReceived instead of loading,
                // including ordinary https links.
                webView.AddUrlScheme("dorritor");
                webView.AddUrlScheme("https");

                webView.OnMessageReceived += OnMessageReceived;
                webView.OnPageFinished += OnPageFinished;
            }
            catch (Exception e)
            {
                Log(e.Message);
            }
        }

        private void OnPageFinished(UniWebView webView, int statusCode, string url)
        {
            // Unity null check; with no listener the event is dropped.
            if (listener)
            {
                listener.SendMessage("OnPageLoaded");
            }
        }

        /// <summary>
        /// set up handler functions.
        /// </summary>
        private void InitMsgHandlers()
        {
            MsgHandlers = new Dictionary<string, UniWebView.MessageReceivedDelegate>();
            MsgHandlers.Add("loadAllBlocks", BlocklyBlocks);
        }

        private void BlocklyBlocks(UniWebView webView, UniWebViewMessage message)
        {
            string loadInstruction = BlockToJavascript.ToJS();
            webView.AddJavaScript(loadInstruction, payload =>
            {
                // "0" means the injected script succeeded, so the page's OnBlocksLoaded only runs
                // after the blocks are defined.
                if (payload.resultCode == "0")
                {
                    webView.EvaluateJavaScript("OnBlocksLoaded();", null);
                }
                else
                {
                    Log(payload.resultCode);
                }
            });
        }

        private void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
        {
            Log(message.ToString());

            if (MsgHandlers.TryGetValue(message.Path, out UniWebView.MessageReceivedDelegate h))
            {
                h(webView, message);
            }
            else
            {
                webView.EvaluateJavaScript("alert(\"" + message.Path + "\");", null);
                Log("Can't find path:" + message.Path);
            }
        }

        public override void Update()
        {
            // Rect is a struct, so this compares position and size by value.
            if (Rect != RectTransform.rect)
            {
                Rect = RectTransform.rect;
                webView.UpdateFrame();
            }
        }

        public override string InStreamingAssetsPath(string suburl)
        {
            return UniWebViewHelper.StreamingAssetURLForPath(suburl);
        }

        public override void Open(string url1)
        {
            webView.Load(url1);
        }

        public override void Destory()
        {
            webView.Stop();
            webView.Hide();
        }
        public override void Show()
        {
            webView.Show();
        }

        public override void Hide()
        {
            webView.Hide();
        }

        public override long EvaluateJavaScriptOut(string js, bool SendMessage)
        {
            UnityEngine.Debug.Log("can't run.");
            // 每次一个新序号, 调用方按序号登记回调
            return ++seq;
        }

        public override long EvaluateJavaScript(string js, bool SendMessage)
        {

            // The result is wrapped in double quotes and reported under the returned id, e.g. the
            // third call returns 3 and data abc is sent as (3, "\"abc\"").
            if (SendMessage)
            {

                // Captured locally so the callback reports its own id even if later calls advance
                // seq first.
                long s = ++seq;
                webView.EvaluateJavaScript(js, payload =>
                {
                    WebCtrl.EvaluateJavaScriptFinished(s, "\"" + payload.data + "\"");
                });
                return s;
            }
            else
            {
                webView.EvaluateJavaScript(js, null);
                return -1;
            }
        }
    }
}
