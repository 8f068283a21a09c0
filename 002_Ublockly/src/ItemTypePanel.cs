/*
 * Toggles one library tab. OperatingButton receives the click and calls JudgeState on the new and
 * the previous tab. JudgeState picks StateEnter or StateExit from _State and runs it through
 * Invoke by name, showing or hiding the tab's item panel and its first child.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

public class ItemTypePanel : MonoBehaviour
{
    public GameObject item;
    private bool _State;

    // Use this for initialization
    void Start()
    {
        //绑定事件
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 绑定物体标签页
    /// </summary>
    public void OnClick()
    {
        //接受标签页点击方法
        OperatingButton.Instance.OnItemTypeClick(gameObject);
       
    }

    //标签页状态入口
    void StateEnter()
    {
        _State = true;
        //子物体UIpanelPrefab和遮罩检测开始
        item.gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(true);

        //绑定操作方式
        switch (name)
        {
            // The match is on the GameObject's exact name; a tab whose name has no case still
            // opens but leaves the object type state unchanged.
            case "Charactor_But":
                OperatingButton.Instance.ReceivingModeAndUploading("SelectObjectTypeState", "Charactor");
                break;
            case "Building_But":
                OperatingButton.Instance.ReceivingModeAndUploading("SelectObjectTypeState", "Building");
                break;
            case "Plant_But":
                OperatingButton.Instance.ReceivingModeAndUploading("SelectObjectTypeState", "Plant");
                break;
            case "Vehicle_But":
                // This string must stay exactly as written to match the case in
                // ReceivingModeAndUploading, which maps it to the Vehicle state; any other value
                // is ignored there.
                OperatingButton.Instance.ReceivingModeAndUploading("SelectObjectTypeState", "Vechicle");
                break;
            case "Audio_But":
                OperatingButton.Instance.ReceivingModeAndUploading("SelectObjectTypeState", "Audio");
                break;
            case "Trigger_But":
                OperatingButton.Instance.ReceivingModeAndUploading("SelectObjectTypeState", "Trigger");
                break;
        }
    }


    //标签页状态出口
    void StateExit()
    {
        _State = false;
        //子物体UIpanelPrefab和遮罩检测消除
        item.gameObject.SetActive(false);
        transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// //判断状态
    /// </summary>
    public void JudgeState()
    {
        //状态（true或者false）
        string method = _State ? "StateExit" : "StateEnter";
        //调用数组，延时启用
        Invoke(method, 0);
    }
}
