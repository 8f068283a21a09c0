/*
 * Sets a variable on every enabled UBlockBehaviour of another GameObject whose logic has a given
 * name. A matching behaviour is updated only if its logic declares the variable and the declared
 * type accepts the value; the others are skipped silently. A warning exception is raised when no
 * enabled behaviour matched the logic name or none was updated; otherwise the block finishes in
 * the same frame.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No)]
    [Serializable]
    public class SetVariableOnOther : Command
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
            if (Target == null || LogicName == null || VarName == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "Missing input on block");
            }
            string varName = VarName.Run(ubb);
            // A missing VALUE input sets the variable to null.
            object setValue = Input == null ? null : Input.Run(ubb);
            string logicName = LogicName.Run(ubb);
            GameObject targetobj = Target.Run(ubb);
            if(targetobj == null)
            {
                throw new UBlockExecuteWarningException(ubb, this ,"找不到目标GameObject");
            }

            UBlockBehaviour[] ubbs = targetobj.GetComponents<UBlockBehaviour>();

            bool haveLogicName = false;
            bool haveVarName = false;
            foreach(UBlockBehaviour ubb_target in ubbs)
            {
                // Disabled behaviours are ignored, so a logic found only on disabled ones counts
                // as not found.
                if(!ubb_target.enabled)
                {
                    continue;
                }

                if (ubb_target.logic != null && ubb_target.logic.logicName == logicName)
                {
                    Logic logic = ubb_target.logic;

                    haveLogicName = true;
                    if (!logic.ContainVariableName(varName))
                    {
                        continue;
                    }

                    string typename = logic.GetVariableTypeByName(varName);
                    if (typename == null)
                    {
                        continue;
                    }

                    TypeManager tm = TypeManager.GetInstance();
                    ScriptableTypeInfo sti = tm.FindTypeByFullName(typename);
                    // A null value passes the type check; a value the declared type does not
                    // accept skips this behaviour.
                    if (setValue != null && !sti.type.IsInstanceOfType(setValue))
                    {
                        continue;
                    }

                    ubb_target.SetVariableValue(varName,  setValue);
                    haveVarName = true;
                }
            }

            if (!haveLogicName)
            {
                throw new UBlockExecuteWarningException(ubb, this, "There is no Logic named " + logicName + " on GameObject " + targetobj.name);
            }

            if (!haveVarName)
            {
                // The message names the value's runtime type when there is one.
                if (setValue != null)
                {
                    throw new UBlockExecuteWarningException(ubb, this, "There is no Variable named " + varName + " type " + setValue.GetType() + " on Logic " + logicName);
                }
                else
                {
                    throw new UBlockExecuteWarningException(ubb, this, "There is no Variable named " + varName + " on Logic " + logicName);
                }
            }

            return false;
        }
    }
}
