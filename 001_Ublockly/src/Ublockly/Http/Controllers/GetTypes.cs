/*
 * Lists the base scriptable types as {result: 1, types: [...]}. Each entry gives the type's full
 * .NET name and its display name, in the order TypeManager keeps them.
 */
using UblocklyEditor.Http;
using SimpleJSON;
using System.Collections.Generic;

namespace Ublockly.Http.Controllers
{
    [Controller("/app/GetTypes")]
    public class GetTypes : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            JSONArray jsonArray = new JSONArray();
            List<ScriptableTypeInfo> infos = TypeManager.GetInstance().BaseTypeInfo;
            foreach (var type in infos)
            {
                var fullNameJSON = new JSONObject();
                fullNameJSON["fullname"] = type.type.FullName;
                fullNameJSON["name"] = type.name;
                jsonArray.Add(fullNameJSON);
            }
         
            JSONObject json = new JSONObject();
            // result is 1 even when the types list is empty.
            json["result"] = 1;
            json["types"] = jsonArray;
            return json;
        }
    }
}
