/*
 * Returns one function's return type full name with result 1. The function is looked up by SN in
 * the logic named by logic, or else in the library named by library, and an unknown owner or
 * function throws rather than answering.
 */
using System;
using Ublockly;
using UblocklyEditor;

namespace UblocklyEditor.Http.Controllers{
    [Controller("/app/UFunctionInfoGet")]
    public class UFunctionInfoGet:JSONController{
        public override SimpleJSON.JSONNode DoRequest(SimpleJSON.JSONNode jsonR, string url){
            var logicsn=jsonR["logic"].Value;
            var librarysn=jsonR["library"].Value;
            var functionsn=jsonR["function"].Value;
            UFunction function =null;
            // Both SNs empty leaves function null, which throws below with the function SN in the
            // message.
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
            SimpleJSON.JSONNode result =new SimpleJSON.JSONObject(); 
            if(function == null){
                result["result"]=0;
            }else{
                result["result"]=1;
                // The full name is passed through as stored on the function, with no lookup in
                // TypeManager.
                result["ReturnTypeFullName"]=function.ReturnTypeFullName;
            }
            return result;
        }
    }
}
