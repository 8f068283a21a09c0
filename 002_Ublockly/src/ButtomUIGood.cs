/*
 * Adds an entry to the bottom object list when a scene object is created. ReceiveAddMessage reads
 * the object's type from its name, picks one of eight panels in goodPanelBG and widens that panel
 * when needed. It then calls LoadGood, which instantiates a ButtomBG prefab from Resources under
 * the panel and initialises it with the object. Objects whose type matches no case get no entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 环境类型物体生成后加入底部的面板
/// </summary>
public class ButtomUIGood : MonoBehaviour
{
    /// <summary>
    /// 面板数组
    /// </summary>
    public Transform[] goodPanelBG;
    /// <summary>
    /// 模型类别
    /// </summary>
    private string goodType;
    /// <summary>
    /// 模型名字
    /// </summary>
    private string goodName;
    /// <summary>
    /// 显示图片
    /// </summary>
    private string textName;
    /// <summary>
    /// Object being added. ReceiveAddMessage sets it before calling LoadGood, which reads it.
    /// </summary>
    private GameObject goodObj;
    private int bg0;
    private int bg1;
    private int bg2;
    private int bg3;
    private int bg4;
    private int bg5;
    private static Dictionary<string, int> ej;
    // Use this for initialization
    public void Start()
    {
    }

    public void ReceiveAddMessage(GameObject obj)
    {
        // The name must have at least three slash-separated parts, type/label/model, or the
        // indexing below throws.
        string[] tempStr = obj.name.Split('/');
        goodType = tempStr[0];
        goodName = tempStr[2];
        textName = tempStr[1];
        goodObj = obj;
        switch (goodType)
        {
            case "Building":
                // With four or more existing entries, the panel's left offset moves 250 further
                // left before the new entry is added; for example, the fifth and sixth entries
                // widen it by 500 in total. ButtomBG.DeleteObj moves it back by 250 per removal.
                if (goodPanelBG[0].childCount >3)
                {
                    goodPanelBG[0].GetComponent<RectTransform>().offsetMin += new Vector2(-250, 0);
                }
                LoadGood(goodPanelBG[0], false);
                break;
            case "Charactor":
                if (goodPanelBG[1].childCount > 3)
                {
                    goodPanelBG[1].GetComponent<RectTransform>().offsetMin += new Vector2(-250, 0);
                }
                LoadGood(goodPanelBG[1], false);
                break;
            case "Plant":
                if (goodPanelBG[2].childCount > 3)
                {
                    goodPanelBG[2].GetComponent<RectTransform>().offsetMin += new Vector2(-250, 0);
                }
                LoadGood(goodPanelBG[2], false);
                break;
            case "Vehicle":
                if (goodPanelBG[3].childCount > 3)
                {
                    goodPanelBG[3].GetComponent<RectTransform>().offsetMin += new Vector2(-250, 0);
                }
                LoadGood(goodPanelBG[3], false);
                break;
            case "EffectsBut":
                if (goodPanelBG[4].childCount > 3)
                {
                    goodPanelBG[4].GetComponent<RectTransform>().offsetMin += new Vector2(-250, 0);
                }
                LoadGood(goodPanelBG[4], false);
                break;
            case "ShapeBut":
                if (goodPanelBG[5].childCount > 3)
                {
                    goodPanelBG[5].GetComponent<RectTransform>().offsetMin += new Vector2(-250, 0);
                }
                LoadGood(goodPanelBG[5], false);
                break;
            case "AudioBut":
                if (goodPanelBG[6].childCount > 3)
                {
                    goodPanelBG[6].GetComponent<RectTransform>().offsetMin += new Vector2(-250, 0);
                }
                LoadGood(goodPanelBG[6], false);
                break;
            case "Trigger":
                // Trigger objects share panel 7, but those of camera type get the camera prefab
                // instead of the standard one.
                if (goodObj.GetComponent<NameInit>().objType == ObjType.Camera)
                {
                    if (goodPanelBG[7].childCount > 3)
                    {
                        goodPanelBG[7].GetComponent<RectTransform>().offsetMin += new Vector2(-250, 0);
                    }
                    LoadGood(goodPanelBG[7], true);
                }
                else
                {
                    if (goodPanelBG[7].childCount > 3)
                    {
                        goodPanelBG[7].GetComponent<RectTransform>().offsetMin += new Vector2(-250, 0);
                    }
                    LoadGood(goodPanelBG[7], false);
                }
               
                break;

        }
    }
    /// <summary>
    /// 实例化Prefabs中的预设（显示图片、名字等）
    /// </summary>
    /// <param name="obj"></param>
    public void LoadGood(Transform obj,bool isCamera)
    {
        if (isCamera==false)
        {
            // The scene object's NameInit gets its link to the entry before Init runs, and Init
            // splits the object's name to fill in the label and icon.
            GameObject good = (GameObject)Instantiate(Resources.Load("ButtomBG"), obj);
            goodObj.GetComponent<NameInit>().BG = good.GetComponent<ButtomBG>();
            good.GetComponent<ButtomBG>().Init(goodObj);
        }
        else
        {
            // ButtomCameraBG must carry a ButtomBG component, since it is read here in the same
            // way as the standard prefab.
            GameObject good = (GameObject)Instantiate(Resources.Load("ButtomCameraBG"), obj);
            goodObj.GetComponent<NameInit>().BG = good.GetComponent<ButtomBG>();
            good.GetComponent<ButtomBG>().Init(goodObj);
        }
    }
}
