/*
 * Rebuilds a saved scene from JSON. LoadActor reads the mapInfo node: it first restores the active
 * audio list and the trigger bindings, then the camera projection setting, and then creates each
 * actor from a Resources prefab through GenerativeModel. GenerativeModel places the instance and
 * gives it its Blockly code and a NameInit with ID, triggers and label. It registers the instance
 * on the map grid unless it is the 3D camera, and announces it to the bottom command bar and the
 * object pool. ReadText supplies an ID from the item table when a saved actor has none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;//JOSN的解析包

public class LoadScene : MonoBehaviour
{
    /// <summary>
    /// 按钮的绑定栏
    /// </summary>
    public AttributeController attributeController;
    /// <summary>
    /// 物体的坐标
    /// </summary>
    private Vector3 objPos = new Vector3();
    /// <summary>
    /// 物体的旋转
    /// </summary>
    private Vector3 objEulerAngle = new Vector3();
    /// <summary>
    /// 物体的大小
    /// </summary>
    private Vector3 objScale = new Vector3();
    /// <summary>
    /// 物体的对应唯一ID
    /// </summary>
    public string ID;
    /// <summary>
    /// 物体的类型
    /// </summary>
    private string objType;
    /// <summary>
    /// 物体的图片展示
    /// </summary>
    private string objImage;
    /// <summary>
    /// 物体的名字
    /// </summary>
    private string objName;
    /// <summary>
    /// 物体的自身类型
    /// </summary>
    private string selfType;
    /// <summary>
    /// 图形化编程的代码
    /// </summary>
    private string blocklyCode;
    /// <summary>
    /// 图形化编程的工具箱
    /// </summary>
    private string toolbox;

    public ReadText readText;
    /// <summary>
    /// 地图控制器
    /// </summary>
    public MapController mapController;
    /// <summary>
    /// 底部控制器
    /// </summary>
    public BottomCommand bottomCommand;
    /// <summary>
    /// 父物体的Transform
    /// </summary>
    private Transform tran;
    private LE_LevelEditor.UI.LE_GUIInterface le_guiInterface;
    /// <summary>
    /// 物体的Size大小
    /// </summary>
    public GameObject goodSizeFather;
    /// <summary>
    /// 底部音频管理列表
    /// </summary>
    public GameObject audiolist;
    private ItemPanel[] audiolistChid;//底部音乐管理列表的所有子物体
    /// <summary>
    /// 物体对应的触发器绑定属性
    /// </summary>
    public string[] triggerAttribute;
    private List<GameObject> obj = new List<GameObject>();
    /// <summary>
    /// Count of RotateDirect calls, derived from the saved Y angle in GenerativeModel.
    /// </summary>
    private float cishu;
    #region 单利模式

    public static LoadScene instance;
    /// <summary>
    /// Finds the scene's LoadScene on first access and caches it in the public instance field.
    /// </summary>
    public static LoadScene Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LoadScene>();
            }
            return instance;
        }
    }
    #endregion
    void Start()
    {
        // ReadText must be found before GenerativeModel runs, since GenerativeModel reads its item
        // table and passes it to NameInit.
        readText = FindObjectOfType<ReadText>();
    }
    /// <summary>
    /// 初始化寻找地图关卡控制器的地图信息
    /// </summary>
    public void Init()
    {
        le_guiInterface = FindObjectOfType<LE_LevelEditor.UI.LE_GUIInterface>();
        MapInfoController.LoadMap(le_guiInterface, "1");
    }

    /// <summary>
    /// 实例化场景物体
    /// </summary>
    /// <param name="mapNode"></param>
    public void LoadActor(JSONNode mapNode)
    {
        // A single try covers the whole load, so an exception in any actor skips all remaining
        // actors and only logs a message.
        try
        {
            // Each optional section is processed only when present and non-empty. Audio names are
            // separated by semicolons and trigger names by commas.
            if(mapNode["mapInfo"]["audioList"]!=null&& mapNode["mapInfo"]["audioList"] !=string.Empty)
            {
                OnLoadAudio((string)mapNode["mapInfo"]["audioList"]);
            }
            if (mapNode["mapInfo"]["triggerList"] != null && mapNode["mapInfo"]["triggerList"]!=string.Empty)
            {
                OnLoadTrigger((string)mapNode["mapInfo"]["triggerList"]);
            }
            if(mapNode["mapInfo"]["mapItemInfo"]!=null&& mapNode["mapInfo"]["mapItemInfo"] !=string.Empty)
            {
                // mapItemInfo is stored as a string and parsed as a float, so a non-numeric value
                // ends the load through the catch.
                MonoSingleton<CameraProjectionFollow>.Instance.OnInit(float.Parse((string)mapNode["mapInfo"]["mapItemInfo"]));
            }

            for (var i = 0; i < mapNode["mapInfo"]["actors"].Count; i++)
            {
                JSONNode node = mapNode["mapInfo"]["actors"][i];
                ID = node["id"].Value;
                // Saved names use the type/image/model form, and the prefab loads from Resources
                // at type/model. A missing prefab makes the Instantiate call in GenerativeModel
                // fail inside that method's own catch.
                string[] nowObject=node["name"].Value.Split('/');
                string objButtomBGName = node["buttomBGName"].Value;
                objType = nowObject[0];
                objImage = nowObject[1];
                objName = nowObject[2];
                GameObject _obj = Resources.Load<GameObject>(objType + "/" + objName);
                obj.Add(_obj);
                objPos.x = (float)node["actorComponents"]["UnityEngine.Transform"]["position"]["x"];
                objPos.y = (float)node["actorComponents"]["UnityEngine.Transform"]["position"]["y"];
                objPos.z = (float)node["actorComponents"]["UnityEngine.Transform"]["position"]["z"];
                objEulerAngle.x = (float)node["actorComponents"]["UnityEngine.Transform"]["eulerAngle"]["x"];
                objEulerAngle.y = (float)node["actorComponents"]["UnityEngine.Transform"]["eulerAngle"]["y"];
                objEulerAngle.z = (float)node["actorComponents"]["UnityEngine.Transform"]["eulerAngle"]["z"];
                objScale.x = (float)node["actorComponents"]["UnityEngine.Transform"]["scale"]["x"];
                objScale.y = (float)node["actorComponents"]["UnityEngine.Transform"]["scale"]["y"];
                objScale.z = (float)node["actorComponents"]["UnityEngine.Transform"]["scale"]["z"];
                blocklyCode = (string)node["actorComponents"]["CodeWorld.Blockly"]["blocklyCode"];
                toolbox = (string)node["actorComponents"]["CodeWorld.Blockly"]["toolBox"];

                string[] _attributes=null;
                // The actor's own trigger list is comma-separated. When it is absent, null is
                // passed and no triggers are added.
                if(node["triggerList"].Value!=null&&node["triggerList"].Value!=string.Empty)
                {
                    _attributes = node["triggerList"].Value.Split(',');
                }
                GenerativeModel(_obj, ID, objType, objName, objImage, blocklyCode, toolbox, objPos, objEulerAngle, objScale,_attributes,objButtomBGName);
                _attributes = null;
            }
        }
        catch
        {
            UnityEngine.Debug.Log("实例化时物体为Null");
        }
     
    }
    /// <summary>
    /// 解析传入的触发器信息，并传入attributecontroll中的去绑定物体
    /// </summary>
    /// <param name="allTrigger"></param>
    public void OnLoadTrigger(string allTrigger)
    {
        // Each comma-separated entry is passed to ReLoad, including empty entries produced by a
        // trailing comma.
        triggerAttribute = allTrigger.Split(',');
        for (int i = 0; i < triggerAttribute.Length; i++)
        {
            attributeController.ReLoad(triggerAttribute[i]);
        }
    }

    /// <summary>
    /// 解析传过来的字符串，得到底部声音需要实例化的预设（自带播放、停止、添加、删除功能）
    /// </summary>
    /// <param name="audioNames"></param>
    public void OnLoadAudio(string audioNames)
    {
        try
        {
            // GetComponentsInChildren without includeInactive returns only active ItemPanels, so
            // inactive list items are never matched.
            audiolistChid = audiolist.GetComponentsInChildren<ItemPanel>();
            string[] audioName = audioNames.Split(';');
            foreach (string item in audioName)
            {
                // Matching is by GameObject name. The first match is added once, and names with no
                // match are skipped.
                for (int i = 0; i < audiolistChid.Length; i++)
                {
                    if (item ==audiolistChid[i].gameObject.name)
                    {
                        audiolistChid[i].OnClickAdd();
                        AudioController.Instance.ActiveAudio.Add(item);//把底部声音管理列表中需要播放的声音名字加入控制器的数组中
                        break;
                    }
                }

            }
        }
        catch 
        {
            UnityEngine.Debug.Log("实例化时");
        }
    }

    /// <summary>
    /// 生成模型
    /// </summary>
    /// <param name="_obj">生成的Model</param>
    /// <param name="id">唯一ID</param>
    /// <param name="_type">Model类型</param>
    /// <param name="_name">Model名字</param>
    /// <param name="_imageSite">图片位置</param>
    /// <param name="_point">位置</param>
    /// <param name="_quaternion">旋转</param>
    /// <param name="_scale">缩放</param>
    /// <param name="objAttribute">选择触发的属性</param>
    public void GenerativeModel(GameObject _obj, string id, string _type, string _name, string _imageSite, string blocklyCode, string toolbox, Vector3 _point, Vector3 _quaternion, Vector3 _scale, string[] objAttribute, string buttomBGName)
    {
        try
        {
            // The instance is renamed to the saved type/image/model form, because ButtomUIGood and
            // ButtomBG split this name.
            GameObject obj = Instantiate(_obj, _point, Quaternion.Euler(_quaternion));
            obj.transform.localScale = _scale;
            obj.name = _type + "/" + _imageSite + "/" + _name;
            Vector3 importantPosition;
            float sizeY;
            float RotateY;
            // The prefab must have a BoxCollider, since its size sets the map footprint below.
            Vector3 sizeX = obj.GetComponent<BoxCollider>().size;
            CodeWorld.Blockly blockly = obj.AddComponent<CodeWorld.Blockly>(); //为生成的物体添加图形编程总脚本
            print(blockly.gameObject.name);
            // The code is assigned before Init and the toolbox only after it.
            blockly.blocklyCode = blocklyCode;
            blockly.Init();
            blockly.toolBox = toolbox;

            NameInit nameint = obj.AddComponent<NameInit>(); //为生成的物体添加名字初始化脚本


            nameint.goodSizeFather = Instantiate(goodSizeFather, obj.transform);
            nameint._name = _name;
            nameint._imagePath = "Icon/" + _type + "/" + _imageSite;
            nameint._type = _type;
            // A saved ID is parsed directly. Otherwise ReadText looks one up by model name; when
            // nothing matches it returns an empty string, which int.Parse rejects, so creation
            // stops in the catch.
            if (id != string.Empty && id != null)
            {
                print("保存ID");
                nameint.id = int.Parse(id);
                nameint.OnInit(readText);
            }
            else
            {
                print("没有ID时创建ID");
                nameint.id = int.Parse(ReadText(_name));
                nameint.OnInit(readText);
            }
            if (objAttribute != null && objAttribute.Length > 0)
            {
                // Each trigger name is added to NameInit.actived, and ZhuanHuan is called after
                // every addition rather than once at the end.
                for (int i = 0; i < objAttribute.Length; i++)
                {
                    nameint.actived.Add(objAttribute[i]);
                    nameint.ZhuanHuan();
                }
                Debug.Log("objAttribute");
            }
            if (obj.name != "Trigger/摄像机/3D Camera")
            {
                // Map positions are offset by 150 on X and Z. The footprint is the collider size
                // times scale, rounded up and doubled: a collider X of 1.3 at scale 1 gives
                // ceil(1.3) * 2 = 4.
                mapController.AddObject(obj.transform, obj.transform.position + new Vector3(150, 0, 150),
                   (int)Mathf.Ceil(sizeX.x * obj.transform.localScale.x) * 2, (int)Mathf.Ceil(sizeX.z * obj.transform.localScale.z) * 2, nameint.objType, nameint.generalCategory, out importantPosition, out sizeY, out RotateY);
                // The remainder of the saved Y angle divided by 90 sets the number of RotateDirect
                // calls: 30 degrees gives 30 calls, while 0, 90 or 180 give none.
                cishu = _quaternion.y % 90;
                for (int i = 0; i < cishu; i++)
                {
                    obj.GetComponent<ObjectMapController>().RotateDirect(Vector2.left);
                }
            }
            else
            {
                Debug.Log("生成相机");
                // The 3D camera is not placed on the map. Instead it becomes the projection
                // follower's camera, and its projection marker is shown.
                MonoSingleton<CameraProjectionFollow>.Instance.camera3D = obj;
                MonoSingleton<CameraProjectionFollow>.Instance.projection.SetActive(true); //显示投射相机位置
            }
            bottomCommand.ReceiveMessage(obj, "Add");

            ObjectPool.ListAddObject(obj); //把该物体添加到对象池中（场景的物体列表中，保存有角色的id）
            // Triggers and the 3D camera keep their default label. Other objects get the saved
            // bottom-bar name, or the image name when no bottom-bar name was saved.
            if (obj.name != "Trigger/触发器/TriggerWare" && obj.name != "Trigger/摄像机/3D Camera")
            {
                if (buttomBGName == string.Empty)
                {
                    nameint.OnChangeName(_imageSite);
                }
                else
                {
                    nameint.OnChangeName(buttomBGName);
                }
            }


        }
        catch 
        {
            UnityEngine.Debug.Log("创建模型失败");
        }

    }


    /// <summary>
    /// 简易化实现的Id化工具
    /// </summary>
    /// <param name="_name">东西的名字</param>
    /// <returns>返回ID号</returns>
    private string ReadText(string _name)
    {
        // Each item row is split on '*'. Field 2 is compared with the model name, and field 4 of
        // the first matching row is returned.
        for (int i = 0; i < readText.itemArr.Length; i++)
        {
            if (readText.itemArr[i].Split('*')[2] == _name)
            {
                return readText.itemArr[i].Split('*')[4];
            }
        }
        return string.Empty;
    }
}
