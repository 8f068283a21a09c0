/*
 * Chooses the value type of a GetLocalVariable block in three steps. It first uses the
 * variabletype attribute on the XML element, if TypeManager knows that type. Failing that, it uses
 * the type of the field the block is plugged into, and object is the last resort.
 */
using System;
using System.Xml;
using Ublockly;
using Ublockly.Block;
using UnityEngine;
using UnityEngine.UI;

namespace UblocklyEditor
{
    /// <summary>
    /// UFunction的局部变量获取Block的构造
    /// </summary>
    [DynamicBlocksBuilder(prefix = "variables_get")]
    class UFLocalVarGet : AbstractDynamicBlockBuilder
    {
        public override void MakeBlock(out Identified block, out Type type, XmlReader xmlReader, string blockType, BlockLogicBuilder builder, Type FieldType)
        {
            Type realType = null;
            string strVarType = xmlReader["variabletype"];
            if (strVarType != null)
            {
                ScriptableTypeInfo typeInfo = TypeManager.GetInstance().FindTypeByFullName(strVarType);
                if (typeInfo != null)
                {
                    realType = typeInfo.type;
                }
            }

            if (realType == null)
            {
                if (FieldType != null)
                {
                    Type[] allTypes = FieldType.GetGenericArguments();              
                    // A slot typed as plain UBlock maps to object. Any other slot type must be
                    // generic, and its first type argument is used; for example, a slot type
                    // closed over float gives GetLocalVariable<float>.
                    if (FieldType == typeof(UBlock))
                    {
                        realType = typeof(object);
                    }
                    else
                    {
                        if (allTypes.Length == 0)
                        {
                            throw new System.Exception("这里可能有bug，找不到泛型参数：" + FieldType.FullName);
                        }
                        realType = allTypes[0];
                    }
                }
                else
                {
                    realType = typeof(object);

                }
            }
            type = typeof(GetLocalVariable<>).MakeGenericType(realType);
            block = (Identified)Activator.CreateInstance(type);
        }
    }
}
