/*
 * Carries one call from the page to a GameObject method and lets the receiver reply through the
 * WebCtrl that created it.
 */
using SimpleJSON;
using UnityEngine;

namespace DORRITOR.Runtime
{
    /// <summary>
    /// Web request from JS library
    /// </summary>
    public class WebRequest
    {
        private int dorritorId;
        private string objName;
        private string func;
        private JSONNode funcArg;
        private WebCtrl webCtrl;

        public WebRequest(int dorritorId, string objName, string func, JSONNode funcArg, WebCtrl webCtrl)
        {
            this.dorritorId = dorritorId;
            this.objName = objName;
            this.func = func;
            this.funcArg = funcArg;
            this.webCtrl = webCtrl;
        }

        /// <summary>
        /// Set by WebCtrl.CallFunction from data.callbackIndex; stays 0 when that is absent.
        /// </summary>
        public int CallbackIndex { get; internal set; }

        internal void Return(JSONObject j)
        {
            // Replies only when a positive callback index was given; for index 5 and {"ok":1} the
            // page runs DORRITOR._FunctionCallback(5,{"ok":1}).
            if (CallbackIndex > 0)
            {
                webCtrl.EvaluateJavaScript("DORRITOR._FunctionCallback(" + CallbackIndex + "," + j.ToString() + ")");
            }
        }
        public override string ToString()
        {
            return "WebRequest from " + dorritorId + " to " + objName + "." + func + "(" + (string)funcArg + ") -> " + CallbackIndex;
        }
    }
}
