/*
 * Drives one entry of the object or audio library. Object entries are filled by Init, and a click
 * is forwarded to OperatingButton, which calls JudgeState to highlight or clear the entry. On
 * highlight, EnterState publishes the item's path and name through static fields. Audio entries
 * are filled by AudioInit and handle preview playback, plus a bar added to a shared bottom list.
 * Each add or remove updates AudioController's active-clip list and BlocklyUIManager's audio list.
 */
using System;
using System.Collections.Generic;
using System.Security;
using DG.Tweening;
using LE_LevelEditor.Core;
using LE_LevelEditor.Serializing;
using LE_LevelEditor.Serializing.JSONNodes;
using LE_LevelEditor.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemPanel : MonoBehaviour
{
    [SerializeField]
    private Image _ice;
    [SerializeField]
    private Text _name;
    /// <summary>
    /// True while this entry is highlighted; only EnterState and ExitState change it, and
    /// JudgeState reads it to pick which of the two to run.
    /// </summary>
    [HideInInspector]
    public bool  _state;
    public ObjType objType;
    /// <summary>
    /// 获取的物体名字
    /// </summary>
    public static GameObject NowObject;
    /// <summary>
    /// 显示高亮显示的图片
    /// </summary>
    public Image image;
    /// <summary>
    /// 传递给editobj的物体路径和名字
    /// </summary>
    public static string objName;
    /// <summary>
    /// These three statics are overwritten by every EnterState call on any panel, so they describe
    /// the most recently highlighted entry.
    /// </summary>
    public static string objPath;
    public static string objname;

    public AudioClip audioClip;
    public GameObject play;
    public GameObject stop;
    public Text clipName;
    public Text clipDis;
    public Text clipLengh;
    public GameObject add;
    public GameObject sub;
    public GameObject bottomAudio;
    public GameObject bottomAudioFather;
    public AudioSource audioSource;
    /// <summary>
    /// Set by OnClickAdd to the added bar; once OnClickSub destroys that bar, Unity's overloaded
    /// null check makes this compare equal to null, so play and stop skip the bar's button.
    /// </summary>
    ButtomBG buttomBG;
    public string ID;
    public JiMuBut jiMuBut;
    public Return returnl;
    void Start()
    {

    }
    private void Update()
    {
      
    }
    //用来初始化物体信息
    /// <summary>
    /// 物体初始化
    /// </summary>
    /// <param name="ice">物体种类</param>
    /// <param name="name">物体名字</param>
    public void Init(string ice, string name, string type,string id)
    {
        // 物体种类和名字传进去
        // 用替换的方式添加图片
        _ice.sprite = Resources.Load<Sprite>("Icon/" + ice +"/"+ name);

        //图片名字赋值给显示的名字
        _name.text = name;
        //添加状态
       objType=(ObjType)Enum.Parse(typeof(ObjType),type);

        // The type string must exactly match an ObjType member name, or Enum.Parse throws before
        // ID is stored and the click listener is bound; each Init call adds another listener, so a
        // second call makes one click reach OnClick twice.
        ID = id;
        //绑定事件（点击事件）
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    /// <summary>
    /// 添加点击事件，在这里传递OperatingButton的值操作状态转换
    /// </summary>
    public void OnClick()
    {
        // 接受点击类型的状态，得到当前物体的状态（种类）
        OperatingButton.Instance.OnElementTypeClick(gameObject);
    }

    //物体入口，鼠标指针进入状态
    void EnterState()
    {
        // This local shadows the objType field; categories without a case, such as Audio or Null,
        // leave it null, and C# concatenates null as empty, so objPath becomes just the GameObject
        // name.
        string objType = null;
        _state = true;

       
        image.gameObject.SetActive(true);
        OperatingButton.Instance.ReceivingModeAndUploading("SelectUIState", "Model");

        switch (StateManager.selectObjectTypeState)
        {
            case StateManager.SelectObjectTypeState.Charactor:
                objType = "Charactor/";
                
                break;
            case StateManager.SelectObjectTypeState.Building:
                objType = "Building/";

            
                break;
            case StateManager.SelectObjectTypeState.Plant:
                objType = "Plant/";

              
                break;
            case StateManager.SelectObjectTypeState.Vehicle:
                objType = "Vehicle/";

               
                break;
            case StateManager.SelectObjectTypeState.Effects:
                objType = "Effects/";

              
                break;
            case StateManager.SelectObjectTypeState.Shape:
                objType = "Shape/";
                break;
            case StateManager.SelectObjectTypeState.Trigger:
                objType = "Trigger/";
                break;
        }
        // name is the GameObject's name, which ReadText sets from the record's third field, while
        // _ice.sprite.name is the icon name given to Init; with category Building, icon House,
        // object name H01 and type T, objPath is Building/H01 and objName is Building/House/H01/T.
        objPath = objType + name;
        objName = objType + _ice.sprite.name + "/" + name+"/"+this.objType.ToString() ;
        objname = name;
    }
    //物体出口，鼠标指针离开状态
    void ExitState()
    {
        _state = false;
       image.gameObject.SetActive(false);
    }

    public void JudgeState()
    {
        // EnterState and ExitState are looked up by name through Invoke, so renaming either breaks
        // this toggle without a compile error.
        string method = _state ? "ExitState" : "EnterState";

        Invoke(method, 0);
    }
    //播放方法
    public void OnClickPlay()
    {
        // Without a clip nothing happens; otherwise the source is registered as AudioController's
        // current audioSource, and OnClickStop clears it again.
        if(audioClip!=null)
        {
            audioSource.clip = audioClip;
            audioSource.Play();
            stop.SetActive(true);
            play.SetActive(false);
            if(buttomBG!=null)
            {
                buttomBG.playBut.gameObject.SetActive(false); }
            AudioController.Instance.audioSource = audioSource;
        }
        
    }
    public void OnClickStop()
    {
        audioSource.Stop();
        audioSource.clip = null;
        stop.SetActive(false);
        play.SetActive(true);
        if (buttomBG != null)
        {
            
                buttomBG.playBut.gameObject.SetActive(true); }
        AudioController.Instance.audioSource = null;
    }
    public void OnClickAdd()
    {
        add.SetActive(false);
        sub.SetActive(true);
       
            bottomAudio = Instantiate(Resources.Load<GameObject>("BottomAudio"), bottomAudioFather.transform);
        // Instantiate appends (Clone), seven characters, to the name; cutting them turns
        // BottomAudio(Clone) back into BottomAudio.
        bottomAudio.name = bottomAudio.name.Substring(0, bottomAudio.name.Length - 7);
         bottomAudio.SetActive(true);
                // Once the parent holds more than three bars, each added bar widens it by 220 to
                // the left.
                if ( bottomAudioFather.transform.childCount >3)
                {
                    bottomAudioFather.GetComponent<RectTransform>().offsetMin += new Vector2(-220, 0);
            }
      
            bottomAudio.GetComponent<ButtomBG>().JieShou(play, stop, add, sub, audioClip);
        print("jiazai");
        AudioController.Instance.ActiveAudioClip.Add(audioClip);
       buttomBG = bottomAudio.GetComponent<ButtomBG>();
        buttomBG.clipName.text = clipName.text;
        buttomBG.clipLengh.text = clipLengh.text;
        buttomBG.thisPanel = this.GetComponent<ItemPanel>();
        BlocklyUIManager.Instance.RefreshAuidoList(AudioController.Instance.ActiveAudioClip);
    }
    public void OnClickSub()
    {
        add.SetActive(true);
        sub.SetActive(false);
        print("shanchu");
        AudioController.Instance.ActiveAudioClip.Remove(audioClip);
        AudioController.Instance.audioSource = null;
        // Checked before Destroy, and Destroy only takes effect at frame end, so with four bars
        // this still counts four and gives back the 220 added when the fourth bar came in.
        if (bottomAudioFather.transform.childCount >3)
        {
         bottomAudioFather.GetComponent<RectTransform>().offsetMin += new Vector2(220, 0);
             
            }
            BlocklyUIManager.Instance.RefreshAuidoList(AudioController.Instance.ActiveAudioClip);
        Destroy(bottomAudio);
 
       
    }
    public void AudioInit(string name,string ms,GameObject father)
    {
        jiMuBut = FindObjectOfType<JiMuBut>();
        returnl = FindObjectOfType<Return>();
        audioSource = gameObject.AddComponent< AudioSource> ();
        audioClip = Resources.Load<AudioClip>("Audios/"+name);
        // If Audios/<name> is not a loadable AudioClip, audioClip is null and reading its name
        // throws here; length shows at most two decimals, so 3.14159 gives 3.14 and 2.0 gives 2.
        clipName.text = audioClip.name;
        clipLengh.text = audioClip.length.ToString("0.##");
        
        clipDis.text = ms;
        bottomAudioFather = father;
    }
   //状态改变颜色，两种颜色相互转换
    Color enterColor = new Color(0.8f, 0.8f, 0.8f, 1f);
    Color exitColor = new Color(1f, 1f, 1f, 1f);

}
