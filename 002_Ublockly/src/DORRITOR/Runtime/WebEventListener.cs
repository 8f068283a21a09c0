/*
 * Prepares the web editor once its page loads: OnPageLoaded, reached by WebCtrl's SendMessage,
 * injects the block definitions from BlockToJavascript, and after the page answers,
 * SubmitActorsToBlockly refreshes the animation, audio and trigger lists and sends the scene's
 * actors before calling OnBlocksLoaded.
 */
using System;
using UnityEngine;
using UblocklyEditor;
using SimpleJSON;
using Ublockly;

namespace DORRITOR.Runtime
{
    public class WebEventListener : MonoBehaviour
    {
        static Action es;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }


        private void SubmitActorsToBlockly(WebCtrl webCtrl)
        {
            BlocklyUIManager.Instance.RefreshAnimList(gameObject, () => { });
            BlocklyUIManager.Instance.RefreshAuidoList(null);
            BlocklyUIManager.Instance.RefreshTriggerList(null);
            GameObject[] findArr = GameObject.FindGameObjectsWithTag("BlocklyTarget");
            // Each object tagged BlocklyTarget becomes a [name, name] pair: objects A and B give
            // SceneInfo.actors = [["A","A"],["B","B"]]; and none gives an empty array.
            string js = "SceneInfo.actors = [";
            for (int i = 0; i < findArr.Length; i++)
            {
                GameObject finded = findArr[i];
                js += "[\"" + finded.name + "\",\"" + finded.name + "\"]";
                if (i != findArr.Length - 1)
                {
                    js += ",";
                }
            }
            js += "];";
            // OnBlocksLoaded runs only after the actors assignment has returned, so the page has
            // the list first.
            webCtrl.EvaluateJavaScript(js, (x) =>
            {
                webCtrl.EvaluateJavaScript("OnBlocksLoaded();", null);
            });

        }




        /// <summary>
        /// Page loaded callback.
        /// </summary>
        /// <param name="webCtrl"></param>
        public void OnPageLoaded(WebCtrl webCtrl)
        {
            Debug.Log("PageFinished.");

            string loadInstruction = BlockToJavascript.ToJS();
            webCtrl.EvaluateJavaScript(loadInstruction, payload =>
            {
                SubmitActorsToBlockly(webCtrl);
            });
        }
    }
}
