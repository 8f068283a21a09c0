/*
 * Drives a placed scene item. It reads the item's category and object type and reacts to Blockly
 * playback starting and stopping. It keeps the item on the terrain and sizes and colours a box
 * outline from its BoxCollider. Start subscribes to the BlocklyUIManager play and stop events and
 * looks up the attribute controller, grid, editor and terrain, which FixedUpdate and Update use
 * every frame. OnDestroyObj removes those subscriptions before destroying the object. Trigger
 * objects register with the attribute controller while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class NameInit : MonoBehaviour
{
    public AttributeController attributeController;//存储属性控制类

    public string _name;
    public string _type;
    public string _imagePath;
    public Transform _transform;

    public ButtomBG BG;
    public GameObject goodSizeFather;
    public Transform[] goodSize1;

    public TerrainGrid terrainGrid1;
    private Terrain terrain;
    private Rigidbody rig;

    public ObjType objType;

    public int id;

    public ObjGeneralCategory generalCategory;

    private float min = 0;
    private float max = 0;

    private bool d = false;

    public string buttomBGName = string.Empty;

    private float f;

    public bool istrue = true;

    /// <summary>
    /// Height above terrain captured on mouse press; 100 means nothing has been captured yet.
    /// </summary>
    private float cha = 100;

    private EditObjects editObjects;

    public Color nowColor;

    private string[] mesage;

    public float sizeCoe;

    private MeshRenderer[] selfMesh;

    //根据文本数据初始化类型
    public void OnInit(ReadText readText)
    {
        // Splits the entry at index id on '*'; field 0 must name an ObjGeneralCategory and field 3
        // an ObjType, otherwise Enum.Parse throws.
        mesage = readText.itemArr[id].Split('*');

        generalCategory = (ObjGeneralCategory)System.Enum.Parse(typeof(ObjGeneralCategory), mesage[0]);
        print("类型:" + (ObjType)System.Enum.Parse(typeof(ObjType), mesage[3]));
        objType = (ObjType)System.Enum.Parse(typeof(ObjType), mesage[3]);
        
    }

    //初始化
    public void Initialized()
    {

    }


    public void OnShowTrigger()
    {
        // Subscribed to the stop event in Start: Trigger and Camera objects call BG.CloseObj, and
        // other types do nothing.
        if (objType == ObjType.Trigger)
        {
            BG.CloseObj();
        }
        if (objType == ObjType.Camera)
        {
            print("显示相机");
            BG.CloseObj();
        }
    }

    public void OnHideTrigger()
    {
        // Subscribed to the play event in Start: Trigger and Camera objects call BG.ShowObj.
        if (objType == ObjType.Trigger)
        {
            BG.ShowObj();
        }
        if (objType == ObjType.Camera)
        {
            print("关闭相机");
            BG.ShowObj();
        }
    }


    //将数组属性转换为字符串属性因为数组属性无法存储
    public string selfAttribute = string.Empty;
    public List<string> actived = new List<string>();
    /// <summary>
    /// Joins actived with commas and removes the trailing comma, e.g. ["a","b"] gives "a,b"; an
    /// empty list leaves an empty string.
    /// </summary>
    public void ZhuanHuan()
    {
        selfAttribute = string.Empty;
        if (actived.Count > 0)
        {
            foreach (string name in actived)
            {
                selfAttribute = selfAttribute + name + ",";
            }
            selfAttribute = selfAttribute.Remove(selfAttribute.Length - 1, 1);
        }
    }

    public void OnEnable()
    {
        // Only Trigger objects are registered with the attribute controller, and only while this
        // component is enabled.
        if (objType == ObjType.Trigger)
        {
            attributeController.OnActiveFather(this.gameObject);
        }
    }

    public void OnDisable()
    {
        if (objType == ObjType.Trigger)
        {
            attributeController.OnDeActibeFather(this.gameObject);
        }
    }

    public void OnDestroyObj()
    {
        // Both handlers are removed first so the manager's events no longer reference this
        // component once it is destroyed.
        MonoSingleton<BlocklyUIManager>.Instance.BlocklyPlayEvent -= OnHideTrigger;
        MonoSingleton<BlocklyUIManager>.Instance.BlocklyStopEvent -= OnShowTrigger;
        Destroy(gameObject);
    }

    public void Start()
    {
        MonoSingleton<BlocklyUIManager>.Instance.BlocklyPlayEvent += OnHideTrigger;
        MonoSingleton<BlocklyUIManager>.Instance.BlocklyStopEvent += OnShowTrigger;

        selfMesh = GetComponentsInChildren<MeshRenderer>();

        attributeController = FindObjectOfType<AttributeController>();

        // _type must name an ObjGeneralCategory value, or Enum.Parse throws.
        generalCategory = (ObjGeneralCategory)System.Enum.Parse(typeof(ObjGeneralCategory), _type);

        // Needs an object tagged PropGrid with a TerrainGrid component in the scene.
        terrainGrid1 = GameObject.FindGameObjectWithTag("PropGrid").GetComponent<TerrainGrid>();

        // The result lists goodSizeFather's own transform first and includes inactive children;
        // ChangeGoodSize and the colour methods rely on this order by index.
        goodSize1 = goodSizeFather.GetComponentsInChildren<Transform>(true);

        if ((gameObject.GetComponent<Rigidbody>()) != null)
        {
            rig = gameObject.GetComponent<Rigidbody>();
        }
        editObjects = FindObjectOfType<EditObjects>();
        terrain = Terrain.activeTerrain;
        ChangeGoodSize();
    }

    private void Awake()
    {

    }

    private void FixedUpdate()
    {

        // In terrain mode, outside playback and without a long press, a Vehicle or Building is
        // deleted when the ground height at its position falls outside 17.9–18.1.
        if (OperatingButton.Instance.isTerrainEnter && !MonoSingleton<BlocklyUIManager>.Instance.isPlayBlockly && !editObjects.isDownLongPrass)
        {
            if (_type == "Vehicle" || _type == "Building")
            {
                if (terrain.SampleHeight(transform.position) > 18.1f || terrain.SampleHeight(transform.position) < 17.9f)
                {
                    BG.DeleteObj();
                }
            }
        }
        if (_type == "Charactor" || _type == "Plant")
        {
            if (!MonoSingleton<BlocklyUIManager>.Instance.isPlayBlockly && !editObjects.isDownLongPrass)
            {
                // Unlike the check above, this one ignores terrain mode; e.g. with a collider 2
                // units tall, the object is deleted where the ground is lower than 13.
                if (terrain.SampleHeight(transform.position) < 15 - gameObject.GetComponent<BoxCollider>().bounds.size.y)
                {
                    BG.DeleteObj();
                }
            }

        }
    }

    private void Update()
    {
        if (_type == "Charactor" || _type == "Plant")
        {
            if (!editObjects.isDownLongPrass)
            {
                // f counts frames so the ground snap runs every third frame; it is reset to 0 when
                // it fires.
                f++;
                if (f % 3 == 0)
                {
                    f = 0;

                    float t = terrain.SampleHeight(transform.localPosition);
                    // MoveTowards moves at most 1 unit per step, so large height gaps close over
                    // several steps; localPosition is used both to sample and to move.
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, t, transform.localPosition.z), 1f);
                }
            }
        }
        if (OperatingButton.Instance.isTerrainEnter)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Records how far above the ground the object is when the press starts; the
                // release below reapplies it.
                cha = gameObject.transform.position.y - terrain.SampleHeight(gameObject.transform.position);
            }
            if (Input.GetMouseButtonUp(0) && (cha < 100))
            {
                OnClisionTerrain(cha);
            }
        }

        _transform = transform;

    }

    private void OnClisionTerrain(float cha)
    {
        if (objType == ObjType.Camera)
        {
            // Only Camera objects are repositioned: they keep the recorded height above ground,
            // measured from the terrain under their new position.
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, cha + terrain.SampleHeight(gameObject.transform.position), gameObject.transform.position.z);
        }
    }

    public void OnShowGoodSize()
    {
        goodSizeFather.SetActive(true);
    }

    public void OnHideGoodSize()
    {
        goodSizeFather.SetActive(false);
    }

    public void ChangeGoodSize()
    {
        // Example: a collider size (2, 1, 4) puts side panels at x = ±1 scaled (0.01, 1, 4) and
        // front/back panels at z = ±2 scaled (2, 1, 0.01).
        goodSizeFather.transform.position = transform.position;
        // Refetches when empty; indices up to 7 are used here and up to 8 in the colour methods,
        // so at least nine transforms are needed.
        if (goodSize1.Length < 1)
        {
            goodSize1 = goodSizeFather.GetComponentsInChildren<Transform>(true);
        }
        Vector3 v3 = GetComponent<BoxCollider>().size;
        goodSize1[1].localScale = new Vector3(0.01f, (v3.y / 1.0f), (v3.z / 1.0f));
        goodSize1[1].localPosition = new Vector3(-(v3.x / 2), 0, 0);

        goodSize1[3].localScale = goodSize1[1].transform.localScale;
        goodSize1[3].localPosition = new Vector3((v3.x / 2), 0, 0);

        goodSize1[5].localScale = new Vector3((v3.x), (v3.y), 0.01f);
        goodSize1[5].localPosition = new Vector3(0, 0, (v3.z / 2));

        goodSize1[7].localScale = goodSize1[5].transform.localScale;
        goodSize1[7].localPosition = new Vector3(0, 0, (v3.z / -2));
    }

    public void InItColor()
    {
        // Reading .material gives each renderer its own material instance, so the colour change
        // stays on this outline; indices 2, 4, 6 and 8 must carry a MeshRenderer.
        goodSize1[2].GetComponent<MeshRenderer>().material.SetColor("_Color", Color.blue);
        goodSize1[4].GetComponent<MeshRenderer>().material.SetColor("_Color", Color.blue);
        goodSize1[6].GetComponent<MeshRenderer>().material.SetColor("_Color", Color.blue);
        goodSize1[8].GetComponent<MeshRenderer>().material.SetColor("_Color", Color.blue);
        nowColor = Color.blue;
    }

    public void OnChengeColor(Color color)
    {
        goodSize1[2].GetComponent<MeshRenderer>().material.SetColor("_Color", color);
        goodSize1[4].GetComponent<MeshRenderer>().material.SetColor("_Color", color);
        goodSize1[6].GetComponent<MeshRenderer>().material.SetColor("_Color", color);
        goodSize1[8].GetComponent<MeshRenderer>().material.SetColor("_Color", color);
        nowColor = color;
    }

    public void OnChangeName(string value)
    {
        buttomBGName = value;
        // BG must be assigned, as its text field shows the new name.
        BG._name.text = value;
    }
}
