/*
 * Builds Blockly XML strings through nested helper calls and runs them on a GameObject. B wraps a
 * block element with a fresh id. V, F, S and G add value, field, statement and data children,
 * Chain nests commands through next elements, and Cases puts IF/DO branches under a StateBase
 * inside an xml root. Run loads the program with BlockRuntimeTests.Load, starts a LevelManager
 * through its non-public StartLevel, and stores it as the "LevelManager" status. Only after that
 * does it step the host, so the manager is in place before the first frame runs.
 */
using System.Globalization;
using System.Reflection;
using Ublockly;
using UnityEngine;

namespace Ublockly.Tests
{
    /// <summary>拼 Blockly XML 的小工具, 以及在物体上跑一段积木程序.</summary>
    static partial class X
    {
        /// <summary>
        /// Static and only incremented, so every block built in the process gets a new id: b1, b2
        /// and so on.
        /// </summary>
        static int id;
        /// <summary>一个块; 短名是 Ublockly.Block 里的类型.</summary>
        public static string B(string type, params string[] parts)
        {
            // Names containing '.', '_' or ':' stay as given. "Start" becomes
            // "Ublockly.Block.Start", while "Variable_x" and "SetVariable_x" are left unchanged.
            if (!type.Contains(".") && !type.Contains("_") && !type.Contains(":")) type = "Ublockly.Block." + type;
            return "<block type=\"" + type + "\" id=\"b" + (++id) + "\">" + string.Concat(parts) + "</block>";
        }
        public static string V(string name, string block) { return "<value name=\"" + name + "\">" + block + "</value>"; }
        /// <summary>
        /// The value is converted with the invariant culture, so 1.5f always gives "1.5". It is
        /// escaped so that characters such as &lt;, &amp; and quotes form valid XML text.
        /// </summary>
        public static string F(string name, object value) { return "<field name=\"" + name + "\">" + System.Security.SecurityElement.Escape(System.Convert.ToString(value, CultureInfo.InvariantCulture)) + "</field>"; }
        /// <summary>泛型块的类型参数.</summary>
        public static string G(string genericType) { return "<data>{\"genericType\":\"" + genericType + "\"}</data>"; }
        public static string S(string name, params string[] blocks) { return "<statement name=\"" + name + "\">" + Chain(blocks) + "</statement>"; }
        /// <summary>一串命令: 后一个放进前一个的 next.</summary>
        public static string Chain(params string[] blocks)
        {
            // At least one block is required, since an empty array makes this index -1. For
            // Chain(a, b), a loses its closing "</block>" and gets "<next>" + b +
            // "</next></block>", so each block must end with "</block>", as B's output does.
            string s = blocks[blocks.Length - 1];
            for (int i = blocks.Length - 2; i >= 0; i--)
                s = blocks[i].Substring(0, blocks[i].Length - "</block>".Length) + "<next>" + s + "</next></block>";
            return s;
        }
        public static string Num(float v) { return B("InputNumber", F("VALUE", v)); }
        public static string Str(string s) { return B("InputString", F("VALUE", s)); }
        /// <summary>
        /// Written as TRUE or FALSE, the text Blockly boolean fields hold.
        /// </summary>
        public static string Bool(bool b) { return B("InputBoolean", F("VALUE", b ? "TRUE" : "FALSE")); }
        public static string Vec2(float x, float y) { return B("InputVector2", V("X", Num(x)), V("Y", Num(y))); }
        public static string Vec3(float x, float y, float z) { return B("InputVector3", V("X", Num(x)), V("Y", Num(y)), V("Z", Num(z))); }
        public static string Self() { return B("SelfGameObject"); }
        public static string Find(string name) { return B("FindGameObjectWithName", V("name", Str(name))); }
        public static string Var(string name) { return B("Variable_" + name); }
        public static string Set(string name, string block) { return B("SetVariable_" + name, V("VALUE", block)); }
        /// <summary>条件成立时跑一串命令.</summary>
        public static string When(string condition, params string[] blocks) { return Cases(condition, Chain(blocks)); }
        /// <summary>状态里的几个分支: 条件, 命令串, 条件, 命令串...</summary>
        public static string Cases(params string[] conditionThen)
        {
            var parts = new string[conditionThen.Length];
            // Pairs must be complete. Cases(c0, d0, c1, d1) gives IF0/DO0 and IF1/DO1, while an
            // odd count makes parts[i + 1] throw on the last item.
            for (int i = 0; i < parts.Length; i += 2)
            {
                parts[i] = V("IF" + i / 2, conditionThen[i]);
                parts[i + 1] = S("DO" + i / 2, conditionThen[i + 1]);
            }
            return "<xml>" + B("StateBase", parts) + "</xml>";
        }
        public static string OnStart(params string[] blocks) { return When(B("Start"), blocks); }

        /// <summary>
        /// Full type names used for the variable types passed to Run and Load.
        /// </summary>
        public const string Flt = "System.Single", Txt = "System.String", Bln = "System.Boolean", V3 = "UnityEngine.Vector3", Obj = "System.Object";

        /// <summary>装上程序 (关卡已开始, 像 ShowCode.Run 那样), 跑 frames 帧.</summary>
        public static DynamicUBlockBehaviour Run(GameObject go, string xml, int frames, params (string name, string type)[] variables)
        {
            var db = BlockRuntimeTests.Load(go, xml, variables);
            var lm = new DORRITOR.Runtime.LevelManager();
            // StartLevel is not public, so it is called through reflection with no arguments. If
            // it is not found, GetMethod gives null and Invoke throws NullReferenceException.
            typeof(DORRITOR.Runtime.LevelManager).GetMethod("StartLevel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lm, null);
            db.SetStatus("LevelManager", lm);
            Host.Step(frames);
            return db;
        }
    }
}
