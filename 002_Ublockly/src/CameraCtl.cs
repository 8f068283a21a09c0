/*
 * Moves and spins the GameObject this script sits on while keys are held, easing motion in and
 * out. Q sets inMove and W sets inRotate; Update then calls Move and Rotate every frame with fixed
 * values, so both ease even after the key is released. Move sets the target each held frame and
 * lerps toward it. Rotate spins at a fixed step, then decays that step to zero.
 */
using UnityEngine;

public class CameraCtl : MonoBehaviour
{
    public bool inMove;
    public bool inRotate;

    public Vector3 targetPos;
    public Vector3 initinalRotate;
    public float rotateAngle;

    private void Awake()
    {
        targetPos = transform.position;
        initinalRotate = transform.forward;
        rotateAngle = 0;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            inMove = true;
        }
        if (Input.GetKeyUp(KeyCode.Q))
        {
            inMove = false;
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            initinalRotate = transform.forward;
            inRotate = true;
        }
        if (Input.GetKeyUp(KeyCode.W))
        {
            inRotate = false;
        }
        Move(this.gameObject, Vector3.up, 5, 1);
        Rotate(this.gameObject, this.gameObject.transform.up, 2, 10);
    }

    public void Move(GameObject obj, Vector3 targetDir, float moveSpeed, float bufferValue)
    {
        if (inMove)
        {
            //目标方向
            targetPos = obj.transform.position + targetDir * bufferValue;
            print(targetDir);
        }
        // With moveSpeed 5 and deltaTime 0.02 the lerp factor is 0.1, so each frame covers a tenth
        // of the remaining gap.
        obj.transform.position = Vector3.Lerp(obj.transform.position, targetPos, Time.deltaTime * moveSpeed);
    }

    public void Rotate(GameObject obj, Vector3 axis, float rotateSpeed, float bufferValue)
    {
        if (inRotate)
        {
            obj.transform.Rotate(axis, rotateSpeed);
            rotateAngle = rotateSpeed;
        }
        else
        {
            // On release, rotateAngle starts at rotateSpeed and decays. With bufferValue 10 and
            // deltaTime 0.02 the factor is 0.2, giving steps of 2, then 1.6, then 1.28 degrees, so
            // the spin slows instead of stopping dead.
            rotateAngle = Mathf.Lerp(rotateAngle,0, Time.deltaTime * (bufferValue));
            obj.transform.Rotate(axis, rotateAngle);
        }
    }
}
