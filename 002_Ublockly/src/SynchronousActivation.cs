/*
 * Mirrors this object's enabled state onto item: enabling it activates item, and disabling it
 * deactivates item.
 */
using UnityEngine;


/// <summary>
/// 让物体同步激活
/// </summary>
public class SynchronousActivation : MonoBehaviour {

    public GameObject item;

    void Start () {
		
	}
	
	void Update () {
		
	}

    void OnEnable()      //物体开始时激活
    {
        item.SetActive(true);
    }

    void OnDisable()    //物体关闭时关闭
    {
        item.SetActive(false);
    }
}
