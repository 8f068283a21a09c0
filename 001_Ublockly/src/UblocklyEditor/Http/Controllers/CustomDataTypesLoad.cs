/*
 * Lists the custom data types visible to a logic or to one library. A non-empty logic SN takes
 * precedence and collects the types from each of the logic's function libraries. Otherwise a
 * non-empty library SN lists that library alone, and with neither the reply holds an empty cdts
 * array. AddLib turns each type into one JSON object.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using Ublockly;

namespace UblocklyEditor.Http.Controllers
{
    /// <summary>
    /// 加载所有的自定义数据类型
    /// </summary>
    [Controller("/app/CustomDataTypesLoad")]
    public class CustomDataTypesLoad : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            string logicSN = jsonR["logic"].Value;
            string librarySN = jsonR["library"].Value;

            JSONArray cdtJson = new JSONArray();
            if (!string.IsNullOrEmpty(logicSN))
            {

                Logic logic = UBlocklyManager.GetSNManager().GetObjectBySN<Logic>(logicSN);
                if (logic == null)
                {
                    // An SN that resolves to nothing throws rather than returning an empty list.
                    throw new Exception("找不到指定的Logic" + logicSN);
                }
                foreach (UFunctionLibrary library in logic.FuncitonLibs)
                {
                    AddLib(cdtJson, library);
                }
            }else if (!string.IsNullOrEmpty(librarySN))
            {
                UFunctionLibrary library = UBlocklyManager.GetSNManager().GetObjectBySN<UFunctionLibrary>(librarySN);
                if (library == null)
                {
                    throw new Exception("找不到指定的library" + librarySN);
                }
                AddLib(cdtJson, library);
            }

            JSONObject jsonResult = new JSONObject();
            jsonResult["result"] = 1;
            jsonResult["cdts"] = cdtJson;

            return jsonResult;
        }

        /// <summary>
        /// Appends one object per custom data type of library, tagged with the library's name and
        /// SN so entries from several libraries stay distinguishable. Null libraries are skipped.
        /// </summary>
        private void AddLib(JSONArray cdtArray, UFunctionLibrary library)
        {
            if (library == null)
            {
                return;
            }
            List<CustomDataType> cdtList = library.GetCustomDataTypes();
            foreach (CustomDataType cdt in cdtList)
            {
                JSONObject cdtJson = new JSONObject();
                cdtJson["library"] = library.name;
                cdtJson["librarySN"] = library.GetSN();
                cdtJson["name"] = cdt.Name;
                cdtJson["SN"] = cdt.GetSN();
                // Every entry gets a definition: a type without JSON receives an empty array.
                if (cdt.Json != null)
                {
                    cdtJson["definition"] = cdt.Json;
                }
                else
                {
                    cdtJson["definition"] = new JSONArray();
                }

                cdtArray.Add(cdtJson);
            }
        }
    }
}
