/*
 * Turns a JSON response body into a typed result object, choosing the target type from the
 * AnalysisType the request was started with, and maps it with LitJson's JsonMapper. Every type in
 * the switch is assignable to ResultBase, so callers receive one base type and cast it for the
 * specific fields. HttpConnect's request coroutines call ResultAnalysis with the downloaded text
 * once a request succeeds. The two generic helpers walk a model's public properties through
 * reflection and play no part in parsing.
 */
using System;
using UnityEngine;
using LitJson;
using System.Reflection;
public static class HttpAysResult {

   private static JsonData jsonData;
    public static ResultBase ResultAnalysis(string data, AnalysisType type)
    {
        // Starts as an empty ResultBase, so an AnalysisType missing from the switch returns this
        // empty object rather than null.
        ResultBase result = new ResultBase();
        // The field is static, so this fresh JsonData replaces the one from any earlier call.
        jsonData = new JsonData();
        Debug.Log("开始解析：" + data);
        switch (type)
        {
            case AnalysisType.Default:
                // The kinds that only need the shared base fields map straight to ResultBase:
                // Default, GetValidationCode, SendValidateCode, DoHomework, SaveFreeBuilding,
                // DeleteFreeModelMap, SaveStudentCode and ResetPwd. Nothing here catches an
                // exception from JsonMapper, so a failure to map the text reaches the caller.
                result = JsonMapper.ToObject<ResultBase>(data);
                break;

            case AnalysisType.Register:
                result = JsonMapper.ToObject<Register>(data);
                break;

            case AnalysisType.GetValidationCode:
                result = JsonMapper.ToObject<ResultBase>(data);
                break;
            case AnalysisType.SendValidateCode:
                result = JsonMapper.ToObject<ResultBase>(data);
                break;
            case AnalysisType.Login:
                result = JsonMapper.ToObject<Login>(data);
                break;
            case AnalysisType.UserInfo:
                result = JsonMapper.ToObject<UserInfo>(data);
                break;
            case AnalysisType.Questions:
                result = JsonMapper.ToObject<Questions>(data);
                break;
            case AnalysisType.HomeworkList:
                result = JsonMapper.ToObject<HomeworkList>(data);
                break;
            case AnalysisType.DoHomework:
                result = JsonMapper.ToObject<ResultBase>(data);
                break;
            case AnalysisType.GetFreeModelNames:
                result = JsonMapper.ToObject<FreeModelNames>(data);
                break;
            case AnalysisType.GetFreeBuilding:
                result = JsonMapper.ToObject<FreeBuilding>(data);
                break;
            case AnalysisType.SaveFreeBuilding:
                result = JsonMapper.ToObject<ResultBase>(data);
                break;
            case AnalysisType.DeleteFreeModelMap:
                result = JsonMapper.ToObject<ResultBase>(data);
                break;
            case AnalysisType.GetCourseInfo:
                result = JsonMapper.ToObject<StudentCourseInfo>(data);    
                break;
            case AnalysisType.GetAllCourses:
                result = JsonMapper.ToObject<AllCourses>(data);
                break;
            case AnalysisType.GetAllExperience:
                result = JsonMapper.ToObject<AllExperience>(data);
                break;
            case AnalysisType.RecentNotify:
                result = JsonMapper.ToObject<RecentNotify>(data);
                break;
            case AnalysisType.GetChapterInfo:
                result = JsonMapper.ToObject<GetChapterInfo>(data);
                break;
            case AnalysisType.SaveStudentCode:
                result = JsonMapper.ToObject<ResultBase>(data);
                break;
            case AnalysisType.GetTtsToken:
                result = JsonMapper.ToObject<TtsToken>(data);
                break;
            case AnalysisType.ResetPwd:
                result = JsonMapper.ToObject<ResultBase>(data);
                break;
        }
        return result;
    }

    /// <summary>
    /// For each public property of the model's runtime type, it upper-cases the first letter of the
    /// property name and looks up a type by that name. For example, a property "userInfo" becomes
    /// the lookup "UserInfo", then it creates an instance of the type found.
    /// </summary>
    static void JsonDataToObject<T>(JsonData data, T model)
    {     
        int i = 0;
        Type t = model.GetType(); ;
        PropertyInfo[] PropertyList = t.GetProperties();
        foreach (var item in PropertyList)
        {
            string name = item.Name;
            object value = item.GetValue(model, null);
            Debug.Log(item.Name);
            char[] chars = name.ToCharArray();//将字符串转换成字符数组
            chars[0] = char.ToUpper(chars[0]); // 将其中一个字符转换为大写
            // An unqualified name passed to Type.GetType is searched only in the calling assembly
            // and mscorlib, and the result is null when no match is found.
            Type sofCs = System.Type.GetType(new string(chars));
            if (sofCs != null)
            {
                Debug.Log(sofCs.ToString());
            }
            Type Cs = System.Type.GetType(model.ToString());
            System.Activator.CreateInstance(sofCs);
        }
    }


    /// <summary>
    /// Reads each public property's name and value from the model's runtime type, not from T, so
    /// derived-class properties are included.
    /// </summary>
    public static void ForeachClassProperties<T>(T model)
    {
        Type t = model.GetType(); ;

        PropertyInfo[] PropertyList = t.GetProperties();


        foreach (var item in PropertyList)
        {
            string name = item.Name;
            object value = item.GetValue(model, null);
        }
    }



}
