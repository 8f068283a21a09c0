/*
 * Holds inspector references to a parent object, list background, scrollbar and attribute
 * controller, and its lifecycle methods are all empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddAttribute : MonoBehaviour
{
    public GameObject father;
    public Transform listBG;
    public Scrollbar scrollbar;
    public AttributeController attributeController;
    void Start()
    {

    }
    void Update()
    {

    }

    public void OnEnable()
    {
    }
}
