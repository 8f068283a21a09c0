/*
 * Holds global UI, selection and edit state as static fields that other code reads directly, as
 * the camera controller does with editState. The lazily created singleton offers only Update
 * methods, which overwrite those statics. Its private constructor leaves Instance as the only way
 * to get an object. Since the fields are static, reading them does not need Instance.
 */
using UnityEngine;



public class StateManager
{

    #region 事件管理中心
    public enum SelectUIState
    {
        Null,
        Terrain,
        Model,
    }
    public enum SelectObjectState
    {
        Null,
        Press,//选择
        LongPress,//导航
    }
    public enum SelectObjectTypeState
    {
        Null,
        Charactor,
        Building,
        Plant,
        Vehicle,
        Effects,
        Shape,
        Audio,
        Trigger
    }
    public enum EditState
    {
        Material,
        BuildingBlock,
    }

    public static StateManager _instance = null;
    public static StateManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Made on first access; every later read returns this same object.
                _instance = new StateManager();
            }
            return _instance;
        }
    }

    public static StateManager.SelectUIState selectUIState = SelectUIState.Null;
    public static StateManager.SelectObjectState selectObjectState = SelectObjectState.Null;
    public static StateManager.SelectObjectTypeState selectObjectTypeState = SelectObjectTypeState.Null;
    /// <summary>
    /// Starts in Material mode, where the camera controller pans only when no item or terrain is
    /// being entered.
    /// </summary>
    public static StateManager.EditState editState = EditState.Material;
    #endregion

    private StateManager()
    {

    }
    #region 全局状态
    /// <summary>
    /// 更新全局状态
    /// </summary>
    /// <param name="uiState"></param>
    public void UpdateUIState(SelectUIState uiState)
    {
        selectUIState = uiState;
    }
    /// <summary>
    /// 更新单双击状态
    /// </summary>
    /// <param name="objState"></param>
    public void UpdateObjectState(SelectObjectState objState)
    {
        selectObjectState = objState;
    }
    /// <summary>
    /// 更新物体种类
    /// </summary>
    /// <param name="objTypeState"></param>
    public void UpdateObjectTypeState(SelectObjectTypeState objTypeState)
    {
        selectObjectTypeState = objTypeState;
    }

    #endregion
}
