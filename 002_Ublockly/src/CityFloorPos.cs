using UnityEngine;

/// <summary>
/// 大城市的地板 (City_Floor) 放在哪里: 点到的地面上, 高度为 0 (同建筑), x、z 对齐到整格, 地板块拼得上.
/// </summary>
public class CityFloorPos
{
    public Vector3 pos;

    public CityFloorPos(Vector3 point)
    {
        pos = new Vector3(Mathf.Round(point.x), 0, Mathf.Round(point.z));
    }
}
