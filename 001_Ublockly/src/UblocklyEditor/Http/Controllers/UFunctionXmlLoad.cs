/*
 * Returns a function's saved block XML: the function SN names both the .usrc file and the key
 * inside it. An empty SN, a missing file or key, or empty XML all give result 0.
 */
using Ublockly;

namespace UblocklyEditor.Http.Controllers{
    [Controller("/app/UFunctionXmlLoad")]
    public class UFunctionXmlLoad:JSONController{
        public override SimpleJSON.JSONNode DoRequest(SimpleJSON.JSONNode jsonR, string url){
            var funcSN = jsonR["function"].Value;
            SimpleJSON.JSONNode result = new SimpleJSON.JSONObject();
            if(string.IsNullOrEmpty(funcSN)){
                result["result"]=0;
            }else{
                string xmldata = HttpUtil.LoadData(funcSN,funcSN);
                if(string.IsNullOrEmpty(xmldata)){
                    result["result"]=0;
                }else{
                    result["result"]=1;
                    result["xml"]=xmldata;
                }
            }
            return result;
        }
    }
}
