/*
 * Shows one object of the character array at a time: Awake hides them all and shows the first, and
 * a button cycles to the next.
 */
using UnityEngine;

public class Swapper6 : MonoBehaviour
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
        if (GUI.Button(new Rect(Screen.width - 220, 0, 70, 70), btn_tex))
        {
            character[index].SetActive(false);

            index++;

            // The modulo sends index back to 0 after the last object.
            index %= character.Length;

            character[index].SetActive(true);
        }
    }
}
