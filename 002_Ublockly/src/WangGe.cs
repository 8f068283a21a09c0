/*
 * Switches a grid mode on or off according to a given object's active state. Opening hides mesh1
 * and mesh2, shows terrainGrid, colours owned objects blue except the one EditObjects is editing,
 * and shows their size display. Closing restores the meshes, hides the grid, closes the CameraView
 * and hides size displays on all but the edited object. isOpen records the current mode.
 */
using UnityEngine;

public class WangGe : MonoBehaviour
{
    public CreatModle CreatModle;
    float min;
    float max;
    public GameObject terrainGrid;
    public bool isOpen;     //智能平台开关
    public GameObject itemobj;

    public GameObject mesh1;
    public GameObject mesh2;
    bool isChecked;
    EditObjects editObjects;
    CameraView cameraView;
    Ray ray;
    int mask;  //图层
    void Start()
    {

        cameraView = Camera.main.GetComponent<CameraView>();

        editObjects = FindObjectOfType<EditObjects>();
        // (1 << 8) = 256 selects layer 8 alone.
        mask = (1 << 8);
    }


    void Update()
    {
    }


    void LateUpdate()
    {

    }
    public void OnClickWanGe(GameObject obj)
    {

        itemobj = obj;
        // The mode follows obj's active state at call time rather than flipping isOpen.
        if (obj.activeSelf == true)
        {
            OpenWangGe();

            foreach (GameObject item in ObjectPool.ownObject)
            {
                if (!(editObjects.nowObj != null && editObjects.nowObj == item))
                {
                    item.GetComponent<NameInit>().OnChengeColor(Color.blue);
                }
                // This check sits inside the loop, so the camera view opens once per owned object
                // while the conditions hold, and not at all when there are no owned objects.
                if (ObjectPool.objCamera != null && !ObjectPool.isYuLan && !OperatingButton.Instance.isPlay)
                {
                    cameraView.Open(ObjectPool.objCamera);
                }
                // Every owned object has its size recalculated and shown, including the edited
                // one.
                item.GetComponent<NameInit>().ChangeGoodSize();
                item.GetComponent<NameInit>().OnShowGoodSize();
            }
        }
        else
        {
            CloseWangGe();
        }
    }

    public void OpenWangGe()
    {
        mesh1.SetActive(false);
        mesh2.SetActive(false);
        isOpen = true;
        //检测方块
        terrainGrid.SetActive(true);
    }
    public void CloseWangGe()
    {
        cameraView.Close();

        mesh1.SetActive(true);
        mesh2.SetActive(true);
        foreach (GameObject item in ObjectPool.ownObject)
        {

            // Because this is set inside the loop, CreatModle is re-enabled only when at least one
            // owned object exists.
            CreatModle.enabled = true;
            if (editObjects.nowObj != null)
            {
                // The edited object is skipped and keeps its size display.
                if ((editObjects.nowObj == item))
                {
                    continue;
                }

            }
            item.GetComponent<NameInit>().OnHideGoodSize();

        }
        isOpen = false;
        //检测方块
        terrainGrid.SetActive(false);
    }
}
