using UnityEngine;

public class BottomCommand : MonoBehaviour
{
    /// <summary>
    /// 底部的物体按键开关
    /// </summary>
    public ButtomUIGood buttomUIGood;
    /// <summary>
    /// 上一个的物体--用来关闭
    /// </summary>
    public GameObject lastObj;
    /// <summary>
    /// 现在的物体
    /// </summary>
    public GameObject newObj;
    /// <summary>
    /// 状态：在激活下状态
    /// </summary>
    public bool isjihuo;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 收到增删查
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="operationType"></param>
    public void ReceiveMessage(GameObject obj, string operationType)
    {
        // Add passes the object to buttomUIGood. Unknown operation names are ignored.
        switch (operationType)
        {
            case "Add":
                buttomUIGood.ReceiveAddMessage(obj);
                break;//Add
            case "Delete":
                SendDeleteMessage();
                break;//Delete
            case "Click":
                SendClickMessage();
                break;//Click
            default:
                break;
        }
    }
    /// <summary>
    /// 发送增加的信息
    /// </summary>
    public void SendAddMessage()
    {
    }
    /// <summary>
    /// 发送删除的信息
    /// </summary>
    public void SendDeleteMessage()
    {
    }
    /// <summary>
    /// 发送点击信息
    /// </summary>
    public void SendClickMessage()
    {
    }
    public void QieHuan(GameObject obj)
    {
        // Selecting the current object again does nothing.
        if (obj != newObj)
        {
            lastObj = newObj;
            newObj = obj;
            // The previous object is skipped on the first switch, when it is null. Otherwise
            // SekectedBut is called on it only while its active marker is showing, and every
            // tracked object must carry ButtomBG.
            if (lastObj != null && lastObj.GetComponent<ButtomBG>().active.gameObject.activeSelf)
            {
                lastObj.GetComponent<ButtomBG>().SekectedBut();
            }
        }
    }
}
