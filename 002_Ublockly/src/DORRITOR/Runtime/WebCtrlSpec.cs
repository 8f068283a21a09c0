/*
 * Abstract web view backend that WebCtrl drives; subclasses load the page, run JavaScript and
 * return a sequence number for each call, which WebCtrl uses as the callback key when a reply is
 * wanted.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DORRITOR.Runtime
{
    public abstract class WebCtrlSpec
    {
        public WebCtrl WebCtrl;
        public abstract void Init(GameObject gameObject);
        public abstract void Start(GameObject listener);
        public abstract void Open(string url);
        public abstract void Update();
        public abstract void Destory();
        public abstract void Show();
        public abstract void Hide();
        public abstract long EvaluateJavaScript(string js,bool sendMessage);
        public abstract long EvaluateJavaScriptOut(string js,bool sendMessage);
        public abstract string InStreamingAssetsPath(string suburl);

        public Text text;

        //Output log to Unity3D
        public void Log(string log)
        {
            // Writes only when a Text is assigned, appending one line per call.
            if (text)
            {
                text.text += log + "\n";
            }
        }

        public virtual void Refresh()
        {
            // Reloads the page through JavaScript without asking for a reply.
            EvaluateJavaScript("location.reload(true);", false);
        }
    }

}
