/*
 * Keeps this object at camera3D's local position every frame and records its yaw in Y. OnInit sets
 * the starting yaw. Rotate turns both this object and camera3D by the same quarter-turn step so
 * they stay aligned, then reads the result back into Y.
 */
using UnityEngine;

public class CameraProjectionFollow : MonoSingleton<CameraProjectionFollow>
{
    public GameObject camera3D;
    public GameObject projection;
    public float Y;
    // Use this for initialization
    void Start()
    {
    }
    public void OnInit(float value)
    {
        this.gameObject.transform.localEulerAngles = new Vector3(0, value, 0);
        this.Y = value;
    }
    // Update is called once per frame
    void Update()
    {
        UpdatePoint();


    }
    /// <summary>
    /// 更新点的位置
    /// </summary>
    public void UpdatePoint()//更新点的位置
    {
        if (camera3D != null)
        {
            this.gameObject.transform.localPosition = new Vector3(camera3D.transform.localPosition.x, camera3D.transform.localPosition.y, camera3D.transform.localPosition.z);
        }
    }
    /// <summary>
    /// 专门用来180度反转的
    /// </summary>
    /// <param name="vector"></param>
    public void Rotate(Vector3 vector)
    {
        this.gameObject.transform.localEulerAngles += new Vector3(0, vector.x * 90, 0);
        camera3D.transform.localEulerAngles += new Vector3(0, vector.x * 90, 0);
        // Y is read back from the transform, so it holds Unity's 0–360 form of the angle: turning
        // left from 0 stores 270.
        Y = this.gameObject.transform.localEulerAngles.y;
    }

    public void CloseShow(bool swith)
    {
        projection.SetActive(swith);
    }
}
