/*
 * Countdown on the get-code button: StartTime disables the button, then Update shows the whole
 * seconds left and turns the button back on once 61 seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class VerifyCodeTime : MonoBehaviour {

    Text text;
    Button button;

    float timer;


    bool isTime;

	void Start () {
        text = GetComponentInChildren<Text>();
        button = GetComponent<Button>();
	}
	
	void Update () {
        if (isTime)
        {
            timer += Time.deltaTime;
            int time = (int)(60 - timer);

            text.text = time + "s";
            // Example: at timer 60.5, (int)(-0.5) truncates to 0, so "0s" stays; at 61.0 time is
            // -1 and the button resets.
            if (time < 0)
            {
                isTime = false;
                button.interactable = true;
                text.text = string.Empty;
            }
        }	
	}

    public void StartTime() {
        timer = 0;
        isTime = true;
        button.interactable = false;
    }
}
