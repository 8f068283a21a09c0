/*
 * Adds more XML helpers, Logics, and block types that exist only for the tests. Logics.Make
 * creates a Logic with its variables and empty named states. Build then looks each state up by
 * name and builds its XML into that state's StateBase, so the states must exist before Build runs.
 * Run attaches the logic through a DynamicUBlockBehaviour and enables it. OnEvent and
 * OnEventPending are event-driven entries that hold while a named event is pending: OnEvent clears
 * the event through ICleanable, while OnEventPending leaves it for a later block such as
 * TriggerCollider to dequeue.
 */
using System;
using System.Linq;
using Ublockly;
using Ublockly.Block;
using UblocklyEditor;
using UnityEngine;

namespace Ublockly.Tests
{
    /// <summary>积木 XML 的小写法 (Blockly 存下来的样子), 接着 BlockXml.cs.</summary>
    static partial class X
    {
        public static string Xml(params string[] blocks) { return "<xml>" + string.Concat(blocks) + "</xml>"; }
        public static string Next(string block) { return "<next>" + block + "</next>"; }
        public static string Data(string json) { return "<data>" + json + "</data>"; }
        /// <summary>常量: GeneratedValueBlock, 泛型参数由 data 给出.</summary>
        public static string Const(string type, string text) { return B("Ublockly.Block.GeneratedValueBlock`1", Data("{\"genericType\":\"" + type + "\"}"), F("VALUE", text)); }
        /// <summary>入口积木 (事件) 带着后面一串命令.</summary>
        public static string On(string evt, string chain) { return B(typeof(OnEvent).FullName, F("EVENT", evt), Next(chain)); }
    }

    /// <summary>一个物体上的一段逻辑: 几个状态, 每个状态一段 XML, 像 ShowCode 那样装上.</summary>
    static class Logics
    {
        /// <summary>
        /// Only names are given to the states here. The XML of each pair is not read, and stateBase
        /// stays unset until Build.
        /// </summary>
        public static Logic Make(string name, (string name, string type)[] variables, params (string name, string xml)[] states)
        {
            Logic logic = ScriptableObject.CreateInstance<Logic>();
            logic.logicName = name;
            foreach (var v in variables) logic.AddVariable(v.name, v.type);
            foreach (var st in states)
            {
                State s = ScriptableObject.CreateInstance<State>();
                s.name = st.name;
                logic.AddState(s);
            }
            return logic;
        }

        /// <summary>逻辑里的状态都已加好 (函数也是): 把每个状态的 XML 建成 StateBase.</summary>
        public static void Build(Logic logic, params (string name, string xml)[] states)
        {
            foreach (var st in states) logic.GetStateByName(st.name).stateBase = BlockLogicBuilder.BuildStateBase(st.xml, logic);
        }

        /// <summary>
        /// Unlike BlockRuntimeTests.Load, this neither calls ChangeState nor bumps logic.version.
        /// </summary>
        public static DynamicUBlockBehaviour Run(GameObject go, Logic logic)
        {
            var db = go.AddComponent<DynamicUBlockBehaviour>();
            db.SetLogic(logic);
            db.Enable();
            return db;
        }

        public static DynamicUBlockBehaviour Run(GameObject go, string name, (string name, string type)[] variables, params (string name, string xml)[] states)
        {
            var logic = Make(name, variables, states);
            Build(logic, states);
            return Run(go, logic);
        }

        public static (string, string)[] Vars(params string[] nameType)
        {
            // Vars("n", X.Flt, "s", X.Txt) gives [("n", "System.Single"), ("s", "System.String")].
            // An odd trailing item is dropped by the integer division.
            return Enumerable.Range(0, nameType.Length / 2).Select(i => (nameType[2 * i], nameType[2 * i + 1])).ToArray();
        }
    }

    // ---- 测试自己的积木 (应用的事件积木不在这部分里): 引擎事件交给事件驱动的条件 ----

    /// <summary>入口: 有名为 EVENT 的事件时成立, 成立后清掉它 (像 OnEnable / StateEnter 积木).</summary>
    [Block(BlockAttribute.CrossFrameType.No, Entry = true, Category = "Events")]
    [EventDrivenBlock]
    [Serializable]
    public class OnEvent : Command, ICleanable
    {
        /// <summary>
        /// Filled from the block's EVENT field, which On writes with F.
        /// </summary>
        [BlockField("EVENT", 1)] public string eventName;
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb) { return ubb.HasEvent(eventName); }
        /// <summary>
        /// Runs after the entry fired, so each pending event triggers the chain once.
        /// </summary>
        public void Clean(UBlockBehaviour ubb) { ubb.ClearEvent<object>(eventName); }
    }

    /// <summary>入口: 有 EVENT 事件时成立, 不清; 后面的积木取走它 (像 OnTriggerEnter 积木).</summary>
    [Block(BlockAttribute.CrossFrameType.No, Entry = true, Category = "Events")]
    [EventDrivenBlock]
    [Serializable]
    public class OnEventPending : Command
    {
        [BlockField("EVENT", 1)] public string eventName;
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb) { return ubb.HasEvent(eventName); }
    }

    /// <summary>取出一个 OnTriggerEnter 事件带的碰撞体.</summary>
    [Block(BlockAttribute.CrossFrameType.No, Category = "Events")]
    [Serializable]
    public class TriggerCollider : InputValue<Collider>
    {
        /// <summary>
        /// The dequeued payload is cast to Collider. A payload of another type throws
        /// InvalidCastException, and null passes through.
        /// </summary>
        public override Collider RunInternal(GameObject go, UBlockBehaviour ubb) { return (Collider)ubb.DequeueEvent("OnTriggerEnter"); }
    }

    /// <summary>应用放在状态值里的一个异步任务 (这部分里没有积木产生任务).</summary>
    [Block(BlockAttribute.CrossFrameType.No, Category = "System")]
    [Serializable]
    public class StatusTask : InputValue<Task<string>>
    {
        /// <summary>
        /// Reads the task stored under the "task" status key.
        /// </summary>
        public override Task<string> RunInternal(GameObject go, UBlockBehaviour ubb) { return ubb.GetStatus<Task<string>>("task"); }
    }

    /// <summary>一块很慢的积木 (真实时间).</summary>
    [Block(BlockAttribute.CrossFrameType.No, Category = "System")]
    [Serializable]
    public class Slow : Command
    {
        /// <summary>
        /// Blocks the calling thread for 700 ms of real time, which the frame step cannot skip.
        /// </summary>
        public override bool RunInternal(GameObject go, UBlockBehaviour ubb) { System.Threading.Thread.Sleep(700); return false; }
    }
}
