/*
 * Describes a type's public members for the editor. DoRequest resolves the type by full name
 * through TypeUtil. BuildMethodList and BuildFieldList then turn its methods and fields into JSON
 * arrays, each entry built by a Make…JSONObject helper and tagged with its MemberType. Generic
 * methods and methods with a generic parameter type are left out.
 */
using SimpleJSON;
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Ublockly;

namespace UblocklyEditor.Http.Controllers
{
    [Controller("/app/GetTypeInfo")]
    public class GetTypeInfos : JSONController
    {
        public override JSONNode DoRequest(JSONNode jsonR, string url)
        {

            string typeFn = jsonR["typeFullname"].Value;
            Type currentType = TypeUtil.FindTypeByFullname(typeFn, true);
            JSONNode returnJson = new JSONObject();
            returnJson["result"] = 1;
            returnJson["Fullname"] = typeFn;
            // GetMethods and GetFields without binding flags return public members, both instance
            // and static, including inherited ones.
            MethodInfo[] methodInfos = currentType.GetMethods();
            returnJson["Methods"] = BuildMethodList(methodInfos);
            FieldInfo[] fieldInfos = currentType.GetFields();
            returnJson["Fields"] = BuildFieldList(fieldInfos);
            return returnJson;
        }

        private JSONNode BuildFieldList(FieldInfo[] fieldInfos)
        {
            JSONArray returnJson = new JSONArray();
            foreach (FieldInfo memberInfo in fieldInfos)
            {
                JSONObject json = MakeFieldInfoJSONObject(memberInfo);
                if (json != null)
                {
                    json["MemberType"] = memberInfo.MemberType.ToString();
                    returnJson.Add(json);
                }

            }
            return returnJson;
        }

        private JSONNode BuildMethodList(MethodInfo[] methodInfos)
        {
            JSONArray returnJson = new JSONArray();

            foreach (MethodInfo memberInfo in methodInfos)
            {
                JSONObject json = MakeMethodInfoJSONObject(memberInfo);
                // A null object means the method was filtered out, so it is simply not listed.
                if (json != null)
                {
                    json["MemberType"] = memberInfo.MemberType.ToString();
                    returnJson.Add(json);
                }

            }
            return returnJson;
        }

        private JSONObject MakeFieldInfoJSONObject(FieldInfo mInfo)
        {
            JSONObject jSONObject = new JSONObject();
            jSONObject["Name"] = mInfo.Name;
            jSONObject["Type"] = mInfo.FieldType.FullName;
            jSONObject["DeclaringType"] = mInfo.DeclaringType.FullName;
            return jSONObject;
        }

        /// <summary>
        /// Returns null for generic methods and for methods with a generic parameter type such as
        /// List&lt;int&gt;. Otherwise it records the name, declaring type, return type, parameter
        /// types and a display signature.
        /// </summary>
        private JSONObject MakeMethodInfoJSONObject(MethodInfo mInfo)
        {
            if (mInfo.IsGenericMethod)
            {
                return null;
            }
            StringBuilder stringBuilder = new StringBuilder(mInfo.Name).Append("(");
            JSONObject jSONObject = new JSONObject();
            jSONObject["Name"] = mInfo.Name;
            jSONObject["DeclaringType"] = mInfo.DeclaringType.FullName;
            // Return types that Util.IsNumericType accepts are reported as System.Single instead
            // of their own name.
            jSONObject["Type"] = (Util.IsNumericType(mInfo.ReturnType) ? typeof(float).FullName : mInfo.ReturnType.FullName);
            jSONObject["Parameters"] = new JSONArray();
            ParameterInfo[] parameters = mInfo.GetParameters();
            bool flag = true;
            ParameterInfo[] array = parameters;
            foreach (ParameterInfo parameterInfo in array)
            {
                if (parameterInfo.ParameterType.IsGenericType)
                {
                    return null;
                }
                // flag marks the first parameter so that commas go only between parameters. For
                // example, Add(int,int) becomes "Add(System.Int32,System.Int32)".
                if (flag)
                {
                    flag = false;
                }
                else
                {
                    stringBuilder.Append(",");
                }
                JSONObject jSONObject2 = new JSONObject();
                jSONObject2["Type"] = parameterInfo.ParameterType.FullName;
                stringBuilder.Append(parameterInfo.ParameterType.FullName);
                jSONObject["Parameters"].Add(jSONObject2);
            }
            jSONObject["ShowName"] = stringBuilder.Append(")").ToString();
            return jSONObject;
        }
    }
}
