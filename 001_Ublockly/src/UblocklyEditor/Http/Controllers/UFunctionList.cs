/*
 * Lists functions for the editor as JSON. Given a logic SN it sends the logic's own functions
 * followed by those of each library attached to it; otherwise, given a library SN, it sends that
 * library's functions. AddFuncJson turns each function into an object with name, SN, return type,
 * comment, owner and argument names and types. Both SNs empty gives result 1 with an empty list.
 */
using System;
using System.Collections.Generic;
using Ublockly;

namespace UblocklyEditor.Http.Controllers{
    [Controller("/app/UFunctionList")]
    public class UFunctionList:JSONController{
        public override SimpleJSON.JSONNode DoRequest(SimpleJSON.JSONNode jsonR, string url){
            var logicsn=jsonR["logic"].Value;
            var librarysn=jsonR["library"].Value;
            SimpleJSON.JSONArray array = new SimpleJSON.JSONArray();
            if(!string.IsNullOrEmpty(logicsn)){
                var logic = UBlocklyManager.GetSNManager().GetObjectBySN<Logic>(logicsn);
                if(logic==null){
                    throw new Exception("找不到指定的Logic"+logicsn);
                }else{
                    AddFuncJson(array,logic.GetFunctions(),"Logic");
                    // Null entries in the logic's library list are skipped rather than failing the
                    // whole list.
                    foreach(UFunctionLibrary lib in logic.FuncitonLibs){
                        if(lib!=null){
                            AddFuncJson(array,lib.GetFunctions(),"Logic_Libs_"+lib.name);
                        }
                    }
                }
            }else if(!string.IsNullOrEmpty(librarysn)){
                var library = UBlocklyManager.GetSNManager().GetObjectBySN<UFunctionLibrary>(librarysn);
                if(library==null){
                    throw new Exception("找不到指定的library"+librarysn);
                }else{
                    AddFuncJson(array,library.GetFunctions(),"InLib_"+library.name);
                }
            }
            
            SimpleJSON.JSONNode result =new SimpleJSON.JSONObject(); 
            result["result"]=1;
            result["functions"]=array;
            
            return result;
        }

        private void AddFuncJson(SimpleJSON.JSONArray json,List<UFunction> functions, string cat){
            foreach(UFunction func in functions){
                var funcoJson = new SimpleJSON.JSONObject();
                funcoJson["name"]=func.name;
                funcoJson["sn"]=func.GetSN();
                funcoJson["ReturnType"]=func.ReturnTypeFullName;
                funcoJson["Comment"]=func.Comment;
                // A function bound to a logic reports only that logic's name and SN; library
                // fields are written only when no logic is bound, and neither appears when both
                // are absent.
                if(func.BindLogic){
                    funcoJson["Logic"]=func.BindLogic.logicName;
                    funcoJson["LogicSN"]=func.BindLogic.GetSN();
                }else if(func.BindLibrary){
                    funcoJson["Library"]=func.BindLibrary.name;
                    funcoJson["LibrarySN"]=func.BindLibrary.GetSN();
                }
                SimpleJSON.JSONArray args = new SimpleJSON.JSONArray();
                // argTypes must hold at least as many entries as argNames; each pair becomes a
                // name and type object.
                for(int i=0;i<func.argNames.Count;i++){
                    SimpleJSON.JSONObject arg = new SimpleJSON.JSONObject();
                    arg["name"]=func.argNames[i];
                    arg["type"]=func.argTypes[i];
                    args.Add(arg);
                }
                funcoJson["args"]=args;
                json.Add(funcoJson);
            }
        }
    }
}
