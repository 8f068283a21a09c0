/*
 * Handles on-screen editing of a selected object and records each edit for undo. CreatMode loads
 * an edit-handle prefab for the chosen mode, points it at the object and subscribes to its begin,
 * ongoing and end transform events. OnBeginTransform snapshots the pose. OnEndTransform turns the
 * change into an LE_CmdTransformObject for `now` and adds it to UR_CommandMgr. CreatMaterial and
 * DeleteMaterial set the selection color and size UI on the object's NameInit, depending on
 * wangGe.isOpen.
 */
using UnityEngine;
using LE_LevelEditor.Core;
using LE_LevelEditor.Events;
using UndoRedo;
using LE_LevelEditor.Commands;
using LE_LevelEditor;

public class GoodStat : MonoBehaviour
{
    public ObjType objType;

    //物体被点击创建的Move等改变坐标、缩放物体的预设
    [HideInInspector]
    public GameObject now;
    [HideInInspector]
    public GameObject last;
    [HideInInspector]
    public MeshRenderer[] startMesh;
    [HideInInspector]
    public SkinnedMeshRenderer[] startMesh1;
    private Vector3 m_beginTransformPos;
    private Quaternion m_beginTransformRot;
    private Vector3 m_beginTransformLocalScale;
    private LE_ObjectEditHandle m_editHandle;
    private Material m_outlineMaterial;
    private GameObject editHandleGO;
    [HideInInspector]
    public GameObject one;
    [HideInInspector]
    public GameObject two;
    [HideInInspector]
    public NameInit nameInit;
    [HideInInspector]
    public WangGe wangGe;
    
    public static GoodStat _instance;
    /// <summary>
    /// Lazily finds the first GoodStat in the scene and caches it; it stays null if none exists.
    /// </summary>
    public static GoodStat Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GoodStat>();
            }
            return _instance;
        }
    }

    void Start()
    {
        wangGe = FindObjectOfType<WangGe>();
    }

    void Update()
    {
       
    }

   //创建表示物体移动的预设
    public void CreatMode(GameObject obj, LE_EObjectEditMode mode)
    {
        string pp = mode.ToString();
        // The prefab path is "ObjectEditHandle" plus the enum name of the mode, so each mode needs
        // its own prefab under Resources. The handle starts at the object's position and rotation.
        editHandleGO = (GameObject)Instantiate(Resources.Load("ObjectEditHandle" + pp), obj.transform.position, obj.transform.rotation);
        editHandleGO.name = obj.name + pp;
        m_editHandle = editHandleGO.GetComponent<LE_ObjectEditHandle>();
        m_editHandle.Target = obj.transform;

        //执行绑定的改变物体后的方法
        m_editHandle.OnBeginTransform += new System.Action<LE_EObjectEditMode, Transform>(OnBeginTransform);
        m_editHandle.OnEndTransform += new System.Action<LE_EObjectEditMode, Transform>(OnEndTransform);
        m_editHandle.OnTransform += new System.Action<LE_EObjectEditMode, Transform>(OnTransform);

        // one and two keep the newest and previous handle objects; two may already be destroyed.
        two = one;
        one = editHandleGO;

    }

    //删除表示物体移动的预设
    public void DeleteMode(GameObject obj, bool a)
    {
        // Destroys only the handle from the most recent CreatMode call.
        Destroy(editHandleGO);
    }

    /// <summary>
    /// 创建选中物体的轮廓
    /// </summary>
    public void CreatMaterial(GameObject obj)
    {
        nameInit = obj.GetComponent<NameInit>();
        //如果选中的物体有参数就开显示参数的UI
        if (!wangGe.isOpen)
        {
            nameInit.OnChengeColor(Color.white);
            nameInit.goodSizeFather.SetActive(true);
        }
        else
        {
            nameInit.OnChengeColor(Color.white);
        }

        // The outline material is created again on each call and colored green.
        m_outlineMaterial = new Material(Shader.Find("Hidden/LE_SelectionOutlineShader"));
        m_outlineMaterial.color = Color.green;
    }

    /// <summary>
    /// 删除选中物体的轮廓
    /// </summary>
    public void DeleteMaterial(GameObject obj)
    {

        if (obj != null)
        {
            nameInit = obj.GetComponent<NameInit>();
            if (wangGe.isOpen)
            {
                // With the grid open the object is recolored blue and its size UI is left as is;
                // otherwise only the size UI is hidden.
                nameInit.OnChengeColor(Color.blue);
            }
            else
            {

                nameInit.goodSizeFather.SetActive(false);
            }
        }
    }

    //改变物体在地形坐标的脚本
    void OnTransform(LE_EObjectEditMode p_editMode, Transform p_transform)
    {
        // Fires only when something is subscribed. It sends an OBJECT_TRANSFORM change on every
        // transform step, not just at the end.
        if (LE_EventInterface.OnChangeLevelData != null)
        {
            LE_EventInterface.OnChangeLevelData(m_editHandle, new LE_LevelDataChangedEvent(LE_ELevelDataChangeType.OBJECT_TRANSFORM));
        }
    }
    void OnBeginTransform(LE_EObjectEditMode p_editMode, Transform p_transform)
    {
        if (p_transform != null)
        {
            m_beginTransformPos = p_transform.position;
            m_beginTransformRot = p_transform.rotation;
            m_beginTransformLocalScale = p_transform.localScale;
        }

    }

    void OnEndTransform(LE_EObjectEditMode p_editMode, Transform p_transform)
    {
        if (p_transform != null)
        {
            // Position and scale are stored as differences and rotation as the relative turn from
            // the start. For example, moving from (1,0,0) to (3,0,0) gives (2,0,0). The command
            // uses `now`, so `now` must already point at the edited object.
            Vector3 pos = p_transform.position - m_beginTransformPos;
            Quaternion rot = Quaternion.Inverse(m_beginTransformRot) * p_transform.rotation;
            Vector3 scale = p_transform.localScale - m_beginTransformLocalScale;
            LE_CmdTransformObject cmd = new LE_CmdTransformObject(now.GetComponent<LE_LevelEditor.Core.LE_Object>(), pos, rot, scale);
            UR_CommandMgr.Instance.Add(cmd, true);
        }
    }
}
