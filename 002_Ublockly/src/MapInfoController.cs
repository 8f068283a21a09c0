/*
 * Coordinates saving and loading of level-editor maps through shared static state. SaveMap and
 * SaveStudentMap store their arguments and a save mode, then press the editor's save button.
 * SaveMapInfo later builds the JSON from those stored values and sends it through
 * ProcessController, and SaveOver reports the result. The load paths parse the JSON, keep its
 * mapData in map, spawn the actors and press the editor's load button. LoadMapInfo passes the
 * stored map on to ExampleGame_LoadSave. Because every value is static, only one save or load can
 * be in progress at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyUtility;
using LE_LevelEditor.UI;
using LE_LevelEditor.Example;

public static class MapInfoController
{
    private static string mapName;
    private static string audioList;
    private static string triggerList;
    private static string mapItemInfo;
    private static string savedSlot;
    private static LE_GUIInterface _lE_GUIInterface;
    private static List<GameObject> objsNew;

    /// <summary>
    /// Called with 0 on success and -1 on failure, and only when it has been set.
    /// </summary>
    public static SaveMapSuccess saveSuccess;

    /// <summary>
    /// 1：保存额定场景
    /// 2：保存自由场景
    /// </summary>
    private static int saveMode;

    /// <summary>
    /// 上传临时数据时的回调
    /// </summary>
    private static Callback uploadTempCallback;

    /// <summary>
    /// 获得NasId的回调
    /// </summary>
    private static Callback getNasIdCallback;

    /// <summary>
    /// 上传真实数据的回调
    /// </summary>
    private static Callback uploadCallback;

    /// <summary>
    /// 保存自由关卡地图
    /// </summary>
    /// <param name="lE_GUIInterface">关卡编辑器脚本</param>
    /// <param name="objs">场景所有物体</param>
    /// <param name="name">地图名称</param>
    /// <param name="audios">音频列表json</param>
    /// <param name="triggers">触发器列表json</param>
    /// <param name="mapInfo">地图序列化存储信息</param>
    /// <param name="slot">存档槽位</param>
    public static void SaveMap(LE_GUIInterface lE_GUIInterface, List<GameObject> objs, string name, string audios, string triggers, string mapInfo, string slot = null)
    {
        // Every field must be set before OnLevelSaveBtn, because SaveMapInfo reads them.
        saveMode = 2;
        mapName = name;
        audioList = audios;
        triggerList = triggers;
        mapItemInfo = mapInfo;
        ExampleGame_LoadSave.LEVEL_FILE_NAME = slot;
        savedSlot = slot;
        objsNew = objs;
        lE_GUIInterface.OnLevelSaveBtn();
    }

    /// <summary>
    /// 保存额定场景地图
    /// </summary>
    /// <param name="lE_GUIInterface">关卡编辑器脚本</param>
    /// <param name="objs">场景所有物体</param>
    /// <param name="audios">音频列表json</param>
    /// <param name="triggers">触发器列表json</param>
    public static void SaveStudentMap(LE_GUIInterface lE_GUIInterface, List<GameObject> objs, string audios, string triggers = null)
    {
        // mapName and mapItemInfo are not set here, so SaveMapInfo uses whatever the last free
        // save left in them (null if none).
        saveMode = 1;
        audioList = audios;
        triggerList = triggers;
        ExampleGame_LoadSave.LEVEL_FILE_NAME = "studentCode";
        objsNew = objs;
        foreach (var item in objsNew)
        {
            Debug.Log("MapInfoController中的输出" + item.name);
        }
        lE_GUIInterface.OnLevelSaveBtn();
    }

    /// <summary>
    /// 读取自由关卡地图
    /// </summary>
    /// <param name="lE_GUIInterface">关卡编辑器脚本</param>
    /// <param name="slot">存档槽位</param>
    public static void LoadMap(LE_GUIInterface lE_GUIInterface, string slot = "0")
    {
        savedSlot = slot;
        // The server reply goes to the private LoadOver, which reads _lE_GUIInterface.
        ProcessController.Instance.LoadFreedomCode(slot, LoadOver);
        ExampleGame_LoadSave.LEVEL_FILE_NAME = slot;
        _lE_GUIInterface = lE_GUIInterface;
    }

    /// <summary>
    /// 读取额定场景地图
    /// </summary>
    /// <param name="lE_GUIInterface">关卡编辑器脚本</param>
    public static void LoadStudentMap(LE_GUIInterface lE_GUIInterface)
    {
        ExampleGame_LoadSave.LEVEL_FILE_NAME = "studentCode";
        Debug.Log(ProcessController.Instance.StudentCode);
        // The out parameter fills the static map, which LoadMapInfo later passes to the loader.
        SimpleJSON.JSONNode jSONNode = MapJsonTool.JsonToMap(ProcessController.Instance.StudentCode, out map);
        LoadScene.Instance.LoadActor(jSONNode);
        _lE_GUIInterface = lE_GUIInterface;
        _lE_GUIInterface.OnLevelLoadBtn();
        // The student code is cleared after use, so each stored code is loaded only once.
        ProcessController.Instance.StudentCode = null;
    }

    /// <summary>
     /// 处理地图数据
     /// </summary>
     /// <param name="result">服务器数据包</param>
    private static void LoadOver(ResultBase result)
    {
        // Replies that are not FreeBuilding are ignored, and nothing is loaded for them.
        if (result is FreeBuilding building) {
            var jsonNodeRoot = MapJsonTool.JsonToMap(building.code, out map);
            LoadScene.Instance.LoadActor(jsonNodeRoot);
            _lE_GUIInterface.OnLevelLoadBtn();
        }
    }

    /// <summary>
    /// 处理地图数据
    /// </summary>
    /// <param name="result">服务器数据包</param>
    public static void LoadOver(LE_GUIInterface lE_GUIInterface, string result)
    {
        // A null string skips loading entirely, and the editor's load button is not pressed.
        if (result != null) {
            var jsonNodeRoot = MapJsonTool.JsonToMap(result, out map);
            LoadScene.Instance.LoadActor(jsonNodeRoot);
            lE_GUIInterface.OnLevelLoadBtn();
        }
    }

    /// <summary>
    /// 获得嵌套序列化的场景地图数据
    /// </summary>
    /// <param name="mapString">地图数据</param>
    public static void SaveMapInfo(string mapString)
    {
        // saveMode picks the target. Mode 1 saves under the fixed name "studentCode" through
        // SaveStudentCode. Mode 2 saves under mapName into savedSlot through SaveFreedomCode.
        if (saveMode == 1) {
            string stuJson = MapJsonTool.MapToJson("studentCode", mapString, audioList, triggerList, mapItemInfo, objsNew);
            ProcessController.Instance.SaveStudentCode(stuJson, SaveOver);
        }
        else if (saveMode == 2) {
            string json = MapJsonTool.MapToJson(mapName, mapString, audioList, triggerList, mapItemInfo, objsNew);
            ProcessController.Instance.SaveFreedomCode(savedSlot, mapName, json, SaveOver);
        }
    }

    /// <summary>
     /// 处理保存地图成功
     /// </summary>
     /// <param name="result">服务器数据包</param>
    private static void SaveOver(ResultBase result)
    {
        // Only status 0 and status -1 reach saveSuccess. Any other status produces neither
        // callback.
        if (result.status == 0) {
            if(saveSuccess == null)
            {

            }
            else
            {
                saveSuccess.Invoke(0);
            }
            Debug.Log("SaveOver");
        }
        else if(result.status == -1) {
            if(saveSuccess == null)
            {
                
            }
            else
            {
                saveSuccess.Invoke(-1);
            }
            Debug.Log("SaveFailue:" + result.msg);
        }

        // In free mode the list of saved map names is refreshed after every reply, whether the
        // save succeeded or not.
        if (saveMode == 2)
        {
            ProcessController.Instance.GetFreeModelNames();
        }
    }

    /// <summary>
    /// 开始读取地图数据
    /// </summary>
    public static void LoadMapInfo()
    {
        // map is null until one of the load paths has parsed a map.
        ExampleGame_LoadSave.LoadAfterAction(map);
    }

    /// <summary>
    /// Returns an IEnumerator, so it only runs when a MonoBehaviour starts it as a coroutine.
    /// </summary>
    public static System.Collections.IEnumerator LoadRoutineByFilePath(string p_filePath) {
            WWW loadingWWW = new WWW(UtilityPlatformIO.FixFilePath(p_filePath));
            yield return loadingWWW;
            // An empty error means the file was read, and it is loaded the same way as a server
            // reply.
            if (string.IsNullOrEmpty(loadingWWW.error)) {
                var jsonNodeRoot = MapJsonTool.JsonToMap(loadingWWW.text, out map);
                LoadScene.Instance.LoadActor(jsonNodeRoot);
                _lE_GUIInterface.OnLevelLoadBtn();
            } else {
                Debug.LogError("ExampleGame_LoadSave: LoadRoutine: could load file '" + loadingWWW.url + "'! Error:\n"
                                + loadingWWW.error);
                // On failure the remembered slot is cleared.
                savedSlot = null;
            }
        }
    /// <summary>
    /// Holds the mapInfo.mapData string from the last parsed map.
    /// </summary>
    private static string map = null;
}
