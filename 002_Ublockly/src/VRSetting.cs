/*
 * MonoBehaviour that switches the scene between its normal view, a VR view and a first-person view
 * by toggling UI objects and cameras. OnOpenVR and OnCloseVR move the CameraRaycastTool between
 * the right-eye transform and the main camera and show or hide the VR camera. OnOpenFirst saves
 * the camera rig's pose, hides the UI through OnClickOpen and repositions the camera from a
 * downward raycast. OnCloseFirst restores the saved pose and UI, so it relies on a preceding
 * OnOpenFirst. OnPlayBut and OnStopBut hide and show the VR-related buttons while a pooled camera
 * exists.
 */
using System.Collections;
using System.Collections.Generic;
using DORRITOR.Runtime;
using UnityEngine;
using UnityEngine.UI;

public class VRSetting : MonoBehaviour
{
    public GameObject rotateCol;
    public GameObject text;
    public GameObject background;
    public Image web;
    public WebCtrl webCtrl;
    public GameObject diqiu;
    public GameObject zhinanzhen;
    public GameObject returnBG;
    public GameObject bottom;
    public GameObject bottombg;
    public Transform maincamera;
    /// <summary>
    /// startPoint and startRotate hold maincamera's local pose from OnOpenFirst for OnCloseFirst to
    /// restore.
    /// </summary>
    Vector3 startPoint;
    Vector3 startRotate;
    public GameObject earthCollider;
    public Camera[] cameras;
    public Vector3 endpoint;
    bool istrue;
    JiMuBut jiMuBut;
    /// <summary>
    /// Records which UI set OnClickOpen hid, so OnClickClose shows the same one again.
    /// </summary>
    public bool isjimu;


    public GameObject anjian;
    public GameObject VR;

    Vector3 saveRotate;
    public GameObject vrCamera;


    public Terrain terrain;

    /// <summary>
    /// Saved local rotation of the main camera's grandparent, zeroed during first-person view and
    /// restored by OnCloseFirst.
    /// </summary>
    Vector3 rotateX;

    public GameObject BG;
    public GameObject RETURN;
    public GameObject JOY;

    public Transform rightEye;

    public GameObject stop;

    private void Start()
    {
        // The VR camera stays off until OnOpenVR activates it.
        vrCamera.SetActive(false);
        jiMuBut = FindObjectOfType<JiMuBut>(); 
    }



    private void Update()
    {
    }

    public void OnOpenVR()
    {
        Singleton<CameraRaycastTool>.Instance.UpdateCamera(rightEye);
        earthCollider.SetActive(false);

        VR.SetActive(false);

        anjian.SetActive(false);

        StartCoroutine(LoadDevice());

    }

    public void OnCloseVR()
    {
        Singleton<CameraRaycastTool>.Instance.UpdateCamera(Camera.main.transform);
        // During play with a pooled camera, the play-time controls anjian and stop come back
        // instead of the VR button and earth collider.
        if (OperatingButton.Instance.isPlay && ObjectPool.objCamera != null)
        {
            VR.SetActive(false);
            JOY.SetActive(false);
            RETURN.SetActive(false);
            anjian.SetActive(true);
            stop.SetActive(true);
        }
        else
        {
            earthCollider.SetActive(true);
            anjian.SetActive(true);
            VR.SetActive(true);
        }
        EndLoadDevice();
    }

    private void OnClickOpen()
    {
        // An inactive bottombg takes the isjimu branch, hiding background, diqiu and zhinanzhen;
        // otherwise the bottom panel, web image and webCtrl are hidden.
        if (!bottombg.activeSelf)
        {
            text.SetActive(false);
            isjimu = true;
            background.SetActive(false);
            diqiu.SetActive(false);
            zhinanzhen.SetActive(false);
        }
        else
        {
            text.SetActive(false);
            isjimu = false;
            returnBG.SetActive(false);
            bottom.SetActive(false);
            bottombg.SetActive(false);

            web.GetComponent<Image>().enabled = false;

            zhinanzhen.SetActive(false);
            diqiu.SetActive(false);
            webCtrl.Hide();
        }


    }

    private void OnClickClose()
    {
        if (isjimu)
        {
            text.SetActive(true);
            background.SetActive(true);
            diqiu.SetActive(true);
            zhinanzhen.SetActive(true);

        }
        else
        {
            text.SetActive(true);
            returnBG.SetActive(true);
            bottom.SetActive(true);
            bottombg.SetActive(true);
            web.GetComponent<Image>().enabled = true; ;
            zhinanzhen.SetActive(true);
            webCtrl.Show();
        }


    }

    IEnumerator LoadDevice()
    {
        // Outside play, the VR camera is placed 1.5 above the terrain height under the main
        // camera, keeping its x and z; a sample of 10 gives y = 11.5.
        if (!OperatingButton.Instance.isPlay)
            vrCamera.transform.position = new Vector3(Camera.main.transform.position.x, terrain.SampleHeight(Camera.main.transform.position) + 1.5f, Camera.main.transform.position.z);
        vrCamera.SetActive(true);
        yield return null;
    }

    void EndLoadDevice()
    {
        vrCamera.SetActive(false);
    }

    public void OnOpenFirst()
    {
        if (!OperatingButton.Instance.isPlay)
        {


            // The grandparent's rotation is saved before being zeroed so OnCloseFirst can put it
            // back.
            rotateX = Camera.main.transform.parent.parent.localEulerAngles;
            Camera.main.transform.parent.parent.localEulerAngles = Vector3.zero;

            maincamera.GetChild(0).GetComponent<ControllerCamera>().enabled = false;
            maincamera.GetChild(0).GetComponent<CrontrollerCamera1>().enabled = false;

            startPoint = maincamera.localPosition;

            startRotate = maincamera.localEulerAngles;

            OnClickOpen();

            //射线检测 坐标
            Ray ray = new Ray(new Vector3(maincamera.transform.parent.position.x,100, maincamera.transform.parent.position.z), Vector3.down);
            RaycastHit raycastHit;
            // The ray goes straight down from height 100 above the parent's x and z; on a hit the
            // camera goes 17 below the hit point, and on a miss it keeps its position.
            if (Physics.Raycast(ray, out raycastHit))
            {

                MonoBehaviour.print(raycastHit.point);
                maincamera.localPosition = raycastHit.point + new Vector3(0f, -17f, 0f);
            }



            //调整相机角度
            maincamera.localEulerAngles = new Vector3(0f, 0f, 0f);
            anjian.SetActive(true);
        }
    }

    public void OnCloseFirst()
    {
        // The main camera's world position is recorded before the rig is reset.
        endpoint = Camera.main.transform.position;
        //恢复vr视角
        Camera.main.transform.parent.parent.localEulerAngles = rotateX;
        Camera.main.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        Camera.main.transform.localPosition = new Vector3(0f, 0f, 0f);

        maincamera.GetChild(0).GetComponent<ControllerCamera>().enabled = true;
        Camera.main.GetComponent<CrontrollerCamera1>().enabled = true;

        //移动摄像机
        maincamera.localPosition = startPoint;

        maincamera.localEulerAngles = startRotate;

        OnClickClose();

        anjian.SetActive(false);
    }

    public void OnPlayBut()
    {
        // Nothing changes unless a pooled camera exists; OnStopBut shows these same four objects
        // again.
        if (ObjectPool.objCamera != null)
        {
            BG.SetActive(false);
            RETURN.SetActive(false);
            JOY.SetActive(false);
            VR.SetActive(false);
        }
    }

    public void OnStopBut()
    {
        if (ObjectPool.objCamera != null)
        {
            BG.SetActive(true);
            RETURN.SetActive(true);
            JOY.SetActive(true);
            VR.SetActive(true);
        }
    }
}
