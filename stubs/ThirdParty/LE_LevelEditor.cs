// Stand-in of the Multiplatform Runtime Level Editor (LE_LevelEditor): the GUI interface's edit modes, the terrain brush acting on the terrain's heights and paint, the level data saved and loaded through its events, objects picked and deleted through the GUI's object edit buttons and given edit handles, transform commands for undo.
using System;
using System.IO;
using System.IO.Compression;
using UndoRedo;
using UnityEngine;
using UnityEngine.EventSystems;
using LE_LevelEditor.Core;
using LE_LevelEditor.Events;

namespace LE_LevelEditor.Core
{
    /// <summary>编辑器的模式 (OnEditModeBtn 的参数): 0 地形, 1 不编辑, 2 物体.</summary>
    public enum LE_EEditMode { TERRAIN = 0, NONE = 1, OBJECT = 2 }

    /// <summary>编辑手柄的种类 (预制体 "ObjectEditHandle" + 名字).</summary>
    public enum LE_EObjectEditMode { MOVE, ROTATE, SCALE }

    /// <summary>编辑器能放、能改的物体: 图标, 能不能移动、旋转、缩放 (不能的就不给那种手柄).</summary>
    public class LE_Object : MonoBehaviour
    {
        public string IconPath { get; set; } = "";
        public bool IsMovable { get; set; } = true;
        public bool IsRotatable { get; set; } = true;
        public bool IsScaleable { get; set; } = true;
    }

    /// <summary>手柄上的一根轴 (0 x, 1 y, 2 z): 按住它拖动改目标.</summary>
    public class LE_ObjectEditHandleCollider : MonoBehaviour
    {
        public int m_axisID;
    }

    /// <summary>
    /// 物体的编辑手柄: 跟着目标; 按住一根轴 (随手柄转过) 拖动, 目标沿这根轴移动 (旋转手柄: 绕轴转, 每单位 45 度; 缩放手柄: 这一轴的缩放).
    /// 开始、每一步、结束各发一次事件.
    /// </summary>
    public class LE_ObjectEditHandle : MonoBehaviour
    {
        public LE_EObjectEditMode m_editMode;
        public Transform Target { get; set; }
        public event Action<LE_EObjectEditMode, Transform> OnBeginTransform;
        public event Action<LE_EObjectEditMode, Transform> OnTransform;
        public event Action<LE_EObjectEditMode, Transform> OnEndTransform;

        LE_ObjectEditHandleCollider dragged;
        Vector3 localAxis, axis;
        float lastAlong;

        void Update()
        {
            if (Target == null) return;
            transform.position = Target.position;
            var cam = Camera.main;
            if (cam == null) return;
            var ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out RaycastHit hit))
            {
                var c = hit.collider.GetComponent<LE_ObjectEditHandleCollider>();
                if (c != null && c.transform.IsChildOf(transform))
                {
                    dragged = c;
                    localAxis = c.m_axisID == 0 ? Vector3.right : c.m_axisID == 1 ? Vector3.up : Vector3.forward;
                    axis = transform.rotation * localAxis;
                    lastAlong = Along(ray);
                    OnBeginTransform?.Invoke(m_editMode, Target);
                }
            }
            else if (dragged != null && Input.GetMouseButton(0))
            {
                float along = Along(ray);
                float delta = along - lastAlong;
                lastAlong = along;
                if (delta != 0)
                {
                    switch (m_editMode)
                    {
                        case LE_EObjectEditMode.MOVE: Target.position += axis * delta; break;
                        case LE_EObjectEditMode.ROTATE: Target.Rotate(axis, delta * 45f, Space.World); break;
                        case LE_EObjectEditMode.SCALE: Target.localScale += localAxis * delta; break;
                    }
                    OnTransform?.Invoke(m_editMode, Target);
                }
            }
            if (dragged != null && Input.GetMouseButtonUp(0))
            {
                dragged = null;
                OnEndTransform?.Invoke(m_editMode, Target);
            }
        }

        /// <summary>轴线 (过手柄) 上离指针射线最近的点, 沿轴的坐标.</summary>
        float Along(Ray ray)
        {
            Vector3 w = transform.position - ray.origin;
            float b = Vector3.Dot(axis, ray.direction);
            float d = Vector3.Dot(axis, w), e = Vector3.Dot(ray.direction, w);
            float denom = 1f - b * b;
            if (Mathf.Abs(denom) < 1e-6f) return lastAlong;
            return (b * e - d) / denom;
        }
    }
}

namespace LE_LevelEditor.Events
{
    public enum LE_ELevelDataChangeType { OBJECT_TRANSFORM }

    public class LE_LevelDataChangedEvent : EventArgs
    {
        public LE_ELevelDataChangeType ChangeType { get; private set; }
        public LE_LevelDataChangedEvent(LE_ELevelDataChangeType changeType) { ChangeType = changeType; }
    }

    /// <summary>保存时: 编辑器把关卡数据 (一段文字) 交给处理者.</summary>
    public class LE_SaveEvent : EventArgs
    {
        public string SavedLevelData { get; private set; }
        public LE_SaveEvent(string savedLevelData) { SavedLevelData = savedLevelData; }
    }

    /// <summary>读取时: 处理者拿到关卡数据后交回编辑器.</summary>
    public class LE_LoadEvent : EventArgs
    {
        readonly Action<string> load;
        public LE_LoadEvent(Action<string> load) { this.load = load; }
        public void LoadLevelData(string levelData) { load(levelData); }
    }

    public static class LE_EventInterface
    {
        public static EventHandler<LE_LevelDataChangedEvent> OnChangeLevelData;
        public static EventHandler<LE_SaveEvent> OnSave;
        public static EventHandler<LE_LoadEvent> OnLoad;
    }
}

namespace LE_LevelEditor.Commands
{
    /// <summary>一次变换 (位置和缩放的差, 旋转的差), 撤销时倒回去.</summary>
    public class LE_CmdTransformObject : UR_ICommand
    {
        readonly LE_Object obj;
        readonly Vector3 position, scale;
        readonly Quaternion rotation;
        public LE_CmdTransformObject(LE_Object p_obj, Vector3 p_position, Quaternion p_rotation, Vector3 p_scale)
        {
            obj = p_obj;
            position = p_position;
            rotation = p_rotation;
            scale = p_scale;
        }
        public bool Execute()
        {
            if (obj == null) return false;
            obj.transform.position += position;
            obj.transform.rotation = obj.transform.rotation * rotation;
            obj.transform.localScale += scale;
            return true;
        }
        public bool Rollback()
        {
            if (obj == null) return false;
            obj.transform.position -= position;
            obj.transform.rotation = obj.transform.rotation * Quaternion.Inverse(rotation);
            obj.transform.localScale -= scale;
            return true;
        }
    }
}

namespace LE_LevelEditor.Serializing
{
}

namespace LE_LevelEditor.Serializing.JSONNodes
{
}

namespace LE_LevelEditor.UI
{
    /// <summary>
    /// 编辑器界面的按钮和滑条接到这里. 地形模式下按住指针, 笔刷在指针下的地面上作用 (半径是笔刷大小, 中心最强, 每秒改变笔刷强度那么多):
    /// 地形编辑 0 升高或降低, 1 向目标高度靠拢, 3 把选中的贴图刷上去. 保存和读取的关卡数据是地形 (高度和贴图).
    /// </summary>
    public class LE_GUIInterface : MonoBehaviour
    {
        LE_EEditMode editMode = LE_EEditMode.NONE;
        int terrainEditMode;
        bool raise = true;
        float brushSize = 5f, brushAmount = 0.2f, targetValue = 0.5f;
        int paintTexture;

        public void OnEditModeBtn(int mode) { editMode = (LE_EEditMode)mode; picking = false; Select(null); }

        // ---- 物体编辑: 界面上的移动/旋转/缩放按钮 ----
        bool picking;
        LE_EObjectEditMode objectEditMode;
        LE_Object selected;
        LE_ObjectEditHandle handle;

        /// <summary>
        /// 物体编辑的手柄 (0 移动, 1 旋转, 2 缩放): 从此点一个编辑器物体就选中它, 给它这种手柄 (物体不许的没有), 点空处放开;
        /// 已选中的换手柄. 再选别的编辑模式 (OnEditModeBtn) 就不再选物体, 放开选中的.
        /// </summary>
        public void OnObjectEditModeBtn(int mode)
        {
            objectEditMode = (LE_EObjectEditMode)mode;
            picking = true;
            Select(selected);
        }

        /// <summary>删掉选中的物体.</summary>
        public void OnSelectedObjectDeleteBtn()
        {
            if (selected == null) return;
            Destroy(selected.gameObject);
            Select(null);
        }

        void Select(LE_Object obj)
        {
            if (handle != null) Destroy(handle.gameObject);
            handle = null;
            selected = obj;
            if (obj == null) return;
            bool allowed = objectEditMode == LE_EObjectEditMode.MOVE ? obj.IsMovable : objectEditMode == LE_EObjectEditMode.ROTATE ? obj.IsRotatable : obj.IsScaleable;
            if (!allowed) return;
            var prefab = Resources.Load<GameObject>("ObjectEditHandle" + objectEditMode);
            handle = Instantiate(prefab, obj.transform.position, obj.transform.rotation).GetComponent<LE_ObjectEditHandle>();
            handle.Target = obj.transform;
        }

        /// <summary>选物体时: 按下的地方是手柄的轴就交给手柄, 是编辑器物体就选中它, 否则放开.</summary>
        void Pick()
        {
            var cam = Camera.main;
            if (cam == null) return;
            LE_Object obj = null;
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                if (hit.collider.GetComponent<LE_ObjectEditHandleCollider>() != null) return;
                obj = hit.collider.GetComponentInParent<LE_Object>();
            }
            if (obj != selected) Select(obj);
        }
        public void OnTerrainEditModeBtn(int mode) { terrainEditMode = mode; }
        public void OnTerrainEditBrushSizeChanged(float value) { brushSize = value; }
        public void OnTerrainEditBrushAmountChanged(float value) { brushAmount = value; }
        public void OnTerrainEditBrushTargetValueChanged(float value) { targetValue = value; }
        public void OnTerrainChangeHeightModeChanged(bool isRaise) { raise = isRaise; }
        /// <summary>贴图列表里选一张 (界面上的贴图按钮).</summary>
        public void OnTerrainPaintTextureChanged(int index) { paintTexture = index; }

        /// <summary>把关卡数据交给保存的处理者.</summary>
        public void OnLevelSaveBtn()
        {
            var terrain = Terrain.activeTerrain;
            // Only the terrain's heights and paint go into the saved text, and placed LE_Object
            // items are neither saved nor restored, unlike the real level editor, which stores the
            // level's objects as well.
            LE_EventInterface.OnSave?.Invoke(this, new LE_SaveEvent(terrain != null ? Serialize(terrain.terrainData) : ""));
        }
        /// <summary>请读取的处理者交回关卡数据, 用它恢复地形 (空的不动).</summary>
        public void OnLevelLoadBtn()
        {
            LE_EventInterface.OnLoad?.Invoke(this, new LE_LoadEvent(data =>
            {
                var terrain = Terrain.activeTerrain;
                if (terrain != null && !string.IsNullOrEmpty(data)) Deserialize(terrain.terrainData, data);
            }));
        }

        void Update()
        {
            if (picking && Input.GetMouseButtonDown(0) && !(EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())) Pick();
            if (editMode != LE_EEditMode.TERRAIN || !Input.GetMouseButton(0)) return;
            if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject()) return;
            var terrain = Terrain.activeTerrain;
            var cam = Camera.main;
            if (terrain == null || terrain.terrainData == null || cam == null) return;
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, 1 << terrain.gameObject.layer)
                && hit.collider.gameObject == terrain.gameObject)
                Brush(terrain, hit.point);
        }

        void Brush(Terrain terrain, Vector3 point)
        {
            var data = terrain.terrainData;
            var local = point - terrain.transform.position;
            float step = brushAmount * Time.deltaTime;
            if (terrainEditMode == 3)
            {
                int res = data.alphamapResolution, layers = data.alphamapLayers;
                float cell = data.size.x / res;
                int x0, z0, w, h;
                Region(local, cell, 0.5f, res - 1, out x0, out z0, out w, out h);
                if (w <= 0 || h <= 0 || paintTexture >= layers) return;
                var map = data.GetAlphamaps(x0, z0, w, h);
                for (int j = 0; j < h; j++)
                    for (int i = 0; i < w; i++)
                    {
                        float f = Falloff(local, (x0 + i + 0.5f) * cell, (z0 + j + 0.5f) * cell);
                        if (f <= 0) continue;
                        float old = map[j, i, paintTexture];
                        float now = Mathf.MoveTowards(old, targetValue, step * f);
                        float rest = 1f - old;
                        for (int l = 0; l < layers; l++)
                            map[j, i, l] = l == paintTexture ? now : rest > 1e-6f ? map[j, i, l] * (1f - now) / rest : (1f - now) / (layers - 1);
                    }
                data.SetAlphamaps(x0, z0, map);
            }
            else
            {
                int res = data.heightmapResolution;
                float cell = data.size.x / (res - 1);
                int x0, z0, w, h;
                Region(local, cell, 0f, res - 1, out x0, out z0, out w, out h);
                if (w <= 0 || h <= 0) return;
                var heights = data.GetHeights(x0, z0, w, h);
                for (int j = 0; j < h; j++)
                    for (int i = 0; i < w; i++)
                    {
                        float f = Falloff(local, (x0 + i) * cell, (z0 + j) * cell);
                        if (f <= 0) continue;
                        if (terrainEditMode == 0) heights[j, i] += raise ? step * f : -step * f;
                        else heights[j, i] = Mathf.MoveTowards(heights[j, i], targetValue, step * f);
                    }
                data.SetHeights(x0, z0, heights);
            }
        }

        /// <summary>笔刷覆盖的格子 (格子中心在 (i + offset) * cell).</summary>
        void Region(Vector3 local, float cell, float offset, int max, out int x0, out int z0, out int w, out int h)
        {
            x0 = Mathf.Clamp(Mathf.FloorToInt((local.x - brushSize) / cell - offset), 0, max);
            z0 = Mathf.Clamp(Mathf.FloorToInt((local.z - brushSize) / cell - offset), 0, max);
            int x1 = Mathf.Clamp(Mathf.CeilToInt((local.x + brushSize) / cell - offset), 0, max);
            int z1 = Mathf.Clamp(Mathf.CeilToInt((local.z + brushSize) / cell - offset), 0, max);
            w = x1 - x0 + 1;
            h = z1 - z0 + 1;
        }

        /// <summary>中心 1, 到笔刷边缘线性降到 0.</summary>
        float Falloff(Vector3 local, float x, float z)
        {
            float d = Mathf.Sqrt((x - local.x) * (x - local.x) + (z - local.z) * (z - local.z));
            return brushSize <= 0 ? 0 : 1f - d / brushSize;
        }

        /// <summary>地形 → 文字: 高度图和贴图权重, 压缩后 base64.</summary>
        static string Serialize(TerrainData data)
        {
            using (var ms = new MemoryStream())
            {
                using (var gz = new GZipStream(ms, CompressionLevel.Optimal, true))
                using (var w = new BinaryWriter(gz))
                {
                    int res = data.heightmapResolution;
                    w.Write(res);
                    foreach (var v in data.GetHeights(0, 0, res, res)) w.Write(v);
                    int ar = data.alphamapResolution, layers = data.alphamapLayers;
                    w.Write(ar);
                    w.Write(layers);
                    foreach (var v in data.GetAlphamaps(0, 0, ar, ar)) w.Write(v);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        static void Deserialize(TerrainData data, string text)
        {
            using (var ms = new MemoryStream(Convert.FromBase64String(text)))
            using (var gz = new GZipStream(ms, CompressionMode.Decompress))
            using (var r = new BinaryReader(gz))
            {
                int res = r.ReadInt32();
                var heights = new float[res, res];
                for (int y = 0; y < res; y++)
                    for (int x = 0; x < res; x++) heights[y, x] = r.ReadSingle();
                if (res == data.heightmapResolution) data.SetHeights(0, 0, heights);
                int ar = r.ReadInt32(), layers = r.ReadInt32();
                var map = new float[ar, ar, layers];
                for (int y = 0; y < ar; y++)
                    for (int x = 0; x < ar; x++)
                        for (int l = 0; l < layers; l++) map[y, x, l] = r.ReadSingle();
                if (ar == data.alphamapResolution && layers == data.alphamapLayers) data.SetAlphamaps(0, 0, map);
            }
        }
    }
}
