/*
 * Exercises the block runtime without the UI. Each test resets the Host, builds block XML with the
 * static X helpers, turns it into a logic through Logics (Make, Build, Run), and drives the
 * resulting behaviour by handling events, sending messages and stepping frames with Host.Step.
 * Asserts read variables back from the behaviour, so a block's effect is seen only after the event
 * or frame that runs it. Some tests build functions, libraries and states by hand with
 * BlockLogicBuilder. One test re-runs static constructors to read configuration from PlayerPrefs
 * in editor mode, then restores player mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ublockly;
using Ublockly.Block;
using UblocklyEditor;
using UnityEngine;
using Xunit;
using static Ublockly.Tests.X;

namespace Ublockly.Tests
{
    /// <summary>
    /// The tests share static Host and manager state, so each one starts with Host.Reset().
    /// </summary>
    public class RuntimeTests
    {
        /// <summary>
        /// Type name used for string variables in Logics.Vars.
        /// </summary>
        const string S_ = "System.String";

        [Fact]
        public void StatesAndEngineEvents()
        {
            Host.Reset();
            var go = new GameObject("actor");
            // State A reacts to OnEnable and StateEnter. It also has a condition block waiting for
            // a pending OnTriggerEnter event, whose next block stores that event's collider in
            // hit.
            string a = Xml(On("OnEnable", B("SetVariable_enabled", V("VALUE", Str("yes")))),
                On("StateEnter", B("SetVariable_entered", V("VALUE", Str("A")))),
                B(typeof(OnEventPending).FullName, F("EVENT", "OnTriggerEnter"),
                    Next(B("SetVariable_hit", V("VALUE", B(typeof(TriggerCollider).FullName))))));
            // B 的主循环: 有 hush 消息时什么也不做 (DO 是空的), 否则走 ELSE
            string b = Xml(On("StateEnter", B("SetVariable_entered", V("VALUE", Str("B")))),
                B(M + "StateBase", V("IF0", B(M + "HasMessage", V("TITLE", Str("hush")))), S("ELSE", B("SetVariable_noise", V("VALUE", Str("else"))))));
            var states = new[] { ("A", a), ("B", b) };
            // Running the logic enables it and enters the first state, A, so both handlers have
            // run before the asserts.
            var db = Logics.Run(go, "L", Logics.Vars("enabled", S_, "entered", S_, "hit", "UnityEngine.Collider", "noise", S_), states);
            Assert.Equal("yes", db.GetVariableValue("enabled"));
            Assert.Equal("A", db.GetVariableValue("entered"));

            // 引擎把碰撞事件交给逻辑: 条件看到事件, 后面的积木取走它带的碰撞体
            var other = new GameObject("wall").AddComponent<Collider>();
            // Unity's SendMessage calls the handler synchronously, so hit is set and the event
            // consumed within this call.
            go.SendMessage("OnTriggerEnter", other);
            Assert.Same(other, db.GetVariableValue("hit"));
            Assert.False(db.HasEvent("OnTriggerEnter"));

            // ChangeState takes the state's serial number from GetSN, not its name.
            db.ChangeState(db.logic.GetStateByName("B").GetSN());
            Assert.Equal("B", db.GetVariableValue("entered"));
            Assert.Equal("B", db.GetStateName());
            // Two frames give B's main loop a chance to run; with no hush message pending it takes
            // ELSE.
            Host.Step(2);
            Assert.Equal("else", db.GetVariableValue("noise"));
            db.SetVariableValue("noise", null);
            db.SendUblocklyMessage("hush");
            Host.Step(2);
            // With hush pending, IF0 matches and its empty DO runs, so ELSE is skipped and noise
            // stays null.
            Assert.Null(db.GetVariableValue("noise"));
            // entered is cleared first, so the next assert proves StateEnter ran on this change.
            db.SetVariableValue("entered", null);
            db.ChangeState(db.logic.GetStateByName("A").GetSN());
            Assert.Equal("A", db.GetVariableValue("entered"));

            // 场景里的 UBlockBehaviour: 逻辑是序列化字段, 物体激活时 OnEnable 进入起始状态
            var placed = new GameObject("placed");
            // The object is inactive while the component is added, so OnEnable waits until logic
            // is assigned. Adding the component to an active object would run OnEnable straight
            // away, before logic is set.
            placed.SetActive(false);
            var ubb = placed.AddComponent<UBlockBehaviour>();
            ubb.logic = db.logic;
            placed.SetActive(true);
            Assert.Equal("yes", ubb.GetVariableValue("enabled"));
            Assert.Equal("A", ubb.GetStateName());
        }

        /// <summary>
        /// Namespace prefix for built-in block type names.
        /// </summary>
        const string M = "Ublockly.Block.";

        [Fact]
        public void MessagesBetweenBehaviours()
        {
            Host.Reset();
            // Receiver main loop: on hello, it makes that message current and copies its
            // attachment into att; on any all message, it sets all.
            string receiver = Xml(
                B(M + "StateBase",
                    V("IF0", B(M + "IfHasThenSetCurrentMessage", V("TITLE", Str("hello")))),
                    S("DO0", B("SetVariable_att", V("VALUE", B(M + "GetCurrentMessageAttachment")))),
                    V("IF1", B(M + "HasMessage", V("TITLE", Str("all")))),
                    S("DO1", B("SetVariable_all", V("VALUE", Str("yes"))))),
                On("Read", B("SetVariable_msg", V("VALUE", B(M + "ReceivedMessage", V("Title", Str("x")))))),
                On("ClearJunk", B(M + "ClearMessagesByTitle", V("TITLE", Str("junk")))),
                On("ClearAll", B(M + "ClearMessages")),
                On("Wait", B(M + "WaitAndSetCurrentMessage", V("TITLE", Str("later")),
                    Next(B("SetVariable_cur", V("VALUE", B(M + "GetCurrentMessage")))))));
            var rvars = Logics.Vars("att", S_, "all", S_, "msg", "Ublockly.UBMessage", "cur", "Ublockly.UBMessage");
            // Two receivers share the same logic text and variables, but only r1 is targeted
            // directly.
            var r1 = Logics.Run(new GameObject("r1"), "R", rvars, ("S", receiver));
            var r2 = Logics.Run(new GameObject("r2"), "R", rvars, ("S", receiver));
            string sender = Xml(On("Go",
                B(M + "SendMessage", V("TARGET_OBJECT", B("Variable_target")), V("TITLE", Str("hello")), V("attachment", Str("att1")),
                Next(B(M + "BroadcastSendMessage", V("TITLE", Str("all")),
                Next(B(M + "SendMessage", V("TARGET_OBJECT", B("Variable_target")), V("TITLE", Str("x")), V("attachment", Str("xx")))))))));
            var s = Logics.Run(new GameObject("sender"), "S", Logics.Vars("target", "UnityEngine.GameObject"), ("S", sender));
            // The target is set after Run and before Go, so both SendMessage blocks address r1.
            s.SetVariableValue("target", r1.gameObject);

            // No frame is stepped here: delivery runs the receivers' main loops straight away, as
            // the asserts right after show.
            s.HandleEvent("Go");
            Assert.Equal("att1", r1.GetVariableValue("att"));
            // r2 gets only the broadcast.
            Assert.Null(r2.GetVariableValue("att"));
            Assert.Equal("yes", r1.GetVariableValue("all"));
            Assert.Equal("yes", r2.GetVariableValue("all"));
            // Once r1's loop has handled the all message, it is no longer pending.
            Assert.False(r1.HasMessage("all"));
            r1.HandleEvent("Read");
            // ReceivedMessage with Title x returns the queued x message with its attachment and
            // sender, and removes it from the queue.
            var msg = (UBMessage)r1.GetVariableValue("msg");
            Assert.Equal("xx", msg.Attachment);
            Assert.Same(s.gameObject, msg.SenderGameObject);
            Assert.False(r1.HasMessage("x"));

            r1.SendUblocklyMessage("junk");
            r1.SendUblocklyMessage("junk");
            r1.SendUblocklyMessage("keep");
            // Two junk messages and one keep: clearing by title drops both junk entries, and
            // ClearMessages then drops the rest.
            r1.HandleEvent("ClearJunk");
            Assert.False(r1.HasMessage("junk"));
            Assert.True(r1.HasMessage("keep"));
            r1.HandleEvent("ClearAll");
            Assert.False(r1.HasMessage("keep"));

            // 等消息的积木跨帧: 消息来之前每帧再跑一次
            r1.HandleEvent("Wait");
            Host.Step(3);
            // Three frames without a later message leave cur null. The frame after later arrives
            // finishes the block and stores the message carrying L.
            Assert.Null(r1.GetVariableValue("cur"));
            r1.SendUblocklyMessage("later", "L");
            Host.Step();
            Assert.Equal("L", ((UBMessage)r1.GetVariableValue("cur")).Attachment);
        }

        [Fact]
        public void VariablesArgumentsAndStatus()
        {
            Host.Reset();
            // The other logic has no blocks, only variables that are read and written from
            // outside; hp starts at 7.
            var other = Logics.Run(new GameObject("other"), "O", Logics.Vars("hp", "System.Single", "tag", S_, "names", "System.String[]"), ("S", Xml()));
            other.SetVariableValue("hp", 7f);
            // Builds the three inputs that address a variable on another behaviour: its object,
            // logic name O and variable name.
            Func<string, string> target = v => V("TARGET_OBJECT", B("Variable_otherGo")) + V("LOGIC_NAME", Str("O")) + V("VAR_NAME", Str(v));
            // Go reads the speed argument, copies other's hp into myHp, sets other's tag, and
            // appends two names, one literal and one taken from myName.
            string me = Xml(On("Go",
                B("SetVariable_fromArg", V("VALUE", B("Argument_speed")),
                Next(B("GetVariableOnOther_myHp", target("hp"),
                Next(B(M + "SetVariableOnOther", target("tag"), V("VALUE", Str("set")),
                Next(B(M + "AddElementToVariableOnOther", target("names"), V("VALUE", Str("n1")),
                Next(B(M + "AddElementToVariableOnOther", target("names"), V("VALUE", B("Variable_myName")))))))))))));
            var logic = Logics.Make("Me", Logics.Vars("myHp", "System.Single", "otherGo", "UnityEngine.GameObject", "fromArg", "System.Single", "myName", S_), ("S", me));
            var speed = ScriptableObject.CreateInstance<ArgumentInfo>();
            speed.Name = "speed";
            speed.TypeName = "System.Single";
            logic.AddArgument(speed);
            // The speed argument is added after Make, and the state is then built again so the
            // Argument_speed block can find it.
            Logics.Build(logic, ("S", me));
            var db = Logics.Run(new GameObject("me"), logic);
            // The argument and variable values are set before Go, which reads them.
            db.SetArgumntValue("speed", 2.5f);
            db.SetVariableValue("otherGo", other.gameObject);
            db.SetVariableValue("myName", "n2");

            db.HandleEvent("Go");
            Assert.Equal(2.5f, db.GetVariableValue("fromArg"));
            Assert.Equal(7f, db.GetVariableValue("myHp"));
            Assert.Equal("set", other.GetVariableValue("tag"));
            // names was never set, so the first append starts the array: null, then n1, then n1
            // and n2.
            Assert.Equal(new[] { "n1", "n2" }, other.GetVariableValue("names"));

            // 状态值: 按类型和名字存, 设 null 即删
            db.SetStatus("level", other);
            Assert.True(db.HasStatus<DynamicUBlockBehaviour>("level"));
            Assert.Same(other, db.GetStatus<DynamicUBlockBehaviour>("level"));
            // Status is keyed by type and name, so the same name under UBlockBehaviour finds
            // nothing.
            Assert.False(db.HasStatus<UBlockBehaviour>("level"));
            // Setting null under the type removes the entry instead of storing null.
            db.SetStatus<DynamicUBlockBehaviour>("level", null);
            Assert.False(db.HasStatus<DynamicUBlockBehaviour>("level"));
        }

        [Fact]
        public void CustomData()
        {
            Host.Reset();
            var lib = ScriptableObject.CreateInstance<UFunctionLibrary>();
            var pet = new CustomDataType { Name = "Pet", JsonString = "[{\"name\":\"age\",\"type\":{\"name\":\"System.Single\"}}]" };
            // A custom type is named by its library's serial number and its own, joined as
            // CustomDataType:lib/type. Person's pet field refers to Pet by this name.
            string petType = "CustomDataType:" + lib.GetSN() + "/" + pet.GetSN();
            // Person mixes a string, a nested Pet, a string list, a float map and a DateTime list.
            var person = new CustomDataType { Name = "Person", JsonString = "[{\"name\":\"name\",\"type\":{\"name\":\"System.String\"}}," +
                "{\"name\":\"pet\",\"type\":{\"name\":\"" + petType + "\"}}," +
                "{\"name\":\"tags\",\"type\":{\"name\":\"Ublockly.CustomDataList\",\"elementType\":\"System.String\"}}," +
                "{\"name\":\"scores\",\"type\":{\"name\":\"Ublockly.CustomDataMap\",\"valueType\":\"System.Single\"}}," +
                "{\"name\":\"dates\",\"type\":{\"name\":\"Ublockly.CustomDataList\",\"elementType\":\"System.DateTime\"}}]" };
            lib.AddCustomDataType(pet);
            lib.AddCustomDataType(person);
            string personType = "CustomDataType:" + lib.GetSN() + "/" + person.GetSN();
            string d = B("Variable_d"), d2 = B("Variable_d2");
            const string DT = "System.DateTime";
            // T supplies the generic type through block data for the blocks whose names end in `1.
            Func<string, string> T = t => Data("{\"genericType\":\"" + t + "\"}");
            // at addresses one element: field FIELD0 of d plus a KEY, which is an index for lists
            // or a key for maps.
            Func<string, string, string> at = (field, key) => V("DATA", d) + F("FIELD0", field) + V("KEY", key);
            // List indexes start at 1. Inserting a at 1 gives [a], b at 1 gives [b,a], c at 3
            // gives [b,a,c], setting 3 gives [b,a,C], and removing 2 later leaves [b,C] with
            // length 2. scores gets x=5 and y=6, then y is removed, leaving keys [x].
            string[] chain = {
                B("SetVariable_d", V("VALUE", B("NewCustomDataType:" + lib.GetSN() + "/" + person.GetSN()))),
                B(M + "SetCustomData", V("VALUE", Str("Ann")), V("DATA", d), F("FIELD0", "name")),
                B(M + "SetCustomData", V("VALUE", Num(3)), V("DATA", d), F("FIELD0", "pet"), F("FIELD1", "age")),
                B(M + "InsertValueDataToList`1", T(S_), V("VALUE", Str("a")), at("tags", Num(1))),
                B(M + "InsertValueDataToList`1", T(S_), V("VALUE", Str("b")), at("tags", Num(1))),
                B(M + "InsertValueDataToList`1", T(S_), V("VALUE", Str("c")), at("tags", Num(3))),
                B(M + "SetValueDataToList`1", T(S_), at("tags", Num(3)), V("VALUE", Str("C"))),
                B(M + "SetValueDataToMap`1", T("System.Single"), at("scores", Str("x")), V("VALUE", Num(5))),
                B(M + "SetValueDataToMap`1", T("System.Single"), at("scores", Str("y")), V("VALUE", Num(6))),
                B(M + "RemoveValueDataFromMap", at("scores", Str("y"))),
                B(M + "InsertValueDataToList`1", T(DT), V("VALUE", B("Variable_now")), at("dates", Num(1))),
                B("SetVariable_when", V("VALUE", B(M + "GetValueDataFromList`1", T(DT), at("dates", Num(1))))),
                B("SetVariable_first", V("VALUE", B(M + "GetValueDataFromList`1", at("tags", Num(1))))),
                B("SetVariable_x", V("VALUE", B(M + "GetValueDataFromMap`1", at("scores", Str("x"))))),
                B("SetVariable_age", V("VALUE", B(M + "GetCustomData`1", V("DATA", d), F("FIELD0", "pet"), F("FIELD1", "age")))),
                B("SetVariable_keys", V("VALUE", B(M + "GetCustomDataMapKeys", V("DATA", B(M + "GetCustomData`1", V("DATA", d), F("FIELD0", "scores")))))),
                B(M + "RemoveValueDataFromList", at("tags", Num(2))),
                B("SetVariable_len", V("VALUE", B(M + "GetLengthOfCustomDataMapOrList", V("DATA", d), F("FIELD0", "tags")))),
                B("SetVariable_d2", V("VALUE", B("NewCustomDataType:" + lib.GetSN() + "/" + person.GetSN()))),
                B(M + "CopyCustomDataAll", V("VALUE", d), V("DATA", d2)),
                B(M + "CopyCustomData", V("VALUE", B(M + "GetCustomData`1", T("Ublockly.CustomData"), V("DATA", d), F("FIELD0", "pet"))), V("DATA", d2), F("FIELD0", "pet")),
                B(M + "ResetCustomData", V("DATA", d), F("FIELD0", "name")),
                B(M + "SetCustomData", V("VALUE", Num(4)), V("DATA", d), F("FIELD0", "pet"), F("FIELD1", "age")),
                B(M + "CopyCustomData", V("VALUE", Str("Bo")), V("DATA", d), F("FIELD0", "name")) };
            // Nests the chain into the Go handler. Walking from the end, each block gets the rest
            // already built inserted as Next before its last </block>, so the blocks run in array
            // order.
            string xml = Xml(On("Go", chain.Reverse().Aggregate("", (next, b) => next == "" ? b : b.Insert(b.LastIndexOf("</block>"), Next(next)))));
            var logic = Logics.Make("C", Logics.Vars("d", personType, "d2", personType, "first", S_, "x", "System.Single", "age", "System.Single",
                "keys", "System.Collections.Generic.List`1[System.String]", "len", "System.Single", "now", DT, "when", DT), ("S", xml));
            // The library is added before Build, which builds blocks that name its types.
            logic.FuncitonLibs.Add(lib);
            Logics.Build(logic, ("S", xml));
            var db = Logics.Run(new GameObject("c"), logic);
            var now = DateTime.Now;
            db.SetVariableValue("now", now);

            db.HandleEvent("Go");
            // 列表里的日期存下全部 tick
            Assert.Equal(now, db.GetVariableValue("when"));
            Assert.Equal("b", db.GetVariableValue("first"));
            Assert.Equal(5f, db.GetVariableValue("x"));
            Assert.Equal(3f, db.GetVariableValue("age"));
            Assert.Equal(new List<string> { "x" }, db.GetVariableValue("keys"));
            Assert.Equal(2f, db.GetVariableValue("len"));
            // At the end d holds name Bo (reset, then copied in), tags [b,C] and pet age 4.
            var v = ((CustomData)db.GetVariableValue("d")).value;
            Assert.Equal("Bo", v["name"].Value);
            Assert.Equal("[\"b\",\"C\"]", v["tags"].ToString());
            Assert.Equal(4f, v["pet"]["age"].AsFloat);
            // d2 was copied from d before those changes, so it keeps Ann, age 3 and score x=5. Its
            // pet stays at 3 after d's pet became 4, so the copy does not share the nested object.
            var v2 = ((CustomData)db.GetVariableValue("d2")).value;
            Assert.Equal("Ann", v2["name"].Value);
            Assert.Equal(3f, v2["pet"]["age"].AsFloat);
            Assert.Equal(5f, v2["scores"]["x"].AsFloat);
        }

        /// <summary>一串命令: 后一个接在前一个的 next 里.</summary>
        static string Chain(params string[] blocks)
        {
            // Chain(a, b, c) reverses to c, b, a. c stays as it is, b gets Next(c) before its
            // closing tag, then a gets Next(b…), giving a → b → c. Called with no blocks, it
            // returns an empty string.
            return blocks.Reverse().Aggregate("", (next, b) => next == "" ? b : b.Insert(b.LastIndexOf("</block>"), Next(next)));
        }

        /// <summary>
        /// args alternates argument name and type name, e.g. ("a", "System.Single"). An empty
        /// returnType is used for functions without a result.
        /// </summary>
        static UFunction Function(string name, string returnType, params string[] args)
        {
            var f = ScriptableObject.CreateInstance<UFunction>();
            f.Name = name;
            f.ReturnTypeFullName = returnType;
            for (int i = 0; i < args.Length; i += 2) f.AddArgument(args[i], args[i + 1]);
            return f;
        }

        [Fact]
        public void UserFunctions()
        {
            Host.Reset();
            var lib = ScriptableObject.CreateInstance<UFunctionLibrary>();
            var echo = Function("echo", "System.Single", "a", "System.Single");
            // echo is a library function: it is bound to lib rather than to a logic and is reached
            // through logic.FuncitonLibs.
            echo.BindLibrary = lib;
            lib.AddFunction(echo);
            var logic = Logics.Make("F", Logics.Vars("sum", "System.Single", "step", S_, "miss", "System.Single"));
            logic.FuncitonLibs.Add(lib);
            var tick = Function("tick", "", "b", S_);
            tick.BindLogic = logic;
            logic.AddFunction(tick);
            // 有返回值却没走到返回, 无返回值却走到返回: 只是警告, 栈帧也退掉
            var noret = Function("noret", "System.Single");
            var stop = Function("stop", "");
            foreach (var f in new[] { noret, stop })
            {
                f.BindLogic = logic;
                logic.AddFunction(f);
            }
            // Each body is built after its function is registered, with the logic or the library
            // passed as owner.
            noret.Body = BlockLogicBuilder.BuildCommands(Xml(B("SetVariable_step", V("VALUE", Str("noret")))), logic, null, noret);
            stop.Body = BlockLogicBuilder.BuildCommands(Xml(B(M + "UFuncReturn`1", Data("{\"genericType\":\"System.Single\"}"))), logic, null, stop);
            // 有返回值: 参数放进局部变量, 再返回它 (一帧内)
            echo.Body = BlockLogicBuilder.BuildCommands(Xml(Chain(
                B("variables_set", F("VAR", "t"), V("VALUE", B("UFuncArgument_a"))),
                B(M + "UFuncReturn`1", Data("{\"genericType\":\"System.Single\"}"), V("RETURN_VALUE", B("variables_get", F("VAR", "t")))))), null, lib, echo);
            // 无返回值: 跨帧, 等到消息再做完
            tick.Body = BlockLogicBuilder.BuildCommands(Xml(Chain(
                B("SetVariable_step", V("VALUE", B("UFuncArgument_b"))),
                B(M + "WaitAndSetCurrentMessage", V("TITLE", Str("next"))),
                B("SetVariable_step", V("VALUE", Str("done"))))), logic, null, tick);
            // Go calls all four in order: echo(2) into sum, noret into miss, stop, then
            // tick("hi").
            string xml = Xml(On("Go", Chain(
                B("SetVariable_sum", V("VALUE", B("Function_" + echo.GetSN(), V("a", Num(2))))),
                B("SetVariable_miss", V("VALUE", B("Function_" + noret.GetSN()))),
                B("Function_" + stop.GetSN()),
                B("Function_" + tick.GetSN(), V("b", Str("hi"))))));
            var state = ScriptableObject.CreateInstance<State>();
            logic.AddState(state);
            // The state is built after the functions exist, because its Function_ blocks name them
            // by serial number.
            state.stateBase = BlockLogicBuilder.BuildStateBase(xml, logic);
            var db = Logics.Run(new GameObject("f"), logic);

            db.HandleEvent("Go");
            Assert.Equal(2f, db.GetVariableValue("sum"));
            // step reads hi: noret wrote noret first, then tick overwrote it before starting to
            // wait.
            Assert.Equal("hi", db.GetVariableValue("step"));
            Host.Step(3);
            Assert.Equal("hi", db.GetVariableValue("step"));
            // tick is parked on its wait, so its frame is the only one left on the stack; the
            // frames of echo, noret and stop were already popped.
            Assert.Single(db.functionStack);
            db.SendUblocklyMessage("next");
            Host.Step();
            Assert.Equal("done", db.GetVariableValue("step"));
            Assert.Empty(db.functionStack);
            // 库函数 (没有逻辑) 构建出错: 报出是哪块
            var ex = Assert.Throws<BlockBuildException>(() => BlockLogicBuilder.BuildCommands(Xml(B("Nope")), null, lib, echo));
            Assert.Contains("Nope", ex.Message);
        }

        [Fact]
        public void ReflectionCallChain()
        {
            Host.Reset();
            var go = new GameObject("g");
            // go sits at (4, 5, 6) with two children.
            go.transform.position = new Vector3(4, 5, 6);
            new GameObject("c1").transform.SetParent(go.transform);
            new GameObject("c2").transform.SetParent(go.transform);
            // call builds one link of a call chain; inner, when given, is applied to this link's
            // result.
            Func<string, string, string> call = (m, inner) => B(M + "CallChainBlock", F("METHOD_FULLNAME", m), inner == null ? "" : V("CALL_CHAIN", inner));
            // Order matters here: the child count is read before DetachChildren runs in the last
            // block.
            string xml = Xml(On("Go", Chain(
                B("SetVariable_n", V("VALUE", B(M + "CallMethodWithReturn", V("TARGET_OBJECT", B("Variable_go")),
                    V("CALL_CHAIN", call("UnityEngine.GameObject.get_transform()", call("UnityEngine.Transform.get_childCount()", null)))))),
                B("SetVariable_x", V("VALUE", B(M + "CallMethodWithReturn", V("TARGET_OBJECT", B("Variable_go")),
                    V("CALL_CHAIN", call("UnityEngine.GameObject.get_transform()", call("UnityEngine.Transform.get_position()", call("UnityEngine.Vector3.x", null))))))),
                B(M + "CallMethodWithoutReturn", V("TARGET_OBJECT", B("Variable_go")),
                    V("CALL_CHAIN", call("UnityEngine.GameObject.get_transform()", call("UnityEngine.Transform.DetachChildren()", null)))))));
            var db = Logics.Run(new GameObject("caller"), "R", Logics.Vars("go", "UnityEngine.GameObject", "n", "System.Object", "x", "System.Object"), ("S", xml));
            db.SetVariableValue("go", go);

            db.HandleEvent("Go");
            // Numeric results come back as float: childCount 2 reads as 2f, and position.x reads
            // as 4f.
            Assert.Equal(2f, db.GetVariableValue("n"));
            Assert.Equal(4f, db.GetVariableValue("x"));
            Assert.Equal(0, go.transform.childCount);
        }

        [Fact]
        public void AsyncTasks()
        {
            Host.Reset();
            // Generic type data for the typed task blocks.
            string str = Data("{\"genericType\":\"System.String\"}");
            // The main loop sets got when done1 arrives. Go1 uses the callback block, and Go2 uses
            // the block that waits frame by frame.
            string xml = Xml(
                B(M + "StateBase", V("IF0", B(M + "HasMessage", V("TITLE", Str("done1")))), S("DO0", B("SetVariable_got", V("VALUE", Str("yes"))))),
                On("Go1", B(M + "TaskSetVarAndSendMessage`1", str, V("taskInput", B(typeof(StatusTask).FullName)), F("VarName", "r1"), V("msgTitle", Str("done1")))),
                On("Go2", Chain(B(M + "WaitTaskAndSetVar`1", str, V("taskInput", B(typeof(StatusTask).FullName)), F("VarName", "r2")),
                    B("SetVariable_after", V("VALUE", Str("after"))))));
            var db = Logics.Run(new GameObject("t"), "T", Logics.Vars("r1", S_, "r2", S_, "got", S_, "after", S_), ("S", xml));

            // 回调式: 任务完成时设变量并发消息
            var list = new Task<List<string>>();
            // Each case hands its task to the StatusTask input by storing it under status "task"
            // before the event.
            db.SetStatus("task", TaskUtil.Single(list));
            db.HandleEvent("Go1");
            Host.Step(2);
            Assert.Null(db.GetVariableValue("r1"));
            // Two frames pass with the task pending. SetResult alone, with no frame step, sets r1
            // to a from { "a", "b" }.
            list.SetResult(new List<string> { "a", "b" });
            Assert.Equal("a", db.GetVariableValue("r1"));
            // The done1 message is handled by the main loop on the next frame.
            Host.Step();
            Assert.Equal("yes", db.GetVariableValue("got"));
            // 已经完成的任务: 块一跑就设变量
            var done = new Task<List<string>>();
            done.SetResult(new List<string> { "c" });
            db.SetStatus("task", TaskUtil.Single(done));
            db.HandleEvent("Go1");
            Host.Step();
            Assert.Equal("c", db.GetVariableValue("r1"));

            // 等待式: 每帧看一次任务, 完成后设变量再往下走
            var task = new Task<string>();
            db.SetStatus("task", task);
            db.HandleEvent("Go2");
            Host.Step(3);
            Assert.Null(db.GetVariableValue("after"));
            task.SetResult("z");
            Host.Step();
            Assert.Equal("z", db.GetVariableValue("r2"));
            // One frame after the result, r2 is set and the block after the wait has run.
            Assert.Equal("after", db.GetVariableValue("after"));
        }

        [Fact]
        public void ScrollListsFromPool()
        {
            Host.Reset();
            var prefab = new GameObject("item", typeof(RectTransform));
            var parent = new GameObject("pool", typeof(RectTransform)).GetComponent<RectTransform>();
            var list = new GameObject("list", typeof(RectTransform));
            list.AddComponent<UnityEngine.UI.ScrollRect>();
            // list runs the logic and has a ScrollRect; other has one too, for the ToOther blocks.
            var other = new GameObject("other", typeof(RectTransform));
            other.AddComponent<UnityEngine.UI.ScrollRect>();
            var logic = Logics.Make("P", Logics.Vars("prefab", "UnityEngine.GameObject", "parent", "UnityEngine.RectTransform", "other", "UnityEngine.GameObject",
                "pool", "Ublockly.SystemBlocks.ItemPool.GameObjectPool"));
            // 每个条目调一次函数: 从缓冲池取一个物体
            var make = Function("makeItem", "UnityEngine.GameObject", "Index", "System.Single");
            make.BindLogic = logic;
            logic.AddFunction(make);
            make.Body = BlockLogicBuilder.BuildCommands(Xml(B(M + "UFuncReturn`1", Data("{\"genericType\":\"System.Object\"}"),
                V("RETURN_VALUE", B(M + "CallMethodWithReturn", V("TARGET_OBJECT", B("Variable_pool")),
                    V("CALL_CHAIN", B(M + "CallChainBlock", F("METHOD_FULLNAME", "Ublockly.SystemBlocks.ItemPool.GameObjectPool.GetItem()"))))))), logic, null, make);
            // Go creates a pool of 2 from prefab under parent, then puts a 3-item loop list on
            // list and a 2-item one on other, both filled by makeItem.
            string xml = Xml(
                On("Go", Chain(
                    B("SetVariable_pool", V("VALUE", B("Ublockly.SystemBlocks.ItemPool.CreateGoPool",
                        V("prefab", B("Variable_prefab")), V("createCount", Num(2)), V("parent", B("Variable_parent"))))),
                    B(M + "ScrollView.AddLoopListView", F("buildCallback", make.GetSN()), V("MaxCount", Num(3))),
                    B(M + "ScrollView.AddLoopListViewToOther", F("buildCallback", make.GetSN()), V("MaxCount", Num(2)), V("ScrollView", B("Variable_other"))))),
                On("Remove", Chain(B(M + "ScrollView.RemoveLoopListView"), B(M + "ScrollView.RemoveLoopListViewOnOther", V("Target", B("Variable_other"))))));
            var state = ScriptableObject.CreateInstance<State>();
            logic.AddState(state);
            state.stateBase = BlockLogicBuilder.BuildStateBase(xml, logic);
            // The behaviour runs on list itself, so the plain AddLoopListView targets that object.
            var db = Logics.Run(list, logic);
            db.SetVariableValue("prefab", prefab);
            db.SetVariableValue("parent", parent);
            db.SetVariableValue("other", other);

            db.HandleEvent("Go");
            // Three items are shown though the pool started with two, so GetItem supplies more
            // than the initial count; each item is a clone of the prefab.
            Assert.Equal(3, list.transform.childCount);
            var view = list.GetComponent<SuperScrollView.LoopListView2>();
            Assert.Equal(3, view.ShownItemCount);
            Assert.Equal(2, other.GetComponent<SuperScrollView.LoopListView2>().ShownItemCount);
            Assert.True(view.GetShownItemByItemIndex(2).gameObject.activeSelf);
            Assert.Equal("item(Clone)", view.GetShownItemByItemIndex(0).name);
            // Every makeItem call returned within the frame, so no function frame is left behind.
            Assert.Empty(db.functionStack);

            db.HandleEvent("Remove");
            // Unity applies component removal at the end of a frame, so the views are checked only
            // after a step.
            Host.Step();
            Assert.Null(list.GetComponent<SuperScrollView.LoopListView2>());
            Assert.Null(other.GetComponent<SuperScrollView.LoopListView2>());
        }

        [Fact]
        public void DebugWindow()
        {
            Host.Reset();
            var root = new GameObject("UblocklyDebug");
            var window = new GameObject("window");
            window.transform.SetParent(root.transform);
            window.SetActive(false);
            var log = root.AddComponent<Ublockly.Tool.DebugWindow.UblocklyDebugLog>();
            log.window = window;
            log.text = window.AddComponent<UnityEngine.UI.Text>();
            var hide = root.AddComponent<Ublockly.Tool.DebugWindow.HideTarget>();
            hide.target = window;
            // LogToFile is looked up by name in the runtime's assembly and added beside the log
            // and HideTarget.
            root.AddComponent(typeof(UBlockBehaviour).Assembly.GetType("Ublockly.Tool.DebugWindow.LogToFile"));
            // One frame lets the components start. The log then holds its own instance, and its
            // first line names the log file.
            Host.Step();
            Assert.Same(log, Ublockly.Tool.DebugWindow.UblocklyDebugLog.instance);
            Assert.StartsWith("Log:Log file:", log.text.text);
            // The log is cleared and hidden, so the warning below is its only text and must reopen
            // the window.
            log.Clear();
            log.Hide();

            Debug.LogWarning("block failed");
            Assert.True(window.activeSelf);
            // A warning shows the window and is written as Warning:message.
            Assert.Equal("Warning:block failed\n", log.text.text);
            hide.Hide();
            Assert.False(window.activeSelf);
            hide.Show();

            UnityEngine.Object.Destroy(root);
            // After root is destroyed and a frame passes, the instance is gone. Later Debug.Log
            // lines no longer reach log.txt, which still holds the earlier warning.
            Host.Step();
            Debug.Log("after");
            Assert.Null(Ublockly.Tool.DebugWindow.UblocklyDebugLog.instance);
            string file = System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "log.txt"));
            Assert.Contains("Warning\nblock failed\n", file);
            Assert.DoesNotContain("after", file);
        }

        /// <summary>像在编辑器里 (或回到播放器) 那样重新初始化 UBlocklyManager 和它读配置的扩展.</summary>
        static void EditorMode(bool on)
        {
            // Host.Editor is set first, so the constructors run again below see the new mode.
            Host.Editor = on;
            // The old stream is closed before BlockLogger's constructor runs again.
            if (BlockLogger.LogStream != null) BlockLogger.LogStream.Close();
            // 静态构造只跑一次 (TypeInitializer.Invoke 不再跑): 直接再调一次
            foreach (var t in new[] { typeof(UBlocklyManager), typeof(BlockLogger), typeof(Ublockly.UBlockBehaverDelegates.BlockRunTimeCost) })
            {
                // A DynamicMethod placed in the type's module with visibility checks skipped can
                // call the type initializer directly; its IL is just that call and a return.
                var dm = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
                var il = dm.GetILGenerator();
                il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                dm.Invoke(null, null);
            }
        }

        [Fact]
        public void BlockLoggerAndExtensionsFromConfig()
        {
            Host.Reset();
            string logFile = System.IO.Path.Combine(Application.persistentDataPath, "blocks.log");
            // These PlayerPrefs set the 500 ms frame budget, the enabled log kinds and the log
            // file path; they are read when the constructors run again.
            PlayerPrefs.SetInt("GlobalFrameTimeout", 500);
            PlayerPrefs.SetString("UBlocklyLog_Enabled", "[\"BlockEnter\",\"BlockExit\",\"AddMessage\"]");
            PlayerPrefs.SetString("UBlocklyLogOutputFilePath", logFile);
            try
            {
                EditorMode(true);
                // Confirms the manager that was set up again read the PlayerPrefs value.
                Assert.Equal(500, UBlocklyManager.GetConfigManager().GetInt("GlobalFrameTimeout"));
                string xml = Xml(On("Go", Chain(B("SetVariable_x", V("VALUE", Str("v"))), B(typeof(Slow).FullName), B("SetVariable_y", V("VALUE", Str("w"))))));
                var db = Logics.Run(new GameObject("logged"), "Log", Logics.Vars("x", S_, "y", S_), ("S", xml));

                db.HandleEvent("Go");
                // The message is sent so the AddMessage log kind has an entry.
                db.SendUblocklyMessage("m", "a");
                Assert.Equal("v", db.GetVariableValue("x"));
                // 一帧超过 GlobalFrameTimeout 毫秒: 下一块不再执行
                Assert.Null(db.GetVariableValue("y"));
                // The stream is closed before its file is read back.
                BlockLogger.LogStream.Close();
                string log = System.IO.File.ReadAllText(logFile);
                // The checks match the three enabled kinds: block exit with object and block type,
                // the returned value, and the received message.
                Assert.Contains("Exit Block\nGameObject:logged", log);
                Assert.Contains("Block Type:Ublockly.Tests.Slow", log);
                Assert.Contains("Return:v", log);
                Assert.Contains("logged / Log Received UBMessage{  Title:m", log);
            }
            finally
            {
                // The finally block clears PlayerPrefs and returns to player mode even when an
                // assert fails, so later tests start from defaults.
                PlayerPrefs.DeleteAll();
                EditorMode(false);
            }
        }
    }
}
