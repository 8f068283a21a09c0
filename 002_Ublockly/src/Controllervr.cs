/*
 * OnExit forwards to veSetting.OnCloseVR, and VRCast calls it after a two-second gaze on Return.
 * The other members hold no logic.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using LapinerTools.uMyGUI;

public class Controllervr : MonoBehaviour
{
    Vector2 scenePoint;
    public VRSetting veSetting;
    public Text text;
    float i;
    bool isdown;
    bool isOne;

    private void Awake()
    {

    }
    void Start()
    {
    }

    void Update()
    {

    }

    public void OnExit()
    {
        veSetting.OnCloseVR();
    }
}
