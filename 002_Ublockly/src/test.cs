using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a string in a UI Text.
/// </summary>
public class test : MonoBehaviour
{
    public Text text;

    // Start is called before the first frame update
    void Start()
    {

    }


    /// <summary>
    /// Replaces the text with s.
    /// </summary>
    public void show(string s)
    {
        text.text = s;
    }
}
