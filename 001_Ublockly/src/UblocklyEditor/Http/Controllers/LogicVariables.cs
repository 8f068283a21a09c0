/*
 * Lists the variables of a logic found by its SN. GetVariables yields pairs of name and type full
 * name, and each pair becomes an entry with those two values and a display name.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using Ublockly;

namespace UblocklyEditor.Http.Controllers
{
    /// <summary>
    /// 获取Scrpt中的所有变量
    /// </summary>
    [Controller("/app/LogicVariables")]
    public class LogicVariables : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            string logic = jsonR["logic"].Value;

            Logic logicInstance = UBlocklyManager.GetSNManager().GetObjectBySN<Logic>(logic);
            if (logicInstance == null)
            {
                // Unknown SNs throw, as in LogicArguments.
                throw new Exception("找不到指定的Logic" + logic);
            }
            JSONNode varJsonArray = new JSONArray();
            foreach (KeyValuePair<string, string> kv in logicInstance.GetVariables())
            {
                JSONNode varItem = new JSONObject();
                varItem["name"] = kv.Key;
                varItem["type"] = kv.Value;
                ScriptableTypeInfo lost = TypeManager.GetInstance().FindTypeByFullName(kv.Value);
                // Unresolved type names are kept and shown as Lost Type rather than dropped, so
                // every variable of the logic appears in the reply.
                varItem["typeShowName"] = lost == null ? "Lost Type" : lost.name;
                varJsonArray.Add(varItem);
            }

            JSONObject logicJson = new JSONObject();
            logicJson["result"] = 1;
            logicJson["variables"] = varJsonArray;


            return logicJson;
        }
    }
}
