/*
 * Loads the FreeLoading scene when this object is clicked by touch, unless the first touch is over
 * a UI element.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class FreeModel : MonoBehaviour {
    public void OnMouseUpAsButton()
    {
        if (Input.touchCount>0)
        {
            if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
               SceneManager.LoadScene("FreeLoading");
            }
        }
        
    }
}
