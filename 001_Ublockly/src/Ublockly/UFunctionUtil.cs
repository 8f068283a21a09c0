/*
 * Helpers for function calls: resolving a custom data type from a reference string, and evaluating
 * and type-checking the argument blocks passed to a function.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ublockly
{
    public class UFunctionUtil
    {
        /// <summary>
        /// Takes the text after the first colon (the whole string if there is none), splits it on
        /// '/', and reads the library SN and then the type SN. Example: "x:L1/T9" finds library L1
        /// through the SN manager and returns its type T9, or null if the library lacks it. An
        /// unknown library throws.
        /// </summary>
        public static CustomDataType FindCustomDataType(string cdtName)
        {
            var s = cdtName.Substring(cdtName.IndexOf(":") + 1);
            var split = s.Split('/');
            var strLibSn = split[0];
            var lib = UBlocklyManager.GetSNManager().GetObjectBySN<UFunctionLibrary>(strLibSn);
            if (lib == null)
            {
                throw new Exception("找不到所需要的函数库:" + cdtName);
            }
            string strCdtSn = split[1];
            var cdt = lib.GetCustomDataTypeBySN(strCdtSn);
            return cdt;
        }

        /// <summary>
        /// Walks the function's declared arguments in order, with argNames and argTypes read as
        /// parallel lists. Supplied blocks are run untyped; null results and names with no supplied
        /// block are left out of the result. A non-null value must be an instance of the declared
        /// type resolved through TypeManager, or the method throws; an unresolvable type name also
        /// throws.
        /// </summary>
        internal static Dictionary<string, object> GetArgumentValues(Dictionary<string, UBlock> arguments, UFunction func,
            UBlockBehaviour ubb)
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            for (var i = 0; i < func.argNames.Count; i++)
            {
                var name = func.argNames[i];
                if (arguments.TryGetValue(name, out var value))
                {
                    var ovalue = value.RunWithOutTypeCheck(ubb);
                    if (ovalue != null)
                    {
                        var argType = func.argTypes[i];
                        var scriptableTypeInfo = TypeManager.GetInstance().FindTypeByFullName(argType);
                        if (scriptableTypeInfo == null)
                        {
                            throw new Exception("找不到类型参数所需" + argType);
                        }

                        var type = scriptableTypeInfo.type;
                        // IsInstanceOfType accepts subclasses and interface implementations, so,
                        // for example, a string passes a declared object argument.
                        if (type.IsInstanceOfType(ovalue))
                        {
                            ret.Add(name, ovalue);
                        }
                        else
                        {
                            throw new Exception("提供参数[" + name + "]类型为" + ovalue.GetType().FullName + "不是所需类型[" +
                                                scriptableTypeInfo.name + "]");
                        }
                    }
                }
            }

            return ret;
        }
    }
}
