/*
 * Save-slot panel for the map editor: the same four slots, "0" to "3", either save the current map
 * or load a saved one, depending on saveBut.isSave. Slot labels come from
 * ProcessController.freeModelNames.mapInfos and are rebuilt by UpdateUIState at Start and after a
 * deletion. Deleting runs DeleteMap (existence check, confirm dialog) → DeleteConfirm (server
 * request) → DeleteFreeModelMapCallBack → refresh of slot names → AfterRefreshMapNames. deleteSlot
 * carries the slot from the first step to the second. DeleteResult shows while the request runs,
 * DeleteResultMsg shows the outcome, and Confirm hides both.
 */
using LCVR;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreatModelPanel : MonoBehaviour
{
    /// <summary>
    /// 按钮类
    /// </summary>
    public SaveBut saveBut;

    /// <summary>
    /// Slot labels indexed by slot number; UpdateUIState writes indices 0 to 3, so at least four
    /// are needed.
    /// </summary>
    public Text[] texts;

    public GameObject savebg;

    /// <summary>
    /// 存档名字
    /// </summary>
    public string nowName;

    public GameObject DeleteConfirmUI;
    public GameObject DeleteResult;
    public GameObject DeleteResultMsg;
    public Text DeleteResultText;

    /// <summary>
    /// Set by DeleteMap and sent by DeleteConfirm; it keeps its last value until DeleteMap finds
    /// another slot that holds a map.
    /// </summary>
    int deleteSlot;
    private void Awake()
    {
        
    }

    /// <summary>
    /// 返回地图编辑器 初始页面
    /// </summary>
    public void Return()
    {
        SceneManager.LoadScene("Loading");
    }
    /// <summary>
    /// 读取存档信息
    /// </summary>
    public void Start()
    {
        UpdateUIState();
    }
    /// <summary>
    /// 转载 地图列表Map
    /// </summary>
    /// <param name="panelNum">数字对应 按钮挂接情况</param>
    public void ChosePanel(int panelNum)
    {
        // Set when a stored map matches the slot. If it stays false, the loading overlay is
        // dismissed at once because no load was started.
        bool isLoaded = false;
        // Camera height is passed to SaveMap as text.
        string cameraHeight = CameraProjectionFollow.Instance.Y.ToString();

        // nowName must be non-null here. E.g. a 10-character name keeps its first 8 characters; a
        // name of 8 or fewer is kept as is.
        if (nowName.Length > 8)
            nowName = nowName.Substring(0, 8);

        // The cases differ only in the slot string: panelNum 0..3 maps to slot "0".."3", and any
        // other value does nothing.
        switch (panelNum)
        {
            case 0:
                if (saveBut.isSave)
                {
                    MapInfoController.SaveMap(saveBut.le_guiInterface, ObjectPool.ownObject, nowName, AudioController.Instance.ActiveAudioName(), AttributeController.allAttribute, cameraHeight, "0");
                    savebg.SetActive(false);
                }
                else
                {
                    // Loads only when mapInfos lists this slot; LoadMap runs once for each
                    // matching entry.
                    for(int i=0;i< ProcessController.Instance.freeModelNames.mapInfos.Length;++i)
                    {
                        if(ProcessController.Instance.freeModelNames.mapInfos[i].slot == "0")
                        {
                            MapInfoController.LoadMap(saveBut.le_guiInterface, "0");
                            isLoaded = true;
                        }
                    }
                    // This panel hides either way; the LoadingSavePanel overlay then stays up
                    // until its WaitLoading is called.
                    gameObject.SetActive(false);
                    // E.g. choosing an empty slot 0 finds no entry, so WaitLoading is called here
                    // and hides the overlay at once.
                    if (!isLoaded)
                        UnityEngine.Object.FindObjectOfType<LoadingSavePanel>().WaitLoading();
                }
                break;
            case 1:
                if (saveBut.isSave)
                {
                    MapInfoController.SaveMap(saveBut.le_guiInterface, ObjectPool.ownObject, nowName, AudioController.Instance.ActiveAudioName(), AttributeController.allAttribute, cameraHeight, "1");
                    savebg.SetActive(false);
                }
                else
                {

                    for (int i = 0; i < ProcessController.Instance.freeModelNames.mapInfos.Length; ++i)
                    {
                        if (ProcessController.Instance.freeModelNames.mapInfos[i].slot == "1")
                        {
                            MapInfoController.LoadMap(saveBut.le_guiInterface, "1");
                            isLoaded = true;
                        }
                    }
                    gameObject.SetActive(false);
                    if (!isLoaded)
                        UnityEngine.Object.FindObjectOfType<LoadingSavePanel>().WaitLoading();
                }
                break;
            case 2:
                if (saveBut.isSave)
                {
                    MapInfoController.SaveMap(saveBut.le_guiInterface, ObjectPool.ownObject, nowName, AudioController.Instance.ActiveAudioName(), AttributeController.allAttribute, cameraHeight, "2");
                    savebg.SetActive(false);
                }
                else
                {
                    for (int i = 0; i < ProcessController.Instance.freeModelNames.mapInfos.Length; ++i)
                    {
                        if (ProcessController.Instance.freeModelNames.mapInfos[i].slot == "2")
                        {
                            MapInfoController.LoadMap(saveBut.le_guiInterface, "2");
                            isLoaded = true;
                        }
                    }
                    gameObject.SetActive(false);
                    if (!isLoaded)
                        UnityEngine.Object.FindObjectOfType<LoadingSavePanel>().WaitLoading();

                }
                break;
            case 3:
                if (saveBut.isSave)
                {
                    MapInfoController.SaveMap(saveBut.le_guiInterface, ObjectPool.ownObject, nowName, AudioController.Instance.ActiveAudioName(), AttributeController.allAttribute, cameraHeight, "3");
                    savebg.SetActive(false);
                }
                else
                {
                    for (int i = 0; i < ProcessController.Instance.freeModelNames.mapInfos.Length; ++i)
                    {
                        if (ProcessController.Instance.freeModelNames.mapInfos[i].slot == "3")
                        {
                            MapInfoController.LoadMap(saveBut.le_guiInterface, "3");
                            isLoaded = true;
                        }
                    }
                    gameObject.SetActive(false);
                    if (!isLoaded)
                        UnityEngine.Object.FindObjectOfType<LoadingSavePanel>().WaitLoading();
                }
                break;
            default:
                break;
        }
    }

    public void DeleteMap(int slot)
    {
        //检测本地是否存在
        bool isExist = false;
        for (int i = 0; i < ProcessController.Instance.freeModelNames.mapInfos.Length; ++i)
        {
            // Slots are stored as strings and compared as numbers; a slot string that is not an
            // integer makes int.Parse throw FormatException.
            if (int.Parse(ProcessController.Instance.freeModelNames.mapInfos[i].slot) == slot)
                isExist = true;
        }
        //如果存在，提示是否删除
        //如果删除，调用接口删除
        //从进程控制器中重新获取存档信息
        //更新面板
        if (isExist)
        {
            // Remembers the slot for DeleteConfirm; a slot with no saved map never reaches this
            // point, so it gets no dialog and no request.
            deleteSlot = slot;
            DeleteConfirmUI.SetActive(true);
        }
    }
    public void DeleteConfirm()
    {
        // DeleteResult covers the panel while the request runs; the outcome text appears later
        // through DeleteResultMsg.
        DeleteResult.SetActive(true);
        DeleteConfirmUI.SetActive(false);
        // The slot goes to the server as its decimal string, e.g. 2 → "2".
        HttpRequset.Instance.DeleteFreeModelMap(ProcessController.Instance.UserId, deleteSlot.ToString(), DeleteFreeModelMapCallBack);
    }
    public void DeleteCancle()
    {
        DeleteConfirmUI.SetActive(false);
    }
    private void DeleteFreeModelMapCallBack(ResultBase resultBase)
    {
        // On success the local slot list is out of date, so it is fetched again before the labels
        // change. Status -1 shows the failure text at once, and any other status changes nothing.
        if (resultBase.status == 0)
        {
            ProcessController.Instance.GetFreeModelNames(AfterRefreshMapNames);
            Debug.Log("删除存档位成功");
        }
        else if (resultBase.status == -1)
        {
            DeleteResultMsg.SetActive(true);
            DeleteResultText.text = "删除失败";
            Debug.Log("删除存档位失败");
        }
    }
    private void AfterRefreshMapNames(int state)
    {
        if (state == 0)
        {
            DeleteResultMsg.SetActive(true);
            DeleteResultText.text = "删除成功";
            // Rebuilds the labels from the refreshed list, so the deleted slot goes back to the
            // empty label.
            UpdateUIState();
        }
        else if (state == -1)
        {
            DeleteResultMsg.SetActive(true);
            DeleteResultText.text = "删除失败";
        }
    }
    public void Confirm()
    {
        // Hides both layers opened during a deletion.
        DeleteResultMsg.SetActive(false);
        DeleteResult.SetActive(false);
    }
    private void UpdateUIState()
    {
        List<int> existSlot = new List<int>();
        for (int i = 0; i < ProcessController.Instance.freeModelNames.mapInfos.Length; ++i)
        {
            // The slot string picks the label, e.g. slot "3" writes texts[3]; a slot outside
            // 0..texts.Length-1 throws.
            texts[int.Parse(ProcessController.Instance.freeModelNames.mapInfos[i].slot)].text = ProcessController.Instance.freeModelNames.mapInfos[i].name;
            existSlot.Add(int.Parse(ProcessController.Instance.freeModelNames.mapInfos[i].slot));
        }
        // The first loop writes only occupied slots, so this pass resets the rest. E.g. with slots
        // 0 and 3 saved, texts[1] and texts[2] get the empty label.
        for(int i=0;i<4;++i)
        {
            if(!existSlot.Contains(i))
            {
                texts[i].text = "空位";
            }
        }
    }
}
