/*
 * Pans a target transform so that a given world point ends up under a reference screen point.
 * RecvMessage stores the target, then a raycast from that screen point finds the ground point
 * currently there. The x/z difference is tweened onto the target over 0.5 s with DOTween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MoveTheCamera : MonoBehaviour
{
    LayerMask mask;
    public bool isFullScrene;

    Transform targetObj;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 接收UI中的坐标值
    /// </summary>
    /// <param name="target"></param>
    public void RecvMessage(Transform target,Transform nowPoint)
    {
        this.targetObj = target;
        // Only the x and z of nowPoint are used; the target's height is never changed.
        CalculateDistance(nowPoint.position);
    }


    /// <summary>
    /// 计算物体运动距离:计算两个坐标点 并取出差值
    /// </summary>
    private void CalculateDistance(Vector3 targetPoint)
    {
        //两个坐标点的差值
        Vector2 distance =CalculateCentralPoint(targetPoint);

        StartCoroutine(OnMoveCamera1(distance));
    }

    /// <summary>
    /// 计算摄像机中心点
    /// </summary>
    /// <param name="Point"></param>
    /// <returns></returns>
    private Vector3 CalculateCentralPoint(Vector3 Point)
    {
        Vector2 nowVect = new Vector2(0, 0);
        Vector2 targetVet = new Vector2(Point.x, Point.z);
        // Full screen uses the centre. Otherwise it uses a point one third across and 0.66 up from
        // the bottom, e.g. (640, 712.8) on 1920×1080.
        Vector2 cameraCentre = isFullScrene ? new Vector3(Screen.width / 2, Screen.height / 2) : new Vector3(Screen.width / 3, Screen.height * 0.66f);
        Ray ray = Camera.main.ScreenPointToRay(cameraCentre);
        RaycastHit hit;

        // If the ray hits nothing, nowVect stays at the origin, so the offset becomes the point's
        // absolute x and z.
        if (Physics.Raycast(ray, out hit))
        {
            nowVect = new Vector2(hit.point.x, hit.point.z);
        }
        // The z difference travels in the y component and becomes the Vector2 y at the caller.
        return new Vector3((targetVet - nowVect).x, (targetVet - nowVect).y);
    }

    /// <summary>
    /// 移动摄像机
    /// </summary>
    /// <param name="vector"></param>
    private void OnMoveCamera(Vector2 vector)
    {
        // DOTween.Clear kills every active tween, not only earlier camera moves.
        DOTween.Clear();

        DOTween.To(() => { return targetObj.position; },x => { targetObj.position = x; },
            new Vector3(targetObj.position.x + vector.x, targetObj.position.y,
                targetObj.position.z + vector.y), 0.5f);

    }
    /// <summary>
    /// The coroutine only starts the tween and yields one frame; the tween itself runs on DOTween's
    /// update.
    /// </summary>
    IEnumerator OnMoveCamera1(Vector2 vector)
    {
        DOTween.Clear();

        DOTween.To(() => { return targetObj.position; }, x => { targetObj.position = x; },
            new Vector3(targetObj.position.x + vector.x, targetObj.position.y,
                targetObj.position.z + vector.y), 0.5f);

        yield return null;

    }
}
