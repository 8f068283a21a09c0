using UnityEngine;
using UnityEngine.UI;
using MyUtility;

public class PlatformChoice : MonoBehaviour
{
    CameraController cameraCon;
    EditorGoods editorGoods;
    public bool issucai;//判断是物体还是素材
    public GameObject TargetGood;
    // Use this for initialization
    void Start ()
    {
        editorGoods = GetComponent<EditorGoods>();
        cameraCon = GetComponent<CameraController>();
	}
 
	
	// Update is called once per frame
    void Update()
    {
    }


}
