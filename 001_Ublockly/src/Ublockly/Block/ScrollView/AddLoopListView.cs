/*
 * Turns the GameObject into a virtualized scroll list whose items are built by a user-defined
 * function. On first run it resolves the function by its serial id, first among the logic's own
 * functions and then in its bound libraries, checks that it returns a GameObject, and caches an
 * instantiated copy. Each run then gets or adds a LoopListView2, remembers the behaviour, and
 * initializes the list with MaxCount items and OnGetItemByIndex as the item builder. For each
 * requested index OnGetItemByIndex pushes a call frame on the behaviour's function stack, runs the
 * body through _RunInternal, pops the frame and wraps the returned GameObject in a list item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ublockly.Block.ScrollView
{
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "UI")]
    [Serializable]
    public class AddLoopListView : Command
    {
        [SerializeField]
        [BlockField("buildCallback", 1)]
        public string funcId;

        [SerializeField]
        [BlockField("MaxCount", 2)]
        public InputValue<float> maxCount;

        /// <summary>
        /// Cached copy of the build function, set once and reused by later runs and by every item
        /// callback.
        /// </summary>
        [NonSerialized]
        private UFunction funcIns;
        /// <summary>
        /// Behaviour from the latest run; the item callbacks use its function stack.
        /// </summary>
        [NonSerialized]
        private UBlockBehaviour lubb;
        /// <summary>
        /// Frame of the call in progress; _RunInternal reads its returned flag to know when the
        /// body has produced a result.
        /// </summary>
        [NonSerialized]
        private UFunctionStack stackItem;

        public override bool RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            if (UnityEngine.Application.isEditor && go.GetComponent<UnityEngine.UI.ScrollRect>() == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "GameObject does not have a ScrollRect component.");
            }

            if (funcIns == null)
            {
                //search in logic functions
                UFunction func = ubb.logic.GetFunctionBySN(funcId);
                if (func == null)
                {
                    //search in bindLibs functions 
                    func = ubb.logic.GetFunctionInBindLibs(funcId);
                }

                if (func == null)
                {
                    throw new UBlockExecuteErrorException(ubb, this, "找不到指定的函数");
                }

                // An empty body leaves the list uninitialized and caches nothing, so the lookup
                // repeats on the next run.
                if (func.Body == null || func.Body.Count == 0)
                {
                    return false;
                }

                UFunction ins = UnityEngine.Object.Instantiate<UFunction>(func);
                //判断返回值类型
                if (ins.ReturnTypeFullName != typeof(GameObject).FullName)
                {
                    throw new UBlockExecuteErrorException(ubb, this, "指定的函数返回值不是 GameObject类型");
                }

                funcIns = ins;
            }

            lubb = ubb;

            SuperScrollView.LoopListView2 res = go.GetComponent<SuperScrollView.LoopListView2>();
            if(res == null)
            {
                res = go.AddComponent<SuperScrollView.LoopListView2>();
            }

            // MaxCount is a float truncated toward zero, so 4.9 gives 4 items.
            res.InitListView((int)maxCount.Run(ubb), OnGetItemByIndex);

            return false;
        }

        private SuperScrollView.LoopListViewItem2 OnGetItemByIndex(SuperScrollView.LoopListView2 view, int index)
        {
            stackItem = new UFunctionStack();
            stackItem.arguments = new Dictionary<string, object>();
            // The index is passed as a float argument named "Index", so index 5 arrives as 5f.
            stackItem.arguments.Add("Index", (float)index);
            stackItem.block = this;
            stackItem.functon = funcIns;
            stackItem.returnValue = null;
            stackItem.returned = false;

            lubb.functionStack.AddLast(stackItem);
            try
            {
                _RunInternal(lubb);
            }
            catch (System.Exception)
            {
                // The frame may already have been popped by _RunInternal's handler; otherwise
                // every frame above it and the frame itself are removed before rethrowing.
                if (lubb.functionStack.Contains(stackItem))
                {
                    while(lubb.functionStack.Last.Value != stackItem)
                    {
                        lubb.functionStack.RemoveLast();
                    }
                    lubb.functionStack.RemoveLast();
                }
                throw;
            }
            GameObject go = (GameObject)stackItem.returnValue;

            // After a normal return the frame must be on top of the stack; anything left above it
            // is reported as an error.
            if (lubb.functionStack.Last.Value == stackItem)
            {
                lubb.functionStack.RemoveLast();
            }
            else
            {
                throw new UBlockExecuteErrorException(lubb, this, "栈异常");
            }

            GameObject retGameObject = stackItem.returnValue as GameObject;

            SuperScrollView.LoopListViewItem2 newItem = view.NewListViewItem(go);
            return newItem;
        }

        private void _RunInternal(UBlockBehaviour ubb)
        {
            UBlockFuncFinishedException cmdRets = null;
            var fIterator = funcIns.Body;
            // Commands run in order until one marks the frame as returned; a command asking to
            // continue in a later frame is an error here, since the item must be built within this
            // call.
            foreach (var cmd in fIterator)
            {
                if (stackItem.returned)
                {
                    break;
                }

                try
                {
                    bool isCrossFrame = cmd.Run(ubb);
                    if (isCrossFrame)
                    {
                        throw new UBlockExecuteErrorException(ubb, this, "有返回值的函数中不能使用跨帧块");
                    }
                }
                catch (UBlockFuncFinishedException ubb_cmdRet)
                {
                    // A UBlockFuncFinishedException ends the body early and is kept only for the
                    // warning text below.
                    cmdRets = ubb_cmdRet;
                    break;
                }
                catch(System.Exception ex)
                {
                    if(ubb.functionStack.Last != null && ubb.functionStack.Last.Value.block == this)
                    {
                        UFunctionStack uFunctionStack = ubb.functionStack.Last.Value;
                        ubb.functionStack.RemoveLast();
                    }

                    throw;
                }
            }

            // Reaching the end without a returned value raises a warning exception, which
            // OnGetItemByIndex unwinds and rethrows.
            if (stackItem.returned)
            {
                return;
            }

            if (cmdRets != null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "函数未获得任何结果，返回默认值" + cmdRets);
            }
            else
            {
                throw new UBlockExecuteWarningException(ubb, this, "函数未获得任何结果，返回默认值");
            }
        }
    }
}
