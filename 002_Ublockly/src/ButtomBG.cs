/*
 * Drives one entry in the bottom object list: it labels the entry from a scene object's name,
 * refreshes its position and scale readout, toggles selection, preview and renderer visibility,
 * and removes the entry together with its scene object. Init must run first, because it fills
 * _obj, father, the command bar, EditObjects and the camera references that the other methods
 * read. Selection is tracked both by the active highlight image and by isChoose, and the two are
 * flipped together. Audio entries follow a separate path: JieShou supplies the shared banner
 * buttons and the clip, and the play, stop and delete handlers work on those.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ButtomBG : MonoBehaviour
{
    /// <summary>
    /// 是否显示对象
    /// </summary>
    private bool isShow = true;
    /// <summary>
    /// UI下面的图片
    /// </summary>
    public Image active;
    /// <summary>
    /// 显示坐标
    /// </summary>
    public Text _coordinate;
    /// <summary>
    /// 显示名字
    /// </summary>
    public Text _name;
    /// <summary>
    /// 显示坐标、大小
    /// </summary>
    public Text _point;
    /// <summary>
    /// 显示按钮（显示对象）
    /// </summary>
    public Button _showBut;
    /// <summary>
    /// 隐藏按钮（显示对象）
    /// </summary>
    public Button _notShowBut;
    /// <summary>
    /// 删除按钮（显示对象）
    /// </summary>
    public Button _delete;
    /// <summary>
    /// 显示图片
    /// </summary>
    public Image _image;
    /// <summary>
    /// 3D物体
    /// </summary>
    public GameObject _obj;
    /// <summary>
    /// 物体原始材质
    /// </summary>
    private MeshRenderer[] startMesh;
    /// <summary>
    /// 物体材质
    /// </summary>
    private Material m_outlineMaterial;
    /// <summary>
    /// 底部功能池
    /// </summary>
    private BottomCommand bottonBut;
    /// <summary>
    /// 对象池
    /// </summary>
    private EditObjects editObjects;
    /// <summary>
    /// 是否被选中
    /// </summary>
    private bool isChoose;
    /// <summary>
    /// 父物体的Transform
    /// </summary>
    public Transform father;


    #region //声音的需要的变量
    public Button playBut;
    public Button stopBut;
    public Text clipName;
    public Text clipLengh;
    public Button clipDelete;
    /// <summary>
    /// Frame counter for Update. It counts 1 to 5 and is reset to 0 on the fifth frame, so the
    /// readout is rebuilt once every five frames.
    /// </summary>
    private float timer;
    /// <summary>
    /// 自身的脚本
    /// </summary>
    public ItemPanel thisPanel;
    public AttributeController attributeController;
    /// <summary>
    /// banner的播放、停止、添加、删除按钮
    /// </summary>
    private GameObject play1, stop1, add1, sub1;
    /// <summary>
    /// 音频剪辑文件 
    /// </summary>
    private AudioClip audioClip;
    /// <summary>
    /// 音频资源
    /// </summary>
    public AudioSource audioSource;
    #endregion


  
    public BackGroundForCamera forCamera;
    // Use this for initialization
    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {
        // The audio entry has no scene object to report, so only the other entries refresh the
        // readout.
        if (this.name != "BottomAudio")
        {
            timer++;
            if (timer % 5f == 0)
            {
                timer = 0;
            }
            if (timer == 0)
            {
                // Local X and Z are offset by 150.5 and printed to one decimal, followed by the X
                // scale as a percent. For example, a local X of -0.5 shows as 150.0 and a scale of
                // 1.2 shows as 120%.
                float x1 = _obj.transform.localPosition.x + 150.5f;
                float z1 = _obj.transform.localPosition.z + 150.5f;
                _point.text = "(" + x1.ToString("f1") + " ," + z1.ToString("f1") + " )" + "  " + _obj.transform.localScale.x * 100 + "%";

            }
        }
    }
    /// <summary>
    /// 初始化图标（名字、图片）
    /// </summary>
    public void Init(GameObject obj)
    {
        
        attributeController = FindObjectOfType<AttributeController>();
        father = this.transform.parent;
        isShow = true;
        // Both lookups depend on fixed hierarchy positions: the command bar sits four parents
        // above this entry, and EditObjects sits on the main camera's grandparent.
        bottonBut = this.transform.parent.parent.parent.parent.GetComponent<BottomCommand>();
        editObjects = Camera.main.transform.parent.parent.GetComponent<EditObjects>();
        forCamera = GameObject.FindObjectOfType<BackGroundForCamera>() ;
        _obj = obj;

         startMesh = _obj.GetComponentsInChildren<MeshRenderer>();

        // The object name is expected as type/label/...; the label becomes the entry text and the
        // icon loads from Resources at Icon/type/label, so a name without a slash throws here.
        string[] str = _obj.name.Split('/');
        _name.text = str[1];
        _image.sprite = Resources.Load<Sprite>("Icon/" + str[0] + "/" + str[1]);
    }
    /// <summary>
    /// 预览按钮的交互
    /// </summary>
    public void OnClickYuLan()
    {
        if (!OperatingButton.Instance.isPlay)
        {
            // Deselect before isDownLongPrass is set below, because SekectedBut does nothing while
            // that flag is true.
            if (isChoose)
            {
                   SekectedBut();
            }
            forCamera.nowObj = _obj;
            editObjects.nowObj = _obj;
            editObjects.ChangAnGood(-1);
            editObjects.isDownLongPrass = true;
            forCamera.OnClickPreviewBut();
        }
    }
    /// <summary>
    /// 显示物体
    /// </summary>
    public void ShowObj()
    {
        if (active.gameObject.activeSelf==false)
        {
            // Only renderers on layer 9 whose object is not tagged Finish are switched off;
            // renderers tagged Finish or on other layers stay as they are.
            for (int i = 0; i < _obj.GetComponentsInChildren<Renderer>().Length; i++)
            {
                if (_obj.GetComponentsInChildren<Renderer>()[i].gameObject.tag != "Finish" && _obj.GetComponentsInChildren<Renderer>()[i].gameObject.layer == 9)
                {
                    _obj.GetComponentsInChildren<Renderer>()[i].enabled = false;
                }
            }
        }
        else
        {
            for (int i = 0; i < _obj.GetComponentsInChildren<Renderer>().Length; i++)
            {
                if (_obj.GetComponentsInChildren<Renderer>()[i].gameObject.tag != "Finish" && _obj.GetComponentsInChildren<Renderer>()[i].gameObject.layer == 9)
                {
                    _obj.GetComponentsInChildren<Renderer>()[i].enabled = false;
                }
            }
        }
        // The two buttons are swapped so the entry offers the opposite action next.
        _showBut.gameObject.SetActive(false);
        _notShowBut.gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭物体
    /// </summary>
    public void CloseObj()
    {
        // Re-enables every renderer under the object, including those that ShowObj left untouched.
        for (int i = 0; i < _obj.GetComponentsInChildren<Renderer>().Length; i++)
        {
            _obj.GetComponentsInChildren<Renderer>()[i].enabled = true;
        }
        _showBut.gameObject.SetActive(true);
        _notShowBut.gameObject.SetActive(false);
    }

    /// <summary>
    /// 删除物体
    /// </summary>
    public void DeleteObj()
    {
        if (!OperatingButton.Instance.isPlay)
        {

            MonoSingleton<CameraProjectionFollow>.Instance.projection.SetActive(false);
            // Undoes the panel widening done when entries are added. With more than four children,
            // this one included, the left offset moves 250 back; otherwise it is reset to zero.
            if (father.childCount > 4)
            {
                print(0);
                father.GetComponent<RectTransform>().offsetMin += new Vector2(250, 0);
            }
            else
            {
                father.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            }
            // Trigger objects are also unbound from the attribute controller before removal.
            if (_obj.CompareTag("Trigger"))
            {
                attributeController.OnRemoveFather(_obj);
            }

            if (!isChoose) //没有选中的物体直接在按钮栏上删除
            {
                _obj.GetComponent<NameInit>().OnDestroyObj();
                // LoadScene does not place the 3D camera on the MapController grid, so camera
                // objects are not removed from it here either.
                if (_obj.GetComponent<NameInit>().objType != ObjType.Camera)
                {
                    MonoSingleton<MapController>.Instance.RemoveObject(_obj.transform);
                }
                ObjectPool.ListRemoveObject(_obj); //把该物体从对象池（场景的物体列表中，保存有角色的id）中移除
                Destroy(this.gameObject);
            }
            else     //当物体被选中时删除
            {
                // SekectedBut runs first. When the object is active and no long press is flagged,
                // it clears the highlight and calls ExitSelect before the GoodStat entry is
                // removed.
                SekectedBut();
                GoodStat.Instance.DeleteMode(_obj, false);  //把此物体在属性控制器中的字典值删除
                _obj.GetComponent<NameInit>().OnDestroyObj();
                if (_obj.GetComponent<NameInit>().objType != ObjType.Camera)
                {
                    MonoSingleton<MapController>.Instance.RemoveObject(_obj.transform);
                }
                ObjectPool.ListRemoveObject(_obj); //把该物体从对象池（场景的物体列表中，保存有角色的id）中移除
                Destroy(this.gameObject);
            }
        }
    }
    /// <summary>
    /// 选中和未选中，用于显示选中时的框图
    /// </summary>
    public void Selected()
    {
        // Only toggles the highlight and isChoose; unlike SekectedBut, it informs neither
        // EditObjects nor the command bar.
        if (active.gameObject.activeSelf == true)
        {
            isChoose = false;
            active.gameObject.SetActive(false);
            return;
        }
        if (isShow)
        {
            isChoose = true;
            active.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 选中物体的按钮（显示选中的物体）
    /// </summary>
    public void SekectedBut()
    {
        // Nothing changes for an inactive object or during a long press. Deselecting works even in
        // play mode, but selecting requires play mode to be off.
        if (_obj.activeSelf && !editObjects.isDownLongPrass)
        {
            if (active.gameObject.activeSelf == true)
            {
                isChoose = false;
                active.gameObject.SetActive(false);
                editObjects.ExitSelect(_obj, false, false);
                return;
            }
            if (!OperatingButton.Instance.isPlay)
            {
                if (isShow)
                {
                    isChoose = true;
                    active.gameObject.SetActive(true);
                    // Tells the command bar which entry is current, then has EditObjects select
                    // the scene object.
                    bottonBut.QieHuan(this.gameObject);
                    editObjects.ClickGood(_obj, null, false);
                }
            }

        }
    }

    #region //声音物体按钮的功能

    #region //声音的播放、停止、添加、删除功能
    /// <summary>
    /// banner的播放功能
    /// </summary>
    public void OnClickPlay()
    {
        if (!OperatingButton.Instance.isPlay)
        {
            play1.SetActive(false);
            playBut.gameObject.SetActive(false);
            stop1.SetActive(true);
            stopBut.gameObject.SetActive(true);
            // JieShou must have run first, since it creates audioSource and supplies play1, stop1
            // and audioClip.
            audioSource.clip = audioClip; //把声音剪辑文件给声音资源
            audioSource.Play(); //播放声音
            // OnClickStop clears this registration again.
            AudioController.Instance.audioSource = audioSource; //把声音资源的实例传给控制台
        }
    }
    /// <summary>
    /// banner的停止功能
    /// </summary>
    public void OnClickStop()
    {
        if (!OperatingButton.Instance.isPlay)
        {
            play1.SetActive(true);
            playBut.gameObject.SetActive(true);
            stop1.SetActive(false);
            stopBut.gameObject.SetActive(false);
            audioSource.Stop();  //停止声音
            audioSource.clip = null; //把声音剪辑文件设为空
            AudioController.Instance.audioSource = null;
        }

    }
 
    /// <summary>
    /// banner的删除功能
    /// </summary>
    public void OnClickDelete()
    {
        if (!OperatingButton.Instance.isPlay)
        {
            if (audioSource.isPlaying)  //当播放声音的时候先停止
            {
                OnClickStop();
            }
            // With more than three entries, the list's left offset moves 220 back to shrink it.
            if (this.transform.parent.childCount > 3)   //当物体个数大于3时往上缩进
            {
                transform.parent.GetComponent<RectTransform>().offsetMin += new Vector2(220, 0);
               
            }  
          
            
            print("shanchu");
            // Shows the banner's add button again and drops the clip from the active list before
            // the UI list is rebuilt from that list.
            sub1.SetActive(false);
            add1.SetActive(true);
            AudioController.Instance.ActiveAudioClip.Remove(audioClip);
            AudioController.Instance.audioSource = null;
          
            MonoSingleton<BlocklyUIManager>.Instance.RefreshAuidoList(AudioController.Instance.ActiveAudioClip);
            Destroy(this.gameObject);
           
        }
    }
    #endregion
    #region //接收各种声音控件
    public void JieShou(GameObject play2, GameObject stop2, GameObject add2, GameObject sub2, AudioClip audioClip2)
    {
        play1 = play2;
        stop1 = stop2;
        sub1 = sub2;
        add1 = add2;
        audioClip = audioClip2;
        // Each call adds another AudioSource component to this entry.
        audioSource = this.gameObject.AddComponent<AudioSource>();  //添加声音资源
    }
    #endregion
    #endregion
}
