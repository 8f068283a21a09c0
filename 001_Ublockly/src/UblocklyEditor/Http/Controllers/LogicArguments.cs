/*
 * Lists the arguments declared by a logic found by its SN. Each entry gives the argument's name,
 * type full name, array and nullability flags, and a display name.
 */
using SimpleJSON;
using System;
using Ublockly;

namespace UblocklyEditor.Http.Controllers
{
    /// <summary>
    /// 获取Scrpt中的所有参数
    /// </summary>
    [Controller("/app/LogicArguments")]
    public class LogicArguments : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            string logic = jsonR["logic"].Value;

            Logic logicInstance = UBlocklyManager.GetSNManager().GetObjectBySN<Logic>(logic);
            // An unknown SN throws instead of returning an empty list.
            if (logicInstance == null)
            {
                throw new Exception("找不到指定的Logic" + logic);
            }

            JSONArray arguemnts = new JSONArray();
            foreach (ArgumentInfo arg in logicInstance.GetArguments())
            {
                JSONObject argItem = new JSONObject();
                argItem["name"] = arg.Name;
                argItem["type"] = arg.TypeName;
                argItem["isArray"] = arg.IsArray;
                argItem["allowNull"] = arg.AllowNull;
                ScriptableTypeInfo lost = TypeManager.GetInstance().FindTypeByFullName(arg.TypeName);
                // A type name that TypeManager cannot resolve still yields an entry, with the
                // display name Lost Type, so every argument appears in the reply.
                argItem["typeShowName"] = lost == null ? "Lost Type": lost.name;
                arguemnts.Add(argItem);
            }

            JSONObject argsJson = new JSONObject();
            argsJson["result"] = 1;
            argsJson["arguments"] = arguemnts;

            return argsJson;
        }
    }
}
