/*
 * The lifecycle methods and both click handlers are empty, so a click does nothing.
 */
using UnityEngine;

public class OpenFirst : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void OnClickOpen()
    {
    }

    public void OnClickClose()
    {
    }
}
