/*
 * Block that turns a ScrollRect GameObject into a recycled list whose items come from a user
 * function returning a GameObject. RunInternal resolves and caches an instantiated copy of that
 * function, keeps the behaviour in lubb, and sets up a LoopListView2 with the item count and
 * OnGetItemByIndex as the item callback. For each index the list asks for, OnGetItemByIndex pushes
 * a call frame holding the index, runs the function body through _RunInternal, pops the frame and
 * builds the item from the returned prefab. The stackItem field is the frame shared by those two
 * methods, and _RunInternal polls its returned flag to stop early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

namespace Ublockly.Block.ScrollView
{
    [Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.No, Category = "UI")]
    public class AddLoopListViewToOther : Command
    {
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("buildCallback",1)]
        public string funcId;
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("MaxCount",2)]
        public InputValue<float> maxCount;
        [UnityEngine.SerializeField]
        [BlockFieldAttribute("ScrollView",3)]
        public InputValue<GameObject> scrollView;
        
        public override bool RunInternal(GameObject _go, UBlockBehaviour ubb)
        {
            GameObject scrollViewGo = scrollView.Run(ubb);
            if (scrollViewGo == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "Can't find GameObject");
            }
            // The ScrollRect check runs only in the editor; in a player, a GameObject without one
            // goes straight on to the LoopListView2 setup.
            if (Application.isEditor && scrollViewGo.GetComponent<ScrollRect>() == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "GameObject does not have a ScrollRect component.");
            }
            // The function is resolved once and cached in funcIns, and later runs reuse it. Lookup
            // tries the logic's own functions by serial number first, then its bound libraries.
            if(funcIns==null)
            {
                UFunction function = ubb.logic.GetFunctionBySN(funcId);
                if (function == null)
                {
                    function = ubb.logic.GetFunctionInBindLibs(funcId);
                }

                if (function == null)
                {
                    throw new UBlockExecuteErrorException(ubb, this, "Can't find UFunction " + funcId);
                }
                // An empty body ends the run before any list setup and caches nothing, so the next
                // run looks the function up again.
                if (function.Body == null || function.Body.Count == 0)
                {
                    return false;
                }

                // funcIns is set only after the return type check passes, so a function with the
                // wrong type is looked up and copied again on every run.
                UFunction func = UnityEngine.Object.Instantiate(function);
                if (func.ReturnTypeFullName != "UnityEngine.GameObject")
                {
                    throw new UBlockExecuteErrorException(ubb, this, "The type of UFunction must be GameObject");
                }
            
                funcIns = func;
            }
        
            lubb = ubb;
            var ll = scrollViewGo.GetComponent<LoopListView2>();
            if (ll == null)
            {
                ll = scrollViewGo.AddComponent<LoopListView2>();
            }
            // maxCount is a float input that the cast truncates toward zero, so 7.9 gives 7 items.
            ll.InitListView((int)maxCount.Run( ubb), OnGetItemByIndex, null);
            
            return false;
        }
        
        /// <summary>
        /// Called by LoopListView2 for each index it needs. The index reaches the function as a
        /// float argument named Index, so 4 becomes 4f.
        /// </summary>
        LoopListViewItem2 OnGetItemByIndex(LoopListView2 view, int index)
        {
            stackItem = new UFunctionStack();
            stackItem.arguments = new Dictionary<string, object>();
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
            catch (Exception)
            {
                // 当发生异常时，可能栈内会残留一些对象，需要清除
                // 当发生时，从上到下，找到自己的堆栈帧并弹出
                if (lubb.functionStack.Contains(stackItem))
                {
                    // Frames that the failed body left above this call are popped from the top
                    // down until this frame is reached, and then this frame is popped too. If
                    // _RunInternal already removed it, the stack is left as it is.
                    while (lubb.functionStack.Last.Value != stackItem)
                    {
                        lubb.functionStack.RemoveLast();
                    }
                    lubb.functionStack.RemoveLast();
                }
                throw;
            }

            // The cast is explicit, so a returned value that is not a GameObject throws here,
            // while null passes on to NewListViewItem.
            GameObject itemPrefab = (GameObject)stackItem.returnValue;
          
            // 最后一个必须是自己
            if (lubb.functionStack.Last.Value == stackItem)
            {
                lubb.functionStack.RemoveLast();
            }
            else
            {
                // Reaching this point means the body returned but left other frames on top, so
                // this frame stays pushed and the call fails.
                throw new UBlockExecuteErrorException(lubb, this, "Stack wrong.");
            }
            GameObject go = (stackItem.returnValue as GameObject);
            LoopListViewItem2 item2 = view.NewListViewItem(itemPrefab);
            return item2;
        }
        
        /// <summary>
        /// Runs the cached body on the frame held in stackItem. Finishing every block without a
        /// return always throws a warning, so OnGetItemByIndex gets past this call only when a
        /// block has set returned.
        /// </summary>
        void _RunInternal(UBlockBehaviour ubb)
        {
            UBlockFuncFinishedException funcFinishedException = null;
            List<Command> body = funcIns.Body;
            foreach (Command block in body)
            {
                if (stackItem.returned)
                {
                    return;
                }
                
                try
                {
                    // A true result is rejected. The error says that blocks spanning frames are
                    // not allowed in a function that has a return value.
                    var x = block.Run(ubb);
                    if (x)
                    {
                        throw new UBlockExecuteErrorException(ubb, this, "有返回值的函数中不能使用跨帧块");
                    }
                }
                catch (UBlockFuncFinishedException ex)
                {
                    // An early function end is kept and reported in the warning after the loop
                    // instead of being rethrown.
                    funcFinishedException = ex;
                    break;
                }
                catch (Exception)
                {
                    // Any other failure, including the cross-frame error thrown just above, pops
                    // the top frame if it belongs to this block and then rethrows.
                    if (ubb.functionStack.Last != null && ubb.functionStack.Last.Value.block == this)
                    {
                        UFunctionStack removed = ubb.functionStack.Last.Value;
                        ubb.functionStack.RemoveLast();
                    }

                    throw;
                }
            }

            if (stackItem.returned)
            {
                return;
            }
            if (funcFinishedException != null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "函数未获得任何结果，返回默认值" + funcFinishedException);
            }
            else
            {
                throw new UBlockExecuteWarningException(ubb, this, "函数未获得任何结果，返回默认值");
            }
        
        }
        /// <summary>
        /// Cached copy of the item function. It is not saved with the block, so it starts null and
        /// is resolved on the first run.
        /// </summary>
        [System.NonSerialized]
        UFunction funcIns = null;
        /// <summary>
        /// Behaviour captured at run time for the list callbacks, which receive no behaviour of
        /// their own.
        /// </summary>
        [System.NonSerialized]
        UBlockBehaviour lubb = null;
        /// <summary>
        /// Frame of the call in progress; each item request replaces it.
        /// </summary>
        [System.NonSerialized] 
        UFunctionStack stackItem = null;

    }
}
