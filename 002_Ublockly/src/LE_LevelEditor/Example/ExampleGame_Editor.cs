/*
 * Bridges the level editor's static save and load events to MapInfoController. A load finishes
 * later, through static fields in ExampleGame_LoadSave.
 */
using UnityEngine;
using LE_LevelEditor.Events;

namespace LE_LevelEditor.Example
{
    /// <summary>
    /// 关卡编辑器和地图存取之间: 编辑器保存时把关卡数据交给 MapInfoController.SaveMapInfo;
    /// 读取时由 MapInfoController.LoadMapInfo 经 ExampleGame_LoadSave.LoadAfterAction 交回, 读完发 LoadMoveEvent.
    /// </summary>
    public class ExampleGame_Editor : MonoBehaviour
    {
        public delegate void LoadMove();
        /// <summary>地图读完</summary>
        public event LoadMove LoadMoveEvent;

        private void Awake()
        {
            // The handlers are added in Awake and removed in OnDestroy, so a destroyed editor is
            // not called by later save or load events.
            LE_EventInterface.OnSave += OnSave;
            LE_EventInterface.OnLoad += OnLoad;
        }

        private void OnDestroy()
        {
            LE_EventInterface.OnSave -= OnSave;
            LE_EventInterface.OnLoad -= OnLoad;
        }

        private void OnSave(object sender, LE_SaveEvent e)
        {
            MapInfoController.SaveMapInfo(e.SavedLevelData);
        }

        private void OnLoad(object sender, LE_LoadEvent e)
        {
            // Only one load can wait at a time. A second OnLoad before the data arrives replaces
            // the first load event and editor.
            ExampleGame_LoadSave.loadEvent = e;
            ExampleGame_LoadSave.editor = this;
            MapInfoController.LoadMapInfo();
        }

        /// <summary>
        /// 关卡数据已交回编辑器
        /// </summary>
        internal void LoadOver()
        {
            if (LoadMoveEvent != null)
            {
                LoadMoveEvent();
            }
        }
    }
}
