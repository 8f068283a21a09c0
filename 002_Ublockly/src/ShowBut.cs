/*
 * Toggles a side panel. Each accepted click tweens the given RectTransform and a second camera's
 * viewport over 0.3 seconds, alternating between shown and hidden. isCan blocks further clicks
 * until 0.4 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowBut : MonoBehaviour
{
    private GameObject _obj;
    private Transform zhinanzhen;
    private Camera myCamera;
    private bool isShow = true;
    private bool isCan = true;
    private void Start()
    {
        // The tweened camera sits on the grandparent of the zhinanzhen object referenced by the
        // main camera's ControllerCamera.
        myCamera = Camera.main.GetComponent<ControllerCamera>().zhinanzhen.transform.parent.parent.GetComponent<Camera>();
        _obj = transform.GetChild(0).gameObject;
    }

    private void Update()
    {
    }
    public void OnClick(RectTransform obj)
    {
        if (isCan)
        {
            // DOTween.Clear kills every running tween, not only this panel's.
            DOTween.Clear(false);
            isCan = false;
            if (isShow)
            {
                _obj.SetActive(true);
                // Shown state: the panel moves to x = 340 and the camera viewport starts at x =
                // 0.7. Hidden state: the panel moves to x = -330 and the viewport fills the
                // screen.
                DOTween.To(() => obj.anchoredPosition, x => obj.anchoredPosition = x, new Vector2(340f, 0f), 0.3f);
                DOTween.To(() => myCamera.rect, y => myCamera.rect = y, new Rect(0.7f, 0f, 1f, 1f), 0.3f);
            }
            else
            {
                _obj.SetActive(false);
                DOTween.To(() => obj.anchoredPosition, x => obj.anchoredPosition = x, new Vector2(-330f, 0f), 0.3f);
                DOTween.To(() => myCamera.rect, y => myCamera.rect = y, new Rect(0f, 0f, 1f, 1f), 0.3f);
            }
            // The 0.4 s lock outlasts the 0.3 s tweens, so a click cannot start the reverse move
            // mid-animation.
            Invoke("OnClickEnd", 0.4f);
            isShow = !isShow;
        }
    }

    public void OnClickEnd()
    {
        isCan = true;
    }
}
