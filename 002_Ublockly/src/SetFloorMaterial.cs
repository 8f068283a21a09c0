/*
 * Keeps one entry of materials active as the chosen floor, with selectObj pointing at it.
 * nowSprite shows the Image sprite of that entry's parent. Selection turns the new entry on, the
 * old one off, then updates the sprite. Every material object needs a parent with an Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetFloorMaterial : MonoBehaviour
{
    public static SetFloorMaterial _instance = null;
    public static SetFloorMaterial Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SetFloorMaterial>();
            }
            return _instance;
        }
    }

    private int timer;//计时器

    public GameObject[] materials;
    public Button[] buttons;
    public GameObject selectObj;
    public Sprite startSprite;
    public Image nowSprite;
    // Start is called before the first frame update
    void Start()
    {
        //当选择地板材质选择后，避免退出再进入显示别的材质，加一个判断，如果上次选过，显示上次选的，如果没有默认有一个材质显示
        if (selectObj!=null)
        {
            selectObj.SetActive(true);
        }
        else
        {
            // With no preset choice, the last array entry is the default; an empty array throws
            // here.
            materials[materials.Length-1].SetActive(true);
            selectObj = materials[materials.Length - 1];
        }
        nowSprite.sprite = selectObj.transform.parent.GetComponent<Image>().sprite;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnEnable()
    {
        
    }

    //点击草地
    public void OnClick_Grass()
    {
        // The guard matters: selecting the already chosen entry would otherwise turn it on and
        // then straight off. For example, re-clicking materials[0] would leave no floor active.
        if (selectObj != materials[0])
        {
            materials[0].SetActive(true);
            selectObj.SetActive(false);
            selectObj = materials[0];
            nowSprite.sprite = selectObj.transform.parent.GetComponent<Image>().sprite;
        }
    }

    //点击沙滩
    public void OnClickSand()
    {
        if (selectObj != materials[1])
        {
            materials[1].SetActive(true);
            selectObj.SetActive(false);
            selectObj = materials[1];
            nowSprite.sprite = selectObj.transform.parent.GetComponent<Image>().sprite;
        }
    }

    //点击岩石
    public void OnClickScabrock()
    {
        if (selectObj != materials[2])
        {
            materials[2].SetActive(true);
            selectObj.SetActive(false);
            selectObj = materials[2];
            nowSprite.sprite = selectObj.transform.parent.GetComponent<Image>().sprite;
        }
    }

    //通过参数选择
    public void OnClickSelect(int i)
    {
        // Any index outside 0 to materials.Length-1 throws IndexOutOfRangeException.
        if (selectObj != materials[i])
        {
            materials[i].SetActive(true);
            selectObj.SetActive(false);
            selectObj = materials[i];
            nowSprite.sprite = selectObj.transform.parent.GetComponent<Image>().sprite;
        }
    }
}
