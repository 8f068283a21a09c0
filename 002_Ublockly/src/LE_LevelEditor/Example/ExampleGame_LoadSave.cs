/*
 * Hands map data that arrives later back to the load event that asked for it.
 */
namespace LE_LevelEditor.Example
{
    /// <summary>
    /// 关卡数据的存取: 存档名 (槽位或 studentCode), 读到的数据交回等着的编辑器
    /// </summary>
    public static class ExampleGame_LoadSave
    {
        /// <summary>存档名</summary>
        public static string LEVEL_FILE_NAME = "level";

        /// <summary>等着数据的读取</summary>
        internal static LE_LevelEditor.Events.LE_LoadEvent loadEvent;
        internal static ExampleGame_Editor editor;

        /// <summary>
        /// 读到关卡数据之后: 交回编辑器, 通知读完
        /// </summary>
        public static void LoadAfterAction(string mapData)
        {
            if (loadEvent == null)
            {
                // Data that arrives with no load waiting is dropped.
                return;
            }
            loadEvent.LoadLevelData(mapData);
            // Clearing loadEvent makes each load take data once. Any later call returns early
            // until the next OnLoad.
            loadEvent = null;
            if (editor != null)
            {
                editor.LoadOver();
            }
        }
    }
}
