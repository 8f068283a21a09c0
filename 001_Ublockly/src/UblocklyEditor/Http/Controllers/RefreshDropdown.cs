/*
 * Answers a dropdown refresh: finds the control type named in blockTypeName among loaded
 * assemblies, resolves the Logic by SN, and sends the control's menu for fieldName as options with
 * result 1.
 */
using System;
using System.Reflection;
using Ublockly;
using UblocklyEditor.Http;

namespace UblocklyEditor.Http.Controllers{
    [Controller("/app/RefreshDropdown")]
    public class RefreshDropdown:JSONController{
        public override SimpleJSON.JSONNode DoRequest(SimpleJSON.JSONNode jsonR, string url){
            Type drownDownType=null;
            string dropdownTypeName = jsonR["blockTypeName"].Value;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in assemblies)
            {
                // Assembly.GetType needs the namespace-qualified name and returns null on a miss;
                // the first assembly that knows the name wins.
                drownDownType= assembly.GetType(dropdownTypeName);
                if (drownDownType!=null) {
                    break;
                }
            }
            if (drownDownType==null) {
                throw new Exception("Can't handle Dropdown Type by argument:"+jsonR);
            }
            Logic logic = null;
            string logicSn=jsonR["logic"].Value;
            if(!string.IsNullOrEmpty(logicSn)){
                logic=UBlocklyManager.GetSNManager().GetObjectBySN<Logic>(logicSn);
            }
            if(logic==null){
                // A missing or unknown logic only logs a warning; the control then receives null.
                UnityEngine.Debug.LogWarning("找不到指定的Logic"+logicSn);
            }
            SimpleJSON.JSONNode result = new SimpleJSON.JSONObject();
            result["result"]=1;
            result["options"]=new SimpleJSON.JSONArray();
            // The type needs a public parameterless constructor and must implement
            // IDropdownControl, else this throws.
            Ublockly.Control.IDropdownControl rControl = (Ublockly.Control.IDropdownControl)Activator.CreateInstance(drownDownType);
            string fieldName = jsonR["fieldName"].Value;
            var ret = rControl.GetDropdownMenu(fieldName,logic);
            foreach (var option in ret)
            {
                SimpleJSON.JSONArray optionJson=new SimpleJSON.JSONArray();
                // Each option becomes a two-element array with the value first, so key "A" with
                // value "a" is sent as ["a","A"].
                optionJson.Add(option.Value);
                optionJson.Add(option.Key);
                result["options"].Add(optionJson);
            }
            return result;
        }
    }
}
