/*
 * Defines value and command blocks for the Operations, Text and Output categories: random
 * integers, vector rotation, text parsing and formatting, unary math, vector components and
 * normalization, and conversions between world, screen and canvas coordinates. Each block
 * subclasses InputValue<T> or Command and computes its result in RunInternal, calling Run(ubb) on
 * its connected input blocks first, so a tree of blocks is evaluated from its leaves up. Most
 * unconnected inputs fall back to a default such as zero, identity or "0". The canvas blocks and
 * the vector-component blocks throw instead. Dropdown blocks pair GetDropdownMenu, whose keys end
 * up in a string field, with a switch in RunInternal that maps the same keys to behaviour.
 */
using UnityEngine;
using Ublockly;
using Ublockly.Block;
using System.Collections.Generic;
using System;
namespace Ublockly.Block
{
    // 随机整数
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 100, Category = "Operations", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"a\"><shadow  " +
                                "type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">1</field>" +
                                "</shadow></value>" +
                            "<value name=\"b\"><shadow  " +
                                "type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">10</field>" +
                                "</shadow></value>")]
    [Serializable]
    public class RandomInt : InputValue<float>
    {
        /// <summary>
        /// The lower bound is read as a float and truncated toward zero before use, so 2.7 becomes
        /// 2 and -2.7 becomes -2. Its block field name "a" is the name the shadow XML gives the
        /// default value 1.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("a", 1)]
        public InputValue<float> a;
        /// <summary>
        /// The upper bound, also truncated toward zero; the shadow XML gives it the default 10.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("b", 2)]
        public InputValue<float> b;
        /// <summary>
        /// Evaluates a and then b, using 0 for an unconnected input. It then calls the integer
        /// overload of Random.Range, whose upper bound is exclusive, so the defaults 1 and 10
        /// return one of 1 to 9. The int result is widened to float.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var aObj = a == null ? default : a.Run(ubb);
            var bObj = b == null ? default : b.Run(ubb);
            return UnityEngine.Random.Range((int)aObj, (int)bObj);
        }
    }

    // 随机整数[a,b]
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 90, Category = "Operations", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"a\"><shadow  " +
                                "type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\">1</field>" +
                                "</shadow></value>" +
                            "<value name=\"b\"><shadow  " +
                                "type = \"Ublockly.Block.InputNumber\" ><field name = \"VALUE\"> 10 </field>" +
                                "</shadow></value>")]
    [Serializable]
    public class RandomIntInclude : InputValue<float>
    {
        /// <summary>
        /// The inclusive lower bound, truncated the same way as in RandomInt.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("a", 1)]
        public InputValue<float> a;
        [UnityEngine.SerializeField]
        [BlockField("b", 2)]
        public InputValue<float> b;
        /// <summary>
        /// Works like RandomInt but adds 1 to the truncated upper bound so that it becomes
        /// inclusive: bounds 1 and 10 call Range(1, 11) and return one of 1 to 10.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var aObj = a == null ? default : a.Run(ubb);
            var bObj = b == null ? default : b.Run(ubb);

            // The +1 is applied after the cast, so b = 9.8 truncates to 9 and the result lies in 1
            // to 9 inclusive.
            return UnityEngine.Random.Range((int)aObj, (int)bObj + 1);
        }
    }

    //3D向量旋转
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 150, Category = "Operations", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
           ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
                "<shadow type=\"Ublockly.Block.InputVector3\">" +
                    "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                    "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                    "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                "</shadow></value>")
    ]
    [Serializable]
    public class RotateVector3 : InputValue<UnityEngine.Vector3>
    {
        /// <summary>
        /// The vector to rotate. An unconnected input gives Vector3.zero, which every rotation
        /// leaves at zero.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("a", 1)]
        public InputValue<UnityEngine.Vector3> a;

        /// <summary>
        /// The rotation. The shadow XML declares a default only for a, so b gets no shadow block.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("b", 2)]
        public InputValue<UnityEngine.Quaternion> b;
        /// <summary>
        /// Rotates a by b with Quaternion * Vector3, where the quaternion must stand on the left.
        /// An unconnected b falls back to identity, which returns a unchanged. Example:
        /// Quaternion.Euler(0, 90, 0) applied to (1, 0, 0) gives about (0, 0, -1) in Unity's
        /// left-handed axes.
        /// </summary>
        public override UnityEngine.Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            UnityEngine.Vector3 aObj = a == null ? default : a.Run(ubb);
            UnityEngine.Quaternion bObj = b == null ? UnityEngine.Quaternion.identity : b.Run(ubb);
            return bObj * aObj;
        }
    }
    /// <summary>
    /// Value block that turns text from its input block into a float.
    /// </summary>
    [Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 70, Category = "Operations", PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputString\"><field name = \"VALUE\">0</field></shadow></value>", env = BlockAttribute.ExecuteEnvironment.Client)]
    public class StringToNumber : InputValue<float>
    {
        /// <summary>
        /// The text to parse; its shadow default is the string "0".
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("a", 1)]
        public InputValue<string> a;
        /// <summary>
        /// An unconnected input parses as "0" and returns 0. float.Parse uses the current culture,
        /// so "3.5" gives 3.5 where '.' is the decimal separator. Text that is not a number,
        /// including an empty string, throws FormatException, which propagates out of Run.
        /// </summary>
        public override float RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            string value = a == null ? "0" : a.Run(ubb);
            return float.Parse(value);
        }
    }

    /// <summary>
    /// Dropdown value block that yields one of the nine TextAnchor values.
    /// </summary>
    [Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, Category = "", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client)]
    public class TextAnchorValue : InputValue<UnityEngine.TextAnchor>
    {
        /// <summary>
        /// Holds a key chosen from GetDropdownMenu, such as "MC". Each two-letter key gives the row
        /// (U, M, L), then the column (L, C, R).
        /// </summary>
        [SerializeField]
        [BlockField("anchor", 1, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string anchor;

        /// <summary>
        /// Builds a new dictionary on each call and ignores fieldName and logic. Keys are what gets
        /// stored in anchor; the Chinese values are the labels. Dictionary.Add throws on a
        /// duplicate key, so each entry needs a distinct key, and every key added here needs a
        /// matching case in RunInternal.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("UL", "左上");
            dic.Add("UC", "中上");
            dic.Add("UR", "右上");
            dic.Add("ML", "左中");
            dic.Add("MC", "正中");
            dic.Add("MR", "右中");
            dic.Add("LL", "左下");
            dic.Add("LC", "中下");
            dic.Add("LR", "右下");
            return dic;
        }

        /// <summary>
        /// Maps the stored key to a TextAnchor. A null, empty or unknown key reaches default and
        /// gives UpperLeft, the same result as "UL".
        /// </summary>
        public override UnityEngine.TextAnchor RunInternal(UnityEngine.GameObject go, UBlockBehaviour ubb)
        {
            switch (anchor)
            {
                case "UL":
                    return UnityEngine.TextAnchor.UpperLeft;
                case "UC":
                    return UnityEngine.TextAnchor.UpperCenter;
                case "UR":
                    return UnityEngine.TextAnchor.UpperRight;
                case "ML":
                    return UnityEngine.TextAnchor.MiddleLeft;
                case "MC":
                    return UnityEngine.TextAnchor.MiddleCenter;
                case "MR":
                    return UnityEngine.TextAnchor.MiddleRight;
                case "LL":
                    return UnityEngine.TextAnchor.LowerLeft;
                case "LC":
                    return UnityEngine.TextAnchor.LowerCenter;
                case "LR":
                    return UnityEngine.TextAnchor.LowerRight;
                default:
                    return UnityEngine.TextAnchor.UpperLeft;
            }
        }
    }



    // 所有类型变量都可以转在String
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, Category = "Text", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client)]
    [Serializable]
    public class ToString : InputValue<string>
    {
        /// <summary>
        /// Accepts an input of any type under the block field name "VALUE".
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("VALUE", 1)]
        public InputValue<System.Object> value;

        /// <summary>
        /// Returns the input's own ToString(), or String.Empty when the input is unconnected or
        /// evaluates to null. Numbers format through their own ToString, so 1.5f gives "1.5" under
        /// a culture that uses '.'.
        /// </summary>
        public override string RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            if (value != null)
            {
                object obj = value.Run(ubb);
                if (obj != null)
                {
                    return obj.ToString();
                }
            }
            return System.String.Empty;
        }
    }

    /* 
     * 自定义块
     */

    //UI或画布的屏幕坐标转换为世界坐标
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 130, Category = "Operations", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
           ShowdowBlocksXML = "<value name=\"screenPosition\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
                "<shadow type=\"Ublockly.Block.InputVector3\">" +
                    "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                    "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                    "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                "</shadow></value>")
    ]
    [Serializable]
    public class UIScreenToWorldPoint : InputValue<UnityEngine.Vector3>
    {
        /// <summary>
        /// Pixel x and y, plus a z that ScreenToWorldPoint reads as the distance in front of the
        /// camera.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("screenPosition", 1)]
        public InputValue<UnityEngine.Vector3> screenPosition;
        /// <summary>
        /// Converts through Camera.main, the first enabled camera tagged MainCamera, so such a
        /// camera must exist when the block runs. With a perspective camera, z sets the depth. The
        /// shadow default z of 0 returns the camera's own position for every x and y, so a positive
        /// z is needed to reach a point in front of it.
        /// </summary>
        public override UnityEngine.Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            UnityEngine.Vector3 pos = screenPosition == null ? (UnityEngine.Vector3.zero) : (screenPosition.Run(ubb));
            return UnityEngine.Camera.main.ScreenToWorldPoint(pos);
        }
    }

    //一元运算
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 13, PreviousConnection = null, nextStatement = null,
        Category = "Operations", ShowdowBlocksXML = "<value name=\"A\"><shadow type=\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
    [Serializable]
    public class UnaryMathematical : InputValue<float>
    {
        /// <summary>
        /// Stores the dropdown key that picks the operation; the keys are listed in
        /// GetDropdownMenu.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("O", 1, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string O;

        /// <summary>
        /// The operand; an unconnected input gives 0.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("A", 2)]
        public InputValue<float> A;
        /// <summary>
        /// Evaluates A once, then switches on O. Trigonometric cases work in radians. Most cases go
        /// through System.Math on double and cast back to float. Abs and Opposite stay in float,
        /// and Sign returns an int of -1, 0 or 1 that converts to float. A null or unknown O
        /// returns 0.
        /// </summary>
        public override float RunInternal(GameObject go, UBlockBehaviour ubb)
        {
            var A_Obj = A == null ? default : A.Run(ubb);

            switch (O)
            {
                case "Abs":
                    return System.Math.Abs(A_Obj);
                case "Truncate":
                    // Truncate drops the fraction toward zero, so -2.7 gives -2, while Floor gives
                    // -3 and Ceiling gives -2.
                    return (float)System.Math.Truncate(A_Obj);
                case "Sqrt":
                    // Sqrt of a negative number gives NaN; Acos and Asin also give NaN outside -1
                    // to 1.
                    return (float)System.Math.Sqrt(A_Obj);
                case "Sin":
                    return (float)System.Math.Sin(A_Obj);
                case "Acos":
                    return (float)System.Math.Acos(A_Obj);
                case "Tan":
                    return (float)System.Math.Tan((float)A_Obj);
                case "Asin":
                    return (float)System.Math.Asin(A_Obj);
                case "Ceiling":
                    return (float)System.Math.Ceiling(A_Obj);
                case "Floor":
                    return (float)System.Math.Floor(A_Obj);
                case "Cos":
                    return (float)System.Math.Cos(A_Obj);
                case "Exp":
                    return (float)System.Math.Exp(A_Obj);
                case "Log":
                    // Log is the natural logarithm: Log(0) is negative infinity and a negative
                    // input gives NaN. By comparison, Log10(100) is 2.
                    return (float)System.Math.Log(A_Obj);
                case "Log10":
                    return (float)System.Math.Log10(A_Obj);
                case "Sign":
                    // Math.Sign throws ArithmeticException when A is NaN, and NaN can come from
                    // another block, such as Sqrt of -1.
                    return System.Math.Sign(A_Obj);
                case "Opposite":
                    return -A_Obj;
                case "Round":
                    // Halves round away from zero: 2.5 gives 3 and -2.5 gives -3.
                    return (float)System.Math.Round(A_Obj, System.MidpointRounding.AwayFromZero);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Builds a fresh dictionary on each call and ignores fieldName and logic. Keys must match
        /// the case labels in RunInternal exactly, including letter case, because the switch
        /// compares strings ordinally.
        /// </summary>
        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("Abs", "绝对值");
            dic.Add("Opposite", "取反");
            dic.Add("Truncate", "截断");
            dic.Add("Sqrt", "平方根");
            dic.Add("Sin", "正弦");
            dic.Add("Asin", "反正弦");
            dic.Add("Cos", "余弦");
            dic.Add("Acos", "反余弦");
            dic.Add("Tan", "正切");
            dic.Add("Round", "四舍五入");
            dic.Add("Ceiling", "向上取整");
            dic.Add("Floor", "向下取整");
            dic.Add("Exp", "自然对数");
            dic.Add("Log10", "常用对数");
            dic.Add("Log", "对数函数");
            dic.Add("Sign", "符号");

            return dic;
        }


    }
    /*
     * Operation2D
     */
    // 世界坐标转画布坐标，使用长方形上的Canvas画布坐标
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 70, Category = "Operations/Operations2D", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"worldPosition\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
                           "<shadow type=\"Ublockly.Block.InputVector3\">" +
                           "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "</shadow></value>")]
    [Serializable]
    public class V3PosInCanvas : InputValue<UnityEngine.Vector2>
    {
        /// <summary>
        /// The canvas GameObject. Its transform must be a RectTransform and it must carry a Canvas
        /// component, because both are used without a check.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("canvas", 1)]
        public InputValue<UnityEngine.GameObject> canvasObj;

        /// <summary>
        /// Only x and y of this vector are used, since it converts to Vector2 when passed as the
        /// screen point.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("worldPosition", 2)]
        public InputValue<UnityEngine.Vector3> position;

        /// <summary>
        /// This block treats the input as a screen point and does not project it from world space,
        /// despite its category. The camera is the canvas's world camera, and null for an overlay
        /// canvas.
        /// </summary>
        public override UnityEngine.Vector2 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            UnityEngine.Vector2 localPoint;

            // The position input is evaluated before the canvas checks, so its blocks still run
            // when the call then throws.
            var position_Obj = position == null ? default : position.Run(ubb);

            // An unconnected canvas input and one that evaluates to null throw exceptions with
            // different messages, so the two cases can be told apart.
            if (canvasObj == null)
            {
                throw new System.Exception("画板未放入块");
            }

            var canvasObj_Obj = canvasObj.Run(ubb);

            if (canvasObj_Obj == null)
            {
                throw new System.Exception("找不到画板");
            }

            var canvas = canvasObj_Obj.GetComponent<UnityEngine.Canvas>();
            // Maps the screen point into the rect's local space, measured from its pivot. With a
            // centred pivot, a screen point over the rect's centre gives (0, 0).
            bool outBool = UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasObj_Obj.transform as UnityEngine.RectTransform, position_Obj, canvas.renderMode == UnityEngine.RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera, out localPoint);
            // The bool reports whether the point could be projected onto the rect's plane;
            // localPoint is returned in both cases.
            if (outBool)
                return localPoint;
            else
                return localPoint;
        }
    }

    /// <summary>
    /// Value block that returns the unit-length direction of a 2D vector.
    /// </summary>
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 40, Category = "Operations/Operations2D", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow>" +
                           "<shadow type=\"Ublockly.Block.InputVector2\">" +
                           "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "</shadow></value>")]
    [Serializable]
    public class Vector2GetNor : InputValue<UnityEngine.Vector2>
    {

        /// <summary>
        /// Stored under block field "a", the same name the shadow XML uses for its value element.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("a", 1)]
        public InputValue<UnityEngine.Vector2> vector2;

        /// <summary>
        /// The input must be connected, because Run is called on it without a null check.
        /// normalized keeps the direction, so (3, 4) gives (0.6, 0.8), and Unity returns the zero
        /// vector for a vector too small to normalize.
        /// </summary>
        public override UnityEngine.Vector2 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return vector2.Run(ubb).normalized;
        }
    }


    /// <summary>
    /// Value block that reads one component of a 2D vector, chosen from a dropdown.
    /// </summary>
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 30, Category = "Operations/Operations2D", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow>" +
                           "<shadow type=\"Ublockly.Block.InputVector2\">" +
                           "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "</shadow></value>")]
    [Serializable]
    public class Vector2GetValue : InputValue<float>
    {

        [UnityEngine.SerializeField]
        [BlockField("a", 1)]
        public InputValue<UnityEngine.Vector2> vector2;

        /// <summary>
        /// Stored under block field "O" although the C# field is named valuename; holds "x" or "y".
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("x", "x");
            dic.Add("y", "y");
            return dic;
        }

        /// <summary>
        /// An unconnected vector throws UBlockExecuteWarningException, which carries ubb and this
        /// block. Otherwise the chosen component is returned, for example 4 for (3, 4) with "y". A
        /// null or unknown key gives 0.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (vector2 == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "二维向量未放入块");
            }
            UnityEngine.Vector2 obj = vector2.Run(ubb);

            switch (valuename)
            {
                case "x":
                    return obj.x;
                case "y":
                    return obj.y;
                default:
                    return 0;
            }
        }



    }

    /*
    * Operation3D
    */
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 10, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client)]
    [Serializable]
    public class Vector3GetNor : InputValue<UnityEngine.Vector3>
    {

        /// <summary>
        /// The vector to normalize. The block attribute declares no shadow blocks, so no default
        /// vector is supplied.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("a", 1)]
        public InputValue<UnityEngine.Vector3> vector3;

        /// <summary>
        /// Evaluates the input through the inherited Value helper and returns its normalized form,
        /// so (0, 0, 2) gives (0, 0, 1).
        /// </summary>
        public override UnityEngine.Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            return Value(vector3).normalized;
        }

    }

    /// <summary>
    /// Value block that reads one component of a 3D vector, chosen from a dropdown.
    /// </summary>
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 10, Category = "Operations/Operations3D", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"a\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
                           "<shadow type=\"Ublockly.Block.InputVector3\">" +
                           "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "</shadow></value>")]
    [Serializable]
    public class Vector3GetValue : InputValue<float>
    {

        [UnityEngine.SerializeField]
        [BlockField("a", 1)]
        public InputValue<UnityEngine.Vector3> vector3;

        /// <summary>
        /// Stored under block field "O"; holds "x", "y" or "z".
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("O", 2, Control = BlockFieldAttribute.InputFieldControl.DropDown)]
        public string valuename;

        public override Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("x", "x");
            dic.Add("y", "y");
            dic.Add("z", "z");
            return dic;
        }

        /// <summary>
        /// Follows Vector2GetValue, except that an unconnected vector throws
        /// UBlockExecuteErrorException rather than the warning type. For example, (1, 2, 3) with
        /// "z" gives 3. A null or unknown key gives 0.
        /// </summary>
        public override float RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (vector3 == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "三维向量未放入块");
            }
            UnityEngine.Vector3 obj = vector3.Run(ubb);

            switch (valuename)
            {
                case "x":
                    return obj.x;
                case "y":
                    return obj.y;
                case "z":
                    return obj.z;
                default:
                    return 0;
            }
        }



    }

    /*
    * worldposition and screen 坐标转换
    */
    //世界坐标转画布坐标，使用摄像头的Canvas画布坐标
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 130, Category = "Operations", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"worldPosition\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
                           "<shadow type=\"Ublockly.Block.InputVector3\">" +
                           "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "</shadow></value>")]
    [Serializable]
    public class WorldToCanvasPoint : InputValue<UnityEngine.Vector2>
    {
        /// <summary>
        /// The world point to convert; an unconnected input gives the world origin.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("worldPosition", 1)]
        public InputValue<UnityEngine.Vector3> worldPosition;

        /// <summary>
        /// The canvas GameObject. It must have a RectTransform and a Canvas component, because both
        /// are used without a check.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("canvas", 2)]
        public InputValue<UnityEngine.GameObject> canvasObj;

        /// <summary>
        /// Works in two steps. Camera.main first projects the world point to screen pixels. The
        /// canvas's worldCamera then maps that screen point into the canvas rect's local space,
        /// measured from its pivot. The depth in z is dropped when the screen point converts to
        /// Vector2.
        /// </summary>
        public override UnityEngine.Vector2 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            UnityEngine.Vector2 localPoint;
            UnityEngine.Vector3 pos = worldPosition == null ? (UnityEngine.Vector3.zero) : (worldPosition.Run(ubb));

            // An unconnected canvas input and a null canvas object throw exceptions with different
            // messages.
            if (canvasObj == null)
            {
                throw new System.Exception("画板未放入块");
            }

            var canvasObj_Obj = canvasObj.Run(ubb);

            if (canvasObj_Obj == null)
            {
                throw new System.Exception("找不到画板");
            }
            //使用相机管理的Canvas坐标系
            bool outBool = UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasObj_Obj.transform as UnityEngine.RectTransform, UnityEngine.Camera.main.WorldToScreenPoint(pos), canvasObj_Obj.GetComponent<UnityEngine.Canvas>().worldCamera, out localPoint);

            // localPoint is returned whatever value the call put in outBool.
            return localPoint;
        }
    }

    //世界坐标转画布坐标，使用长方形上的Canvas画布坐标
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 132, Category = "Operations", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"worldPosition\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
                           "<shadow type=\"Ublockly.Block.InputVector3\">" +
                           "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "</shadow></value>")]
    [Serializable]
    public class WorldToCanvasPointOverlay : InputValue<UnityEngine.Vector2>
    {
        /// <summary>
        /// The world point to convert; an unconnected input gives the world origin.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("worldPosition", 1)]
        public InputValue<UnityEngine.Vector3> worldPosition;

        /// <summary>
        /// The canvas GameObject, which must have a RectTransform.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("canvas", 2)]
        public InputValue<UnityEngine.GameObject> canvasObj;

        /// <summary>
        /// Differs from WorldToCanvasPoint only in passing null as the camera. RectTransformUtility
        /// treats a null camera as a Screen Space - Overlay canvas, so screen pixels map straight
        /// into the canvas rect.
        /// </summary>
        public override UnityEngine.Vector2 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            UnityEngine.Vector2 localPoint;
            UnityEngine.Vector3 pos = worldPosition == null ? (UnityEngine.Vector3.zero) : (worldPosition.Run(ubb));

            if (canvasObj == null)
            {
                throw new System.Exception("画板未放入块");
            }

            var canvasObj_Obj = canvasObj.Run(ubb);

            if (canvasObj_Obj == null)
            {
                throw new System.Exception("找不到画板");
            }

            //使用屏幕坐标
            bool outBool = UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasObj_Obj.transform as UnityEngine.RectTransform, UnityEngine.Camera.main.WorldToScreenPoint(pos), null, out localPoint);

            // localPoint is returned whatever value the call put in outBool.
            return localPoint;
        }
    }

    //获取世界坐标在屏幕上的坐标
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, BlockOrder = 120, Category = "Operations", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"worldPosition\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
                           "<shadow type=\"Ublockly.Block.InputVector3\">" +
                           "<value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "<value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value>" +
                           "</shadow></value>")]
    [Serializable]
    public class WorldToScreenPoint : InputValue<UnityEngine.Vector2>
    {
        /// <summary>
        /// The world point to project; an unconnected input gives the world origin.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("worldPosition", 1)]
        public InputValue<UnityEngine.Vector3> worldPosition;

        /// <summary>
        /// Projects through Camera.main, which gives pixels from the screen's bottom-left corner
        /// plus depth in z. A point in the centre of view gives half the screen width and height.
        /// Returning the Vector3 as a Vector2 drops z, so a point behind the camera, which has
        /// negative z, still yields x and y.
        /// </summary>
        public override UnityEngine.Vector2 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            UnityEngine.Vector3 pos = worldPosition == null ? (UnityEngine.Vector3.zero) : (worldPosition.Run(ubb));

            return UnityEngine.Camera.main.WorldToScreenPoint(pos);
        }
    }

    //调试日志输出 设置前缀
    [BlockAttribute(BlockAttribute.CrossFrameType.Json, Category = "Output", env = BlockAttribute.ExecuteEnvironment.Client,
        ShowdowBlocksXML = "<value name=\"value\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    [Serializable]
    public class DebugLog : Command
    {
        /// <summary>
        /// Accepts an input of any type; the shadow XML supplies an empty string as its default.
        /// </summary>
        [UnityEngine.SerializeField]
        [BlockField("value", 1)]
        public InputValue<System.Object> value;

        /// <summary>
        /// Evaluates the input, using null when it is unconnected, and passes it to the inherited
        /// Log. Only if the block logger has the LogicLog type enabled does it also log
        /// GetMessage's text under that type's name. nameof yields the string "LogicLog" for both
        /// the check and the log call, so the two keys match. Returns false on every call.
        /// </summary>
        public override bool RunInternal(UnityEngine.GameObject o, UBlockBehaviour ubb)
        {
            System.Object obj = value == null ? default : value.Run(ubb);
            Log(obj);
            if (UBlocklyManager.BlockLogger.IsLogEnabled(nameof(UBlockLogger.LoggerType.LogicLog)))
            {
                UBlocklyManager.BlockLogger.Log(nameof(UBlockLogger.LoggerType.LogicLog), GetMessage(obj));
            }
            return false;
        }
    }
}
