/*
 * Builds the library UI at startup from the Text/Message3 resource. LoadFile strips tabs and line
 * breaks, splits the text into records on '|' and appends them to category. ShowFile splits each
 * record on '*' and picks a parent by its first field. It then instantiates the item or audio
 * panel prefab under that parent, initializes it, and grows the parent's RectTransform so new rows
 * fit. Start loads both prefabs before LoadFile runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ReadText : MonoBehaviour
{

    private string allMessage_Text = string.Empty;
    /// <summary>
    /// 文本（图书馆信息）存储的种类
    /// </summary>
    public List<string> category = new List<string>();

    public GameObject ItemInformation;
    public GameObject ItemInFormationAudio;
    /// <summary>
    /// 生成物体图书馆的父物体
    /// </summary>
    public Transform[] fathers;
    /// <summary>
    /// 生成物体种类时确定位置
    /// </summary>
    int jianzhu;
    /// <summary>
    /// Per-category counts used only to size the parents; they are never reset, so a second
    /// ShowFile call continues the counts and adds every entry again.
    /// </summary>
    int juese;
    int zhiwu;
    int cheliang;
    int xiaoguo;
    int xingzhuang;
    int shengyin;
    int trigger;
    /// <summary>
    /// 获取的物体图书馆信息实例化的物体
    /// </summary>
    GameObject itemObj;
    /// <summary>
    /// 字符串资源处理
    /// </summary>
    public string[] itemArr;
    /// <summary>
    /// Passed to every audio panel as the parent for the bars its add button creates.
    /// </summary>
    public GameObject audioPanleFather;
    // Use this for initialization
    void Start()
    {
        ObjectPool.Init();
        ItemInFormationAudio = Resources.Load<GameObject>("AudioPanel");
        ItemInformation = Resources.Load<GameObject>("ItemsPanel");
        LoadFile();
    }

    private void LoadFile()
    {
        allMessage_Text = Resources.Load<TextAsset>("Text/Message3").text;
        // Removing tabs and line breaks leaves only the '|' and '*' delimiters to structure the
        // data: A*b*c\r\n|D*e becomes A*b*c|D*e, giving the records A*b*c and D*e. A record whose
        // first field matches no case, such as an empty one after a trailing '|', is skipped by
        // ShowFile.
        string newAllMessage = allMessage_Text.Replace("\t", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
        itemArr = newAllMessage.Split('|');
        for (int i = 0; i < itemArr.Length; i++)
        {
            category.Add(itemArr[i]);
        }
        ShowFile();
    }

    /// <summary>
    /// 图书馆界面显示
    /// </summary>
    public void ShowFile()
    {
        Transform father = null;

        for (int i = 0; i < category.Count; i++)
        {

            // Item records need five fields: category, icon name passed to Init, GameObject name,
            // ObjType name and id; audio records need category, clip name (also used as the
            // GameObject name) and description. A shorter record throws IndexOutOfRangeException.
            string[] newStr = category[i].Split('*');
            switch (newStr[0])
            {
                case "Charactor":
                    father = fathers[0];
                    juese++;

                    // Items sit two to a row, so the parent grows by 220 downward on the first,
                    // third, fifth entry and so on: five plants grow it three times, by 660.
                    if (juese % 2 != 0)
                    {
                        father.GetComponent<RectTransform>().offsetMin += new Vector2(0, -220);
                    }

                    itemObj = Instantiate(ItemInformation, father);
                    itemObj.name = newStr[2];
                    itemObj.GetComponent<ItemPanel>().Init(newStr[0], newStr[1],newStr[3],newStr[4]);
                    break;
                case "Plant":
                    father = fathers[1];
                    zhiwu++;

                    if (zhiwu % 2 != 0)
                    {
                        father.GetComponent<RectTransform>().offsetMin += new Vector2(0, -220);
                    }
                    itemObj = Instantiate(ItemInformation, father);
                    itemObj.name = newStr[2];
                    itemObj.GetComponent<ItemPanel>().Init(newStr[0], newStr[1], newStr[3], newStr[4]);
                    break;
                case "Vehicle":
                    father = fathers[2];
                    cheliang++;

                    if (cheliang % 2 != 0)
                    {
                        father.GetComponent<RectTransform>().offsetMin += new Vector2(0, -220);
                    }
                    itemObj = Instantiate(ItemInformation, father);
                    itemObj.name = newStr[2];
                    itemObj.GetComponent<ItemPanel>().Init(newStr[0], newStr[1], newStr[3], newStr[4]);
                    break;
                case "Building":
                    father = fathers[3];
                    jianzhu++;

                    if (jianzhu % 2 != 0)
                    {
                        father.GetComponent<RectTransform>().offsetMin += new Vector2(0, -220);
                    }
                    itemObj = Instantiate(ItemInformation, father);
                    itemObj.name = newStr[2];
                    itemObj.GetComponent<ItemPanel>().Init(newStr[0], newStr[1], newStr[3], newStr[4]);
                    break;
                case "Effects":
                    father = fathers[4];
                    xiaoguo++;

                    if (xiaoguo % 2 != 0)
                    {
                        father.GetComponent<RectTransform>().offsetMin += new Vector2(0, -220);
                    }
                    itemObj = Instantiate(ItemInformation, father);
                    itemObj.name = newStr[2];
                    itemObj.GetComponent<ItemPanel>().Init(newStr[0], newStr[1], newStr[3], newStr[4]);
                    break;
                case "Shape":
                    father = fathers[5];
                    xingzhuang++;

                    if (xingzhuang % 2 != 0)
                    {
                        father.GetComponent<RectTransform>().offsetMin += new Vector2(0, -220);
                    }
                    itemObj = Instantiate(ItemInformation, father);
                    itemObj.name = newStr[2];
                    itemObj.GetComponent<ItemPanel>().Init(newStr[0], newStr[1], newStr[3], newStr[4]);
                    break;
                case "Audio":
                    father = fathers[6];
                    shengyin++;

                    // The counter is incremented first, so this test passes for every audio entry
                    // and each one adds 130, one panel per row.
                    if (shengyin >0)
                    {
                        father.GetComponent<RectTransform>().offsetMin += new Vector2(0, -130);
                    }
                    itemObj = Instantiate(ItemInFormationAudio, father);
                    itemObj.name = newStr[1];
                    itemObj.GetComponent<ItemPanel>().AudioInit(newStr[1],newStr[2], audioPanleFather);
                    break;
                case "Trigger":
                    father = fathers[7];
                    trigger++;

                    // Trigger and Camera records share fathers[7] and the trigger counter, and as
                    // with audio every entry passes the test, adding 220 each.
                    if (trigger > 0)
                    {
                        father.GetComponent<RectTransform>().offsetMin += new Vector2(0, -220);
                    }
                    itemObj = Instantiate(ItemInformation, father);
                    itemObj.name = newStr[2];
                    itemObj.GetComponent<ItemPanel>().Init(newStr[0], newStr[1], newStr[3], newStr[4]);
                    break;
                case "Camera":
                    father = fathers[7];
                    trigger++;

                    if (trigger > 0)
                    {
                        father.GetComponent<RectTransform>().offsetMin += new Vector2(0, -220);
                    }
                    itemObj = Instantiate(ItemInformation, father);
                    itemObj.name = newStr[2];
                    itemObj.GetComponent<ItemPanel>().Init(newStr[0], newStr[1], newStr[3], newStr[4]);
                    break;
            }
        }
    }
}
