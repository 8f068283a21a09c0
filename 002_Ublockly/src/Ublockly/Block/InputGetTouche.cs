/*
 * Holds value blocks in the "Mobile" category that read Unity's Input touch API. InputGetTouche
 * picks one Touch by a 1-based number. InputTouchCount and InputTouches report all current
 * touches. TouchDeltaPosition, InputFingerId, TouchMoved and TouchPosition each take a Touch from
 * the block plugged into their "touch" slot, such as InputGetTouche, and return one property of
 * it. Those four extractor blocks throw UBlockExecuteWarningException when the slot is empty and
 * evaluate the slot again on every run. Every block here is marked ExecuteOnlyOnRoot and connects
 * only as a value, since its previous and next connections are null.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// 触控 获取指定Touch对象
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.AllFrame, Category = "Mobile", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot, ShowdowBlocksXML = "<value name=\"touchId\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    [Serializable]
    public class InputGetTouche : InputValue<Touch>
    {
        /// <summary>
        /// 获取触摸指针的id数据
        /// </summary>
        [SerializeField, BlockField("touchId", 1)]
        public InputValue<float> touchId;

        /// <summary>
        /// Run InputVar.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override Touch RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // The float from the slot is truncated by the int cast, so 2.7 is treated as 2.
            float _id = touchId == null ? 0 : touchId.Run(ubb);
            // Input.GetTouch is zero-based, so the block's numbering starts at 1: touch 1 is index
            // 0, and valid numbers run from 1 to Input.touchCount.
            return Input.GetTouch((int)_id - 1);
        }
    }

    /// <summary>
    /// InputVar.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.AllFrame, Category = "Mobile", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot)]
    [Serializable]
    public class InputTouchCount : InputValue<float>
    {
        /// <summary>
        /// 获取当前触摸的数量。
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override float RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // The int count is returned as float, the numeric type these blocks exchange; it is 0
            // when nothing touches the screen.
            return Input.touchCount;
        }
    }
    /// <summary>
    /// InputVar.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.AllFrame, Category = "Mobile", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot)]
    [Serializable]
    public class InputTouches : InputValue<Touch[]>
    {
        /// <summary>
        /// 获取屏幕上的所有触摸。
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override Touch[] RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // Returns the touches of the current frame; the array is empty when no finger is down.
            return Input.touches;
        }
    }

    /// <summary>
    /// InputVar.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.AllFrame, Category = "Mobile", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot)]
    [Serializable]
    public class TouchDeltaPosition : InputValue<Vector2>
    {
        /// <summary>
        /// 获取触摸指针的信息
        /// </summary>
        [SerializeField, BlockField("touch", 1)]
        public InputValue<Touch> touch;

        /// <summary>
        /// 获取触摸的位移增量。
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override Vector2 RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // An empty slot is reported as a warning, not the error exception the List blocks use.
            if (touch == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "触摸信息凹槽未空");
            }
            // deltaPosition is the screen-space movement since the previous update, for example
            // (0,0) on a finger that has not moved.
            return touch.Run(ubb).deltaPosition;
        }
    }

    /// <summary>
    /// InputVar.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.AllFrame, Category = "Mobile", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot)]
    [Serializable]
    public class InputFingerId : InputValue<float>
    {
        /// <summary>
        /// 获取触摸指针的id数据 
        /// </summary>
        [SerializeField, BlockField("touch", 1)]
        public InputValue<Touch> touch;

        /// <summary>
        /// 获取触摸数据上跟踪的唯一索引。
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override float RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // Same empty-slot warning as the other touch extractors.
            if (touch == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "触摸信息凹槽未空");
            }
            // fingerId is an int converted to float; it identifies one finger across frames for as
            // long as that finger stays down, unlike the GetTouch index, which can shift.
            return touch.Run(ubb).fingerId;
        }
    }

    /// <summary>
    /// InputVar.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.AllFrame, Category = "Mobile", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot)]
    [Serializable]
    public class TouchMoved : InputValue<bool>
    {
        /// <summary>
        /// 获取触摸指针的信息 
        /// </summary>
        [SerializeField, BlockField("touch", 1)]
        public InputValue<Touch> touch;

        /// <summary>
        /// 获取触摸移动状态。
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // Same empty-slot warning as the other touch extractors.
            if (touch == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "触摸信息凹槽未空");
            }
            // Only the Moved phase gives true; Began, Stationary, Ended and Canceled all give
            // false.
            return TouchPhase.Moved == touch.Run(ubb).phase;
        }
    }

    /// <summary>
    /// InputVar.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.AllFrame, Category = "Mobile", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.ExecuteOnlyOnRoot)]
    [Serializable]
    public class TouchPosition : InputValue<Vector2>
    {
        /// <summary>
        /// 获取触摸指针的信息
        /// </summary>
        [SerializeField, BlockField("touch", 1)]
        public InputValue<Touch> touch;

        /// <summary>
        /// 获取触摸上的最新位置数据。
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override Vector2 RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            // Same empty-slot warning as the other touch extractors.
            if (touch == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "触摸信息凹槽未空");
            }
            // position is in screen pixels with the origin at the bottom-left corner.
            return touch.Run(ubb).position;
        }
    }
}
