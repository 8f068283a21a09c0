/*
 * Defines value blocks for a visual block-scripting system that turn numbers into strings and do
 * arithmetic on 2D and 3D vectors, quaternions and floats. Every class derives from InputValue<T>
 * and overrides RunInternal, and most read their child input blocks through Run(ubb) and combine
 * the results with UnityEngine math. An unconnected input (a null field) falls back to a neutral
 * value such as zero, identity or 1, except in GetLookAtEuler, which throws. Each Block attribute
 * sets a category path and an order, and most also carry shadow XML whose value names match the
 * BlockField names. A few blocks read the transform of the GameObject o, and Vector3SmoothDamp
 * also moves it.
 */
using System;
using Ublockly;
using UnityEngine;
namespace Ublockly.Block {
    #region 字符串操作
    /// <summary>
    /// The shadow XML attaches an InputNumber holding 0 to input "a", so a freshly placed block
    /// shows a number slot. The name "a" must match the BlockField name on the field below.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 60, Category = "Operations", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class NumberToString : InputValue<string> {

        /// <summary>
        /// Child block that supplies the number. It is null when nothing is plugged in, and
        /// RunInternal treats that as 0.
        /// </summary>
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<float> a;

        /// <summary>
        /// Parameterless constructor kept for the generated code that builds blocks; removing it
        /// would break that code.
        /// </summary>
        public NumberToString() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Ignores o and uses float.ToString(), which follows the current culture. For example, 1.5
        /// becomes "1.5", or "1,5" under a comma-decimal culture.
        /// </summary>
        public override string RunInternal(GameObject o, UBlockBehaviour ubb) {
            float x = a == null ? 0f : a.Run(ubb);
            return x.ToString();
        }
    }




    #endregion


    #region 2D操作

    /// <summary>
    /// The shadow XML gives both inputs "a" and "b" an InputVector2 shadow whose X and Y are
    /// InputNumber shadows set to 0. BlockOrder 1 places it first within Operations/Operations2D.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 1, Category = "Operations/Operations2D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"b\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class AddTwoVector2 : InputValue<Vector2> {
        /// <summary>
        /// First addend. The BlockField name "a" ties it to value name "a" in the shadow XML, and
        /// index 1 fixes its position among the inputs.
        /// </summary>
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Vector2> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<Vector2> b;

        public AddTwoVector2() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Component-wise sum. A missing input counts as Vector2.zero, so with only a=(1,2)
        /// connected the result is (1,2).
        /// </summary>
        public override Vector2 RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector2 x = a == null ? Vector2.zero : a.Run(ubb);
            Vector2 y = b == null ? Vector2.zero : b.Run(ubb);
            return x + y;
        }
    }

    #region 两个二维坐标相减

    /// <summary>
    /// Same input layout as AddTwoVector2, placed at order 10 in the 2D category.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 10, Category = "Operations/Operations2D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\" ><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\" ><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"b\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class LessTwoVector2 : InputValue<Vector2> {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Vector2> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<Vector2> b;

        public LessTwoVector2() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Reads both inputs, with a null input treated as zero, before subtracting.
        /// </summary>
        public override Vector2 RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector2 x = a == null ? Vector2.zero : a.Run(ubb);
            Vector2 y = b == null ? Vector2.zero : b.Run(ubb);
            // Order matters: a minus b. For a=(5,3) and b=(2,1) the result is (3,2), and swapping
            // the inputs negates it.
            return x - y;
        }
    }

    #endregion


    #region 将一个Vector2与浮点数相乘

    /// <summary>
    /// Input "a" gets a zero Vector2 shadow and input "b" gets an InputNumber shadow of 1, so the
    /// default output equals the input vector.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 20, Category = "Operations/Operations2D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"b\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class MultipliesVector2andFloat : InputValue<Vector2> {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Vector2> a;

        /// <summary>
        /// Scale factor. When it is null the code uses 1 rather than 0, so an unconnected factor
        /// leaves the vector unchanged.
        /// </summary>
        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<float> b;

        public MultipliesVector2andFloat() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Scales both components by the same float. For example, p=(2,-4) with dis=0.5 gives
        /// (1,-2).
        /// </summary>
        public override Vector2 RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector2 p = a == null ? Vector2.zero : a.Run(ubb);
            // Defaulting to 1 matches the shadow value of 1 set in the attribute.
            float dis = b == null ? 1f : b.Run(ubb);
            return p * dis;
        }
    }

    #endregion

    #region 两个Vector2（二维点）的距离

    /// <summary>
    /// Both inputs get zero-valued Vector2 shadows, so the default distance is 0. The result type
    /// is float, so this block plugs into number slots.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 25, Category = "Operations/Operations2D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"b\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class Vector2Distance : InputValue<float> {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Vector2> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<Vector2> b;

        public Vector2Distance() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Missing points count as the origin, so a lone b=(3,4) measures its length from (0,0).
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector2 from = a == null ? Vector2.zero : a.Run(ubb);
            Vector2 to = b == null ? Vector2.zero : b.Run(ubb);
            // Euclidean distance, which is never negative and does not depend on order. For
            // example, (0,0) to (3,4) gives 5.
            return Vector2.Distance(from, to);
        }
    }

    #endregion

    #endregion

    #region 3D操作

    #region 将两个四元数相乘 获得一个四元数

    /// <summary>
    /// Has no shadow XML, so neither input gets a default shadow block. Missing inputs are instead
    /// covered by the identity fallback in RunInternal.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 120, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class AddTwoQuaternion : InputValue<Quaternion> {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Quaternion> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<Quaternion> b;

        public AddTwoQuaternion() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Composes two rotations. A null input is Quaternion.identity, the neutral element, so
        /// with one side missing the other passes through unchanged.
        /// </summary>
        public override Quaternion RunInternal(GameObject o, UBlockBehaviour ubb) {
            Quaternion start = a == null ? Quaternion.identity : a.Run(ubb);
            Quaternion end = b == null ? Quaternion.identity : b.Run(ubb);
            // Quaternion multiplication is not commutative: start * end applies end first, then
            // start, so swapping the inputs generally changes the result.
            return start * end;
        }
    }

    #endregion

    #region 两个三维坐标相加

    /// <summary>
    /// Both inputs get an InputVector3 shadow whose X, Y and Z are InputNumber shadows set to 0.
    /// BlockOrder 1 places it first in Operations/Operations3D.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 1, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\" ><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"b\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class AddTwoVector3 : InputValue<Vector3> {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Vector3> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<Vector3> b;

        public AddTwoVector3() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Component-wise sum with zero for a missing side. For example, (1,2,3) + (4,5,6) =
        /// (5,7,9).
        /// </summary>
        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector3 x = a == null ? Vector3.zero : a.Run(ubb);
            Vector3 y = b == null ? Vector3.zero : b.Run(ubb);
            return x + y;
        }
    }

    #endregion

    #region 获取看向某个点必要的旋转值

    /// <summary>
    /// Only one input, "targetPos", with a zero Vector3 shadow. The origin point is implicit: the
    /// position of the GameObject running the script.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 100, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"targetPos\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class GetLookAtEuler : InputValue<Quaternion> {
        [SerializeField]
        [BlockField("targetPos", 1)]
        public InputValue<Vector3> targetPos;

        public GetLookAtEuler() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Needs a non-null o with a transform, because the direction is measured from
        /// o.transform.position. An unconnected target throws here instead of defaulting.
        /// </summary>
        public override Quaternion RunInternal(GameObject o, UBlockBehaviour ubb) {
            if (targetPos == null) {
                throw new Exception("目标凹槽为空");
            }

            Vector3 targetPosition = targetPos == null ? Vector3.zero : targetPos.Run(ubb);
            // World-space vector from the object to the target. For example, object (1,0,0) and
            // target (1,0,5) give (0,0,5), which points along +Z.
            Vector3 to = targetPosition - o.transform.position;
            // LookRotation uses Vector3.up as the default up direction. The returned rotation
            // faces along 'to', so (0,0,5) yields identity.
            Quaternion value = Quaternion.LookRotation(to);
            return value;
        }
    }

    #endregion

    #region 将一个Vector3与浮点数相乘

    /// <summary>
    /// Input "a" gets a zero Vector3 shadow and input "b" gets a number shadow of 1, the same
    /// pattern as the 2D multiply block.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 20, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"b\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class MultipliesVector3AndFloat : InputValue<Vector3> {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Vector3> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<float> b;


        public MultipliesVector3AndFloat() //默认构造函数，自动生成的代码会用
        {

        }
        /// <summary>
        /// Uniform scale of a 3D vector. A missing vector gives zero, and a missing factor gives 1.
        /// </summary>
        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector3 p = a == null ? Vector3.zero : a.Run(ubb);
            // The fallback of 1 keeps an unconnected factor neutral. For example, (1,2,3) with
            // dis=2 becomes (2,4,6).
            float dis = b == null ? 1f : b.Run(ubb);
            return p * dis;
        }
    }

    #endregion

    #region 获取从某个四元数到另外某个四元数再到第三个值的插值

    /// <summary>
    /// The shadow XML uses a TransformRotation block for "from", InputEuler and InputVector3
    /// shadows for "to", and a number shadow of 1 for "speed".
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 50, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"from\"><shadow  type = \"Ublockly.Block.TransformRotation\"></shadow></value><value name=\"to\"><shadow type=\"Ublockly.Block.InputEuler\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"speed\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class QuaternionSlerp : InputValue<Quaternion> {
        /// <summary>
        /// Starting rotation. It defaults to identity when null, as does "to".
        /// </summary>
        [SerializeField]
        [BlockField("from", 1)]
        public InputValue<Quaternion> from;

        [SerializeField]
        [BlockField("to", 2)]
        public InputValue<Quaternion> to;

        [SerializeField]
        [BlockField("speed", 3)]
        public InputValue<float> speed;

        public QuaternionSlerp() //默认构造函数
        {

        }

        /// <summary>
        /// Advances from start toward end by a fraction that scales with frame time, so the block
        /// is meant to be run once per frame with the previous result fed back in.
        /// </summary>
        public override Quaternion RunInternal(GameObject o, UBlockBehaviour ubb) {
            // A missing speed is 0, which makes the interpolation factor 0 and returns start
            // unchanged.
            float f = speed == null ? 0 : speed.Run(ubb);
            Quaternion start = from == null ? Quaternion.identity : from.Run(ubb);
            Quaternion end = to == null ? Quaternion.identity : to.Run(ubb);
            // The t value is Time.deltaTime * speed. At 0.02 s per frame and speed 1, t = 0.02, so
            // the result moves 2% of the way. Slerp clamps t to [0,1], so a large speed jumps
            // straight to end.
            return Quaternion.Slerp(start, end, Time.deltaTime * f);
        }
    }

    #endregion

    #region 获取Transform指向某个顶点的角度

    /// <summary>
    /// Only input "b" exists, declared with index 2 and a plain InputVector3 shadow. The angle is
    /// measured against the object's own forward axis.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 60, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"b\"><shadow  type = \"Ublockly.Block.InputVector3\"></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class Vector3Angle : InputValue<float> {
        /// <summary>
        /// Target point in world space. A null value is treated as the origin.
        /// </summary>
        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<Vector3> b;

        public Vector3Angle() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Requires o to have a transform. It forms the direction from o's position to the target
        /// and compares it with o.transform.forward.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector3 targetPos = b == null ? Vector3.zero : b.Run(ubb);
            Vector3 to = targetPos - o.transform.position;
            // Vector3.Angle returns an unsigned angle in degrees, from 0 to 180. A target straight
            // ahead gives 0, directly behind gives 180 and off to either side gives 90, so it
            // cannot tell left from right.
            return Vector3.Angle(to, o.transform.forward);
        }
    }

    #endregion

    #region 两个三维坐标系中点的中间点

    /// <summary>
    /// Both inputs get zero Vector3 shadows. The result is a point, not a distance.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 40, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"b\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class Vector3CenterPoint : InputValue<Vector3> {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Vector3> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<Vector3> b;

        public Vector3CenterPoint() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Null endpoints fall back to the origin, so with only b connected the result is half of
        /// b.
        /// </summary>
        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector3 start = a == null ? Vector3.zero : a.Run(ubb);
            Vector3 end = b == null ? Vector3.zero : b.Run(ubb);
            // Midpoint computed as start plus half the offset. For example, a=(0,0,0) and
            // b=(2,4,6) give (1,2,3), which is the same as (a+b)/2.
            return start + (end - start) / 2;
        }
    }

    #endregion

    #region 三维坐标系中两点之间的距离

    /// <summary>
    /// Shadows here are bare InputVector3 blocks, with no nested number fields.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 30, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow  type = \"Ublockly.Block.InputVector3\"></shadow></value><value name=\"b\"><shadow  type = \"Ublockly.Block.InputVector3\"></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class Vector3Distance : InputValue<float> {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Vector3> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<Vector3> b;

        public Vector3Distance() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Missing points are treated as the origin, and the result is symmetric in a and b. For
        /// example, (1,0,0) to (4,4,0) gives 5.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector3 posA = a == null ? Vector3.zero : a.Run(ubb);
            Vector3 posB = b == null ? Vector3.zero : b.Run(ubb);
            return Vector3.Distance(posA, posB);
        }
    }

    #endregion

    #region 向量平滑减速

    /// <summary>
    /// Input "end" gets a zero Vector3 shadow and "time" gets a number shadow of 0.3. The
    /// "velocity" input has no shadow.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 90, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"end\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\" ><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\" ><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"time\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0.3</field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class Vector3SmoothDamp : InputValue<Vector3> {
        /// <summary>
        /// The field is named b, but its BlockField name is "end", which is the name the shadow XML
        /// and the block inputs use.
        /// </summary>
        [SerializeField]
        [BlockField("end", 1)]
        public InputValue<Vector3> b;

        /// <summary>
        /// Current velocity passed into SmoothDamp. It is read fresh from the input on each run,
        /// because velocityValue below is a local.
        /// </summary>
        [SerializeField]
        [BlockField("velocity", 2)]
        public InputValue<Vector3> velocity;

        [SerializeField]
        [BlockField("time", 3)]
        public InputValue<float> time;

        public Vector3SmoothDamp() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// This block has a side effect as well as producing a value: it moves o toward end, then
        /// returns the velocity that SmoothDamp computed.
        /// </summary>
        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector3 end = b == null ? Vector3.zero : b.Run(ubb);
            // SmoothDamp updates this local through ref. To carry velocity across frames, the
            // input must supply the value returned by the previous run.
            Vector3 velocityValue = velocity == null ? Vector3.zero : velocity.Run(ubb);
            float timeValue = time == null ? 0 : time.Run(ubb);
            // Overwrites o's world position with one damped step toward end. The step uses Unity's
            // default maximum speed and Time.deltaTime, and timeValue is the approximate time to
            // reach the target.
            o.transform.position = Vector3.SmoothDamp(o.transform.position, end, ref velocityValue, timeValue);
            // Returns the updated velocity rather than the new position. Callers that need the
            // position must read it from the transform.
            return velocityValue;
        }
    }

    #endregion

    #region 三维向量相减

    /// <summary>
    /// Same zero-shadow layout as AddTwoVector3, placed at order 10 in the 3D category.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 10, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"b\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class Vector3Sub : InputValue<Vector3> {
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<Vector3> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<Vector3> b;

        public Vector3Sub() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Component-wise a minus b, with zero for a missing input. For example, (5,5,5) - (1,2,3)
        /// = (4,3,2).
        /// </summary>
        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb) {
            Vector3 x = a == null ? Vector3.zero : a.Run(ubb);
            Vector3 y = b == null ? Vector3.zero : b.Run(ubb);
            return x - y;
        }
    }

    #endregion

    #region 默认四元数（无旋转）

    /// <summary>
    /// Has no inputs and no shadow XML, and sits in the top-level "Operations" category rather than
    /// the 3D one.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 25, Category = "Operations", PreviousConnection = null, nextStatement = null,
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class QuaternionIdentity : InputValue<Quaternion> {
        public QuaternionIdentity() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// Ignores both go and ubb and always yields the no-rotation quaternion.
        /// </summary>
        public override Quaternion RunInternal(GameObject go, UBlockBehaviour ubb) {
            return Quaternion.identity;
        }
    }

    #endregion
    #endregion

    #region 通用操作

    /// <summary>
    /// Input "a" gets a number shadow of 1 and input "b" a number shadow of 10, so by default the
    /// block returns a value between 1 and 10.
    /// </summary>
    [Block(BlockAttribute.CrossFrameType.NotCrossFrame, BlockOrder = 110, Category = "Operations", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"a\"><shadow  type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">1</field></shadow></value><value name=\"b\"><shadow  type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">10</field></shadow></value>",
        env = BlockAttribute.ExecuteEnvironment.Editor)]
    [Serializable]
    public class RandomFloat : InputValue<float> {
        /// <summary>
        /// Lower bound of the range. A null value is treated as 0, as is a null upper bound.
        /// </summary>
        [SerializeField]
        [BlockField("a", 1)]
        public InputValue<float> a;

        [SerializeField]
        [BlockField("b", 2)]
        public InputValue<float> b;

        public RandomFloat() //默认构造函数，自动生成的代码会用
        {

        }

        /// <summary>
        /// With both inputs unconnected the range is 0 to 0, so the result is 0.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb) {
            float minF = a == null ? 0 : a.Run(ubb);
            float maxF = b == null ? 0 : b.Run(ubb);
            // Uses the float overload of UnityEngine.Random.Range, whose maximum is inclusive. The
            // fully qualified name avoids a clash with System.Random, since both namespaces are
            // imported.
            return UnityEngine.Random.Range(minF, maxF);
        }
    }

    #endregion
}
