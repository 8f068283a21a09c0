/*
 * Bridges Unity and the Blockly web page through a WebCtrlSpec, here a UniWebViewCtrl. Outgoing
 * JavaScript can carry a callback, kept under the sequence number the spec returns; the page's
 * answer comes back through EvaluateJavaScriptFinishedJSON, which hands the result to that
 * callback and drops it. Page requests enter through CallFunction and reach a named GameObject by
 * SendMessage, and OnPageLoaded forwards the load event to the reference RectTransform's object.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Ublockly;
using UblocklyEditor;

namespace DORRITOR.Runtime
{
    public class WebCtrl : MonoBehaviour
    {
        public Text text;
        [NonSerialized]
        WebCtrlSpec webCtrlSpec;

        /// <summary>
        /// Pending callbacks keyed by the spec's sequence number; an entry lives only until its
        /// result arrives.
        /// </summary>
        private Dictionary<long, Action<string>> callbacks = new Dictionary<long, Action<string>>();
        public Text text7;
        [SerializeField]
        public RectTransform referenceRectTransform;
        void Start()
        {
            // Init, Start and Open must run in this order; Update skips the spec until it exists.
            webCtrlSpec = new UniWebViewCtrl();
            webCtrlSpec.text = text;
            webCtrlSpec.WebCtrl = this;
            webCtrlSpec.Init(referenceRectTransform.gameObject);
            webCtrlSpec.Start(this.gameObject);
            webCtrlSpec.Open(webCtrlSpec.InStreamingAssetsPath("local_www/index.html"));


            // Test async calling
            EvaluateJavaScriptOut("Unity.loadProjectInfo", s =>
            {
                text7.text = s;
                Debug.Log(s);
            });
        }

        public void EvaluateJavaScript(string js)
        {
            EvaluateJavaScript(js, null);
        }
        public void EvaluateJavaScriptOut(string js)
        {
            EvaluateJavaScriptOut(js, null);
        }

        public void EvaluateJavaScript(string js, Action<string> cb)
        {
            Debug.Log("EvaluateJavaScript:\n" + js);
            if (cb == null)
            {
                webCtrlSpec.EvaluateJavaScript(js, false);
            }
            else
            {
                // Dictionary.Add throws if the spec hands out a sequence number that is still
                // pending.
                long seq = webCtrlSpec.EvaluateJavaScript(js, true);
                callbacks.Add(seq, cb);
            }
        }
        public void EvaluateJavaScriptOut(string js, Action<string> cb)
        {
            Debug.Log("EvaluateJavaScriptOut:\n" + js);
            if (cb == null)
            {
                webCtrlSpec.EvaluateJavaScriptOut(js, false);
            }
            else
            {
                long seq = webCtrlSpec.EvaluateJavaScriptOut(js, true);
                callbacks.Add(seq, cb);
                Debug.Log("add callback seq:" + seq + " by:" + js);
            }
        }

        public void HideUnity()
        {
            EvaluateJavaScriptOut("Unity.hide();");
        }

        public void Refresh()
        {
            webCtrlSpec.Refresh();
        }

        public void EvaluateJavaScriptFinishedJSON(string jsonstr)
        {
            // Expects text like {"seq":3,"result":"abc"}; result is the JSON text of the node, so
            // a string keeps its quotes and reaches the callback as "abc" with quotes.
            JSONNode j = JSON.Parse(jsonstr);
            // seq is read as an int and widened to long to match the callback keys.
            long seq = j["seq"].AsInt;
            string result = j["result"].ToString();

            Debug.Log(result + " from " + jsonstr);
            Debug.Log(j.ToString());

            EvaluateJavaScriptFinished(seq, result);
        }

        public void CallFunction(string jsonstr)
        {
            Debug.Log("CallFunction:" + jsonstr);
            // Expects {dorritorId, data:{GameObject, func, arg, callbackIndex}}; the receiver gets
            // a WebRequest it can answer through WebRequest.Return.
            JSONObject j = JSONNode.Parse(jsonstr).AsObject;
            
            int id = j["dorritorId"].AsInt;
			
            JSONNode data = j["data"];
			
            string objName = data["GameObject"];
			
            string func = data["func"];

			JSONNode funcArg = data["arg"];
            WebRequest request = new WebRequest(id, objName, func, funcArg, this);

            // Without callbackIndex the request keeps CallbackIndex 0, and Return then sends
            // nothing back.
            if (data["callbackIndex"] != null)
            {
                int cbIndex = data["callbackIndex"].AsInt;
                request.CallbackIndex = cbIndex;
            }

            // GameObject.Find only finds active objects; an unknown or inactive name is logged and
            // the request dropped.
            GameObject go = GameObject.Find(objName);
            if (!go)
            {
                Debug.Log("Can't find game object named " + objName);
                return;
            }
            // RequireReceiver makes Unity log an error if no component on the object has a method
            // named func.
            go.SendMessage(func, request, SendMessageOptions.RequireReceiver);
        }



        /// <summary>
        /// Runs and removes the callback registered for seq.
        /// </summary>
        /// <param name="seq">seq</param>
        /// <param name="result">result</param>
        public void EvaluateJavaScriptFinished(long seq, string result)
        {
            if (callbacks.TryGetValue(seq, out Action<string> cb))
            {
                callbacks.Remove(seq);
                cb(result);
                Debug.Log("callback:" + seq + ":" + result);
            }
            else
            {
                Debug.LogWarning("can't find seq:" + seq);
            }

        }
        /// <summary>
        /// Page loaded callback.
        /// </summary>
        public void OnPageLoaded()
        {
            // A receiver such as WebEventListener.OnPageLoaded on that object gets this WebCtrl as
            // its argument.
            referenceRectTransform.gameObject.SendMessage("OnPageLoaded", this);
        }

        public void Log(string log)
        {
            webCtrlSpec.Log(log);
        }

        // Update is called once per frame
        void Update()
        {
            if (webCtrlSpec != null)
            {
                webCtrlSpec.Update();
            }
        }

        public void Show()
        {
            webCtrlSpec.Show();
        }

        public void Hide()
        {
            webCtrlSpec.Hide();
        }
    }
}
