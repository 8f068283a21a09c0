/*
 * Implements a state block built from IF/DO pairs plus an optional ELSE, whose parts are attached
 * by name through IDynamicArguments. RunInternal runs the DO list of the first true condition, or
 * ELSE, command by command, pausing when a command asks to continue next frame and resuming from
 * that command on the next call; it always reports itself as still running. HandleEvent and
 * HandleMessage run only conditions whose class carries the matching driver attribute, sharing the
 * same enumerator and inloop flag, so a list they leave paused is resumed by RunInternal.
 */
using System;
using System.Collections.Generic;
using Ublockly;
using Ublockly.Block;
using UnityEngine;
using System.Reflection;

namespace Ublockly.Block
{
    [BlockAttribute(BlockAttribute.CrossFrameType.Yes, InputInline = false, Category = null, PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.CLIENT, Mutator = "UB_STATE_controls_if_mutator", Entry = false)]
    [Serializable]
    public class StateBase : IStateBase,IDynamicArguments
    {
        [SerializeField]
        [BlockField("IF0", 1)]
        public InputValue<bool> defaultIf;

        [SerializeField]
        [BlockField("DO0", 2)]
        //IF/Then
        public List<Command> defaultThen;

        [SerializeField]
        public List<IfThen> IfThenList = new List<IfThen>();

        [SerializeField]
        public List<Command> Else = null;

        [Serializable]
        public class IfThen
        {
            [SerializeField]
            public string IfName;

            [SerializeField]
            public RunnableObject<bool> If;

            [SerializeField]
            public List<Command> Then;
        }

        /// <summary>
        /// Position in the DO or ELSE list being run, kept between calls while a command is paused.
        /// </summary>
        [NonSerialized]
        private Util.EnumeratorHolder<Command> eh;

        /// <summary>
        /// True while a list is in progress, whether started by RunInternal or by an event or
        /// message.
        /// </summary>
        [NonSerialized]
        private bool inloop=false;

        Type IDynamicArguments.GetArgumentType(string name)
        {
            if(name.StartsWith("IF"))
            {
                return typeof(InputValue<bool>);
            }
            else if(name.StartsWith("DO") || name == "ELSE")
            {
                return typeof(List<Command>);
            }
            else
            {
                throw new System.Exception("Unknown element "+ name);
            }
        }

        void IDynamicArguments.SetArgumentValue(string name, object value)
        {
            if (name.StartsWith("IF"))
            {
                IfThen ifThen = new IfThen();
                ifThen.IfName = name;
                ifThen.If = (InputValue<bool>)value;
                IfThenList.Add(ifThen);
            }
            else if (name.StartsWith("DO"))
            {
                // A DO part is matched to its IF by name, so "DO2" looks for "IF2"; if that IF was
                // not attached first, the list is dropped.
                string _ifname = name.Replace("DO", "IF");

                foreach(IfThen ifThen in IfThenList)
                {
                    if(ifThen.IfName == _ifname)
                    {
                        ifThen.Then = (List<Command>)value;
                        break;
                    }
                }
            }
            else if (name == "ELSE")
            {
                this.Else = (List<Command>)value;
            }
            else
            {
                throw new System.Exception("Unknown element "+name + " with value:" + value);
            }
        }

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // A new pass tests the conditions in order and takes the first true one; ELSE is used
            // only when none was true.
            if (!inloop)
            {
                List<Command> ifBlock = null;
                bool matched = false;
                foreach (IfThen ifThen in IfThenList)
                {
                    bool condition = ifThen.If != null && ifThen.If.Run(ubb);
                    if (condition)
                    {
                        ifBlock = ifThen.Then;
                        matched = true;
                        break;
                    }
                }

                if (ifBlock == null)
                {
                    if (Else == null || matched)
                    {
                        // A true condition with no DO list, or no condition true and no ELSE: nothing runs this frame.
                        return true;
                    }

                    ifBlock = Else;
                }

                eh = new Util.EnumeratorHolder<Command>(ifBlock.GetEnumerator());
                inloop = true;
            }
            else
            {
                // Current still points at the command that paused last time, so that command runs
                // again first.
                Command cmd = eh.enumerator.Current;
                if (RunCommand(cmd, ubb))
                {
                    inloop = true;
                    return true;
                }
            }

            // The block returns true either way, keeping the state active; inloop tells the next
            // call whether to resume or start a new pass.
            inloop = RunStep(ubb);
            return true;
        }

        private bool RunStep(UBlockBehaviour ubb)
        {
            inloop = true;
            // Runs commands until one returns true, leaving the enumerator on it; reaching the end
            // clears eh and inloop.
            while (eh.enumerator.MoveNext())
            {
                Command cmd = eh.enumerator.Current;
                if (RunCommand(cmd, ubb))
                {
                    inloop = true;
                    return true;
                }
            }

            eh = null;
            inloop = false;
            return false;
        }

        private bool RunCommand(Command cmd, UBlockBehaviour ubb)
        {
            try
            {
                // The flag is raised only while the command runs and is always cleared in finally.
                ubb.UpdateRunningBlock = true;
                return cmd.Run(ubb);
            }
            catch (UBlockExecuteException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (UBlocklyManager.BlockLogger.IsLogEnabled("BlockExceptoin"))
                {
                    UBlocklyManager.BlockLogger.Log("BlockExceptoin", ex.ToString());
                }
                Debug.LogError(ex);
                // Other exceptions are logged, ChangeState is called with the current state's SN,
                // and false is returned so stepping moves on to the next command.
                ubb.ChangeState(ubb.currentState.GetSN());
                return false;
            }
            finally
            {
                ubb.UpdateRunningBlock = false;
            }
        }

        void IDynamicArguments.ConfigMutator(string mutationXml)
        {
        }

        public override void HandleEvent(UBlockBehaviour ubb)
        {
            RunIfWith(typeof(EventDrivenBlockAttribute), ubb);
        }

        public override void HandleMessage(UBlockBehaviour ubb)
        {
            RunIfWith(typeof(MessageDrivenBlockAttribute), ubb);
        }

        private void RunIfWith(Type type, UBlockBehaviour ubb)
        {
            // While a list is in progress this call does nothing.
            if (!inloop) //其他块或此块都不在执行中
            {
                try
                {
                    bool outerRepeat = true;
                    while (outerRepeat)
                    {
                        outerRepeat = false;
                        // A condition fires only if it exists, its class carries the driver
                        // attribute and it evaluates true; the && chain stops early, so Run is
                        // never called on a null or undriven condition.
                        foreach (IfThen ifThen in IfThenList)
                        {
                            bool condition = true;
                            condition = condition && ifThen.If != null;
                            condition = condition && IsDrivenBy(ifThen.If, type);
                            condition = condition && ifThen.If.Run(ubb);

                            if (condition)
                            {
                                // Cleanable conditions are cleaned as soon as they fire, before
                                // their DO list runs.
                                if (ifThen.If is ICleanable)
                                {
                                    ((ICleanable)ifThen.If).Clean(ubb);
                                }

                                List<Command> ifBlock = ifThen.Then;
                                if (ifBlock == null)
                                {
                                    // A firing condition without a DO list does not trigger
                                    // another pass.
                                    continue;
                                }

                                eh = new Util.EnumeratorHolder<Command>(ifBlock.GetEnumerator());
                                // After a list finishes, scanning restarts from the first pair, so
                                // two driven conditions that are both true both run in one call;
                                // the loop ends after a pass that runs no list.
                                outerRepeat = true;

                                //手动初始化inloop，循环时不判断 RunInternal 是否在执行
                                inloop = true;
                                inloop = RunStep(ubb);

                                if (inloop) //本次执行并没有执行结束
                                {
                                    // A paused list leaves inloop true and eh set, so RunInternal
                                    // resumes it next frame and later events are ignored until it
                                    // ends.
                                    return;
                                }
                                else
                                {
                                    break;
                                }

                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex);
                    Debug.Log("Exception thrown while run outer logic.");
                    throw;
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Per condition object and attribute type, whether the condition's class carries that
        /// attribute; created on first use.
        /// </summary>
        [NonSerialized]
        Dictionary<RunnableObject<bool>, Dictionary<Type, bool>> typeAttributes;
        private bool IsDrivenBy(RunnableObject<bool> _if,  Type drivetype)
        {
            if(typeAttributes ==null)
            {
                typeAttributes = new Dictionary<RunnableObject<bool>, Dictionary<Type, bool>>();
            }

            if (typeAttributes.TryGetValue(_if, out var attr))
            {
                if (attr.TryGetValue(drivetype, out var ret))
                {
                    return ret;
                }
            }
            else
            {
                attr = new Dictionary<Type, bool>();
                typeAttributes.Add(_if, attr);
            }

            Type ifType = _if.GetType();
            // Inherited attributes count, so a class derived from a driven condition is also
            // driven.
            var classAttr = ifType.GetCustomAttributes(drivetype, true);

            bool boolRet = classAttr.Length != 0;
            attr.Add(drivetype, boolRet);
            return boolRet;
        }
    }
}
