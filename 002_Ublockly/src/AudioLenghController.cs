/*
 * Drives an Image's fillAmount as a playback progress bar: each frame it divides an AudioSource's
 * current time by its clip length, taking that AudioSource from an ItemPanel on father when this
 * object is named "1", otherwise from a ButtomBG.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioLenghController : MonoBehaviour
{
    private Image image;
    public GameObject father;
    private ItemPanel itemPanel;
    private ButtomBG buttomBG;
    void Start()
    {
        image = GetComponent<Image>();
        if (gameObject.name == "1")
        {
            itemPanel = father.GetComponent<ItemPanel>();
        }
        else
        {
            buttomBG = father.GetComponent<ButtomBG>();
        }
        
    }
    void Update()
    {
        if (gameObject.name == "1")
        {
            // The ratio runs from 0 to 1 as playback advances; for example, 3 s into a 12 s clip
            // gives 0.25.
            image.fillAmount = itemPanel.audioSource.time/itemPanel.audioSource.clip.length;
        }
        else
        {
            image.fillAmount = buttomBG.audioSource.time/buttomBG.audioSource.clip.length;
        }
    }
}
