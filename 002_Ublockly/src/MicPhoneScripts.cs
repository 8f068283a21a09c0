/*
 * Runs a voice-recording object. Awake names it after the current time and turns on UI mode. Start
 * hides the BGM object, wires seven buttons to the panel steps, and skips straight to confirm if
 * the AudioSource already has a clip. After a confirm or reset, State becomes 2. Holding the left
 * mouse button then records from the default microphone, up to about 19 seconds, into the
 * AudioSource. Five seconds after Start, the object becomes a fixed level-editor object.
 */
using UnityEngine;
using UnityEngine.UI;
using LE_LevelEditor.Core;

public class MicPhoneScripts : MonoBehaviour
{

    /// <summary>
    /// Start reads button indexes 0 to 6, and the methods read Panel indexes 0 to 2, so both arrays
    /// must be at least that long.
    /// </summary>
    public Button[] button = { };
    public GameObject[] Panel = { };
    public GameObject UI;
    public Transform ice;
    public Slider countDown;

    private AudioSource audioSource;
    private float Lenge;
    private GameObject BGM;
    private AudioClip clip;

    /// <summary>
    /// 0：播放结束
    /// 1：播放中
    /// 2：录制中
    /// </summary>
    private int State;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        UiManager.isUiMode = true;
        System.DateTime d = System.DateTime.Now;
        string dat = d.ToString();
        // Removes '/', spaces and ':' from the culture-dependent date string to make a compact
        // object name.
        dat = dat.Replace("/", "").Replace(" ", "").Replace(":", "");
        name = dat;
    }

    private void Start()
    {
        BGM = GameObject.Find("BGM");
        BGM.SetActive(false);
        button[0].onClick.AddListener(Confirm_1);
        button[1].onClick.AddListener(Cancel_1);
        button[2].onClick.AddListener(PressOn);
        button[3].onClick.AddListener(Confirm_2);
        button[4].onClick.AddListener(Cancel_1);
        button[5].onClick.AddListener(Reset);
        button[6].onClick.AddListener(PlayRecord);
        // An existing clip is treated as a finished recording. The UI is closed and Lenge takes
        // the clip's length, so playback timing and the countdown match it.
        if (audioSource.clip != null)
        {
            Confirm_2();
            Lenge = audioSource.clip.length;
        }

        // After five seconds the object is registered with the level editor, and moving, rotating
        // and scaling are turned off.
        Invoke("ObjSet", 5);
    }

    void ObjSet()
    {
        // 为该对象添加组件
        LE_Object lE_Object = gameObject.AddComponent<LE_Object>();

        //配置其属性
        lE_Object.IconPath = "ObjectIcons/Decoration/JapaneseMaple";
        lE_Object.IsMovable = false;
        lE_Object.IsRotatable = false;
        lE_Object.IsScaleable = false;
    }

    private void Update()
    {
        ice.LookAt(Camera.main.transform);
        if (State == 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                StartRecord();
            }
            if (Input.GetMouseButton(0))
            {
                // Lenge counts seconds while the button is held and is also used as the playback
                // length.
                Lenge += Time.deltaTime;
            }

            // Recording stops at 19 seconds, before the 20-second clip set in StartRecord runs
            // out.
            if (Lenge >= 19)
            {
                StopRecord();
                Accomplish();
            }
            if (Input.GetMouseButtonUp(0))
            {
                StopRecord();
                Accomplish();
            }
        }
        // The countdown goes from 1 down toward 0. For example, Lenge 5 gives (20 - 5) / 20 =
        // 0.75, and Lenge 19 gives 0.05.
        countDown.value = (20 - Lenge) / 20;
    }


    void Confirm_1()
    {
        Panel[0].SetActive(false);
        Panel[1].SetActive(true);
        // State becomes 2 only after 0.5 s, so mouse input in that interval does not start a
        // recording.
        Invoke("Wait", 0.5f);
    }
    void Cancel_1()
    {
        Destroy(gameObject);
        UiManager.isUiMode = false;
        BGM.SetActive(true);
    }
    void PressOn()
    {

    }
    void Accomplish()
    {
        Panel[1].SetActive(false);
        Panel[2].SetActive(true);
        // State 0 ends the recording checks in Update until Reset or Confirm_1 sets State back to
        // 2.
        State = 0;
    }
    void Confirm_2()
    {
        Destroy(UI);
        UiManager.isUiMode = false;
        BGM.SetActive(true);
    }
    void Reset()
    {
        // Lenge is zeroed so the next recording gets the full time and the countdown starts full.
        Lenge = 0;
        Panel[2].SetActive(false);
        Panel[1].SetActive(true);
        Invoke("Wait", 0.1f);
    }

    void Wait()
    {
        State = 2;
    }

    void Play()
    {
        PlayRecord();
    }

    public void StartRecord()
    {
        if (Microphone.devices.Length <= 0)
        {     //判断是否有麦克风设备
            return;
        }
        // Any recording already running on the default device is ended first. Start then records
        // from it without looping, for 20 seconds at 8000 Hz.
        Microphone.End(null);
        clip = Microphone.Start(null, false, 20, 8000);          // 录取时间20秒
    }

    public void StopRecord()
    {
        // If nothing is recording, for example because there is no microphone, the object is
        // removed and the BGM and normal mode come back.
        if (Microphone.IsRecording(null))
        {
            Microphone.End(null);
            audioSource.clip = clip;
        }
        else
        {
            BGM.SetActive(true);
            UiManager.isUiMode = false;
            Destroy(gameObject);
        }

    }
    public void PlayRecord()
    {
        // Playback starts only when nothing is playing, and it is stopped one second after the
        // recorded length.
        if (!audioSource.isPlaying && !audioSource.isPlaying)
        {
            audioSource.Play();
            Invoke("Stop", Lenge + 1f);
        }
    }
    void Stop()
    {
        audioSource.Stop();
    }
}
