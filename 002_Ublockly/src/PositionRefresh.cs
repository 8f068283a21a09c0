/*
 * Works as a probe held 500 units above its parent. On each refreshPosition event from UiManager
 * it casts a ray straight down and drops the parent onto the Terrain or City surface it hits. The
 * parent's pitch and roll are cleared on each move.
 */
using UnityEngine;
//控制幽灵物体x，z正交轴上的刷新
public class PositionRefresh : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        UiManager.Instance.refreshPosition += UpdatePosition;
        // The probe keeps this local offset, so it stays 500 units above the parent after each
        // move, and the next ray starts from above the ground again.
        transform.localPosition = new Vector3(0, 500, 0);
    }

   //向下发射射线，找到地形或城市的地面并把父物体放到该位置
    private void UpdatePosition()
    {
        RaycastHit[] hit = Physics.RaycastAll(transform.position, -transform.up);
        for (int i = 0; i < hit.Length; i++)
        {
            // Hits tagged Terrain or City move the parent. A City hit returns at once, but a
            // Terrain hit keeps looping, so a later hit in the array can still replace it.
            if (hit[i].collider.tag == "Terrain" || hit[i].collider.tag == "City")
            {
                transform.parent.eulerAngles = new Vector3(0, transform.parent.eulerAngles.y, 0);
                // The parent is placed 1.5 units below the hit point, and only its yaw is kept.
                transform.parent.position = hit[i].point - Vector3.up*1.5f;
                if (hit[i].collider.tag == "City")
                {
                    return;
                }
            }
        }
    }
    public void OnDestroy()
    {
        // 删掉的物体不再被刷新 (场景卸载时 UiManager 可能已经不在)
        if (UiManager.Instance != null)
            UiManager.Instance.refreshPosition -= UpdatePosition;
    }
}
