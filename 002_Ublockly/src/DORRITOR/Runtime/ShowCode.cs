/*
 * Turns Blockly XML from the web page into running block logic on a GameObject. GetCode asks the
 * page for its XML, stores it on the Blockly target and passes it to SaveRun. SaveRun replaces the
 * object's DynamicUBlockBehaviour components and gives each if-then entry of the built state its
 * own behaviour. LoadCode sends stored XML back to the page. Every behaviour made by AddBehaviour
 * shares the LevelManager held by BlocklyUIManager.
 */
using SimpleJSON;
using System;
using Ublockly;
using Ublockly.Block;
using UblocklyEditor;
using UnityEngine;
using UnityEngine.UI;

namespace DORRITOR.Runtime
{
    public class ShowCode : MonoSingleton<ShowCode>
    {
        #region variable
        public WebCtrl webCtrl1;
        private Text text;
        public string blocklyXml;
        public CodeWorld.Blockly targetObj;

        #endregion

        #region method
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// The callback fires later, when the page answers, so the code is saved and applied after
        /// GetCode has returned.
        /// </summary>
        public void GetCode(CodeWorld.Blockly _targetObj)
        {
            webCtrl1.EvaluateJavaScript("getXmlText();", xml =>
            {
                _targetObj.blocklyCode = xml;
                print("获取xml：" + xml);
                SaveRun(xml, _targetObj.gameObject);
            });
        }

        public void LoadCode(CodeWorld.Blockly _targetObj)
        {
            webCtrl1.Log("SetXmlAndCleanUndo");
            // blocklyCode is spliced in unchanged; GetCode stores the page's answer still
            // JSON-quoted, which makes it a string literal here.
            string js = "setXmlAndCleanUndo(" + _targetObj.blocklyCode + ");";
            webCtrl1.EvaluateJavaScript(js, null);

        }

        private void Run(string xml, GameObject target)
        {
            try
            {
                DynamicUBlockBehaviour db = AddBehaviour(target);

                if (db == null)
                {
                    webCtrl1.Log("no DynamicUBlockBehaviour");
                    return;
                }
                string str2 = "{str:" + xml + "}";
                SimpleJSON.JSONNode jn = SimpleJSON.JSON.Parse(str2);
                string jsonData = (string)jn["str"];
                print(target + "*************************************" + xml);

                Logic logic = db.logic;
                StateBase stateBase = BlockLogicBuilder.BuildStateBase(jsonData, logic);
                State stateBySN = logic.GetStateBySN(logic.StartState);
                stateBySN.stateBase = stateBase;
                logic.version++;
                db.ChangeState(logic.StartState);

                webCtrl1.Log("Logic Updated.");
            }
            catch (Exception e)
            {
                webCtrl1.Log(e.Message);
            }
        }

        public void RunCode(string xml, GameObject go)
        {
            SaveRun(xml, go);
        }

        /// <summary>
        /// Builds one StateBase per entry of self.IfThenList, each holding only that entry, in the
        /// same order; an empty list gives an empty array. Example: three entries yield three
        /// StateBases with one entry each.
        /// </summary>
        public StateBase[] Splite(StateBase self)
        {
            StateBase[] statebase = new StateBase[self.IfThenList.Count];

            for (int j = 0; j < self.IfThenList.Count; j++)
            {
                StateBase s1 = new StateBase();
                var n = self.IfThenList[j];
                s1.IfThenList.Add(n);
                statebase[j] = s1;
            }
            return statebase;
        }


        private void SaveRun(string xml, GameObject target)
        {
            try
            {
                // Destroy takes effect at the end of the frame, so the old components are still
                // attached while the new ones are added below.
                RemoveBehaviour(target);
                // The xml arrives JSON-encoded (WebCtrl passes callbacks the result node's JSON
                // text), so parsing it as the value of key str and casting back to string strips
                // the quotes and escapes: "<xml/>" becomes <xml/>.
                string str2 = "{str:" + xml + "}";
                SimpleJSON.JSONNode jn = SimpleJSON.JSON.Parse(str2);
                string jsonData = (string)jn["str"];
                // This first behaviour supplies the Logic the builder needs; it stays on the
                // target with its empty start state while the split parts get behaviours of their
                // own.
                DynamicUBlockBehaviour db = AddBehaviour(target);
                Logic logic = db.logic;
                StateBase stateBase = BlockLogicBuilder.BuildStateBase(jsonData, logic);
                StateBase[] statebbb = Splite(stateBase);
                for (int i = 0; i < statebbb.Length; i++)
                {
                    DynamicUBlockBehaviour dd = AddBehaviour(target);
                    Logic logic1 = dd.logic;
                    State stateBySN = logic1.GetStateBySN(logic1.StartState);
                    stateBySN.stateBase = statebbb[i];
                    logic1.version++;
                    dd.ChangeState(logic1.StartState);
                }

                webCtrl1.Log("Logic Updated.");
            }
            catch (Exception e)
            {
                // A failure is only written to the page log; behaviours added before it stay on
                // the target.
                webCtrl1.Log(e.Message);
            }
        }

        /// <summary>
        /// AddBehaviour to game object.
        /// </summary>
        /// <param name="target"></param>
        private DynamicUBlockBehaviour AddBehaviour(GameObject target)
        {
            // The Logic starts with a single State holding an empty StateBase, so callers can look
            // up the start state and swap its StateBase.
            DynamicUBlockBehaviour db = target.AddComponent<DynamicUBlockBehaviour>();
            Logic logic = ScriptableObject.CreateInstance<Logic>();
            State s = ScriptableObject.CreateInstance<State>();
            s.stateBase = new StateBase();
            logic.AddState(s);
            db.SetLogic(logic);
            db.Enable();
            // Blocks fetch this with GetStatus("LevelManager"), so the key must match theirs
            // exactly.
            db.SetStatus<LevelManager>("LevelManager", MonoSingleton<BlocklyUIManager>.Instance.levelManager);
            return db;
        }

        /// <summary>
        /// RemoveBehaviour from game object.
        /// </summary>
        /// <param name="target"></param>
        private void RemoveBehaviour(GameObject target)
        {
            DynamicUBlockBehaviour[] ds = target.GetComponents<DynamicUBlockBehaviour>();
            for (int i = 0; i < ds.Length; i++)
            {
                Destroy(ds[i]);
            }
        }
        #endregion
    }

}
