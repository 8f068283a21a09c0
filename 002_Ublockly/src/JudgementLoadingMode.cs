/*
 * Picks the start-up mode from ProcessController: without student code it shows choosePanel, with
 * it the panel is hidden. Half a second after Start, it loads the student's map through
 * MapInfoController when a StudentCode exists.
 */
using UnityEngine;
using LE_LevelEditor.UI;

public class JudgementLoadingMode : MonoBehaviour
{
    public GameObject choosePanel;
    public LE_GUIInterface gUIInterface;
    public bool isstudentCode;
    
    public static JudgementLoadingMode _instance = null;
    /// <summary>
    /// The first access after _instance is null looks the component up in the scene; later reads
    /// reuse it.
    /// </summary>
    public static JudgementLoadingMode Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<JudgementLoadingMode>();
            }
            return _instance;
        }
    }
    private void Awake()
    {
        Init();
    }

    private void Start()
    {
        // Invoke calls the method by its name string, so renaming LoadClassScene requires changing
        // this string as well.
        Invoke("LoadClassScene", 0.5f);
    }

    public void Init()
    {
        if (!ProcessController.Instance.IsStudentCode)
        {
            isstudentCode = false;
            choosePanel.SetActive(true);
        }
        else
        {
            isstudentCode = true;
            choosePanel.SetActive(false);
        }
    }


    private void LoadClassScene()
    {
        if (ProcessController.Instance.StudentCode != null)
        {
            MapInfoController.LoadStudentMap(gUIInterface);
        }
    }
}
