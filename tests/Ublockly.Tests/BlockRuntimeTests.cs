/*
 * Attaches a block program built from Blockly XML to an object and checks that it runs inside the
 * player loop. Load adds a DynamicUBlockBehaviour whose logic holds one state, declares the
 * variables, enables the behaviour, and builds the XML into the StateBase of the start state. It
 * then bumps logic.version and changes to that state.
 */
using Player;
using Ublockly;
using Ublockly.Block;
using UblocklyEditor;
using UnityEngine;
using Xunit;

namespace Ublockly.Tests
{
    /// <summary>
    /// 积木程序: Blockly XML 经 BlockLogicBuilder 构建, 在 DynamicUBlockBehaviour 上随播放循环运行.
    /// </summary>
    public class BlockRuntimeTests
    {
        /// <summary>像 ShowCode.AddBehaviour / Run 那样给物体装上一段动态逻辑.</summary>
        internal static DynamicUBlockBehaviour Load(GameObject target, string xml, params (string name, string type)[] variables)
        {
            DynamicUBlockBehaviour db = target.AddComponent<DynamicUBlockBehaviour>();
            Logic logic = ScriptableObject.CreateInstance<Logic>();
            State s = ScriptableObject.CreateInstance<State>();
            // The state gets an empty StateBase at first, and the built one replaces it further
            // down.
            s.stateBase = new StateBase();
            logic.AddState(s);
            foreach (var v in variables) logic.AddVariable(v.name, v.type);
            db.SetLogic(logic);
            db.Enable();
            StateBase stateBase = BlockLogicBuilder.BuildStateBase(xml, logic);
            logic.GetStateBySN(logic.StartState).stateBase = stateBase;
            logic.version++;
            db.ChangeState(logic.StartState);
            return db;
        }

        [Fact]
        public void MessageConditionSetsVariableInPlayerLoop()
        {
            Host.Reset();
            var actor = new GameObject("actor");
            // One branch: IF0 holds HasMessage with the title variable as its TITLE, and DO0 sets
            // got to the value of title.
            string xml =
                "<xml><block type=\"Ublockly.Block.StateBase\" id=\"s\">" +
                "<value name=\"IF0\"><block type=\"Ublockly.Block.HasMessage\" id=\"c\">" +
                "<value name=\"TITLE\"><block type=\"Variable_title\" id=\"t\"></block></value></block></value>" +
                "<statement name=\"DO0\"><block type=\"SetVariable_got\" id=\"v\">" +
                "<value name=\"VALUE\"><block type=\"Variable_title\" id=\"t2\"></block></value></block></statement>" +
                "</block></xml>";
            var db = Load(actor, xml, ("title", typeof(string).FullName), ("got", typeof(string).FullName));
            db.SetVariableValue("title", "go");

            // No message has been sent yet, so three frames leave got unset.
            Host.Step(3);
            Assert.Null(db.GetVariableValue("got"));

            // The message equals title ("go"), so within two frames the condition holds and got is
            // set to "go".
            db.SendUblocklyMessage("go");
            Host.Step(2);
            Assert.Equal("go", db.GetVariableValue("got"));
        }
    }
}
