/*
 * Returns the block XML stored for a state: HttpUtil.LoadData reads key state from the .usrc file
 * named by the logic SN, giving result 1 with xml, or result 0 when nothing is found.
 */
using Ublockly;

namespace UblocklyEditor.Http.Controllers{
    [Controller("/app/StateXmlLoad")]
    public class StateXmlLoad:JSONController{
        public override SimpleJSON.JSONNode DoRequest(SimpleJSON.JSONNode jsonR, string url){
            var logic_sn = jsonR["logic"].Value;
            var state_sn = jsonR["state"].Value;
            SimpleJSON.JSONNode result = new SimpleJSON.JSONObject();
            string xmldata = HttpUtil.LoadData(logic_sn,state_sn);
            if(xmldata!=null){
                result["result"]=1;
                result["xml"]=xmldata;
            }else{
                result["result"]=0;
            }
            return result;
        }
    }
}
