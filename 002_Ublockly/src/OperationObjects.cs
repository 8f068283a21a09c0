using DORRITOR.Runtime;
using LE_LevelEditor.Core;
using LE_LevelEditor.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OperationObjects : MonoBehaviour
{
    public ShowCode showCode;
    /// <summary>
    /// 发射射线
    /// </summary>
    Ray ray;
    /// <summary>
    /// 碰撞器
    /// </summary>
    RaycastHit hit;
    /// <summary>
    /// 碰撞到的物体
    /// </summary>
    GameObject itemObj;
    /// <summary>
    /// 碰撞的类型（种类种类中的种类）
    /// 种类中的种类里的种类
    /// 需要中建ItemPanel脚本判断
    /// </summary>
    string itemType;
    /// <summary>
    /// 物体的名字
    /// </summary>
    string itemName;

    public Text text;
    bool isdown;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Object picking runs only when neither object placement nor terrain mode is active.
        if (Input.GetMouseButtonDown(0) && OperatingButton.Instance.isItemEnter == false && OperatingButton.Instance.isTerrainEnter == false)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The terrain and water colliders are skipped by exact name, and only objects with
            // LE_Object are picked.
            if(Physics.Raycast(ray, out hit)&&hit.collider.name!="Terrain"&& hit.collider.name != "WaterProDaytime (1)"&& hit.collider.name != "Terrain (3)"&&hit.collider.gameObject.GetComponent<LE_Object>()!=null )
            {
                // With no touch present the mouse pointer id (-1) is used instead of GetTouch(0).
                if(!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                {
                    isdown = true;
                    // Collider names must have the form "type/name"; a name without '/' throws on
                    // index 1.
                    string[] strArray = hit.collider.name.Split('/');
                    itemType = strArray[0];
                    itemName = strArray[1];
                    itemObj = hit.collider.gameObject;
                    AdjustTheState();
                }

            }
        }
      


        if (Input.GetMouseButtonUp(0))
        {
            isdown = false;
        }
    

    }

    /// <summary>
    /// 作废1180
    /// </summary>
    private void AdjustTheState()
    {
        switch (StateManager.editState)
        {
            case StateManager.EditState.BuildingBlock:
                break;
        }
    }
}
