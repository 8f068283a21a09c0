/*
 * While the flag is set, Update spins all around its local up axis at 10 degrees per second. After
 * more than 10 seconds, or on a direct StopLuZhi call, it stops VD's recording. Half a second
 * later it asks VD to show the share screen. StartLuZhi also hides the share selection panel.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 开始按钮的点击
/// </summary>
public class StartShare : MonoBehaviour {

    public VideoDirector VD;
    public GameObject selectFenXiang; //选择分享，获取该物体
    public GameObject all;  //旋转的开始物体
    bool istrue;
    float timer;

    void Start () {
        istrue = false;
	}
	
	void Update () {
        if (istrue)
        {
            all.transform.Rotate(Vector3.up * Time.deltaTime * 10f, Space.Self);
            timer += Time.deltaTime;
            if (timer > 10f)
            {
                timer = 0f;
                istrue = false;
                StopLuZhi();
            }
        }
	}

    public void StartLuZhi()
    {
        istrue = true;
        selectFenXiang.SetActive(false);    //选择分享面板关闭
    }

    public void StopLuZhi()
    {
        istrue = false;   //开始按钮停止旋转
        timer = 0f;
        VD.RecStop();   //录制停止
        Invoke("FenXiang", 0.5f);
    }

    void FenXiang()
    {
        VD.ShowShare(); //选择分享界面出现
    }
}
