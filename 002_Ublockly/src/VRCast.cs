/*
 * Gaze selection for VR. Each frame a ray is cast from image along its forward axis. Staying on a
 * collider named "Play", "Stop" or "Return" for more than two seconds triggers
 * BlocklyUIManager.Play, BlocklyUIManager.Stop or controllervr.OnExit. timer holds the dwell time
 * and drives both fill images as timer / 2, from 0 to 1. After Play or Stop, the buttons swap and
 * the newly shown button's collider stays disabled for two seconds, so the same gaze cannot
 * trigger it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRCast : MonoBehaviour
{
    public Transform image;
    public BlocklyUIManager BlocklyUIManager;
    public GameObject play;
    public GameObject stop;
    public GameObject fanhui;
    public Controllervr controllervr;

    float timer;
    public Image imageleft;
    public Image imageright;
    public Terrain terrain;
    void Start()
    {

    }
    void Update()
    {
        //射线射出方向
        Ray ray = new Ray(image.transform.position, image.forward);
        RaycastHit hit;
        //射线检测
        if (Physics.Raycast(ray, out hit))
        {
            // Logs the hit collider's name on every frame that the ray hits something.
            print(hit.collider.name);
            //进度条增加完后，执行对应方法，再整个执行完后表面进度条值归0
            if (hit.collider.name == "Play")
            {
                // One timer serves all three targets, so moving straight from one named target to
                // another keeps the time already gathered.
                timer += Time.deltaTime;
                imageleft.fillAmount = timer / 2;
                imageright.fillAmount = timer / 2;

                // At 60 fps, passing 2 takes about 120 frames, and the fill reaches 1 around that
                // point.
                if (timer > 2)
                {
                    //触发了开始按钮时执行      
                    stop.GetComponent<BoxCollider>().enabled = false;               
                    BlocklyUIManager.Play();
                    //开始按钮关闭
                    play.SetActive(false);
                    stop.SetActive(true);

                    timer = 0;

                    // OnOpenObjStop re-enables the Stop collider two seconds later.
                    Invoke("OnOpenObjStop", 2f);
                }
            }
            else if (hit.collider.name == "Stop")
            {
                timer += Time.deltaTime;
                if (timer > 2)
                {
                    play.GetComponent<BoxCollider>().enabled = false;
                    BlocklyUIManager.Stop();
                    stop.SetActive(false);
                    play.SetActive(true);
                    timer = 0;
                    Invoke("OnOpenObjPlay", 2f);
                }
            }
            else if (hit.collider.name == "Return")
            {
                timer += Time.deltaTime;
                if (timer > 2)
                {
                    timer = 0;
                    // Return has no cooldown. The reset means it fires once per full two-second
                    // dwell.
                    controllervr.OnExit();
                }

            }
            else
            {
                timer = 0;
            }
        }
        else
        {
            //对进度条归0
            timer = 0;
        }
        // Runs after the branches, so a reset timer empties both fill images in the same frame.
        imageleft.fillAmount = timer / 2;
        imageright.fillAmount = timer / 2; 
    }

    /// <summary>
    /// Both helpers re-enable a collider that was disabled when its button was swapped in.
    /// </summary>
    private void OnOpenObjStop()
    {
        stop.GetComponent<BoxCollider>().enabled = true;     
    }

    private void OnOpenObjPlay()
    {
        play.GetComponent<BoxCollider>().enabled = true;
    }
}
