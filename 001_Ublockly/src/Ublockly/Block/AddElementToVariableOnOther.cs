/*
 * Appends one value to an array variable held by a named logic on another GameObject. It evaluates
 * its four inputs, then visits every UBlockBehaviour on the target, enabled or not, whose logic
 * name matches. For each one that declares the variable with an array type whose element type
 * accepts the value, it replaces the stored array with a copy one element longer. Behaviours that
 * fail a check are skipped, and the block throws only when no behaviour matched the logic name or
 * none was extended; otherwise it returns false and finishes in the frame it runs.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, BackGroundColor = 320)]
    [Serializable]
    public class AddElementToVariableOnOther : Command
    {
        [SerializeField]
        [BlockField("TARGET_OBJECT", 1)]
        public InputValue<GameObject> Target;

        [SerializeField]
        [BlockField("LOGIC_NAME", 2)]
        public InputValue<string> LogicName;

        [SerializeField]
        [BlockField("VAR_NAME", 3)]
        public InputValue<string> VarName;

        [SerializeField]
        [BlockField("VALUE", 4)]
        public InputValue<object> Input;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // The VALUE input may be missing, and then it counts as null; the target, logic name
            // and variable name are required.
            if (Target == null || LogicName == null || VarName == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "Missing input on block");
            }
            string varName = VarName.Run(ubb);
            object addValue = Input == null ? null : Input.Run(ubb);
            string logicName = LogicName.Run(ubb);
            GameObject targetobj = Target.Run(ubb);

            UBlockBehaviour[] ubbs = targetobj.GetComponents<UBlockBehaviour>();

            // haveLogicName records that some behaviour matched the logic name, and haveVarName
            // that at least one array was actually extended; after the loop they pick which
            // exception is thrown.
            bool haveLogicName = false;
            bool haveVarName = false;
            foreach (UBlockBehaviour ubb_target in ubbs)
            {
                if (ubb_target.logic != null && ubb_target.logic.logicName == logicName)
                {
                    Logic logic = ubb_target.logic;

                    haveLogicName = true;
                    if (!logic.ContainVariableName(varName))
                    {
                        Debug.LogWarning(logic.logicName + " Does not have a variable named " + varName);
                        continue;
                    }

                    // A null type name skips this behaviour without a warning.
                    string typename = logic.GetVariableTypeByName(varName);
                    if(typename == null)
                    {
                        continue;
                    }

                    TypeManager tm = TypeManager.GetInstance();
                    ScriptableTypeInfo sti = tm.FindTypeByFullName(typename);
                    if (!sti.type.IsArray) 
                    {
                        Debug.LogWarning("The variable named " + varName + " on " + logic.logicName + " logic is not a array. ");
                        continue;
                    }
                    else
                    {
                        // The element type name is the array type name without its trailing "[]",
                        // so "System.Single[]" gives "System.Single".
                        string elemTypeName = typename.Substring(0, typename.Length - 2);

                        ScriptableTypeInfo innerTypeInfo = tm.FindTypeByFullName(elemTypeName);

                        // A null value skips the type check and is stored as the new last element.
                        if (addValue != null && !innerTypeInfo.type.IsInstanceOfType(addValue))
                        {
                            Debug.LogWarning("The variable named " + varName + " on " + logic.logicName + " logic is not match the type." + "(" + addValue.GetType() + "/" + elemTypeName + ")");
                            continue;
                        }

                        //add
                        object origialValue = ubb_target.GetVariableValue(varName);
                        // A variable with no value yet starts as an empty array of the element
                        // type, so the first append yields a one-element array.
                        if(origialValue == null)
                        {
                            Array newArray = Array.CreateInstance(innerTypeInfo.type, 0);
                            ubb_target.SetVariableValue(varName, newArray);
                            origialValue = newArray;
                        }
                        else if (!origialValue.GetType().IsArray)
                        {
                            Debug.LogWarning("Target Variable Is Not Array:" + targetobj.name + "/" + logicName + "/" + varName);
                            continue;
                        }

                        Array origialArray = (Array)origialValue;
                        int oldLength = origialArray.Length;
                        // Arrays have a fixed size, so a new one is made and filled by copying:
                        // with oldLength 3, indexes 0 to 2 are copied and the value goes to index
                        // 3 of a length-4 array.
                        Array arr = Array.CreateInstance(innerTypeInfo.type, oldLength + 1);
                        for (int i = 0; i < oldLength; i++)
                        {
                            arr.SetValue(origialArray.GetValue(i), i);
                        }
                        arr.SetValue(addValue, oldLength);
                        ubb_target.SetVariableValue(varName, arr);

                        haveVarName = true;
                    }
                }
            }

            // These are plain exceptions, not the block warning type thrown for missing inputs.
            if(!haveLogicName)
            {
                throw new Exception("There is no Logic named " + logicName + " on GameObject " + targetobj.name);
            }

            if (!haveVarName)
            {
                if (addValue != null)
                {
                    throw new Exception("There is no Variable named " + varName + " type " + addValue.GetType() + " on Logic " + logicName);
                }
                else
                {
                    throw new Exception("There is no Variable named " + varName + " on Logic " + logicName);
                }
            }

            return false;
        }
    }
}
