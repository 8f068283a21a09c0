using UnityEngine;

public class SizeTest : MonoBehaviour
{
    public RectTransform parent;
    private RectTransform RectTransorm;
    // Start is called before the first frame update
    void Start()
    {
        RectTransorm = this.gameObject.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Resized every frame to follow screen changes. On a 1920x1080 screen this object is
        // 960x1026 and the parent is 1152x1047.6.
        RectTransorm.sizeDelta = new Vector2(Screen.width * 0.5f, Screen.height * 0.95f);
        if (parent != null)
        {
            parent.sizeDelta = new Vector2(Screen.width * 0.6f, Screen.height * 0.97f);
        }
    }
}
