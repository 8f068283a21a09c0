using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tile for one placeable prefab. The click handler is currently empty.
/// </summary>
public class ButtonBG : MonoBehaviour
{
    /// <summary>
    /// 获得要生成的预设
    /// </summary>
    public GameObject bandObj;
    /// <summary>
    /// 预设的名字
    /// </summary>
    public string bandName;
    /// <summary>
    /// 预设的类型
    /// </summary>
    public string bandType;
    /// <summary>
    /// 预设显示的图片
    /// </summary>
    public Image goodBG;//显示图片
    /// <summary>
    /// 预设显示的文字
    /// </summary>
    public Text text;
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    void Update()
    {
    }

    /// <summary>
    /// 创建、初始化预设父物体的名字、类型展示图片
    /// </summary>
    public void Init(GameObject obj, string name, string type)
    {
        bandName = name;
        bandObj = obj;
        bandType = type;
        // The icon path is Icon/type/name. A missing sprite leaves the image blank.
        goodBG.sprite = Resources.Load<Sprite>("Icon/"+type+"/"+name);
    }
    /// <summary>
    /// 按钮的点击事件
    /// </summary>
    public void OnClick()
    {
    }
}
