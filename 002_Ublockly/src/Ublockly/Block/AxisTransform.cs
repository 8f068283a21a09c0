/*
 * Holds two value blocks for the "Operations" category. AxisTransform converts a Vector3 between a
 * GameObject's local and world space using one of six Unity Transform methods, chosen by the
 * string in o. BinaryMathematical combines two floats with an operator chosen the same way. In
 * both classes the keys from GetDropdownMenu are the exact strings that the RunInternal switch
 * matches, and the second string is only the label the user sees. Each RunInternal first evaluates
 * its child input blocks through Run(ubb) and then dispatches on o. An unknown operator throws an
 * execution error in AxisTransform but returns 0 in BinaryMathematical.
 */
using System;
using System.Collections.Generic;
using Ublockly;
using Ublockly.UI;
using UnityEngine;

namespace Ublockly.Block
{
    ///<summary>在不同的局部空间和世界空间之间进行旋转、缩放和位置的坐标的变换</summary>
    [Block(BlockAttribute.CrossFrameType.AllFrame, PreviousConnection = null, nextStatement = null, Category = "Operations", ShowdowBlocksXML = "<value name=\"POINT\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    [Serializable]
    public class AxisTransform : InputValue<Vector3>
    {

        /// <summary>
        /// 算法 <catption>InputField中value的表达字符</catption>
        /// L->W_RS 旋转和缩放L->W
        /// W->L_RS 旋转和缩放W->L
        /// L->W_PRS 位置、旋转和缩放L->W
        /// W->L_PRS 位置、旋转和缩放W->L
        /// L->W_R 旋转
        /// W->L_R 旋转
        /// </summary>
        [SerializeField, BlockField("O", 1, Control = BlockFieldAttribute.InputFieldControl.InputFieldDropdown)]
        public string o;

        /// <summary>
        /// 坐标点
        /// </summary>
        [SerializeField, BlockField("POINT", 2)]
        public InputValue<Vector3> a;

        /// <summary>
        /// 下拉框的选项
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="logic"></param>
        /// <returns></returns>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            // Each key must equal a case label in RunInternal; an option added here without a
            // matching case throws "未知的操作符" when it is chosen.
            Dictionary<string, string> options = new Dictionary<string, string>();
            options.Add("L->W_RS", "L->W 旋转和缩放");
            options.Add("W->L_RS", "W->L 旋转和缩放");
            options.Add("L->W_PRS", "L->W 位置、旋转和缩放");
            options.Add("W->L_PRS", "W->L 位置、旋转和缩放");
            options.Add("L->W_R", "L->W 旋转");
            options.Add("W->L_R", "W->L 旋转");
            return options;
        }

        /// <summary>
        /// 获取 待计算对象的坐标 根据算法 在局部坐标系和世界坐标系之间变换
        /// </summary>
        /// <param name="go"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override Vector3 RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // An empty POINT slot raises a plain Exception here, not the
            // UBlockExecuteErrorException used for an unknown operator below.
            if (a == null) throw new System.Exception("未设置坐标");
            // The point is evaluated before o is checked, so its child block still runs when the
            // operator turns out to be unknown.
            Vector3 _com = a.Run(ubb);
            switch (o)
            {
                case "L->W_RS":
                    // TransformVector applies rotation and scale but ignores position: with scale
                    // (2,2,2) and no rotation, (1,0,0) becomes (2,0,0) wherever the object stands.
                    _com = go.transform.TransformVector(_com);
                    break;
                case "W->L_RS":
                    _com = go.transform.InverseTransformVector(_com);
                    break;
                case "L->W_PRS":
                    // TransformPoint also adds the position: the same object placed at (5,0,0)
                    // turns (1,0,0) into (7,0,0).
                    _com = go.transform.TransformPoint(_com);
                    break;
                case "W->L_PRS":
                    _com = go.transform.InverseTransformPoint(_com);
                    break;
                case "L->W_R":
                    // TransformDirection applies rotation only, so the vector's length is
                    // unchanged.
                    _com = go.transform.TransformDirection(_com);
                    break;
                case "W->L_R":
                    _com = go.transform.InverseTransformDirection(_com);
                    break;
                default:
                    // A null o also lands here, because it matches no case.
                    throw new UBlockExecuteErrorException(ubb, this, "未知的操作符 " + o);
            }

            return _com;
        }

    }

    /// <summary>
    /// 加减乘除、乘方、对数和取余数学运算
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.AllFrame, BlockOrder = 12, PreviousConnection = null, nextStatement = null, Category = "Operations", ShowdowBlocksXML = "<value name=\"A\"><shadow  type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">1</field></shadow></value><value name=\"B\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>")]
    [Serializable]
    public class BinaryMathematical : InputValue<float>
    {
        /// <summary>
        /// 凹槽 第一个数
        /// </summary>
        [SerializeField, BlockField("A", 1)]
        public InputValue<float> a;

        /// <summary>
        /// 算法
        /// </summary>
        [SerializeField, BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.InputFieldDropdown)]
        public string o;

        /// <summary>
        /// 凹槽 第二个数
        /// </summary>
        [SerializeField, BlockField("B", 3)]
        public InputValue<float> b;

        /// <summary>
        /// 下拉框 算法的可选项
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="logic"></param>
        /// <returns></returns>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            // The keys are the symbols matched in RunInternal; "*" and "/" are shown to the user
            // as × and ÷.
            Dictionary<string, string> options = new Dictionary<string, string>();
            options.Add("+", "+");
            options.Add("-", "-");
            options.Add("*", "×");
            options.Add("/", "÷");
            options.Add("^", "^");
            options.Add("Log", "Log");
            options.Add("%", "%");
            return options;
        }
        /// <summary>
        /// 获取算法的结果
        /// </summary>
        /// <param name="go"></param>
        /// <param name="ubb"></param>
        /// <returns></returns>
        public override float RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            // An empty slot counts as 0, so "+" with only A filled returns A, and "*" returns 0.
            float A = a == null ? 0f : a.Run(ubb);
            float B = b == null ? 0f : b.Run(ubb);
            switch (o)
            {
                case "+":
                    return A + B;
                case "-":
                    return A - B;
                case "*":
                    return A * B;
                case "/":
                    // This is float division, so B = 0 gives infinity or NaN rather than an
                    // exception.
                    return A / B;
                case "^":
                    // The power is computed in double and then narrowed to float, so large results
                    // can become infinity.
                    return (float)Math.Pow(A, B);
                case "Log":
                    // Math.Log(A, B) is the logarithm of A in base B: A = 8 and B = 2 gives 3.
                    return (float)Math.Log(A, B);
                case "%":
                    // The C# remainder takes the sign of A: -7 % 3 is -1, and 7 % -3 is 1.
                    return A % B;
            }
            // Reached for a null or unlisted o, after both inputs have already been evaluated.
            return 0;
        }

    }
}
