/*
 * Shows one object of the character array at a time: Awake hides them all and shows the first, and
 * a button cycles to the next.
 */
using UnityEngine;

public class Swapper1 : MonoBehaviour
{

    public GameObject[] character;
    public int index = 0;
    public Texture btn_tex;

    void Awake()
    {
        foreach (GameObject obj in character)
        {
            obj.SetActive(false);
        }

        character[0].SetActive(true);
    }

    void OnGUI()
    {
        // The 70-pixel button sits flush with the top right screen corner.
        if (GUI.Button(new Rect(Screen.width - 70, 0, 70, 70), btn_tex))
        {
            character[index].SetActive(false);

            index++;

            index %= character.Length;

            character[index].SetActive(true);
        }
    }
}
