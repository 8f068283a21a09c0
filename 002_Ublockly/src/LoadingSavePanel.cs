/*
 * Loading overlay hidden by WaitLoading. WaitLoading fires from the level editor's LoadMoveEvent,
 * or is called directly by CreatModelPanel when there is no map to load.
 */
using LE_LevelEditor.Example;
using UnityEngine;

public class LoadingSavePanel : MonoBehaviour
{
    [SerializeField]
    private GameObject loading;
    [SerializeField]
    private GameObject save;

    private ExampleGame_Editor editor;

    private void Start()
    {
        // Needs an ExampleGame_Editor in the scene; otherwise the subscription in Loading throws.
        editor = FindObjectOfType<ExampleGame_Editor>();
        Loading();
    }

    private void Loading()
    {
        editor.LoadMoveEvent += WaitLoading;
    }

    /// <summary>
    /// 回调函数
    /// 需要等待场景物件加载完成后触发
    /// </summary>
    public void WaitLoading()
    {
        gameObject.SetActive(false);
    }
}
