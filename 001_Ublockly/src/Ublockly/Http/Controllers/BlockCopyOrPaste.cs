/*
 * Editor clipboard endpoint: actionType 0 stores the posted BlockText in a static field, and any
 * other value returns it. All requests share that text until the next store.
 */
using UblocklyEditor.Http;
using SimpleJSON;

namespace Ublockly.Http.Controllers
{
    /// <summary>
    /// 一键拷贝、粘贴块
    /// </summary>
    [Controller("/app/BlockCopyOrPaste")]
    public class BlockCopyOrPaste : JSONController
    {
        static string BlockText = null;
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            var actionType = jsonR["actionType"].AsInt;
            var retJson = new JSONObject();
            retJson["result"] = 1;
            if (actionType == 0)
            {
                BlockText = jsonR["BlockText"].Value;
            }
            else
            {
                // This is null until something has been stored.
                retJson["BlockText"] = BlockText;
            }
 
            return retJson;
        }
    }
}
