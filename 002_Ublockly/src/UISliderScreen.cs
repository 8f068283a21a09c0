/*
 * Turns the first child of all around its local y axis by a finger's horizontal swipe, 1 degree
 * per 8 pixels moved in a frame. With two touches, only the finger recorded by OnEnterDrag turns
 * it. Update clears both flags once no finger touches the screen.
 */
using UnityEngine;



public class UISliderScreen : MonoBehaviour {
    public GameObject all;
    bool istrue;
    bool isSceen;
    Touch touch;
    public UnityEngine.UI.Text text;
    int i;





    void Start () {
		
	}

    void Update()
    {
        if (Input.touchCount == 0)//判断是否手指全部离开屏幕
        {
            istrue = false;
            isSceen = false;

        }
    }
    public void OnEnterDrag()
    {
        if (!istrue)
        {
            // The second finger's id is kept so that a two-finger touch turns by the finger
            // that started the swipe.
            i = Input.touchCount > 0 ? Input.GetTouch(Input.touchCount-1).fingerId : -1;
            istrue = true;
        }


    }
    public void SliderScreen() {
        if (Input.touchCount == 1)
        {
            // For example, a 40-pixel rightward move in one frame turns the child by 5 degrees.
            all.transform.GetChild(0).Rotate(new Vector3(0, Input.GetTouch(0).deltaPosition.x / 8f, 0),Space.Self);
        }
        if (Input.touchCount == 2)
        {
            // If the recorded finger has lifted, no touch matches and nothing turns. Three or more
            // touches are ignored.
            for (int k = 0; k < Input.touchCount; k++)
            {
                if (Input.GetTouch(k).fingerId == i)
                    all.transform.GetChild(0).Rotate(new Vector3(0, Input.GetTouch(k).deltaPosition.x / 8f, 0), Space.Self);
            }
        }
    }
}
