/*
 * Enables the device gyroscope and, every frame, slerps this object's rotation 20% of the way
 * toward the gyroscope attitude, a low-pass filter that smooths sensor jitter.
 */
using UnityEngine;

public class VRCameraRotate : MonoBehaviour
{ 
	//陀螺仪滤波
	//低通滤波
	//0.2
	const float lowPassFilterFactor=0.2f;

	protected void Start()
	{
        //开启陀螺仪
        Input.gyro.enabled=true;
	    Vector3 grativy= Input.gyro.gravity;
	    Vector3 rotation= Input.gyro.rotationRate;
	    Vector3 rotatinUnbiased= Input.gyro.rotationRateUnbiased;
		
		Input.gyro.updateInterval=0.1f;
	    Vector3 userAcceleration= Input.gyro.userAcceleration;


    }

	protected void Update()
	{
	    transform.rotation=Quaternion.Slerp(transform.rotation,Input.gyro.attitude,lowPassFilterFactor);
	        
    }
}
