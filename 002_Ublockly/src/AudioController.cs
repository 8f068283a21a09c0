/*
 * Keeps one scene-wide AudioController and a list of the clips now active, and stops playback when
 * a UI button is pressed. Instance looks the component up in the scene on first read and caches it
 * in _instance, and the setter lets other code replace it. ActiveAudioName joins the names of
 * ActiveAudioClip with semicolons. Each frame, Update watches for a press over a UI element whose
 * selected object has a Button. It then calls OnClickStop on either ItemPanel or ButtomBG on the
 * audioSource's object, chosen by isjimu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioController : MonoBehaviour
{
    public static AudioController _instance;
    public static AudioController Instance
    {
        get
        {
            if (_instance == null)
            {
                // FindObjectOfType searches the loaded scene; if no such component exists, the
                // getter returns null and searches again on every read.
                _instance = FindObjectOfType<AudioController>();
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    public List<string> ActiveAudio = new List<string>();

    public List<AudioClip> ActiveAudioClip = new List<AudioClip>();

    string audioName;



    public AudioSource audioSource;
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// 获取当前音效中的播放的音效
    /// </summary>
    /// <returns></returns>
    public string ActiveAudioName()
    {
        if (ActiveAudioClip.Count > 0)
        {
            audioName = string.Empty;
            foreach (var item in ActiveAudioClip)
            {
                audioName += item.name + ";";
            }
            // Drops the trailing separator: clips named a and b build "a;b;" and return "a;b". An
            // empty list takes the else branch, so Substring is never reached with an empty
            // string.
            return audioName = audioName.Substring(0, audioName.Length - 1);
        }
        else
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// Picks which component Update stops: true for ItemPanel, false for ButtomBG.
    /// </summary>
    public bool isjimu = true;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))

        {
            if (audioSource != null)
            {
                // With a touch, the first finger's id is tested; without one, -1 stands for the
                // mouse pointer.
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                {
                    GameObject obj = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

                    if (isjimu)
                    {
                        if (obj != null && obj.GetComponent<Button>())
                        {

                            // The audioSource's GameObject must carry an ItemPanel here, or a
                            // ButtomBG in the other branch.
                            audioSource.gameObject.GetComponent<ItemPanel>().OnClickStop();

                        }
                    }
                    else
                    {
                        if (obj != null && obj.GetComponent<Button>())
                        {

                            audioSource.gameObject.GetComponent<ButtomBG>().OnClickStop();

                        }
                    }

                }

            }



        }

    }

}
