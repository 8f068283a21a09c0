/*
 * Gaze control for VR mode. Each frame a ray from cam's forward direction is tested: gazing at a
 * "Point" fills the image over two seconds and then moves this object 4.5 units above the point,
 * while gazing at an "Audio" collider plays its recording once the fill completes. OnEnable places
 * the player at the initial point, or at a raycast fallback. Only the point the player stands on
 * stays hidden, and OnDisable reshows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRPattern : MonoBehaviour
{
    Ray ray;
    private float timer;
    public Transform tra;
    public Camera cam;
    public Image image;

    GameObject lastPoint;
    private void OnEnable()
    {
        if (UiManager.Instance.InitiaPoint != null)
        {
            SetVRPos();
        }
        else
        {
            //打开模式时 没有初始点不会初始化玩家位置的问题
            GameObject go = GameObject.Find("Other/InitialPoint");
            if (go != null)
            {
                UiManager.Instance.InitiaPoint = go;
                SetVRPos();
                return;
            }

            // Fallback when no initial point exists: cast from tra along its forward direction.
            // With no hit, hitTest is default, so the point is the origin with y=0 and the player
            // goes to (0,3,0).
            Ray rayTest = new Ray(tra.position, tra.forward);
            RaycastHit hitTest;
            Physics.Raycast(rayTest, out hitTest);

            var ydepth = hitTest.point.y;
            if (ydepth >= 0f)
            {
                transform.position = hitTest.point + Vector3.up * 3f;
            }
            else
            {
                // Hits below zero height send the player to the fixed spot (-150, 3, -150).
                transform.position = new Vector3(-150f, 3, -150);
            }
        }
    }

    //初始化
    void SetVRPos()
    {
        //设置玩家位置
        transform.position = UiManager.Instance.InitiaPoint.transform.position + Vector3.up * 4.5f;
        //上一个，障碍物隐藏
        lastPoint = UiManager.Instance.InitiaPoint;
        // The initial point is hidden while the player stands on it and becomes lastPoint for the
        // first move.
        lastPoint.SetActive(false);
    }

    private void Update()
    {
        #region 相交点位置
        ray = new Ray(cam.transform.position, cam.transform.TransformDirection(Vector3.forward));
        RaycastHit[] allHit = Physics.RaycastAll(ray);
        // The fill shows the timer as it stood before this frame's increment.
        image.fillAmount = timer;

        // Only the first Point or Audio hit in the array is acted on.
        for (int i = 0; i < allHit.Length; i++)
        {
            if (allHit[i].collider.tag == "Point")
            {
                // Half of deltaTime per frame, so a steady gaze takes two seconds to reach 1.
                timer += Time.deltaTime / 2;
                // The timer returns to 0 after a move, or on a frame whose ray hits no
                // Point or Audio collider.
                if (timer >= 1)
                {
                    transform.position = allHit[i].collider.transform.position + Vector3.up * 4.5f;
                    LastPointShowHide(allHit[i].collider.gameObject);
                    timer = 0;
                }

                return;
            }
            if (allHit[i].collider.tag == "Audio")
            {
                timer += Time.deltaTime / 2;
                if (timer >= 1)
                {
                    // The timer is not reset on this path, so it stays at or above 1 while the
                    // gaze holds.
                    allHit[i].collider.GetComponent<MicPhoneScripts>().PlayRecord();
                }
                return;
            }
        }

        timer = 0;
        #endregion
    }
    //记录上一个点，需要隐藏
    private void LastPointShowHide(GameObject current)
    {
        //当前点隐藏
        current.SetActive(false);
        //上个点显示
        if (lastPoint != null)
        {
            // The previous point is shown again, so only the point the player now stands on is
            // hidden.
            lastPoint.SetActive(true);
        }

        //记录两个点
        lastPoint = current;
    }


    public void OnDisable()
    {
        if (lastPoint != null)
        {
            // Restores the hidden point when the mode is turned off.
            lastPoint.SetActive(true);
        }
    }
}
