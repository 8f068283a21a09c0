/*
 * Dumps every registered function library with its functions and custom data types. The libraries
 * come from the SN manager. Each becomes an object with its comment, SN and name, a Functions
 * array of SN, name, comment and return type entries, and a CustomTypes array of SN, name and
 * definition entries.
 */
using SimpleJSON;
using Ublockly;

namespace UblocklyEditor.Http.Controllers
{
    /// <summary>
    /// 获取所有的函数
    /// </summary>
    [Controller("/app/ListAllLibraries")]
    public class ListAllLibraries : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {

            JSONArray libArray = new JSONArray();
            UFunctionLibrary[] list = UBlocklyManager.GetSNManager().GetAll<UFunctionLibrary>();

            foreach (UFunctionLibrary library in list)
            {

                JSONObject libItem = new JSONObject();

                libItem["Comment"] = library.Comment;
                libItem["SN"] = library.GetSN();
                libItem["Name"] = library.name;
                //Functions
                JSONArray functionArray = new JSONArray();
                foreach (UFunction function in library.GetFunctions())
                {
                    JSONObject funcItem = new JSONObject();
                    funcItem["SN"] = function.GetSN();
                    funcItem["Name"] = function.Name;
                    funcItem["Comment"] = function.Comment;
                    // An empty return type name marks a function without a return value, the same
                    // test CallUFunctionBuilder uses to tell the two kinds apart.
                    funcItem["ReturnType"] = function.ReturnTypeFullName;
                    functionArray.Add(funcItem);
                }
                libItem["Functions"] = functionArray;

                //CustomTypes
                JSONArray customArray = new JSONArray();
                foreach (CustomDataType cdt in library.GetCustomDataTypes())
                {
                    JSONObject cdtItem = new JSONObject();
                    cdtItem["SN"] = cdt.GetSN();
                    cdtItem["Name"] = cdt.Name;
                    // The definition is assigned as-is, whereas CustomDataTypesLoad substitutes an
                    // empty array when the JSON is null.
                    cdtItem["Definition"] = cdt.Json;
                    customArray.Add(cdtItem);
                }

                libItem["CustomTypes"] = customArray;
                libArray.Add(libItem);
            }

            JSONObject jsonR2 = new JSONObject();
            jsonR2["result"] = 1;
            jsonR2["libs"] = libArray;

            return jsonR2;
        }
    }
}
