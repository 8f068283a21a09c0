/*
 * Switches the bottom bar between object categories. A click on a category button hides the
 * previous button's first child and its background panel. It then shows the clicked button's first
 * child and the panel chosen by the button's GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomUIType : MonoBehaviour
{
    /// <summary>
    /// Background panel currently shown. Start sets it to buttonBG[1], so buttonBG needs at least
    /// two entries, and lastButtomType must be assigned the matching category button in the
    /// Inspector.
    /// </summary>
    private GameObject lastButtomBG;
    public GameObject[] buttonBG;
    public Sprite selectSprite;         //当前选中物体按钮的图片
    public Sprite notSprite;            //上一个物体按钮的图片
    public GameObject lastButtomType;   //最后一个选中的类型物体

    void Start()
    {
        lastButtomBG = buttonBG[1];
    }
    void Update()
    {

    }
    //物体类型按钮的点击事件
    public void OnClick(GameObject obj)
    {
        if (obj == lastButtomType) return;  //如果点击的和上一次一样则退出
        lastButtomType.transform.GetChild(0).gameObject.SetActive(false);
        lastButtomBG.SetActive(false); //将上一个物体类别按钮背景禁用
        obj.transform.GetChild(0).gameObject.SetActive(true); //设置当前物体类别按钮可使用
        // Each known button name maps to a fixed index from 0 to 7 in buttonBG. An unknown name
        // leaves every panel hidden, and lastButtomBG keeps pointing at the panel that was just
        // hidden.
        if (obj.name == "BuildingBut")
        {
            buttonBG[0].SetActive(true); //设置当前物体类别按钮背景可使用
            lastButtomBG = buttonBG[0];
        }
        else if (obj.name == "CharactorBut")
        {
            buttonBG[1].SetActive(true); //设置当前物体类别按钮背景可使用
            lastButtomBG = buttonBG[1];
        }
        else if (obj.name == "PlantBut")
        {
            buttonBG[2].SetActive(true); //设置当前物体类别按钮背景可使用
            lastButtomBG = buttonBG[2];
        }
        else if (obj.name == "VehicleBut")
        {
            buttonBG[3].SetActive(true); //设置当前物体类别按钮背景可使用
            lastButtomBG = buttonBG[3];
        }
        else if (obj.name == "EffectsBut")
        {
            buttonBG[4].SetActive(true); //设置当前物体类别按钮背景可使用
            lastButtomBG = buttonBG[4];
        }
        else if (obj.name == "ShapeBut")
        {
            buttonBG[5].SetActive(true); //设置当前物体类别按钮背景可使用
            lastButtomBG = buttonBG[5];
        }
        else if (obj.name == "AudioBut")
        {
            buttonBG[6].SetActive(true); //设置当前物体类别按钮背景可使用
            lastButtomBG = buttonBG[6];
        }
        else if (obj.name == "TriggerBut")
        {
            buttonBG[7].SetActive(true); //设置当前物体类别按钮背景可使用
            lastButtomBG = buttonBG[7];
        }
        lastButtomType = obj;//设置当前类别按钮为上一次使用的
    }
}
