/*
 * Lists the arguments of one function for the editor. The function is found by SN inside the Logic
 * named by logic or, when that is empty, inside the library named by library; an unknown owner or
 * function throws. Each argument is sent with its name, type full name and a display name from
 * TypeManager.
 */
using System;
using Ublockly;

namespace UblocklyEditor.Http.Controllers{
    [Controller("/app/UFunctionArguments")]
    public class UFunctionArguments:JSONController{
        public override SimpleJSON.JSONNode DoRequest(SimpleJSON.JSONNode jsonR, string url){
            var logicsn=jsonR["logic"].Value;
            var librarysn=jsonR["library"].Value;
            var functionsn=jsonR["function"].Value;
            UFunction function =null;
            // Logic takes precedence; if both SNs are empty, function stays null and the check
            // below throws.
            if(!string.IsNullOrEmpty(logicsn)){
                var logic = UBlocklyManager.GetSNManager().GetObjectBySN<Logic>(logicsn);
                if(logic==null){
                    throw new Exception("找不到指定的Logic"+logicsn);
                }else{
                    function = logic.GetFunctionBySN(functionsn);
                }
            }else if(!string.IsNullOrEmpty(librarysn)){
                var library = UBlocklyManager.GetSNManager().GetObjectBySN<UFunctionLibrary>(librarysn);
                if(library==null){
                    throw new Exception("找不到指定的library"+librarysn);
                }else{
                    function = library.GetFunctionBySN(functionsn);
                }
            }
            if(function == null ){
                throw new Exception("找不到指定的函数"+functionsn);
            }
            SimpleJSON.JSONArray argJson = new SimpleJSON.JSONArray();
            // Assumes argTypes has at least as many entries as argNames.
            for (int i = 0; i < function.argNames.Count; i++)
            {
                SimpleJSON.JSONObject field=new SimpleJSON.JSONObject();
                field["name"]=function.argNames[i];
                field["type"]=function.argTypes[i];

                ScriptableTypeInfo info = TypeManager.GetInstance().FindTypeByFullName(function.argTypes[i]);
                // An argument type TypeManager cannot resolve shows as Lost Type instead of
                // failing the request.
                field["typeShowName"]=info==null?"Lost Type":info.name;
                argJson.Add(field);
            }
            SimpleJSON.JSONObject result =new SimpleJSON.JSONObject(); 
            result["result"]=1;
            result["arguments"]=argJson;
            return result;
        }
    }
}
