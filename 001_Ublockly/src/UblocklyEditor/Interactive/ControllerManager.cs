/*
 * Routes editor HTTP requests to controller classes. Building the singleton scans every loaded
 * assembly for HttpController types with a ControllerAttribute and maps each path to its type.
 * Handle matches the exact, case-sensitive request path, builds a fresh controller per request and
 * runs it, returning false when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using UblocklyEditor.Http;
using UnityEngine;

namespace UblocklyEditor.Interactive{
    public class ControllerManager
    {
        private static ControllerManager _Instance = new ControllerManager();
        private Dictionary<string,Type> ControllerTypes=new Dictionary<string, Type>();

        private ControllerManager(){
            InitController();
        }

        public static ControllerManager Instance{
            get{
                return _Instance;
            }
        }

        private void InitController(){
            Dictionary<string,Type> mTypes = new Dictionary<string, Type>();
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in assemblies)
            {
                try{
                    // GetTypes can throw when some types fail to load; the exception is logged and
                    // that assembly is skipped.
                    var types = assembly.GetTypes();
                    foreach (Type subClassType in types)
                    {
                        if (!typeof(HttpController).IsAssignableFrom(subClassType)) continue;
                        object[] attri = subClassType.GetCustomAttributes(typeof(ControllerAttribute), false);
                        if(attri.Length==0)continue;
                        ControllerAttribute controllerAttribute=(ControllerAttribute)attri[0];
                        // Two controllers with the same path make Add throw inside the try, so the
                        // remaining types of that assembly are skipped.
                        mTypes.Add(controllerAttribute.path,subClassType);
                    }
                }catch(Exception e){
                    Debug.Log(e);
                    Debug.Log("Assembly:"+assembly.FullName);
                }
            }
            ControllerTypes=mTypes;
        }

        public bool Handle(string requestBaseUrl,HttpListenerContext context){
            Type type = null;
            if(ControllerTypes.TryGetValue(requestBaseUrl,out type)){
                // A type without a public parameterless constructor makes GetConstructor return
                // null, and Invoke outside the try then throws to the caller.
                System.Reflection.ConstructorInfo consturctor = type.GetConstructor(new Type[]{});
                HttpController controller=(HttpController)consturctor.Invoke(new object[0]);
                try{
                    controller.DoRequest(context,requestBaseUrl);
                }catch(System.Exception e){
                    UnityEngine.Debug.LogError(e);
                    // Controller exceptions are logged and answered with status 500; the request
                    // still counts as handled.
                    context.Response.StatusCode=500;
                }
                return true;
            }else {
                return false;
            }
        }
    }
}
