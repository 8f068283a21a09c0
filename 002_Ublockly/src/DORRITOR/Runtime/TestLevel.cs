/*
 * Test setup that gives the target one DynamicUBlockBehaviour tied to its own new LevelManager and
 * exposes start, stop and reset for that manager.
 */
using CodeWorld;
using Ublockly;
using Ublockly.Block;
using UnityEngine;

namespace DORRITOR.Runtime
{
    class TestLevel : MonoBehaviour
    {
        public LevelManager levelManager;
        public GameObject target;
        public void Start()
        {
            // levelManager is assigned here, so StartLevel, StopLevel and ResetLevel need Start to
            // have run first.
            levelManager = new LevelManager();
            DynamicUBlockBehaviour db = target.AddComponent<DynamicUBlockBehaviour>();
            Logic logic = ScriptableObject.CreateInstance<Logic>();
            State s = ScriptableObject.CreateInstance<State>();
            s.stateBase = new StateBase();
            logic.AddState(s);
            db.SetLogic(logic);
            db.Enable();
            db.SetStatus<LevelManager>("LevelManager", levelManager);
        }

        public void StartLevel()
        {
            levelManager.StartLevel();
        }

        public void StopLevel()
        {
            levelManager.StopLevel();
        }

        public void ResetLevel()
        {
            levelManager.ResetLevel();
        }
    }
}
