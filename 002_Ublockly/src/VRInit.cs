/*
 * Registers its GameObject as ObjectPool.vrCamera in Start.
 */
using UnityEngine;


/// <summary>
/// VR摄像机初始化
/// </summary>
public class VRInit : MonoBehaviour {

	void Start () {
        ObjectPool.vrCamera = gameObject;

    }
	
	void Update () {
		
	}
}
