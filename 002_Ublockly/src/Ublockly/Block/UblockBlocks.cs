/*
 * Defines sense blocks that read RectTransform, Transform and Collider2D values, and one command
 * block that moves a GameObject. Most blocks follow the same path: check that the "gameobject"
 * input slot is filled, Run it with ubb to get the target, check that result, then read a
 * component property. An empty slot or object becomes a UBlockExecuteWarningException or
 * UBlockExecuteErrorException tied to ubb and the block. Blocks with a dropdown list their choices
 * in GetDropdownMenu and switch on the stored valuename in RunInternal; any key that is not listed
 * gives 0, or no movement in MoveGameObject2D. ShowdowBlocksXML places a SelfGameObject shadow
 * block in the gameobject slot.
 */
using System.Collections.Generic;
using Ublockly;
using UnityEngine;

namespace Ublockly.Block
{
	#region UI and Math blocks


    #region 2D常规块

    #region 计算块




    // UI 块
    [Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "UI", BlockOrder = 20, nextStatement = null, PreviousConnection = null,
		env = BlockAttribute.ExecuteEnvironment.Always,
		ShowdowBlocksXML = "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
	[System.Serializable]
	public class GetRectTransform : InputValue<UnityEngine.RectTransform>
	{
		/// <summary>
		/// Input slot named "gameobject" at position 1. It holds another block and is evaluated by
		/// calling Run on each execution, not stored as a GameObject.
		/// </summary>
		[SerializeField]
		[BlockField("gameobject", 1)]
		public InputValue<GameObject> gameObject;
		public GetRectTransform()
		{ }

		public override RectTransform RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			// Two separate checks: the slot itself may be empty, or the plugged block may evaluate
			// to null.
			if (gameObject == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "游戏对象凹槽为空");
            }
			GameObject go = gameObject.Run(ubb);
			if (go == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "游戏对象内容为空");
            }
			// Yields a null-equal result rather than throwing when the object has no
			// RectTransform, so a missing component is passed on to whichever block consumes this
			// value.
			return go.GetComponent<RectTransform>();
		}
	}
	//返回自身
	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "UI", BlockOrder = 00, nextStatement = null, PreviousConnection = null,
		env = BlockAttribute.ExecuteEnvironment.Always)]
	[System.Serializable]
	public class SelfRectTransform : InputValue<RectTransform>
	{
		public SelfRectTransform()
		{ }

		/// <summary>
		/// Uses o, the GameObject passed to RunInternal, rather than any input slot, so this block
		/// needs no plugged-in object.
		/// </summary>
		public override RectTransform RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			return o.GetComponent<RectTransform>() ;
		}
	}
	//返回XY 
	[Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "UI", BlockOrder = 40, nextStatement = null, PreviousConnection = null,
		env = BlockAttribute.ExecuteEnvironment.Always,
		ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
	[System.Serializable]
	public class GetRectTransformPos : InputValue<UnityEngine.Vector2>
	{
		[SerializeField]
		[BlockField("gameobject", 1)]
		public InputValue<GameObject> gameObject;
		public GetRectTransformPos()
		{ }

		public override Vector2 RunInternal(GameObject o, UBlockBehaviour ubb)
		{
			if (gameObject == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
			GameObject go = gameObject.Run(ubb);
			if (go == null)
			{
				throw new UBlockExecuteWarningException(ubb, this, "找不到要修改的游戏对象");
            }
			// There is no component check here, unlike GetRectTransformPosXY. A missing
			// RectTransform surfaces as a Unity exception from the property access, not as a block
			// exception.
			return go.GetComponent<RectTransform>().anchoredPosition;
        }
    }
    //返回RectTransform的XY的值
    [Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "UI", BlockOrder = 40, nextStatement = null, PreviousConnection = null,
        env = BlockAttribute.ExecuteEnvironment.Always,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    [System.Serializable]
    public class GetRectTransformPosXY : InputValue<float>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        /// <summary>
        /// Dropdown field "O" at position 2. It holds the chosen key, "x" or "y", that RunInternal
        /// switches on.
        /// </summary>
        [SerializeField, BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string valuename;
        public GetRectTransformPosXY()
        { }
        /// <summary>
        /// A new dictionary is built on each call. Its keys are the same strings as the switch
        /// cases below, and its values are the labels.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> actionName = new Dictionary<string, string>();
            actionName.Add("x", "x");
            actionName.Add("y", "y");
            return actionName;
        }

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到要修改的游戏对象");
            }
            // This block throws a plain System.Exception with no ubb or block attached when the
            // component is missing, unlike the block exceptions used for an empty slot.
            RectTransform rect = go.GetComponent<RectTransform>();
            if (rect == null)
            {
                throw new System.Exception("找不到RectTransform组件");
            }
            // anchoredPosition is the pivot's offset from the anchor reference point, not a screen
            // or world position. With anchors at the parent's center and the pivot 50 units to the
            // right, "x" returns 50.
            switch (valuename)
            {
                case "x":
                    return rect.anchoredPosition.x;
                case "y":
                    return rect.anchoredPosition.y;
                default:
                    return 0;
            }
        }
    }
    //返回RectTransform的宽高的值
    [Block(BlockAttribute.CrossFrameType.SenseBlock, Category = "UI", BlockOrder = 40, nextStatement = null, PreviousConnection = null,
        env = BlockAttribute.ExecuteEnvironment.Always,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    [System.Serializable]
    public class GetRectTransformSizeXY : InputValue<float>
    {
        [SerializeField]
        [BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        [SerializeField, BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string valuename;
        public GetRectTransformSizeXY()
        { }
        /// <summary>
        /// The labels are "宽" (width) and "高" (height), but the stored keys are still "x" and "y",
        /// so the switch below matches on those keys.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> actionName = new Dictionary<string, string>();
            actionName.Add("x", "宽");
            actionName.Add("y", "高");
            return actionName;
        }

        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到要修改的游戏对象");
            }
            RectTransform rect = go.GetComponent<RectTransform>();
            if (rect == null)
            {
                throw new System.Exception("找不到RectTransform组件");
            }
           
            // sizeDelta equals the real size only when both anchors meet. With stretched anchors
            // spanning an 800-wide parent, a sizeDelta.x of -20 means a width of 780, and this
            // block returns -20.
            switch (valuename)
            {
                case "x":
                    return rect.sizeDelta.x;
                case "y":
                    return rect.sizeDelta.y;
                default:
                    return 0;
            }
        }
    }
    //2D物体把位置返回v2的类型用来进行计算
    [Block(BlockAttribute.CrossFrameType.SenseBlock, BlockOrder = 40, Category = "GameObject/2DGameObjectAttr", PreviousConnection = null, nextStatement = null,
        env = BlockAttribute.ExecuteEnvironment.Always,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    [System.Serializable]
    public class GetTransformPosV2 : InputValue<Vector2>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        public GetTransformPosV2()
        { }
        /// <summary>
        /// Reads world position through Transform, so no RectTransform or Canvas is needed.
        /// </summary>
        public override Vector2 RunInternal(GameObject o, UBlockBehaviour ubb)
        {

            if (gameObject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            GameObject actionGameObj = gameObject.Run(ubb);
            if (actionGameObj == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到要修改的游戏对象");
            }
            // Vector3 converts implicitly to Vector2 and drops z; a world position of (3, 4, 10)
            // returns (3, 4).
            return actionGameObj.transform.position;

        }
    }
    //2D物体的XY坐标计算块
    [Block(BlockAttribute.CrossFrameType.SenseBlock, BlockOrder = 50, Category = "GameObject/2DGameObjectAttr", PreviousConnection = null, nextStatement = null,
        env = BlockAttribute.ExecuteEnvironment.Always,
        ShowdowBlocksXML ="<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    [System.Serializable]
    public class Get2DPositionXY : InputValue<float>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;

        [SerializeField, BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string valuename;
        public Get2DPositionXY()
        { }
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> actionName = new Dictionary<string, string>();
            actionName.Add("x", "x");
            actionName.Add("y", "y");
            return actionName;
        }
        /// <summary>
        /// Returns world-space x or y of the Transform, so a child of a moved parent reports its
        /// combined position, not its local one.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {

            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "三维向量未放入块");
            }
            GameObject actionGameObj = gameobject.Run(ubb);
            if (actionGameObj == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到三维向量");
            }
            switch (valuename)
            {
                case "x":
                    return actionGameObj.transform.position.x;
                case "y":
                    return actionGameObj.transform.position.y;
                default:
                    return 0;
            }
        }
    }
    //2D物体的XYZ坐标计算块
    [Block(BlockAttribute.CrossFrameType.SenseBlock, BlockOrder = 1, Category = "UI", PreviousConnection = null, nextStatement = null,
        env = BlockAttribute.ExecuteEnvironment.Always,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    [System.Serializable]
    public class Get2DPositionXYZ : InputValue<float>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;
        /// <summary>
        /// Second input slot, "canvas". It must hold an object with a Canvas and a RectTransform,
        /// because the result is measured in that canvas's local space.
        /// </summary>
        [SerializeField, BlockField("canvas", 2)]
        public InputValue<GameObject> canvasObj;
        [SerializeField, BlockField("O", 3, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string valuename;
        public Get2DPositionXYZ()
        { }
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> actionName = new Dictionary<string, string>();
            actionName.Add("x", "x");
            actionName.Add("y", "y");
            actionName.Add("z", "z");
            return actionName;
        }

        /// <summary>
        /// Converts the object's world position into the canvas's local coordinates. For example,
        /// on a 1920x1080 overlay canvas with a centered pivot and scale 1, an object at world
        /// (960, 540) gives screen (960, 540) and local (0, 0), so "x" returns 0.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            GameObject objectGameObj = gameobject.Run(ubb);
            if (objectGameObj == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到游戏对象");
            }
            // These canvas checks throw plain System.Exception, while the object checks above
            // throw UBlockExecuteWarningException.
            if (canvasObj == null)
            {
                throw new System.Exception("画板未放入块");
            }
            GameObject actionGameObj = canvasObj.Run(ubb);
            if (actionGameObj == null)
            {
                throw new System.Exception("找不到画板");
            }
            Vector2 v = new Vector2();
            // The world position is projected to a screen point through the Canvas's render camera
            // (none for an overlay canvas). A missing Canvas makes these lines throw.
            Canvas canvas = actionGameObj.GetComponent<Canvas>();
            // An overlay canvas has no render camera, and Unity's RectTransformUtility takes a
            // null camera to mean screen space equals the overlay's own space.
            Camera cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(cam, objectGameObj.transform.position);
            // The conversion returns false when the screen point cannot be mapped onto the
            // rectangle's plane, and in that case every choice falls through to return 0.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(actionGameObj.transform as RectTransform, screenPoint, cam, out v))
            {
                switch (valuename)
                {
                    case "x":
                        return v.x;
                    case "y":
                        return v.y;
                    case "z":
                        // z does not use the projection. It is the object's own world z read
                        // through its RectTransform, so it throws for objects that only have a
                        // plain Transform, and it is returned only when the projection succeeded.
                        return objectGameObj.GetComponent<RectTransform>().position.z;
                    default:
                        return 0;
                }
            }
            return 0;
        }
    }

    //返回GameObject的欧拉角的Z轴
    [Block(BlockAttribute.CrossFrameType.SenseBlock, BlockOrder = 10, Category = "GameObject/2DGameObjectAttr", PreviousConnection = null, nextStatement = null,
        env = BlockAttribute.ExecuteEnvironment.Always,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    [System.Serializable]
    public class Get2DEulerZ : InputValue<float>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;

        public Get2DEulerZ()
        { }
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
            }
            // eulerAngles reports degrees in the range 0 to 360, so an object rotated by -30
            // degrees returns 330.
            return go.transform.rotation.eulerAngles.z;
        }
    }
    //返回RectTransform的offsetMin
    [Block(BlockAttribute.CrossFrameType.SenseBlock, BlockOrder = 40, Category = "UI", PreviousConnection = null, nextStatement = null,
        env = BlockAttribute.ExecuteEnvironment.Always,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    [System.Serializable]
    public class Get2DOffsetMin : InputValue<Vector2>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        public Get2DOffsetMin()
        { }
        public override Vector2 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            // offsetMin is the lower-left corner's offset from the lower-left anchor. A missing
            // RectTransform throws from Unity here, not as a block exception.
            return go.GetComponent<RectTransform>().offsetMin;
        }
    }
    #endregion 运动

    #region  2d碰撞
    [Block(BlockAttribute.CrossFrameType.SenseBlock, BlockOrder = 10, Category = "GameObject/Collider2D", PreviousConnection = null, nextStatement = null,
        env = BlockAttribute.ExecuteEnvironment.Always,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    [System.Serializable]
    public class GetGameObject2DColliderSize : InputValue<float>
    {
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;
        [SerializeField, BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string valuename;

        public GetGameObject2DColliderSize()
        { }

        /// <summary>
        /// Keys are "width" and "height", not the "x"/"y" used by the other dropdown blocks, so the
        /// switch below must keep to these strings.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> actionName = new Dictionary<string, string>();
            actionName.Add("width", "宽");
            actionName.Add("height", "高");
            return actionName;
        }
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
            }
            switch (valuename)
            {
                case "width":
                    // bounds is the world-space axis-aligned box around the collider. A 2 by 1 box
                    // rotated 90 degrees reports width 1 and height 2. With no Collider2D, the
                    // access throws.
                    return go.GetComponent<Collider2D>().bounds.size.x;
                case "height":
                    return go.GetComponent<Collider2D>().bounds.size.y;
                default:
                    return 0;
            }
        }
    }




    #endregion  2d碰撞

	#endregion

	//移动块
    [Block(BlockAttribute.CrossFrameType.SenseBlock, BlockOrder = 30, Category = "GameObject/2DGameObjectMove",
        env = BlockAttribute.ExecuteEnvironment.Always,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)<value name=\"speed\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    [System.Serializable]
    public class MoveGameObject2D : Command
    {
        /// <summary>
        /// Slot evaluated for the distance per frame. A null slot counts as speed 0, and the move
        /// still goes through the object checks.
        /// </summary>
        [SerializeField, BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;
        [SerializeField, BlockField("speed", 2)]
        public InputValue<float> speed;

        [SerializeField, BlockField("O", 3, Control = BlockFieldAttribute.InputFieldControl.Dropdown)]
        public string valuename;

        public MoveGameObject2D()
        { }
        /// <summary>
        /// 下拉菜单
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> actionName = new Dictionary<string, string>();
            actionName.Add("up", "上");
            actionName.Add("down", "下");
            actionName.Add("left", "左");
            actionName.Add("right", "右");
            return actionName;
        }
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Speed is evaluated before the gameobject checks, so the speed block runs even when
            // the object slot then throws.
            float speedValue = (speed == null) ? 0 : speed.Run(ubb);
            if (gameobject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到游戏对象凹槽中的值");
            }

            // Translate uses the object's local axes by default, so "up" follows the object's
            // rotation. Speed 2 at a deltaTime of 0.02 moves 0.04 units per run; an unlisted key
            // moves nothing.
            switch (valuename)
            {
                case "up":
                    go.transform.Translate(Vector3.up * Time.deltaTime * speedValue);
                    break;
                case "down":
                    go.transform.Translate(Vector3.down * Time.deltaTime * speedValue);
                    break;
                case "left":
                    go.transform.Translate(Vector3.left * Time.deltaTime * speedValue);
                    break;
                case "right":
                    go.transform.Translate(Vector3.right * Time.deltaTime * speedValue);
                    break;
            }
            // Returns false on every path, after the move, if any, has been applied.
            return false;
        }
    }


    #endregion

}
