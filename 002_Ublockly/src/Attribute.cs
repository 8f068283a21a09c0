/*
 * One row in the attribute list. Its buttons add or remove the row's text in the current object's
 * NameInit.actived list, or ask the controller to delete the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class Attribute : MonoBehaviour
{
    public Text attribute;
    public Button delete;
    public Button noActive;
    public Button active;
    public GameObject obj;
    public AttributeController attributeController;
    public void Update()
    {
        // Re-reads the controller's nowObj every frame, so Active and NoActive act on whichever
        // object OnActiveFather last selected.
        obj = attributeController.nowObj;
    }
    public void Init()
    {
        delete.onClick.AddListener(Delete);
        // The listeners are crossed: clicking the visible noActive button activates, and clicking
        // the visible active button deactivates. Calling Init a second time would add the
        // listeners again.
        noActive.onClick.AddListener(Active);
        active.onClick.AddListener(NoActive);
    }

    public void Active()
    {
        active.gameObject.SetActive(true);
        noActive.gameObject.SetActive(false);
        obj.GetComponent<NameInit>().actived.Add(attribute.text);
        obj.GetComponent<NameInit>().ZhuanHuan();
    }

    public void NoActive() 
    {
        active.gameObject.SetActive(false);
        noActive.gameObject.SetActive(true);
        obj.GetComponent<NameInit>().actived.Remove(attribute.text);
        obj.GetComponent<NameInit>().ZhuanHuan();

    }

    public void Delete() 
    {
        attributeController.OnDelete(gameObject,attribute.text);
    }

    /// <summary>
    /// Open and Close only swap which button is visible and leave actived alone. OnActiveFather
    /// uses them to show a newly selected object's state.
    /// </summary>
    public void Open()
    {
        active.gameObject.SetActive(true);
        noActive.gameObject.SetActive(false);
        print("开启");
    }
    public void Close()
    {
        active.gameObject.SetActive(false);
        noActive.gameObject.SetActive(true);
    }
}
