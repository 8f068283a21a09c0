/*
 * Converts between map JSON and scene objects with SimpleJSON. JsonToMap parses the text and
 * returns mapInfo.mapData through an out parameter. MapToJson builds a JSON object with the map
 * name and a mapInfo block. That block holds the four passed strings and one actor per object,
 * with its transform, Blockly code and NameInit fields. The static nodes are rebuilt on every call
 * and only hold the last result.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class MapJsonTool
{
    private static JSONObject map;
    private static JSONArray actors;
    private static JSONObject transformNode, positionNode, eularAngleNode, localScaleNode, blocklyNode;
    private static JSONObject actorComponents;
    private static JSONObject actor;
    private static JSONObject mapInfo;

    /// <summary>
   /// 解析json
   /// </summary>
    public static JSONNode JsonToMap(string json, out string mapData)
    {
        // The full parsed tree is returned, so callers can read the actors while mapData goes to
        // the caller separately.
        JSONNode data = JSON.Parse(json);
        mapData = data["mapInfo"]["mapData"];
        return data;
    }

    /// <summary>
    /// 将当前场景的所有物体组合为json代码
    /// </summary>
    public static string MapToJson(string mapName, string mapData, string audioList, string triggerList, string mapItemInfo, List<GameObject> objs)
    {
        map = new JSONObject();
        actors = new JSONArray();
        mapInfo = new JSONObject();
        map.Add("mapName", mapName);

        // Every object needs both a CodeWorld.Blockly and a NameInit component. GetComponent
        // returns null otherwise, and reading the fields then throws.
        for (int i = 0; i < objs.Count; i++)
        {
            //创建位置信息节点
            positionNode = new JSONObject();
            // Position and rotation are saved in world space, but scale is saved as localScale.
            positionNode["x"] = objs[i].transform.position.x;
            positionNode["y"] = objs[i].transform.position.y;
            positionNode["z"] = objs[i].transform.position.z;

            //创建角度信息节点
            eularAngleNode = new JSONObject();
            eularAngleNode["x"] = objs[i].transform.eulerAngles.x;
            eularAngleNode["y"] = objs[i].transform.eulerAngles.y;
            eularAngleNode["z"] = objs[i].transform.eulerAngles.z;

            //创建缩放信息节点
            localScaleNode = new JSONObject();
            localScaleNode["x"] = objs[i].transform.localScale.x;
            localScaleNode["y"] = objs[i].transform.localScale.y;
            localScaleNode["z"] = objs[i].transform.localScale.z;

            //创建blockly节点
            CodeWorld.Blockly blockly = objs[i].GetComponent<CodeWorld.Blockly>();
            
            blocklyNode = new JSONObject();
            blocklyNode["blocklyCode"] = blockly.blocklyCode;
            blocklyNode["toolBox"] = blockly.toolBox;

            //创建转换节点
            transformNode = new JSONObject();
            transformNode["position"] = positionNode;
            transformNode["eulerAngle"] = eularAngleNode;
            transformNode["scale"] = localScaleNode;
            
            //组装component节点
            actorComponents = new JSONObject();
            // Component entries are keyed by their full type names.
            actorComponents["UnityEngine.Transform"] = transformNode;
            actorComponents["CodeWorld.Blockly"] = blocklyNode;

            actor = new JSONObject();
            actor["id"] = objs[i].GetComponent<NameInit>().id;
            actor["name"] = objs[i].name;
            actor["buttomBGName"] = objs[i].GetComponent<NameInit>().buttomBGName;
            // prefabAddrss is always written as an empty string.
            actor["prefabAddrss"] = string.Empty;
            actor["triggerList"] = objs[i].GetComponent<NameInit>().selfAttribute;
            actor["actorComponents"] = actorComponents;

            //添加物体对象节点到actor列表
            actors.Add(actor);
        }

        //放入mapInfo中
        mapInfo["mapData"] = mapData;
        mapInfo["audioList"] = audioList;
        mapInfo["triggerList"] = triggerList;
        mapInfo["mapItemInfo"] = mapItemInfo;
        mapInfo["actors"] = actors;
        map["mapInfo"] = mapInfo;

        string newJson = map.ToString();

        return newJson;
    }
}
