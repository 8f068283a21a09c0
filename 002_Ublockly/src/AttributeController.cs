/*
 * Manages a list of attribute names the user types in. A name that passes the checks becomes a row
 * prefab under listBG, is appended to attributeStore, is mapped to its row in attributeObj and is
 * sent to BlocklyUIManager. AddDictionary and DeleteAttribute keep attributeStore, attributeObj
 * and the comma-joined static allAttribute in step. Selecting an object through OnActiveFather
 * shows the frame and sets each row on or off from that object's NameInit.actived list. Start must
 * load the prefabs before any row can be created.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class AttributeController : MonoBehaviour
{
    public InputField inputField;
    public Button addAttribute;     //增加属性按钮
    GameObject itemAttribute;        //设置好的“另一个按钮”
    GameObject attribute;     //克隆出来的“另一个按钮”

    public Transform listBG;
    public TiShi tishi;
    /// <summary>
    /// Static so that other classes, such as SaveSelect, can read it when saving. OnTypeConversion
    /// rebuilds it after every add or delete.
    /// </summary>
    public static string allAttribute = string.Empty;
    public GameObject itemFather;
    public GameObject father;     //克隆出来的父亲按钮
    public Transform attributeList;

    public GameObject frame;
    public GameObject nowObj;
    /// <summary>
    /// Set when a duplicate is found and cleared by OnChangeBool one second later. While it is
    /// true, TextDetection adds nothing.
    /// </summary>
    bool isRepetition;

    /// <summary>
    /// Maps each attribute name to its row object. Names are keys, so they must be unique before
    /// Add. TextDetection checks this, but ReLoad relies on its caller.
    /// </summary>
    private Dictionary<string, GameObject> attributeObj = new Dictionary<string, GameObject>();
    List<string> active = new List<string>();

    public List<string> attributeStore = new List<string>();   //储存属性的字符串
    void Start()
    {
        // Both prefabs come from a Resources folder. AddAttribute clones itemAttribute, so this
        // load must finish before the first add.
        itemAttribute = Resources.Load<GameObject>("Trigger/AttributeBG");
        itemFather = Resources.Load<GameObject>("Trigger/Father");
    }

    void Update()
    {
    }
    public void OnUpdateTriggerInformation(GameObject key, string text, GameObject target)
    {
    }

    /// <summary>
    /// Joins attributeStore with commas and then trims the last character. For example,
    /// ["speed","jump"] builds "speed,jump," and ends as "speed,jump". An empty store leaves
    /// allAttribute empty.
    /// </summary>
    public void OnTypeConversion()
    {
        allAttribute = string.Empty;
        if (attributeStore.Count > 0)
        {
            foreach (string item in attributeStore)
            {
                allAttribute += item + ",";
            }
            //根据索引移除字符串
            allAttribute = allAttribute.Remove(allAttribute.Length - 1, 1);
        }
    }


    public void OnAddFather(GameObject trigger)
    {
        
    }
    public void OnRemoveFather(GameObject trigger)
    {
        
    }
    /// <summary>
    /// First turns every row off. Then it takes the new object's actived list (the same List
    /// instance, not a copy) and turns on each row whose name appears in it. Names in actived that
    /// are not in attributeStore are ignored.
    /// </summary>
    public void OnActiveFather(GameObject trigger)
    {
        for (int i = 0; i < attributeStore.Count; i++)
        {
            attributeObj[attributeStore[i]].GetComponent<Attribute>().Close();
        }
        frame.SetActive(true);
        nowObj = trigger;
        active = nowObj.GetComponent<NameInit>().actived;
        for (int i = 0; i < attributeStore.Count; i++)
        {
            for (int j = 0; j < active.Count; j++)
            {
                if (active[j] == attributeStore[i])
                {
                    attributeObj[active[j]].GetComponent<Attribute>().Open();
                    break;
                }
            }
        }
    }
    public void OnDeActibeFather(GameObject trigger)
    {
        if (frame != null)
        {
            frame.SetActive(false);
        }
    }

    public void OnClickAdd()
    {
        TextDetection(inputField.text);
    }


    /// <summary>
    /// Spaces are stripped before any check, so "my attr" is stored as "myattr". An empty result
    /// shows the shuru hint. The duplicate test is an exact, case-sensitive string comparison.
    /// </summary>
    public void TextDetection(string text)
    {
        string text2 = text.Replace(" ", string.Empty);
        if (text2.Length == 0)
        {
            OpenTiShi("shuru");
        }
        else
        {
            for (int i = 0; i < attributeStore.Count; i++)
            {
                if (attributeStore[i]==text2)
                {
                    OpenTiShi("chongfu");
                    isRepetition = true;
                    // Schedules OnChangeBool to clear isRepetition after one second.
                    Invoke("OnChangeBool", 1);
                    break;
                }
            }
            if (!isRepetition)
            {
                // The order matters. The list first grows by one row height. AddAttribute then
                // sets the attribute field, which AddDictionary, InformationTransfer and
                // OnAddEvent all read.
                OnAddHeight();
                AddAttribute();
                AddDictionary(text2, attribute);
                InformationTransfer(text2);
                OnAddEvent(attribute, attribute.GetComponent<Attribute>());
            }
        }
        // The input field is cleared on every path, including the empty and duplicate cases.
        TextReset();
    }

    /// <summary>
    /// Rebuilds a row for a given name without the empty and duplicate checks and without clearing
    /// the input field.
    /// </summary>
    public void ReLoad(string itemMes)
    {
        OnAddHeight();
        AddAttribute();
        AddDictionary(itemMes, attribute);
        InformationTransfer(itemMes);
        OnAddEvent(attribute, attribute.GetComponent<Attribute>());
    }

    /// <summary>
    /// Each row is 75 units tall. Lowering offsetMin.y by 75 extends the list background down by
    /// one row, and OnSubHeight undoes exactly that.
    /// </summary>
    public void OnAddHeight()
    {
        listBG.GetComponent<RectTransform>().offsetMin -= new Vector2(0, 75);
    }
    public void OnSubHeight()
    {
        listBG.GetComponent<RectTransform>().offsetMin += new Vector2(0, 75);
    }

    /// <summary>
    /// Appends the name, sends the whole list to BlocklyUIManager, rebuilds allAttribute, and only
    /// then maps the name to its row.
    /// </summary>
    public void AddDictionary(string text, GameObject target)
    {
        attributeStore.Add(text);
        //添加属性时 执行刷新事件列表
        MonoSingleton<BlocklyUIManager>.Instance.RefreshTriggerList(attributeStore);
        OnTypeConversion();
        attributeObj.Add(text, target);

    }
    /// <summary>
    /// List.Remove drops only the first matching name and does nothing if the name is absent.
    /// Dictionary.Remove likewise ignores a missing key.
    /// </summary>
    public void DeleteAttribute(string text)
    {
        attributeStore.Remove(text);
        //删除属性时，执行刷新事件列表
        MonoSingleton<BlocklyUIManager>.Instance.RefreshTriggerList(attributeStore);
        OnTypeConversion();
        attributeObj.Remove(text);
    }

    public void TextReset()
    {
        inputField.text = string.Empty;
    }

    public void AddAttribute()
    {
        // Overwrites the attribute field with the new clone. Earlier clones stay reachable only
        // through attributeObj.
        attribute = Instantiate(itemAttribute, listBG);
    }

    public void InformationTransfer(string text)
    {
        Attribute itemAttribute = attribute.GetComponent<Attribute>();
        itemAttribute.attribute.text = text;
        // Gives the row a back-reference to this controller, which the row's Update and Delete
        // depend on.
        itemAttribute.attributeController = GetComponent<AttributeController>();
    }

    public void OpenTiShi(string type)
    {
        //改变预制体的状态
        tishi.gameObject.SetActive(true);
        tishi.OnRecive(type);
    }

    private void OnChangeBool()
    {
        isRepetition = false;
    }

    public void OnAddEvent(GameObject targrt, Attribute attribute)
    {
        attribute.Init();
    }

    public void OnClickActive(GameObject target)
    {
        // Performs the same visibility swap as Attribute.Open and Close, without changing any
        // object's actived list.
        target.GetComponent<Attribute>().active.gameObject.SetActive(true);
        target.GetComponent<Attribute>().noActive.gameObject.SetActive(false);
    }
    public void OnClickDeactivate(GameObject target)
    {
        target.GetComponent<Attribute>().active.gameObject.SetActive(false);
        target.GetComponent<Attribute>().noActive.gameObject.SetActive(true);
    }

    /// <summary>
    /// Removes the name from the store and the dictionary before destroying the row object.
    /// </summary>
    public void OnDelete(GameObject target,string key)
    {
        DeleteAttribute(key);
        Destroy(target);
    }


}
