using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Shows the splash for two seconds, then loads the scene at build index 1.
        Invoke("JiaZai",2.0f);
    }

    // Update is called once per frame
    void Update()
    {

    }
    void JiaZai()
    {
            SceneManager.LoadScene(1);
        

    }
}
