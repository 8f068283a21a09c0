using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Empty component; it has no behaviour at run time.
/// </summary>
public class TriggerCopyEditor : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
