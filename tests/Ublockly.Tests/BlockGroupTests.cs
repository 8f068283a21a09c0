/*
 * Runs the block library one group at a time, such as math, lists, strings, transforms, audio,
 * input, physics and events. Each fact starts with Host.Reset, then builds a small scene of
 * GameObjects. It hands a block program, with its variable names and types, to Run or
 * BlockRuntimeTests.Load, and advances the Host clock with Step or Run. It then checks the
 * variable store returned for that program, or the scene objects themselves. Some values cannot be
 * written as literal blocks, such as curves, fonts, Logic assets, sprites and particle systems.
 * These are put into the store with SetVariableValue after loading and before any frame is
 * stepped. Input, PlayerPrefs and the log callback are static, so each fact sets or clears the
 * parts it reads.
 */
using System.Collections.Generic;
using System.Linq;
using Ublockly;
using UnityEngine;
using Xunit;
using static Ublockly.Tests.X;

namespace Ublockly.Tests
{
    /// <summary>002 的积木, 每组一段程序: Blockly XML 经 BlockLogicBuilder 构建, 在播放循环里跑, 检查算出的值.</summary>
    public class BlockGroupTests
    {
        /// <summary>
        /// Compares within a Euclidean distance of 1e-3, so float rounding from rotations and
        /// matrix products still passes. The actual value is cast to Vector3, so a variable of
        /// another type fails with a cast exception instead of this assertion message.
        /// </summary>
        static void Near(Vector3 expected, object actual) { Assert.True(Vector3.Distance(expected, (Vector3)actual) < 1e-3f, expected + " != " + actual); }
        /// <summary>
        /// Lays out a two-operand block with the left operand under A, the operator text under O
        /// and the right operand under B. Operand strings are nested verbatim, so each may be a
        /// whole sub-block such as another Op.
        /// </summary>
        static string Op(string type, string a, string o, string b) { return B(type, V("A", a), F("O", o), V("B", b)); }

        [Fact]
        public void LiteralsAndMath()
        {
            Host.Reset();
            // Traced values: 3^2 = 9, sqrt 16 = 4, and 15 clamped to [0,10] = 10. For judge, 2 > 1
            // is true and "x" is not null, so the not is true and the && gives true.
            // RandomInt(4,5) can only give 4 because its upper bound is excluded, and
            // RandomIntInclude(7,7) includes both ends and gives 7, so both random checks are
            // deterministic.
            var db = Run(new GameObject("a"), OnStart(
                Set("pow", Op("BinaryMathematical", Num(3), "^", Num(2))),
                Set("root", B("UnaryMathematical", F("O", "Sqrt"), V("A", Num(16)))),
                Set("clamp", B("NumberClamp", V("value", Num(15)), V("min", Num(0)), V("max", Num(10)))),
                Set("rand", B("RandomInt", V("a", Num(4)), V("b", Num(5)))),
                Set("randIn", B("RandomIntInclude", V("a", Num(7)), V("b", Num(7)))),
                Set("pi", B("MathematicalConstant", F("O", "PI"))),
                Set("judge", B("LogicMathematical", V("A", Op("JudgeMathematical", Num(2), ">", Num(1))), F("O", "&&"),
                    V("B", B("InputNot", V("value", B("InputIsNull", V("value", Str("x")))))))),
                Set("curve", B("EvaluateAnimationCurve", V("AnimationCurve", Var("c")), V("Time", Num(0.5f))))), 0,
                ("pow", Flt), ("root", Flt), ("clamp", Flt), ("rand", Flt), ("randIn", Flt), ("pi", Flt), ("judge", Bln), ("c", "UnityEngine.AnimationCurve"), ("curve", Flt));
            // No literal block exists for an AnimationCurve, so the curve goes into the store
            // after loading and before any frame is stepped. The curve block then reads c by name
            // when it runs.
            db.SetVariableValue("c", AnimationCurve.Linear(0, 0, 1, 10));
            // The start blocks must run after the seed above, or the curve block would read an
            // empty variable.
            Host.Step(2);
            Assert.Equal(9f, db.GetVariableValue("pow"));
            Assert.Equal(4f, db.GetVariableValue("root"));
            Assert.Equal(10f, db.GetVariableValue("clamp"));
            // Confirms the exclusive upper bound: with bounds 4 and 5 the only possible result is
            // 4.
            Assert.Equal(4f, db.GetVariableValue("rand"));
            Assert.Equal(7f, db.GetVariableValue("randIn"));
            Assert.Equal(Mathf.PI, db.GetVariableValue("pi"));
            Assert.Equal(true, db.GetVariableValue("judge"));
            // A linear curve from (0,0) to (1,10) evaluated at time 0.5 gives 5. Three decimals
            // absorb interpolation rounding.
            Assert.Equal(5f, (float)db.GetVariableValue("curve"), 3);
        }
    
        [Fact]
        public void VectorsAndQuaternions()
        {
            Host.Reset();
            var go = new GameObject("a");
            // The pose set here feeds the local-to-world and look-at blocks. With the object at
            // (5,0,0) turned 90° about y, local (1,0,0) becomes world (5,0,-1). Looking from
            // (5,0,0) at (5,0,7) is straight along +z, so the look-at euler is (0,0,0).
            go.transform.position = new Vector3(5, 0, 0);
            go.transform.rotation = Quaternion.Euler(0, 90, 0);
            // A 90° yaw reused inside the rotation block below. Adding it to the identity
            // quaternion leaves it unchanged, so rotating (1,0,0) in Unity's left-handed axes
            // gives (0,0,-1).
            string turn = B("EulerToQuaternion", V("euler", Vec3(0, 90, 0)));
            // More traces: the centre of (0,0,0) and (2,4,6) is (1,2,3), and a 3-4 offset gives
            // distance 5. (1,2,3) + (1,1,1) = (2,3,4), whose y is 3. (1,1) × 3 = (3,3) lies 3 and
            // 4 away from (0,-1), so that distance is also 5.
            var db = Run(go, OnStart(
                Set("rot", B("RotateVector3", V("a", Vec3(1, 0, 0)), V("b", B("AddTwoQuaternion", V("a", turn), V("b", B("QuaternionIdentity")))))),
                Set("center", B("Vector3CenterPoint", V("a", Vec3(0, 0, 0)), V("b", Vec3(2, 4, 6)))),
                Set("dist", B("Vector3Distance", V("a", Vec3(0, 0, 0)), V("b", Vec3(3, 4, 0)))),
                Set("y", B("Vector3GetValue", V("a", B("AddTwoVector3", V("a", Vec3(1, 2, 3)), V("b", Vec3(1, 1, 1)))), F("O", "y"))),
                Set("world", B("AxisTransform", F("O", "L->W_PRS"), V("POINT", Vec3(1, 0, 0)))),
                Set("look", B("GetRotationEuler", V("rotation", B("GetLookAtEuler", V("targetPos", Vec3(5, 0, 7)))))),
                Set("v2", B("Vector2Distance", V("a", B("MultipliesVector2andFloat", V("a", Vec2(1, 1)), V("b", Num(3)))), V("b", Vec2(0, -1))))), 2,
                ("rot", V3), ("center", V3), ("dist", Flt), ("y", Flt), ("world", V3), ("look", V3), ("v2", Flt));
            // Tolerance compare, because the quaternion rotation leaves tiny non-zero x and y
            // components.
            Near(new Vector3(0, 0, -1), db.GetVariableValue("rot"));
            Near(new Vector3(1, 2, 3), db.GetVariableValue("center"));
            // Four decimals, because the square root in the distance can differ from 5 in the last
            // float bits.
            Assert.Equal(5f, (float)db.GetVariableValue("dist"), 4);
            Assert.Equal(3f, db.GetVariableValue("y"));
            Near(new Vector3(5, 0, -1), db.GetVariableValue("world"));
            Near(new Vector3(0, 0, 0), db.GetVariableValue("look"));
            Assert.Equal(5f, (float)db.GetVariableValue("v2"), 4);
        }
    
        [Fact]
        public void Lists()
        {
            Host.Reset();
            // Element type name passed to the generic list blocks that take one. It matches the
            // List`1[System.Single] type declared for l, so the numbers stored are floats.
            const string f = "System.Single";
            // Every list block reads and writes the same list through this variable, so changes
            // build up in block order.
            string l = Var("l");
            // Positions are 1-based, so inserting 5 at position 1 puts it first and gives [5,3,1].
            // The index and count blocks run before the two removals, so they see the six-element
            // list. There the last 3 sits at position 5 and 5 occurs twice, which gives the idx
            // and cnt asserted below.
            var db = Run(new GameObject("a"), OnStart(
                Set("l", B("NewList`1")),
                B("ListAdd`1", G(f), V("TList", l), V("A", Num(3))),
                B("ListAdd`1", G(f), V("TList", l), V("A", Num(1))),
                B("ListAddAtPos`1", G(f), V("TList", l), V("position", Num(1)), V("value", Num(5))),
                B("ListAddRange`1", G(f), V("TList", l), V("TList2", B("ListCopy`1", G(f), V("TList", l)))),
                B("ListReplaceAtPos`1", G(f), V("TList", l), V("position", Num(3)), V("value", Num(2))),
                B("ListReverse`1", G(f), V("TList", l)),
                Set("idx", B("ListIndexOf`1", G(f), V("TList", l), V("A", Num(3)), F("timesFlag", "lastTime"))),
                Set("cnt", B("ListCount`1", G(f), V("A", Num(5)), V("TList", l))),
                B("ListDelAtPos`1", G(f), V("TList", l), V("position", Num(1))),
                B("ListRemoveTarget`1", G(f), V("TList", l), V("target", Num(5))),
                Set("first", B("ListGetAtPos`1", V("TList", l), V("position", Num(1)))),
                Set("has", B("ListContains`1", G(f), V("TList", l), V("A", Num(3)))),
                Set("len", B("ListLength`1", G(f), V("TList", l)))), 2,
                ("l", "System.Collections.Generic.List`1[System.Single]"), ("idx", Flt), ("cnt", Flt), ("first", Flt), ("has", Bln), ("len", Flt));
            // [5,3,1] 加上自己的副本, 第 3 个换成 2, 反过来: [1,3,5,2,3,5]; 去掉第 1 个和第一个 5
            Assert.Equal(5f, db.GetVariableValue("idx"));
            Assert.Equal(2f, db.GetVariableValue("cnt"));
            // Deleting position 1 turns [1,3,5,2,3,5] into [3,5,2,3,5]. Removing target 5 drops
            // only its first occurrence, which leaves [3,2,3,5]. Position 1 of that is 3, and its
            // length is 4.
            Assert.Equal(new List<float> { 3, 2, 3, 5 }, db.GetVariableValue("l"));
            Assert.Equal(3f, db.GetVariableValue("first"));
            Assert.Equal(true, db.GetVariableValue("has"));
            Assert.Equal(4f, db.GetVariableValue("len"));
        }
    
        [Fact]
        public void Arrays()
        {
            Host.Reset();
            const string f = "System.Single";
            // Every array block works on this one variable, so the copy and the list are snapshots
            // taken before CleanArray changes it.
            string a = Var("a");
            // NewArray with COUNT 3 gives [0,0,0], and positions are 1-based, so position 1 writes
            // the first slot. Position 5 is past the end of three slots, yet the list reads
            // [7,0,9], so that write lands in the last slot. The copy and the list are taken
            // before CleanArray, so they keep 7 and 9 while the array itself is zeroed.
            var db = Run(new GameObject("a"), OnStart(
                Set("a", B("NewArray`1", V("COUNT", Num(3)))),
                B("SetArrayAt`1", G(f), V("T", a), V("position", Num(1)), V("Value", Num(7))),
                B("SetArrayAt`1", G(f), V("T", a), V("position", Num(5)), V("Value", Num(9))),
                Set("copy", B("ArrayCopy`1", V("array", a))),
                Set("list", B("ArrayToList`1", V("TArray", a))),
                B("CleanArray`1", G(f), V("array", a)),
                Set("at", B("ArrayAt`1", V("ARRAY", Var("copy")), V("position", Num(3)))),
                Set("len", B("ArrayLength`1", G(f), V("ARRAY", a)))), 2,
                ("a", "System.Single[]"), ("copy", "System.Single[]"), ("list", "System.Collections.Generic.List`1[System.Single]"), ("at", Flt), ("len", Flt));
            // xUnit compares arrays element by element, so this checks that all three slots are
            // zero after cleaning, not reference identity.
            Assert.Equal(new float[3], db.GetVariableValue("a"));
            Assert.Equal(new List<float> { 7, 0, 9 }, db.GetVariableValue("list"));
            // Position 3 is the last slot of the copy. It is still 9 after cleaning, which shows
            // the copy is a separate array from a.
            Assert.Equal(9f, db.GetVariableValue("at"));
            // Cleaning zeroes the values but keeps the length at the 3 given by COUNT.
            Assert.Equal(3f, db.GetVariableValue("len"));
        }
    
        [Fact]
        public void StringsAndOutput()
        {
            Host.Reset();
            var go = new GameObject("a");
            // The font and text-height blocks reach this Text through Self. Two lines of text give
            // it a preferred height, which is later compared with the block's result.
            var text = go.AddComponent<UnityEngine.UI.Text>();
            text.text = "two\nlines";
            var logs = new List<string>();
            // Records only the message part of each log entry. The handler is detached right after
            // stepping, because logMessageReceived is a static event and would keep collecting in
            // later facts.
            Application.LogCallback onLog = (c, st, t) => logs.Add(c);
            Application.logMessageReceived += onLog;
            // Traces: "ab" + "3" = "ab3". Taking 5 characters from 1-based position 7 of "hello
            // world" gives "world", upper-cased to "WORLD". Removing 2 characters from position 3
            // of "cabcd" leaves "cad", and replacing position 1 with "b" gives "bad". 2.5 turned
            // to text and back stays 2.5. The key k round-trips "ab3" through PlayerPrefs before
            // it is logged.
            var db = Run(go, OnStart(
                Set("s", B("StringContact", V("A", Str("ab")), V("B", B("NumberToString", V("a", Num(3)))))),
                Set("sub", B("StringUpper", V("A", B("StringSub", V("A", Str("hello world")), V("start", Num(7)), V("end", Num(5)))))),
                Set("rep", B("StringReplaceByPos", V("A", B("StringRemove", V("A", Str("cabcd")), V("start", Num(3)), V("end", Num(2)))), V("start", Num(1)), V("B", Str("b")))),
                Set("parts", B("StringSplit", V("A", Str("x,y")), V("B", Str(",")))),
                Set("n", B("StringToNumber", V("a", B("ToString", V("VALUE", Num(2.5f)))))),
                Set("starts", B("StringStartsWith", V("STRING", Var("s")), V("STARTS", Str("ab")))),
                B("SetStringPlayerPrefs", V("A", Str("k")), V("B", Var("s"))),
                Set("pref", B("GetStringPlayerPrefs", V("A", Str("k")))),
                B("DebugLog", V("value", Var("pref"))),
                B("SetGameObjectTextFont", V("gameobject", Self()), V("font", Var("font"))),
                Set("h", B("GetGameObjectTextHeightWidth", V("gameobject", Self()), F("O", "height")))), 0,
                ("s", Txt), ("sub", Txt), ("rep", Txt), ("parts", "System.String[]"), ("n", Flt), ("starts", Bln), ("pref", Txt), ("font", "UnityEngine.Font"), ("h", Flt));
            // The font has no literal block, so it is made here and seeded through the store.
            // Assert.Same below then checks that the block assigned this exact instance.
            var font = new Font();
            db.SetVariableValue("font", font);
            Host.Step(2);
            // Removes the same delegate instance that was added, which is needed for the static
            // event to drop it.
            Application.logMessageReceived -= onLog;
            Assert.Equal("ab3", db.GetVariableValue("s"));
            Assert.Equal("WORLD", db.GetVariableValue("sub"));
            Assert.Equal("bad", db.GetVariableValue("rep"));
            Assert.Equal(new[] { "x", "y" }, db.GetVariableValue("parts"));
            Assert.Equal(2.5f, db.GetVariableValue("n"));
            Assert.Equal(true, db.GetVariableValue("starts"));
            Assert.Equal("ab3", PlayerPrefs.GetString("k"));
            // Only the prefix is checked: the captured message starts with the logged value and a
            // line break, and nothing after that is asserted.
            Assert.Contains(logs, m => m.StartsWith("ab3\n"));
            Assert.Same(font, text.font);
            Assert.Equal(text.preferredHeight, db.GetVariableValue("h"));
        }
    
        static string Date(int y, int mo, int d, int h, int mi, int sec)
        {
            // Builds a date from six numeric inputs. The two dates used below differ only in month
            // and day, both at 13:05:00.
            return B("DateInput", V("Year", Num(y)), V("Month", Num(mo)), V("Day", Num(d)), V("Hour", Num(h)), V("Minute", Num(mi)), V("Second", Num(sec)));
        }

        [Fact]
        public void DateAndTime()
        {
            Host.Reset();
            // Three frames pass before the program is loaded, so the frame counter is already past
            // zero when its blocks start, and the frame block is expected to report 3.
            Host.Step(3);
            // 2024 is a leap year, so going from 28 Feb to 1 Mar at the same time passes 29 Feb
            // and spans two days, and d1 is the later date.
            string d1 = Date(2024, 3, 1, 13, 5, 0), d2 = Date(2024, 2, 28, 13, 5, 0);
            // The drift block subtracts a date rebuilt from the current millisecond count from the
            // current date, in seconds, so the result should be near zero. SetTimeScale runs
            // before DeltaTime in the same pass, so the delta read is already scaled.
            var db = Run(new GameObject("a"), OnStart(
                Set("days", B("DateArithmetic", V("A", d1), F("B", "day"), V("C", d2))),
                Set("later", B("DateCompare", V("A", d1), F("B", ">"), V("C", d2))),
                Set("text", B("DateFormat", V("A", d1), F("B", "24"))),
                Set("month", B("GetDateByField", V("A", d1), F("B", "Month"))),
                Set("drift", B("DateArithmetic", V("A", B("DateTimeNow")), F("B", "second"), V("C", B("MilsecToDateime", V("A", B("CurrentMilsec")))))),
                Set("ms", B("CurrentMilsec")),
                B("SetTimeScale", V("value", Num(0.5f))),
                Set("dt", B("DeltaTime")),
                Set("frame", B("TimeFrameCount"))), 2,
                ("days", Flt), ("later", Bln), ("text", Txt), ("month", Flt), ("drift", Flt), ("ms", Txt), ("dt", Flt), ("frame", Flt));
            Assert.Equal(2f, db.GetVariableValue("days"));
            Assert.Equal(true, db.GetVariableValue("later"));
            // The "24" field picks 24-hour output, so the hour shows as 13.
            Assert.Equal("2024-03-01 13:05:00", db.GetVariableValue("text"));
            Assert.Equal(3f, db.GetVariableValue("month"));
            Assert.InRange((float)db.GetVariableValue("drift"), -1f, 1f);
            // DateTime.Ticks counts 100 ns units, so dividing by 10000 gives milliseconds from
            // DateTime's zero point. The millisecond block's text must count from that same zero
            // to fall within 0–60 s of it.
            Assert.InRange(System.DateTime.Now.Ticks / 10000 - long.Parse((string)db.GetVariableValue("ms")), 0, 60000);
            // Half of Time.Step, because the scale was set to 0.5 before the delta was read.
            Assert.Equal(Time.Step * 0.5f, db.GetVariableValue("dt"));
            Assert.Equal(3f, db.GetVariableValue("frame"));
        }
    
        /// <summary>root 在 (1,2,3), 转 90 度, 放大 2 倍; 子物体 kid (标签 Player) 和 kid2.</summary>
        static GameObject Root()
        {
            var root = new GameObject("root");
            root.transform.position = new Vector3(1, 2, 3);
            root.transform.rotation = Quaternion.Euler(0, 90, 0);
            root.transform.localScale = new Vector3(2, 2, 2);
            var kid = new GameObject("kid") { tag = "Player" };
            // Passing false keeps the local values, so kid's local (0,0,1) is read under the
            // root's scale and rotation. Scaled by 2 it becomes (0,0,2), turned 90° about y it
            // becomes (2,0,0), and offset by (1,2,3) it sits at world (3,2,3).
            kid.transform.SetParent(root.transform, false);
            kid.transform.localPosition = new Vector3(0, 0, 1);
            // kid2 is parented second, so it is child index 1 in Unity's 0-based order.
            new GameObject("kid2").transform.SetParent(root.transform, false);
            return root;
        }
        /// <summary>
        /// Reduces an object-producing block to its name, so asserts can compare plain strings.
        /// </summary>
        static string Name(string go) { return B("GetGameObjectName", V("gameobject", go)); }

        [Fact]
        public void ReadingGameObjects()
        {
            Host.Reset();
            // byId is true only if looking up the ID taken from kid returns that same kid. The
            // axis chosen by red is the object's local x: with the root's 90° yaw, forward becomes
            // (1,0,0) and that axis becomes (0,0,-1).
            var db = Run(Root(), OnStart(
                Set("child", Name(B("FindGameObjectByParent", V("gameobject", Self()), V("name", Str("kid"))))),
                Set("tagged", Name(B("FindGameObjectWithTag", V("tag", Str("Player"))))),
                Set("byId", B("InputIs", V("valuea", B("FindGameObjectWithID", V("id", B("GetGameObjectID", V("gameobject", Find("kid")))))), V("valueb", Find("kid")))),
                Set("index", B("GetGameObjectIndex", V("gameobject", Find("kid2")))),
                Set("active", B("GetGameObjectActive", V("gameobject", Self()))),
                Set("y", B("Get3DPositionXYZ", V("gameobject", Self()), F("O", "y"))),
                Set("ey", B("Get3DEulerXYZ", V("gameobject", Self()), F("O", "y"))),
                Set("sz", B("GetGameObjectScale", V("gameobject", Self()), F("O", "z"))),
                Set("fwd", B("TransformForward", V("transform", B("SelfTransform")))),
                Set("right", B("GetGameObjectAxis", V("gameobject", Self()), F("O", "red"))),
                Set("kidPos", B("TransformPosition", V("transform", B("GetTransform", V("gameobject", Find("kid")))))),
                Set("owner", Name(B("GetOwnerGameObject", V("OBJECT", B("SelfTransform")))))), 2,
                ("child", Txt), ("tagged", Txt), ("byId", Bln), ("index", Flt), ("active", Bln), ("y", Flt), ("ey", Flt), ("sz", Flt),
                ("fwd", V3), ("right", V3), ("kidPos", V3), ("owner", Txt));
            Assert.Equal("kid", db.GetVariableValue("child"));
            Assert.Equal("kid", db.GetVariableValue("tagged"));
            Assert.Equal(true, db.GetVariableValue("byId"));
            // kid2 is Unity child index 1, so the block reports a 1-based index.
            Assert.Equal(2f, db.GetVariableValue("index"));
            Assert.Equal(true, db.GetVariableValue("active"));
            // Position y, yaw and scale z read back exactly as Root set them: 2, 90 and 2.
            Assert.Equal(2f, db.GetVariableValue("y"));
            Assert.Equal(90f, (float)db.GetVariableValue("ey"), 3);
            Assert.Equal(2f, db.GetVariableValue("sz"));
            Near(new Vector3(1, 0, 0), db.GetVariableValue("fwd"));
            Near(new Vector3(0, 0, -1), db.GetVariableValue("right"));
            // World position of kid, derived where Root parents it: (1,2,3) + (2,0,0).
            Near(new Vector3(3, 2, 3), db.GetVariableValue("kidPos"));
            Assert.Equal("root", db.GetVariableValue("owner"));
        }
    
        /// <summary>
        /// Wraps a world or self choice, used as the LOCAL input of the Locate, SetRotate and
        /// Rotate blocks.
        /// </summary>
        static string Coord(string c) { return B("InputCoordinateSystem", F("coordinate", c)); }

        [Fact]
        public void MoveRotateAndScale3D()
        {
            Host.Reset();
            var other = new GameObject("other");
            var go = new GameObject("m");
            // Position trace: set to (1,0,0). Locate in world space adds (0,2,0), as the final x
            // of 1 shows, giving (1,2,0). Setting z to 5 then gives (1,2,5). Yaw: 90 in self
            // space, then another 90 in world space, for 180. Setting scale y to 3 leaves x and z
            // at 1. The object other, at the origin, looks at (10,0,0), so it faces +x with yaw
            // 90.
            Run(go, OnStart(
                B("SetGameObjectPos", V("gameobject", Self()), V("pos", Vec3(1, 0, 0))),
                B("Locate", V("LOCAL", Coord("world")), V("LOCATION", Vec3(0, 2, 0))),
                B("SetTransformPosXYZ", V("gameObject", Self()), V("value", Num(5)), F("O", "z")),
                B("SetRotate", V("LOCAL", Coord("self")), V("EULER", Vec3(0, 90, 0))),
                B("Rotate", V("LOCAL", Coord("world")), V("EULER", Vec3(0, 90, 0))),
                B("MoveTowardsByRotation", V("gameobject", Self()), V("quaternion", B("QuaternionIdentity")), V("speed", Num(100))),
                B("SetGameObjectScaleXYZ", V("gameobject", Self()), V("value", Num(3)), F("O", "y")),
                B("SetGameObjectScale", V("gameobject", Find("other")), V("vector3", Vec3(4, 4, 4))),
                B("GameObjectLookAt", V("gameobject", Find("other")), V("position", Vec3(10, 0, 0)))), 2);
            // 转到 180 度后沿自己的前方 (世界 -z) 走 100 * 0.02
            Near(new Vector3(1, 2, 3), go.transform.position);
            Assert.Equal(180f, go.transform.eulerAngles.y, 3);
            Near(new Vector3(1, 3, 1), go.transform.localScale);
            Near(new Vector3(4, 4, 4), other.transform.localScale);
            // Only yaw changes, because the look target lies level with other on the x axis.
            Near(new Vector3(0, 90, 0), other.transform.eulerAngles);
        }
    
        [Fact]
        public void ChangingGameObjects()
        {
            Host.Reset();
            var go = new GameObject("m");
            var a = new GameObject("a");
            var b = new GameObject("b");
            new GameObject("c").transform.SetParent(a.transform);
            // 另一段逻辑: 加到物体上后把它移到 (7,7,7)
            var moving = ScriptableObject.CreateInstance<Logic>();
            var st = ScriptableObject.CreateInstance<State>();
            moving.AddState(st);
            // The state is added to the logic before its blocks are built against that same logic.
            st.stateBase = UblocklyEditor.BlockLogicBuilder.BuildStateBase(OnStart(B("SetGameObjectPos", V("gameobject", Self()), V("pos", Vec3(7, 7, 7)))), moving);
            // AddUBlocklyBehaver takes no target object, and m ends at (7,7,7), so the lg logic
            // runs on m itself. SetGameObjectIndex with 1 makes b the first child of a, ahead of
            // c, which was already there, so that index is 1-based. Layer Water is set by name.
            var db = BlockRuntimeTests.Load(go, OnStart(
                B("AddComponent", V("gameobj", Find("a")), V("TypeFullName", Str("UnityEngine.AudioSource"))),
                B("AddUBlocklyLogicToGameObject", V("gameobj", Find("b")), V("logicFileName", Str("Logics/Enemy"))),
                B("AddUBlocklyBehaver", V("Logic", Var("lg"))),
                B("SetGameObjectParentTo", V("gameobj", Find("b")), V("gameobj2", Find("a"))),
                B("SetGameObjectIndex", V("gameobject", Find("b")), V("number", Num(1))),
                B("SetGameObjectTag", V("gameobj", Find("b")), V("tag", Str("Player"))),
                B("SetGameObjectLayer", V("gameobject", Find("b")), V("name", Str("Water"))),
                B("SetGameObjectActive", V("gameobject", Find("a")), V("b", Bool(false)))), ("lg", "Ublockly.Logic"));
            // Seeded after loading and before stepping, so AddUBlocklyBehaver finds the Logic in
            // lg.
            db.SetVariableValue("lg", moving);
            // The position assertion needs the added logic to also run its start blocks within
            // these three frames.
            Host.Step(3);
            Assert.NotNull(a.GetComponent<AudioSource>());
            // Resources.Load returns the same asset instance each time, so Same confirms that the
            // behaviour was given the Logic at that path.
            Assert.Same(Resources.Load<Logic>("Logics/Enemy"), b.GetComponent<DynamicUBlockBehaviour>().logic);
            Near(new Vector3(7, 7, 7), go.transform.position);
            Assert.Same(b.transform, a.transform.GetChild(0));
            Assert.Equal("Player", b.tag);
            // Layer 4 is Unity's built-in Water layer, the name given to the layer block.
            Assert.Equal(4, b.layer);
            Assert.False(a.activeSelf);
        }
    
        [Fact]
        public void Transform2D()
        {
            Host.Reset();
            var go = new GameObject("p");
            // Each move block goes speed × 0.02 in one pass, so 50 moves 1 unit and 100 moves 2.
            // Yaw: turned to 90, left by 120 to 210, then right by 30 to 180, which is what makes
            // "up" point to -y.
            var db = Run(go, OnStart(
                B("SetGameObjectV2Pos", V("gameobject", Self()), V("pos", Vec2(2, 0))),
                B("TurnToEluer2D", V("value", Num(90))),
                B("MoveGameObject2DForward", V("speed", Num(50)), F("O", "forward")),
                B("RotateLeft2D", V("value", Num(120))),
                B("RotateRight2D", V("value", Num(30))),
                B("MoveGameObject2D", V("gameobject", Self()), V("speed", Num(100)), F("O", "up")),
                B("Vector2MoveTowards", V("position", Vec2(2, 10)), V("speed", Num(50))),
                B("TurnToPositionV2", V("gameobject", Self()), V("position", Vec2(3, 1))),
                B("SetGameObjectScale2D", V("gameobject", Self()), V("vector2", Vec2(2, 3))),
                Set("pos", B("GetTransformPosV2", V("gameobject", Self()))),
                Set("x", B("Get2DPositionXY", V("gameobject", Self()), F("O", "x"))),
                Set("z", B("Get2DEulerZ", V("gameobject", Self())))), 2,
                ("pos", "UnityEngine.Vector2"), ("x", Flt), ("z", Flt));
            // 朝上走 1 到 (2,1); 转到 180 度后 "上" 是 -y, 走 2 到 (2,-1); 再朝 (2,10) 走 1 到 (2,0)
            Assert.True(Vector2.Distance(new Vector2(2, 0), (Vector2)db.GetVariableValue("pos")) < 1e-3f);
            Assert.Equal(2f, (float)db.GetVariableValue("x"), 3);
            // Turning from (2,0) toward (3,1) faces the direction (1,1), and atan2(1,1) is 45°.
            Assert.Equal(45f, (float)db.GetVariableValue("z"), 3);
            // The 2D scale block writes (2,3) into x and y, and z ends at 0.
            Near(new Vector3(2, 3, 0), go.transform.localScale);
        }
    
        [Fact]
        public void AnimationBlocks()
        {
            Host.Reset();
            var go = new GameObject("hero");
            // The legacy Animation and an Animator share the hero. The Animator starts in Idle
            // before the blocks run, so the Base Layer check has a state to match.
            var anim = go.AddComponent<Animation>();
            var animator = go.AddComponent<Animator>();
            animator.Play("Idle");
            // Blocks for the legacy Animation (play, speed and time of walk) and for Animator
            // parameters run in one pass. The Animator speed of 0.5 set here still applies to the
            // second program below.
            var db = Run(go, OnStart(
                B("PlayAnimation1", V("gameobject", Self()), V("name", Str("walk"))),
                B("SetAnimationSpeed", V("gameobject", Self()), V("speed", Num(2))),
                B("SetAnimationTime", V("gameobject", Self()), V("name", Str("walk")), V("time", Num(0.5f))),
                B("AnimatorSetBool", V("gameobject", Self()), V("name", Str("run")), V("value", Bool(true))),
                B("AnimatorSetFloat", V("gameobject", Self()), V("name", Str("speed")), V("value", Num(1.5f))),
                B("AnimatorSetTrigger", V("gameobject", Self()), V("name", Str("jump"))),
                B("AnimatorSetSpeed", V("gameobject", Self()), V("value", Num(0.5f))),
                Set("idle", B("GetAnimatorIsPlay", V("animator", B("GetAnimator", V("gameobject", Self()))), V("layer", Num(1)), V("layer_name", Str("Base Layer")), V("name", Str("Idle"))))), 2,
                ("idle", Bln));
            Assert.True(anim.IsPlaying("walk"));
            Assert.Equal(2f, anim["walk"].speed);
            Assert.Equal(0.5f, anim["walk"].time);
            Assert.True(animator.GetBool("run"));
            Assert.Equal(1.5f, animator.GetFloat("speed"));
            Assert.True(animator.GetTrigger("jump"));
            Assert.Equal(true, db.GetVariableValue("idle"));
            // 速度 0.5: 一秒长的状态两秒播完
            Run(go, When(B("IsAnimatorFinish", V("gameobject", Self())), B("AnimationStop", V("gameobject", Self()))), 0);
            // At 1.5 s, the one-second state played at half speed is three quarters done, so walk
            // is still playing.
            Host.Run(1.5f);
            Assert.True(anim.isPlaying);
            // At 2.1 s in total the state has finished, and the stop block has run.
            Host.Run(0.6f);
            Assert.False(anim.isPlaying);
        }
    
        [Fact]
        public void AudioBlocks()
        {
            Host.Reset();
            var go = new GameObject("speaker");
            var source = go.AddComponent<AudioSource>();
            // 88200 samples at 44100 Hz on one channel is exactly 2 s, the length the length block
            // must report.
            source.clip = AudioClip.Create("beep", 88200, 1, 44100, false);
            // Looping is turned off before play, so the clip ends by itself. PlayAtPoint spawns
            // Unity's temporary One shot audio object at (1,2,3), and finding it by name in the
            // same pass checks where it was placed.
            var db = Run(go, OnStart(
                B("AudioSetLoop", V("gameobject", Self()), V("loop", Bool(false))),
                B("AudioPlay", V("gameobject", Self())),
                Set("len", B("GetAudioLength", V("gameobject", Self()))),
                B("AudioPlayAtPoint", V("position", Vec3(1, 2, 3)), V("path", Str("Sounds/boom"))),
                Set("shot", B("GetGameObjectPosition", V("gameobj", Find("One shot audio"))))), 1,
                ("len", Flt), ("shot", V3));
            Assert.Equal(2f, db.GetVariableValue("len"));
            Near(new Vector3(1, 2, 3), db.GetVariableValue("shot"));
            // One second in, the 2 s clip is about halfway through.
            Host.Run(1f);
            Assert.True(source.isPlaying);
            Assert.InRange(source.time, 0.9f, 1.1f);
            // After 2.1 s in total the clip has ended, because looping is off.
            Host.Run(1.1f);
            Assert.False(source.isPlaying);
            // 换成资源里的片段, 循环播放, 再停下
            Run(go, OnStart(
                B("AudioSetPath", V("gameobject", Self()), V("path", Str("Sounds/boom"))),
                B("AudioSetLoop", V("gameobject", Self()), V("loop", Bool(true))),
                B("AudioPlay", V("gameobject", Self()))), 2);
            Assert.Same(Resources.Load<AudioClip>("Sounds/boom"), source.clip);
            Assert.True(source.loop);
            Assert.True(source.isPlaying);
            // A third program stops the looping clip, which would otherwise keep playing.
            Run(go, OnStart(B("AudioStop", V("gameobject", Self()))), 2);
            Assert.False(source.isPlaying);
        }
    
        /// <summary>
        /// The touch index is 1-based: Touch(2) reads the second entry given to Input.SetTouches
        /// (finger 7), and Touch(1) reads the first.
        /// </summary>
        static string Touch(int id) { return B("InputGetTouche", V("touchId", Num(id))); }

        [Fact]
        public void InputBlocks()
        {
            Host.Reset();
            var canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas));
            // The canvas is offset by (100,50), so the UI mouse position is the mouse (110,60)
            // minus that offset, (10,10).
            canvas.transform.position = new Vector3(100, 50, 0);
            // With a condition that is always true, these reads repeat on each step, so every
            // assert sees input from the latest frame.
            var db = Run(new GameObject("player"), When(Bool(true),
                Set("held", B("KeyBoardInput", F("KEY", "Space"), F("STATE", "Held"))),
                Set("up", B("KeyBoardInput", F("KEY", "Space"), F("STATE", "Up"))),
                Set("mouse", B("InputMousePosition")),
                Set("ui", B("MousePositionInUIOverlay", V("canvas", Find("canvas")))),
                Set("axis", B("GetAxis", V("A", Str("Horizontal")))),
                Set("fire", B("GetButton", V("A", Str("Fire1")))),
                Set("jumpDown", B("GetButtonDown", V("A", Str("Jump")))),
                Set("jumpUp", B("GetButtonUp", V("A", Str("Jump")))),
                Set("count", B("InputTouchCount")),
                Set("finger", B("InputFingerId", V("touch", Touch(2)))),
                Set("moved", B("TouchMoved", V("touch", Touch(2)))),
                Set("at", B("TouchPosition", V("touch", Touch(1)))),
                Set("delta", B("TouchDeltaPosition", V("touch", Touch(2))))), 0,
                ("held", Bln), ("up", Bln), ("mouse", V3), ("ui", "UnityEngine.Vector2"), ("axis", Flt), ("fire", Bln), ("jumpDown", Bln), ("jumpUp", Bln),
                ("count", Flt), ("finger", Flt), ("moved", Bln), ("at", "UnityEngine.Vector2"), ("delta", "UnityEngine.Vector2"));
            // Input is set after loading and before the first step. Under the default Input
            // Manager, Fire1 includes Mouse0 and Jump is Space, so these two keys drive fire and
            // both jump reads.
            Input.SetKey(KeyCode.Space, true);
            Input.SetKey(KeyCode.Mouse0, true);
            Input.mousePosition = new Vector3(110, 60, 0);
            Input.SetAxis("Horizontal", 0.5f);
            Input.SetTouches(new Touch { fingerId = 4, position = new Vector2(5, 6) },
                new Touch { fingerId = 7, phase = TouchPhase.Moved, deltaPosition = new Vector2(1, -1) });
            Host.Step(1);
            // The button-down read is true only on the first frame that Space is held.
            Assert.Equal(true, db.GetVariableValue("jumpDown"));
            Host.Step(1);
            // One frame later jumpDown is false again, while the held read stays true.
            Assert.Equal(false, db.GetVariableValue("jumpDown"));
            Assert.Equal(true, db.GetVariableValue("held"));
            Assert.Equal(false, db.GetVariableValue("up"));
            Near(new Vector3(110, 60, 0), db.GetVariableValue("mouse"));
            Assert.Equal(new Vector2(10, 10), db.GetVariableValue("ui"));
            Assert.Equal(0.5f, db.GetVariableValue("axis"));
            Assert.Equal(true, db.GetVariableValue("fire"));
            Assert.Equal(2f, db.GetVariableValue("count"));
            Assert.Equal(7f, db.GetVariableValue("finger"));
            Assert.Equal(true, db.GetVariableValue("moved"));
            Assert.Equal(new Vector2(5, 6), db.GetVariableValue("at"));
            Assert.Equal(new Vector2(1, -1), db.GetVariableValue("delta"));
            // Releasing both keys: the next frame reports held and fire as false and the up reads
            // as true.
            Input.SetKey(KeyCode.Space, false);
            Input.SetKey(KeyCode.Mouse0, false);
            Host.Step(1);
            Assert.Equal(false, db.GetVariableValue("held"));
            Assert.Equal(true, db.GetVariableValue("up"));
            Assert.Equal(false, db.GetVariableValue("fire"));
            Assert.Equal(true, db.GetVariableValue("jumpUp"));
        }
    
        [Fact]
        public void CameraScreenAndSystem()
        {
            Host.Reset();
            var cam = new GameObject("cam", typeof(Camera));
            // The camera sits 10 units back on z looking at the origin, with the default 60° field
            // of view, which sets the screen conversions checked below.
            cam.transform.position = new Vector3(0, 0, -10);
            string main = B("InputMainCamera");
            // A resolution of 800×600 gives a 4:3 aspect. The origin lies straight ahead of the
            // camera, so it maps to the screen centre (400,300). Screen (400,600) at depth 10 is
            // the top-centre edge, 10 × tan30 ≈ 5.77 units above the axis.
            var db = Run(new GameObject("a"), OnStart(
                B("ScreenSetResolution", V("width", Num(800)), V("height", Num(600))),
                Set("w", B("GetScreenWidth")),
                Set("h", B("GetScreenHeight")),
                Set("center", B("WorldToScreenPoint", V("worldPosition", Vec3(0, 0, 0)))),
                Set("right", B("WorldToScreenPoint", V("worldPosition", Vec3(1, 0, 0)))),
                Set("back", B("UIScreenToWorldPoint", V("screenPosition", Vec3(400, 600, 10)))),
                B("SetOrthographicSize", V("CAMERA", main), V("SIZE", Num(3))),
                Set("size", B("GetOrthographicSize", V("CAMERA", main))),
                B("SetScreenOrientation", F("O", "left")),
                B("SetScreenAutorotate", F("O", "top"), V("bool", Bool(false))),
                Set("windows", B("GetRuntimePlatform", F("O", "WindowsPlayer"))),
                Set("mobile", B("IsMobile"))), 2,
                ("w", Flt), ("h", Flt), ("center", "UnityEngine.Vector2"), ("right", "UnityEngine.Vector2"), ("back", V3), ("size", Flt), ("windows", Bln), ("mobile", Bln));
            Assert.Equal(800f, db.GetVariableValue("w"));
            Assert.Equal(600f, db.GetVariableValue("h"));
            Assert.Equal(new Vector2(400, 300), db.GetVariableValue("center"));
            // 60 度视野, 10 远处半屏高 10*tan30; 宽高比 4:3
            Assert.Equal(400f + 400f / (10f * Mathf.Tan(30f * Mathf.Deg2Rad) * 4f / 3f), ((Vector2)db.GetVariableValue("right")).x, 2);
            Near(new Vector3(0, 10 * Mathf.Tan(30f * Mathf.Deg2Rad), 0), db.GetVariableValue("back"));
            // The size is written and read on the main camera even though it is perspective, so
            // only the stored value is compared.
            Assert.Equal(3f, db.GetVariableValue("size"));
            // left maps to LandscapeLeft, and turning off top autorotation clears
            // autorotateToPortrait.
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Assert.False(Screen.autorotateToPortrait);
            Assert.Equal(false, db.GetVariableValue("windows"));
            Assert.Equal(false, db.GetVariableValue("mobile"));
        }
    
        [Fact]
        public void RectTransformsAndScrollbars()
        {
            Host.Reset();
            new GameObject("cam", typeof(Camera)).transform.position = new Vector3(0, 0, -10);
            var canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas));
            canvas.transform.position = new Vector3(100, 50, 0);
            var panel = new GameObject("panel", typeof(RectTransform));
            panel.transform.SetParent(canvas.transform, false);
            var bar = new GameObject("bar", typeof(RectTransform), typeof(UnityEngine.UI.Scrollbar)).GetComponent<UnityEngine.UI.Scrollbar>();
            // Scrollbar value and size are set directly, so the two getter blocks must return
            // exactly 0.25 and 0.5.
            bar.value = 0.25f;
            bar.size = 0.5f;
            const string v2 = "UnityEngine.Vector2";
            // Traced: the anchored position becomes (30,40), and the width becomes 200 while the
            // height keeps the default 100 of a new RectTransform. With pivot 0.5, offsetMin =
            // position − size/2 = (30−100, 40−50) = (−70,−10). World (150,80) relative to the
            // canvas at (100,50) is (50,30).
            var db = Run(panel, OnStart(
                B("SetRectTransformPos", V("rectTransform", B("SelfRectTransform")), V("vector2", Vec2(30, 40))),
                B("SetGameObject2DSizeXY", V("gameObject", Self()), V("value", Num(200)), F("O", "x")),
                Set("pos", B("GetRectTransformPos", V("gameobject", Self()))),
                Set("y", B("GetRectTransformPosXY", V("gameobject", Self()), F("O", "y"))),
                Set("w", B("GetRectTransformSizeXY", V("gameobject", Self()), F("O", "x"))),
                Set("min", B("Get2DOffsetMin", V("gameobject", Self()))),
                Set("same", B("InputIs", V("valuea", B("GetRectTransform", V("gameobject", Self()))), V("valueb", B("SelfRectTransform")))),
                Set("screen", B("V3PosInCanvas", V("canvas", Find("canvas")), V("worldPosition", Vec3(150, 80, 0)))),
                Set("world", B("WorldToCanvasPointOverlay", V("worldPosition", Vec3(0, 0, 0)), V("canvas", Find("canvas")))),
                Set("barValue", B("GetScrollbarValue", V("gameobject", Find("bar")))),
                Set("barSize", B("GetScrollbarSize", V("gameobject", Find("bar"))))), 2,
                ("pos", v2), ("y", Flt), ("w", Flt), ("min", v2), ("same", Bln), ("screen", v2), ("world", v2), ("barValue", Flt), ("barSize", Flt));
            Assert.Equal(new Vector2(30, 40), db.GetVariableValue("pos"));
            Assert.Equal(40f, db.GetVariableValue("y"));
            Assert.Equal(200f, db.GetVariableValue("w"));
            Assert.Equal(new Vector2(-70, -10), db.GetVariableValue("min"));
            Assert.Equal(true, db.GetVariableValue("same"));
            Assert.Equal(new Vector2(50, 30), db.GetVariableValue("screen"));
            // 原点在 1920x1080 屏幕的中心
            Assert.Equal(new Vector2(860, 490), db.GetVariableValue("world"));
            Assert.Equal(0.25f, db.GetVariableValue("barValue"));
            Assert.Equal(0.5f, db.GetVariableValue("barSize"));
        }
    
        [Fact]
        public void Sprites()
        {
            Host.Reset();
            var go = new GameObject("s", typeof(SpriteRenderer));
            var sr = go.GetComponent<SpriteRenderer>();
            var db = BlockRuntimeTests.Load(go, OnStart(
                B("SetSpriteImageByRes", V("gameObject", Self()), V("resPath", Str("Sprites/cat"))),
                B("SetSpriteMaterialColor", V("gameObject", Self()), V("r", Num(255)), V("g", Num(0)), V("b", Num(51)), V("opacity", Num(255))),
                B("SetSpriteOrder", V("gameObject", Self()), V("value", Num(3))),
                B("SetSpriteSlipX", V("gameObject", Self()), V("bool", Bool(true))),
                Set("flip", B("GetSpriteSlipX", V("gameObject", Self())))), ("flip", Bln));
            Host.Step(2);
            Assert.Same(Resources.Load<Sprite>("Sprites/cat"), sr.sprite);
            Assert.Equal(new Color(1, 0, 0.2f, 1), sr.material.color);
            Assert.Equal(3, sr.sortingOrder);
            Assert.Equal(true, db.GetVariableValue("flip"));
            var dog = new Sprite();
            // A fresh program is loaded and seeded with the Sprite at once, so the seed is in
            // place before the two steps run its start block.
            Run(go, OnStart(B("SetSpriteSourceImage", V("gameObject", Self()), V("sprite", Var("sp")))), 0, ("sp", "UnityEngine.Sprite")).SetVariableValue("sp", dog);
            Host.Step(2);
            Assert.Same(dog, sr.sprite);
        }
    
        [Fact]
        public void PrefabCreateAndDestroy()
        {
            Host.Reset();
            var gun = new GameObject("gun");
            new GameObject("bullet").transform.position = new Vector3(9, 9, 9);
            var holder = new GameObject("holder");
            var full = new GameObject("full");
            new GameObject("c1").transform.SetParent(full.transform);
            new GameObject("c2").transform.SetParent(full.transform);
            var junk = new GameObject("junk");
            string id = B("QuaternionIdentity");
            // Three bullet copies: one at (1,0,0), one under holder, and one at (2,0,0) whose
            // position is read back. The enemy comes from Resources, is put under holder with
            // local position (0,0,5), and stays a GameObject in the store.
            var db = Run(gun, OnStart(
                B("CreatePrefab", V("prefab", Find("bullet")), V("position", Vec3(1, 0, 0)), V("rotation", id)),
                B("CreatePrefab2", V("prefab", Find("bullet")), V("gameobject", Find("holder"))),
                Set("enemy", B("CreateAndGetPrefabFromResAndSet`1", V("path", Str("Prefabs/Enemy")), V("position", Vec3(0, 0, 5)), V("rotation", id), V("gameobject", Find("holder")))),
                Set("copy", B("GetGameObjectPosition", V("gameobj", B("CreateAndGetPrefab`1", V("prefab", Find("bullet")), V("position", Vec3(2, 0, 0)), V("rotation", id))))),
                B("DestroyChild", V("gameobject", Find("full"))),
                B("DestroyGameObject", V("gameobject", Find("junk"))),
                B("DestroyThisByTime", V("TIME", Num(1)))), 2,
                ("enemy", "UnityEngine.GameObject"), ("copy", V3));
            // Unity names instantiated copies with a (Clone) suffix, so this filter excludes the
            // original bullet and the Enemy copy.
            var clones = GameObject.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("bullet(Clone)")).ToList();
            Assert.Equal(3, clones.Count);
            Assert.Contains(clones, t => t.position == new Vector3(1, 0, 0));
            Assert.Contains(clones, t => t.parent == holder.transform);
            Near(new Vector3(2, 0, 0), db.GetVariableValue("copy"));
            var enemy = (GameObject)db.GetVariableValue("enemy");
            Assert.Same(holder.transform, enemy.transform.parent);
            Near(new Vector3(0, 0, 5), enemy.transform.localPosition);
            Assert.Equal(0, full.transform.childCount);
            // A destroyed object compares equal to null through UnityEngine.Object's == operator.
            Assert.True(junk == null);
            // DestroyThisByTime waits 1 s, so gun survives the two steps and is gone after one
            // more second.
            Assert.True(gun != null);
            Host.Run(1f);
            Assert.True(gun == null);
        }
    
        [Fact]
        public void LoadSceneAndChangeState()
        {
            Host.Reset();
            // Each scene is a name plus a builder for its objects. Loading index 0 loads Menu,
            // which creates runner.
            Host.AddScene("Menu", () => new GameObject("runner"));
            Host.AddScene("Level2", () => new GameObject("boss"));
            Host.LoadScene(0);
            var runner = GameObject.Find("runner");
            // 第二个状态: 进入时换场景
            var second = ScriptableObject.CreateInstance<State>();
            // The start block switches to second by its serial. second has no blocks yet, so it is
            // added to the logic and built after loading, before any frame runs.
            var db = BlockRuntimeTests.Load(runner, OnStart(B("ChangeState", F("STATE", second.GetSN()))));
            db.logic.AddState(second);
            second.stateBase = UblocklyEditor.BlockLogicBuilder.BuildStateBase(When(B("StateEnter"), B("LoadScene", V("sceneName", Str("Level2")))), db.logic);
            // Within three frames, start switches the state, entering second loads Level2, and the
            // load replaces Menu, which destroys runner.
            Host.Step(3);
            Assert.Equal("Level2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.Find("boss"));
            Assert.True(runner == null);
        }
    
        /// <summary>
        /// Increment block: v = v + d, written as a Set around the addition.
        /// </summary>
        static string Add(string v, float d) { return Set(v, Op("BinaryMathematical", Var(v), "+", Num(d))); }

        [Fact]
        public void FlowControl()
        {
            Host.Reset();
            // The If compares n after the loop, where n is 4, so it takes the true branch. The
            // one-second wait holds back the rest of the sequence, so done stays unset until it
            // ends.
            var db = Run(new GameObject("a"), OnStart(
                Set("n", Num(0)),
                Set("x", Num(0)),
                B("ForLoop", V("FROM", Num(1)), V("TO", Num(10)), V("STEP", Num(3)), S("STATEMENT", Add("n", 1))),
                B("While", V("CONDITION", Op("JudgeMathematical", Var("x"), "<", Num(3))), S("STATEMENT_TRUE", Add("x", 1))),
                B("If", V("CONDITION", Op("JudgeMathematical", Var("n"), "=", Num(4))), S("STATEMENT_TRUE", Set("branch", Str("yes"))), S("STATEMENT_FALSE", Set("branch", Str("no")))),
                B("WaitForSecondsControl", V("TIME", Num(1))),
                B("Nothing"),
                Set("done", Bool(true))), 2,
                ("n", Flt), ("x", Flt), ("branch", Txt), ("done", Bln));
            // 1, 4, 7, 10 四遍; While 每遍让出一帧
            Assert.Equal(4f, db.GetVariableValue("n"));
            // The While gives up one frame on each pass, so x reaches 3 only after these extra
            // steps. The If runs after the While ends.
            Host.Step(3);
            Assert.Equal(3f, db.GetVariableValue("x"));
            Assert.Equal("yes", db.GetVariableValue("branch"));
            // Half a second into the wait, done has not been set.
            Host.Run(0.5f);
            Assert.Null(db.GetVariableValue("done"));
            // After 1.1 s in total the wait is over, and the blocks after it have run.
            Host.Run(0.6f);
            Assert.Equal(true, db.GetVariableValue("done"));

            // Break / Continue / Return 标记当前函数最里层的循环
            var loop = new LoopStack();
            // A loop frame is put on the function stack by hand, so the interrupt blocks have a
            // current loop to mark.
            var frame = new UFunctionStack();
            frame.LoopStack.AddLast(loop);
            var db2 = BlockRuntimeTests.Load(new GameObject("b"), OnStart(B("Return"), B("Continue"), B("Break")));
            // Added before stepping, so the blocks find the frame when they run.
            db2.functionStack.AddLast(frame);
            Host.Step(2);
            // Return, Continue and Break each write the mark in turn, and the last one, Break, is
            // what remains.
            Assert.Equal("Break", loop.InterruptCondition);
        }
    
        [Fact]
        public void LineRendererBlocks()
        {
            Host.Reset();
            var line = new GameObject("line", typeof(LineRenderer)).GetComponent<LineRenderer>();
            string self = B("SelfLineRenderer");
            // A count of 3 makes index 2 the last valid position, and indices here are 0-based.
            // Scale is written first through the material as (2,1), then through the shared
            // material as (3,3), and line.material reports the later value.
            Run(line.gameObject, OnStart(
                B("LineRendererPositionCount", V("line", self), V("count", Num(3))),
                B("LineRendererSetPosition", V("line", self), V("index", Num(2)), V("position", Vec3(1, 2, 3))),
                B("LineRendererSharedMaterialMainTextureOffset", V("line", self), V("offset", Vec2(0.5f, 0))),
                B("LineRendererMaterialMainTextureScale", V("line", self), V("scale", Vec2(2, 1))),
                B("LineRendererSharedMaterialMainTextureScale", V("line", self), V("scale", Vec2(3, 3)))), 2);
            Assert.Equal(3, line.positionCount);
            Assert.Equal(new Vector3(1, 2, 3), line.GetPosition(2));
            Assert.Equal(new Vector2(0.5f, 0), line.material.mainTextureOffset);
            Assert.Equal(new Vector2(3, 3), line.material.mainTextureScale);
        }

        [Fact]
        public void Effects()
        {
            Host.Reset();
            var go = new GameObject("fx", typeof(ParticleSystem));
            var smoke = new GameObject("smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            // ParticleSystem.main is a struct whose setters write through to the system, so
            // setting duration here changes smoke. That 2 s duration decides when the
            // self-destroying copy below goes away.
            var main = smoke.main;
            main.duration = 2f;
            // Play then stop the running object's own system, reading the stopped flag between the
            // two. The smoke system arrives through ps, and the last block plays a copy of it.
            var db = BlockRuntimeTests.Load(go, OnStart(
                B("GoParticlesSystemPlay", V("gameobject", Self())),
                Set("stopped", B("GetParticlesIsStoped", V("gameobject", Self()))),
                B("GoParticlesSystemStop", V("gameobject", Self())),
                Set("stoppedAfter", B("GetParticlesIsStoped", V("gameobject", Self()))),
                B("ParticlesSystemPlay", V("Particle", Var("ps"))),
                B("PlayParticlesSystemPrefabDestroy", V("Pt", Var("ps")))), ("ps", "UnityEngine.ParticleSystem"), ("stopped", Bln), ("stoppedAfter", Bln));
            db.SetVariableValue("ps", smoke);
            // Moved after loading but before stepping. The copy appears where the running object
            // is when the block runs, (4,0,0).
            go.transform.position = new Vector3(4, 0, 0);
            Host.Step(2);
            Assert.Equal(false, db.GetVariableValue("stopped"));
            Assert.Equal(true, db.GetVariableValue("stoppedAfter"));
            Assert.True(smoke.isPlaying);
            // 复制品在运行者的位置播放, 播完 (2 秒) 被销毁
            var copy = GameObject.Find("smoke(Clone)");
            Assert.True(copy.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(new Vector3(4, 0, 0), copy.transform.position);
            // 2.1 s covers the 2 s duration, after which the copy is destroyed.
            Host.Run(2.1f);
            Assert.True(copy == null);
        }
    
        [Fact]
        public void Physics3DAndQueries()
        {
            Host.Reset();
            new GameObject("cam", typeof(Camera)).transform.position = new Vector3(0, 0, -10);
            // The ball sits at the origin with gravity off, and its radius is later set to 0.75.
            var ball = new GameObject("ball", typeof(SphereCollider), typeof(Rigidbody));
            ball.GetComponent<Rigidbody>().useGravity = false;
            // The floor's box spans y −2.5 to −1.5, inside a radius of 3 from the ball, on layer 4
            // (Water).
            var floor = new GameObject("floor", typeof(BoxCollider)) { layer = 4 };
            floor.transform.position = new Vector3(0, -2, 0);
            // The crate has a Rigidbody but no collider, and sits 50 units away, so it cannot show
            // up in the overlap or ray results.
            var crate = new GameObject("crate", typeof(Rigidbody));
            crate.transform.position = new Vector3(50, 0, 0);
            crate.GetComponent<Rigidbody>().useGravity = false;
            Input.mousePosition = new Vector3(960, 540, 0);
            // With radius 3 and a Water mask only floor is found, while an empty mask includes
            // every layer and so the ball itself. The centre-screen ray from the camera at z −10
            // meets the 0.75-radius sphere at z −0.75.
            var db = Run(ball, OnStart(
                B("SphereColliderRadius", V("radius", Num(0.75f))),
                Set("r", B("GetSphereColliderRadius", V("gameObject", Self()))),
                B("RigidSetDrag", V("RB", B("SelfRigidbody")), V("number", Num(0.5f))),
                B("RigidVelocity", V("RB", B("GameObjectRigidbody", V("gameobject", Find("crate")))), V("POSITION", Vec3(0, 1, 0))),
                Set("near", B("OverlapSphereOutGameObject", V("Radius", Num(3)), V("Mask", Str("Water")))),
                Set("any", B("OverlapSphereOutGameObject", V("Radius", Num(3)), V("Mask", Str("")))),
                Set("ground", B("IsRayCastLayer", V("Mask", Str("Water")), V("dis", Num(5)))),
                Set("hit", B("PhysicsRaycast", V("ray", B("CameraScreenPointToRay", V("cam", B("InputMainCamera")), V("pos", Vec3(960, 540, 0)))), V("dis", Num(100)))),
                Set("clicked", Name(B("GetGameObjectByMousePosition"))),
                B("RigidSetVelocity", V("SPEED", Vec3(0, 0, 5)))), 1,
                ("r", Flt), ("near", "UnityEngine.GameObject[]"), ("any", "UnityEngine.GameObject[]"), ("ground", Bln), ("hit", V3), ("clicked", Txt));
            Assert.Equal(0.75f, db.GetVariableValue("r"));
            Assert.Equal(0.5f, ball.GetComponent<Rigidbody>().drag);
            Assert.Equal(new[] { floor }, db.GetVariableValue("near"));
            // 空的层名: 所有层
            Assert.Equal(new[] { ball, floor }, db.GetVariableValue("any"));
            Assert.Equal(true, db.GetVariableValue("ground"));
            Near(new Vector3(0, 0, -0.75f), db.GetVariableValue("hit"));
            Assert.Equal("ball", db.GetVariableValue("clicked"));
            // 刚体逻辑每个物理帧按设的速度移动
            Host.Run(1f);
            Assert.InRange(ball.transform.position.z, 4.8f, 5.2f);
            Assert.InRange(crate.transform.position.y, 0.8f, 1.2f);
        }
    
        [Fact]
        public void Physics2DBlocks()
        {
            Host.Reset();
            var cam = new GameObject("cam", typeof(Camera)).GetComponent<Camera>();
            cam.orthographic = true;
            cam.transform.position = new Vector3(0, 0, -10);
            var hero = new GameObject("hero", typeof(BoxCollider2D), typeof(Rigidbody2D));
            new GameObject("ground", typeof(BoxCollider2D)) { layer = 4 }.transform.position = new Vector3(0, -1, 0);
            new GameObject("coin", typeof(BoxCollider2D)).transform.position = new Vector3(3, 0, 0);
            var box = new GameObject("box", typeof(Rigidbody2D));
            box.transform.position = new Vector3(10, 0, 0);
            // 正交相机半高 5, 16:9: 世界 (3,0) 在屏幕 x = 960 + 3/(5*16/9)*960
            Input.mousePosition = new Vector3(960 + 3f / (5f * 16f / 9f) * 960f, 540, 0);
            const string gos = "UnityEngine.GameObject[]";
            // The hero box is resized to (2,1), so its bottom edge is at y −0.5, where the default
            // 1×1 ground box centred at y −1 begins. The 0.1 ground probe on Water therefore finds
            // it. The circle at (3,0) finds only coin, and the Water box at (0,−1) finds only
            // ground.
            var db = Run(hero, OnStart(
                B("SetBoxCollider2DSize", V("gameobject", Self()), V("size", Vec2(2, 1))),
                Set("width", B("GetGameObject2DColliderSize", V("gameobject", Self()), F("O", "width"))),
                Set("grounded", B("IsGround2D", V("Mask", Str("Water")), V("dis", Num(0.1f)))),
                Set("circle", B("OverlapCircleAllByPos", V("position", Vec2(3, 0)), V("Radius", Num(0.5f)), V("Mask", Str("Default")))),
                Set("boxed", B("OverlapBoxAllByPos", V("position", Vec2(0, -1)), V("size", Vec2(1, 1)), V("angle", Num(0)), V("Mask", Str("Water")))),
                Set("clicked", Name(B("GetGameObjectByMousePosition2D", V("layerName", Str("Default"))))),
                B("SetRigid2DVelocity", V("gameobject", Self()), V("velocity", Vec2(2, 0))),
                Set("vx", B("GetRigid2DVelocity", V("gameobject", Self()), F("O", "x"))),
                B("Rigid2DMovePosition", V("gameObject", Find("box")), V("POSITION", Vec2(50, 0)))), 2,
                ("width", Flt), ("grounded", Bln), ("circle", gos), ("boxed", gos), ("clicked", Txt), ("vx", Flt));
            Assert.Equal(2f, (float)db.GetVariableValue("width"), 4);
            Assert.Equal(true, db.GetVariableValue("grounded"));
            Assert.Equal("coin", Assert.Single((GameObject[])db.GetVariableValue("circle")).name);
            Assert.Equal("ground", Assert.Single((GameObject[])db.GetVariableValue("boxed")).name);
            Assert.Equal("coin", db.GetVariableValue("clicked"));
            Assert.Equal(2f, db.GetVariableValue("vx"));
            // MovePosition with (50,0) leaves the box at x 11, one unit past its start at 10, not
            // at 50.
            Assert.Equal(11f, box.transform.position.x, 3);
        }
    
        /// <summary>
        /// Creates a named object with the given component types and places it, which keeps the
        /// collider setup below short.
        /// </summary>
        static GameObject Body(string name, Vector3 at, params System.Type[] parts)
        {
            var go = new GameObject(name, parts);
            go.transform.position = at;
            return go;
        }

        [Fact]
        public void Events()
        {
            Host.Reset();
            // player moves along +z at 5 per second with gravity off. It passes the trigger at z 2
            // on its way to the wall at z 5. With unit boxes the faces touch once the player
            // reaches z 4, after 0.8 s.
            var player = Body("player", Vector3.zero, typeof(BoxCollider), typeof(Rigidbody));
            player.GetComponent<Rigidbody>().useGravity = false;
            player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
            Body("zone", new Vector3(0, 0, 2), typeof(BoxCollider)).GetComponent<BoxCollider>().isTrigger = true;
            GameObject.Find("zone").tag = "Zone";
            Body("wall", new Vector3(0, 0, 5), typeof(BoxCollider));
            // 2D 刚体受重力下落, 所以触发区和墙放得近
            var p2 = Body("p2", new Vector3(0, 10, 0), typeof(BoxCollider2D), typeof(Rigidbody2D));
            // p2 moves along +x at 5 toward zone2 at x 1.5 and wall2 at x 3.
            p2.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
            Body("zone2", new Vector3(1.5f, 10, 0), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().isTrigger = true;
            GameObject.Find("zone2").tag = "Zone";
            Body("wall2", new Vector3(3, 10, 0), typeof(BoxCollider2D));
            var kid = new GameObject("kid");
            kid.transform.SetParent(player.transform);
            // kid, a child of player, waits for a current message titled go. It then records the
            // sender's name and the attachment.
            var heard = BlockRuntimeTests.Load(kid, When(B("IfHasThenSetCurrentMessage", V("TITLE", Str("go"))),
                Set("from", Name(B("GetMessageSendGameObject", V("message", B("GetCurrentMessage"))))),
                Set("att", B("GetCurrentMessageAttachment"))), ("from", Txt), ("att", Txt));
            // Each event block is followed by its handler. Start sends go with attachment hi to
            // player's children, leaving player itself out. The trigger and collision handlers
            // read the collider or collision queued for their event.
            var db = BlockRuntimeTests.Load(player, Cases(
                B("OnEnable"), Set("enabled", Bool(true)),
                B("StateEnter"), Set("entered", Bool(true)),
                B("Start"), B("SendMessageToChildren", V("TARGET_OBJECT", Self()), V("TITLE", Str("go")), V("attachment", Str("hi")), F("IncloudSelf", "FALSE")),
                B("OnTriggerEnter"), Set("zone", B("ColliderTag", V("collider", B("OnTriggerEnterDequeueValue")))),
                B("OnCollisionEnter"), Set("hit", Name(B("CollisionGameobject", V("collision", B("OnCollisionEnterDequeueValue"))))),
                B("OnDestroy"), B("SetStringPlayerPrefs", V("A", Str("bye")), V("B", Str("yes")))),
                ("enabled", Bln), ("entered", Bln), ("zone", Txt), ("hit", Txt));
            var db2 = BlockRuntimeTests.Load(p2, Cases(
                B("OnTrigger2DEnter"), Set("zone", B("Collider2DTag", V("collider", B("OnTrigger2DEnterDequeueValue")))),
                B("OnCollisionEnter2D"), Set("hit", Name(B("Collision2DGameobject", V("collision", B("OnCollisionEnter2DDequeueValue")))))),
                ("zone", Txt), ("hit", Txt));
            // Enabling runs OnEnable and the state entry at once, before any frame is stepped, as
            // the next two asserts show.
            db.Enable();
            Assert.Equal(true, db.GetVariableValue("enabled"));
            Assert.Equal(true, db.GetVariableValue("entered"));
            // Two frames let Start send the message and kid handle it.
            Host.Step(2);
            Assert.Equal("player", heard.GetVariableValue("from"));
            Assert.Equal("hi", heard.GetVariableValue("att"));
            // 1.5 s covers the 0.8 s to the wall, with the trigger crossed on the way. The 2D pair
            // likewise reaches zone2 and wall2.
            Host.Run(1.5f);
            Assert.Equal("Zone", db.GetVariableValue("zone"));
            Assert.Equal("wall", db.GetVariableValue("hit"));
            Assert.Equal("Zone", db2.GetVariableValue("zone"));
            Assert.Equal("wall2", db2.GetVariableValue("hit"));
            // The key is cleared first, so the yes read below can only come from the OnDestroy
            // handler.
            PlayerPrefs.DeleteKey("bye");
            Object.Destroy(player);
            // One frame lets the destroy take effect and OnDestroy run.
            Host.Step(1);
            Assert.Equal("yes", PlayerPrefs.GetString("bye"));
        }
    }
}
