/*
 * Answers whether a value of one type can be assigned to another. The request's first element
 * names the source type and the second names the target. Both are resolved by full name across
 * every loaded assembly.
 */
using SimpleJSON;
using System;
using System.Reflection;

namespace UblocklyEditor.Http.Controllers
{
    /// <summary>
    /// 检测data1类型是否可以转换到data2
    /// </summary>
    [Controller("/app/CheckType")]
    public class CheckType : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {
            string toChecktype = (string)jsonR[0];
            string targetType = (string)jsonR[1];


            Type type1 = null;
            Type type2 = null;

            bool checkResult = false;



            Assembly[] assemblyArray = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in assemblyArray)
            {
                // Each type keeps the first assembly that defines it, and the scan stops once both
                // types are found.
                type1 = type1 == null ? assembly.GetType(toChecktype) : type1;
                type2 = type2 == null ? assembly.GetType(targetType) : type2;
                if (type2 != null && type1 != null)
                {
                    break;
                }
            }

            // An unresolved name gives false instead of an error, and the reply always carries
            // result 1.
            if (type2 == null || type1 == null)
            {
                checkResult = false;
            }
            else
            {
                checkResult = type2.IsAssignableFrom(type1);
            }


            string resultStr = "{\"result\":1,\"checkResult\":" + (checkResult ? "true" : "false") + "}";
            JSONNode resultJson = JSON.Parse(resultStr);
            return resultJson;
        }
    }
}
