/*
 * Handles the tool buttons for one placed object, nowObject. OnClick maps a button name to the
 * size editor, a 90-degree turn, delete, copy, confirm or cancel. Opening the size editor hides
 * the size, rotate and delete buttons and sets triggerType to Size, and Update then clears
 * editObjects.istuodong on every frame. Confirm and cancel close the size editor when it is open
 * and otherwise hand over to editObjects. Copy clones the object and registers the clone with the
 * object pool, the bottom bar and the map controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TriggerController : MonoBehaviour
{
    #region 组件编辑器
    public TriggerSizeEditor sizeEditor;
    public EditObjects editObjects;
    #endregion

    #region 物体控制
    public GameObject nowObject;
    Transform startTran;
    public MapController mapController;
    #endregion

    #region 触发工具组
    public GameObject sizeOpen;
    public GameObject rotate;
    public GameObject delete;
    /// <summary>
    /// Counts quarter turns from 0 to 3.
    /// </summary>
    public int timer;
    
    #endregion

    #region 触发器状态
    public TriggerType triggerType;
    #endregion
    static Dictionary<string, int> gt;


    // Use this for initialization
    void Start()
    {
        // startTran is a Transform reference, so it follows the object's later changes rather than
        // keeping a snapshot.
        startTran = nowObject.transform;
        mapController = FindObjectOfType<MapController>();
    }


    // Update is called once per frame
    void Update()
    {
        if (triggerType == TriggerType.Size)
        {
            editObjects.istuodong = false;
        }
    }

    #region 工具选择

    public void OnClick(string name)
    {
        // An unknown name falls through every case and does nothing.
        switch (name)
        {
            case "SizeOpen":
                OnClickSize("Open");//打开尺寸编辑器
                break;
            case "SizeClose":
                OnClickSize("Close");//关闭尺寸编辑器
                break;
            case "Rotate":
                OnClickRotate();
                break;
            case "Delete":
                OnClickDelete();
                break;
            case "Copy":
                OnClickCopy();
                break;
            case "True":
                OnClickTrue();//确定按钮
                break;
            case "False":
                OnClickFalse();//取消按钮
                break;
        }
    }
    public void OnClickSize(string state)
    {
        switch (state)
        {
            case "Open":
                rotate.SetActive(false);
                delete.SetActive(false);
                sizeOpen.SetActive(false);
                triggerType = TriggerType.Size;
                sizeEditor.gameObject.SetActive(true);
                // The editor is shown before ReceiveObj hands it the current object.
                sizeEditor.ReceiveObj(nowObject);
                break;
            case "Close":
                // Closing clears the editor's static isTrigger and its isdown flag before the
                // editor is hidden.
                TriggerSizeEditor.isTrigger = false;
                sizeEditor.isdown = false;
                sizeOpen.SetActive(true);
                rotate.SetActive(true);
                delete.SetActive(true);
                triggerType = TriggerType.Null;
                sizeEditor.gameObject.SetActive(false);
                break;
        }
    }
    public void OnClickRotate()
    {
        // Each click adds 90 degrees of local Y, so after four clicks timer is back at 0, matching
        // a full turn.
        nowObject.transform.localEulerAngles += new Vector3(0, 90, 0);
        timer++;
        if (timer == 4)
        {
            timer = 0;
        }
    }
    public void OnClickCopy()
    {
        // The copy keeps the rotation and is shifted along world z by the object's local z scale,
        // e.g. z 5 with scale 3 puts the copy at z 8.
        GameObject gc = Instantiate(nowObject, nowObject.transform.position + new Vector3(0, 0, nowObject.transform.localScale.z), nowObject.transform.rotation);
        // 复制品和放置的触发器一样: 同名 (读地图时按名字找预制体), 进物体池 (保存), 底部栏有它的一行
        gc.name = nowObject.name;
        ObjectPool.ListAddObject(gc);
        FindObjectOfType<BottomCommand>().ReceiveMessage(gc, "Add");
        // 复制品也登记到地图上 (像 EditObjects.OnClickFalse 那样), 走进它才有 TriggerEnter
        Destroy(gc.GetComponent<ObjectMapController>());
        // The footprint is the rounded-up bounds size doubled, e.g. a width of 2.3 gives 3, then 6
        // cells; the position is offset by 150 on x and z, and the out values are not used
        // afterwards.
        Vector3 lastCovers, size = gc.GetComponent<BoxCollider>().bounds.size;
        float lastOcquppy, lastCoverRate;
        mapController.AddObject(gc.transform, gc.transform.position + new Vector3(150, 0, 150), (int)Mathf.Ceil(size.x) * 2, (int)Mathf.Ceil(size.z) * 2,
            gc.GetComponent<NameInit>().objType, gc.GetComponent<NameInit>().generalCategory, out lastCovers, out lastOcquppy, out lastCoverRate);
        // startTran now points at the copy, while nowObject stays the original.
        startTran = gc.transform;
    }
    public void OnClickDelete()
    {
        Destroy(nowObject);
    }
    public void OnClickTrue()
    {
        // In Size mode this repeats the steps of OnClickSize("Close").
        if (triggerType == TriggerType.Size)
        {
            TriggerSizeEditor.isTrigger = false;
            sizeEditor.isdown = false;
            sizeOpen.SetActive(true);
            rotate.SetActive(true);
            delete.SetActive(true);
            triggerType = TriggerType.Null;
            sizeEditor.gameObject.SetActive(false);
        }
        else
        {
            editObjects.OnQueDing();
        }
        
    }
    public void OnClickFalse()
    {
        if (triggerType == TriggerType.Size)
        {
            TriggerSizeEditor.isTrigger = false;
            sizeEditor.isdown = false;
            sizeOpen.SetActive(true);
            rotate.SetActive(true);
            delete.SetActive(true);
            triggerType = TriggerType.Null;
            sizeEditor.gameObject.SetActive(false);
        }
        else
        {
            editObjects.OnQuXiao();
        }

    }
    #endregion

    void RestoreTransform()
    {
        // Copies position, rotation and scale from startTran back onto nowObject.
        nowObject.transform.position = startTran.position;
        nowObject.transform.rotation = startTran.rotation;
        nowObject.transform.localScale = startTran.localScale;

    }
}
