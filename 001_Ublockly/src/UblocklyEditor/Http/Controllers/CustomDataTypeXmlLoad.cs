/*
 * Returns the stored XML for a custom data type, found through HttpUtil.LoadData by the request's
 * library and cdt values. Result 1 carries the XML, and result 0 means LoadData returned null.
 */
using SimpleJSON;

namespace UblocklyEditor.Http.Controllers
{
    /// <summary>
    /// 加载自定义数据类型的自定义部分
    /// </summary>
    [Controller("/app/CustomDataTypeXmlLoad")]
    public class CustomDataTypeXmlLoad : JSONController
    {

        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            string library = jsonR["library"].Value;
            string cdt = jsonR["cdt"].Value;

            JSONNode json = new JSONObject();


            string xmlStr = HttpUtil.LoadData(library, cdt);
            if (xmlStr != null)
            {
                json["result"] = 1;
                json["xml"] = xmlStr;
            }
            else
            {
                json["result"] = 0;
            }

            return json;
        }
    }
}
