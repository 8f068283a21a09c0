/*
 * Keeps a 600 by 600 occupancy grid of half-unit cells over the terrain and records which cells
 * each placed Transform covers, so that placing, dragging, stepwise moving, rotating and scaling
 * objects can be checked and then registered again. World x and z are shifted by 150 and doubled
 * to get cell indices. AddCheck snaps a requested position, writes the start cell into the shared
 * xStartPos/yStartPos fields, samples terrain heights and tests the owners of the covered cells.
 * The mutating calls then move the registration through UpdatePosMsg, which removes the old cells
 * before it enters the new ones. The directional MoveCheck and the *OverCheck methods fill the
 * collide lists of each object's ObjectMapController from cell owners. SaveState snapshots the
 * grid and the registrations, RecoverState rebuilds them, and while a snapshot is active inRunning
 * relaxes the area checks used for scaling.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Most public methods write to the shared scratch fields below, such as xStartPos, yStartPos and
/// ableGrids, and later steps read them back, so calls must not interleave.
/// </summary>
public class MapController : MonoSingleton<MapController>
{
    //是否碰撞
    public bool ColliderIsOpen = false;
    /// <summary>
    /// Cells are indexed [x, y], where x comes from world x and y from world z. Cell i covers world
    /// x from i/2 - 150 to (i+1)/2 - 150, so the whole array spans 300 world units.
    /// </summary>
    private MapGrid[,] map = new MapGrid[600, 600];
    /// <summary>
    /// Registration table mapping each Transform to the list of cells whose Owner contains it. Each
    /// registration gets a fresh list and no list is changed in place, which lets the SaveState
    /// snapshot share these lists safely.
    /// </summary>
    private Dictionary<Transform, List<MapGrid>> mapMsg = new Dictionary<Transform, List<MapGrid>>();
    //栅格长宽规定
    private const int mapGridWidth = 600;
    /// <summary>
    /// The directional MoveCheck uses a literal 600 for its bounds, and several methods use a
    /// literal 150 offset. Changing these sizes means updating those literals too.
    /// </summary>
    private const int mapGridHeight = 600;
    /// <summary>
    /// Snapping works in cell units, so 1 here means one cell, not one world unit. The half-unit
    /// world scale comes from the doubling in AddCheck and the other callers.
    /// </summary>
    private const float gridSize = 1f;

    //可用的栅格
    private int xStartPos;
    /// <summary>
    /// Start cell of the footprint last computed. GridCaculate, RotateCheck, AmplifyCheck and
    /// ReduceCheck write it. CheckAltitude, GridPlaceCheck, MoveObject and AddObject read it, so it
    /// must be computed before any of those reads.
    /// </summary>
    private int yStartPos;

    /// <summary>
    /// Cells covered by the last GridPlaceCheck call. AddObject enters the object into exactly
    /// these cells right after the registering call.
    /// </summary>
    private List<MapGrid> ableGrids = new List<MapGrid>();
    /// <summary>
    /// A new list is created on every UpdatePosMsg call. The old list may still be referenced by
    /// the SaveState snapshot.
    /// </summary>
    private List<MapGrid> ableGridsForUpdateMsg = new List<MapGrid>();

    //存储地形地图
    [HideInInspector]
    public Terrain mapTerrain;

    /// <summary>
    /// 临时参数
    /// </summary>
    private Vector2 rightPos;
    /// <summary>
    /// The following fields are scratch values for single calls and carry no state between
    /// operations, except where a method reads what another one just wrote.
    /// </summary>
    private MapGrid mapGridForAdd;
    private Vector2 rightValidPos;
    private float gridSizeTemp;
    /// <summary>
    /// This list is replaced on every directional MoveCheck and ends up as the object's
    /// EnterCollideList.
    /// </summary>
    public List<Transform> colliderListTemp;
    private int xLengthTempForAmpCheck;
    private int yLengthTempForAmpCheck;
    private int xLengthForRedCheck;
    private int yLengthForRedCheck;
    private float altitudeTemp;
    /// <summary>
    /// CheckAltitude writes these two values and AddCheck copies them to its out parameters.
    /// </summary>
    private float _maxAltitude;
    private float _minAltitude;



    /// <summary>
    /// Scratch reference that RemoveObject uses to hold the cell list of the object being removed.
    /// </summary>
    private List<MapGrid> grids = new List<MapGrid>();


    /// <summary>
    /// The map cells are null until this runs, so no check or registration can be made before
    /// Start.
    /// </summary>
    private void Start()
    {
        InitializeMap();
    }

    /// <summary>
    /// 地图初始化为标记为未占用状态
    /// </summary>
    private void InitializeMap()
    {
        // Builds 360,000 cells, each with an empty owner list and its own indices.
        for (int i = 0; i < mapGridWidth; i++)
        {
            for (int j = 0; j < mapGridHeight; j++)
            {
                MapGrid mapGrid = new MapGrid();
                mapGrid.Initialize(i, j);
                map[i, j] = mapGrid;
            }
        }
        // CheckAltitude samples this terrain, so AddCheck and MoveCheck need an active terrain in
        // the scene once Start has run.
        mapTerrain = Terrain.activeTerrain;
    }

    /// <summary>
    /// 检查
    /// </summary>
    /// <param name="x">位置x</param>
    /// <param name="z">位置z</param>
    /// <param name="gridWidth">网格总宽度 偶数栅格</param>
    /// <param name="gridHeight">网格总高度 偶数栅格</param>
    /// <returns></returns>
    private Vector2 ValidPosCaculate(float x, float z, int gridWidth, int gridHeight)
    {
        // The input is in cell units, already doubled from map coordinates. An even footprint is
        // centred on a cell boundary (an integer), and an odd one is centred on a cell middle
        // (integer + 0.5).
        rightValidPos = new Vector2();
        gridSizeTemp = gridSize;
        //将起始点位置按整数格吸附
        if (gridWidth % 2 == 0)
        {
            // For example, width 2 at x = 20.6 rounds to 21. RoundToInt sends exact ties to the
            // even neighbour, so 20.5 gives 20.
            if (gridHeight % 2 == 0)
            {
                //吸附至偶数整数格
                rightValidPos = new Vector2(gridSizeTemp * Mathf.RoundToInt(x / gridSizeTemp),
                        gridSizeTemp * Mathf.RoundToInt(z / gridSizeTemp));
            }
            else
            {
                //吸附至偶数整数格
                rightValidPos = new Vector2(gridSizeTemp * Mathf.RoundToInt(x / gridSizeTemp),
                        gridSizeTemp * Mathf.RoundToInt((z - 0.5f * gridSizeTemp) / gridSizeTemp) + 0.5f * gridSizeTemp);
            }
        }
        else
        {
            // For example, width 3 at x = 20.6 gives 20.1, which rounds to 20, and adding 0.5
            // makes 20.5.
            if (gridHeight % 2 == 0)
            {
                //吸附至偶数整数格
                rightValidPos = new Vector2(gridSizeTemp * Mathf.RoundToInt((x - 0.5f * gridSizeTemp) / gridSizeTemp) + 0.5f * gridSizeTemp,
                        gridSizeTemp * Mathf.RoundToInt(z / gridSizeTemp));
            }
            else
            {
                //吸附至偶数整数格
                rightValidPos = new Vector2(gridSizeTemp * Mathf.RoundToInt((x - 0.5f * gridSizeTemp) / gridSizeTemp) + 0.5f * gridSizeTemp,
                        gridSizeTemp * Mathf.RoundToInt((z - 0.5f * gridSizeTemp) / gridSizeTemp) + 0.5f * gridSizeTemp);

            }
        }
        // The output parity matches the footprint parity, which is what lets GridCaculate choose
        // its branch by testing for a whole number.
        return rightValidPos;
    }

    //根据node左下角位置和宽高计算栅格起始位置和位置是否合法 
    private bool GridCaculate(Vector2 position, int xNum, int yNum)
    {
        //对整数格和增加0.5偏移后的整数格分别计算为xStartPos做区分

        //计算xStartPos
        if (position.x % gridSize == 0)
        {
            // The position is the footprint centre. Width 2 at x = 21 starts at cell 20 and covers
            // cells 20 and 21.
            xStartPos = int.Parse(position.x.ToString()) - xNum / 2;
        }
        else
        {
            // Width 3 at x = 20.5 gives 21 - 2 = 19, which covers cells 19 to 21, the span 19 to
            // 22 centred on 20.5.
            xStartPos = int.Parse((position.x + 0.5f).ToString()) - (xNum + 1) / 2;
        }

        //计算yStartpos
        if (position.y % gridSize == 0)
        {
            yStartPos = int.Parse(position.y.ToString()) - yNum / 2;
        }
        else
        {
            yStartPos = int.Parse((position.y + 0.5f).ToString()) - (yNum + 1) / 2;
        }

        //检查是否越界
        if (xStartPos < 0 || yStartPos < 0 || xStartPos + xNum > mapGridWidth || yStartPos + yNum > mapGridHeight)
        {
            // xStartPos and yStartPos stay set even when the footprint falls outside the grid, and
            // AddObject still uses them afterwards.
            return false;
        }

        return true;
    }

    //栅格检查
    private bool GridPlaceCheck(Transform objTransform, int xNum, int yNum, bool addMsgForMap, ObjType objType)
    {
        // Bounds must already have been checked by GridCaculate. The loops index the map directly
        // and do not test the range.
        ableGrids = new List<MapGrid>();
        for (int i = xStartPos; i < xStartPos + xNum; i++)
        {
            for (int j = yStartPos; j < yStartPos + yNum; j++)
            {
                ableGrids.Add(map[i, j]);
                // Triggers skip owner tests, so they can overlap anything. Owners equal to the
                // object itself are ignored, so an object being moved does not block its own old
                // cells.
                if (objType != ObjType.Trigger)
                {
                    for (int k = 0; k < map[i, j].Owner.Count; k++)
                    {
                        if (map[i, j].Owner[k] != objTransform)
                        {
                            // A City_Floor owner blocks only trees, flowers, grass, houses and
                            // roads. Other object types may sit on top of it.
                            if (map[i, j].Owner[k].tag == "City_Floor")
                            {
                                if (objType == ObjType.Tree || objType == ObjType.Flower || objType == ObjType.Grass || objType == ObjType.House || objType == ObjType.Road)
                                    return false;

                            }
                            else
                            {
                                // Any owner that is neither City_Floor nor tagged Trigger blocks
                                // placement. An early return leaves ableGrids only partly filled.
                                if (map[i, j].Owner[k].tag != "Trigger")
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
        }
        if (addMsgForMap)
        {
            // Dictionary.Add throws if objTransform is already registered, so the registering call
            // is valid only for objects not yet in mapMsg.
            mapMsg.Add(objTransform, ableGrids);
        }
        return true;
    }

    /// <summary>
    /// 环境检查
    /// </summary>
    /// <returns></returns>
    private bool EnvironmentCheck()
    {
        // This check always passes.
        return true;
    }

    /// <summary>
    /// 放置检查: mapPos 是地图坐标 (世界坐标 x, z 加 150), 占 gridWidth x gridHeight 个栅格 (每格半个单位).
    /// 吸附后的地图坐标给 validPos (高度是 mapPos 的), 占地最高和最低的地面高度给 maxAltitude, minAltitude.
    /// </summary>
    public bool AddCheck(Transform objTransform, Vector3 mapPos, int gridWidth, int gridHeight, ObjType objType, ObjGeneralCategory objCategory, out Vector3 validPos, out float maxAltitude, out float minAltitude)
    {
        //地图坐标换成栅格坐标后吸附
        rightPos = ValidPosCaculate(mapPos.x * 2, mapPos.z * 2, gridWidth, gridHeight);
        // Halving turns the snapped cell coordinate back into map units. Map x 10.3 with width 2
        // gives cell coordinate 20.6, which snaps to 21, so validPos.x is 10.5 and the footprint
        // covers cells 20 and 21.
        validPos = new Vector3(rightPos.x / 2, mapPos.y, rightPos.y / 2);
        maxAltitude = 0;
        minAltitude = 0;
        // When the footprint is out of bounds, both altitudes stay 0 and validPos is still
        // returned snapped.
        if (!GridCaculate(rightPos, gridWidth, gridHeight))
        {
            return false;
        }
        // This must come after GridCaculate because it reads xStartPos and yStartPos. Heights are
        // reported even when the owner test below then fails.
        CheckAltitude(gridWidth, gridHeight);
        maxAltitude = _maxAltitude;
        minAltitude = _minAltitude;
        // Only tests the cells here. Nothing is registered, because addMsgForMap is false.
        return GridPlaceCheck(objTransform, gridWidth, gridHeight, false, objType) && EnvironmentCheck();
    }

    /// <summary>
    /// 把物体登记到地图上 (同 AddCheck 的检查; 放不下的不占栅格), 给它加上地图物体控制器
    /// </summary>
    public void AddObject(Transform objTransform, Vector3 mapPos, int gridWidth, int gridHeight, ObjType objType, ObjGeneralCategory objCategory, out Vector3 validPos, out float maxAltitude, out float minAltitude)
    {
        // Runs the owner test a second time, now with registration. Because of the && on the next
        // line, the registering pass runs only when the first pass succeeded.
        bool canPut = AddCheck(objTransform, mapPos, gridWidth, gridHeight, objType, objCategory, out validPos, out maxAltitude, out minAltitude);
        // On success the cells from ableGrids are entered and the object is recorded in mapMsg. On
        // failure the object occupies no cells and has no mapMsg entry.
        if (canPut && GridPlaceCheck(objTransform, gridWidth, gridHeight, true, objType))
        {
            for (int i = 0; i < ableGrids.Count; i++)
            {
                ableGrids[i].Enter(objTransform);
            }
        }
        // The controller is added whether or not placement succeeded, so each call adds one more
        // ObjectMapController. Its start position is whatever this call last computed, even when
        // that is out of bounds.
        ObjectMapController objectMapController = objTransform.gameObject.AddComponent<ObjectMapController>();
        objectMapController.Initinal(this, new ObjMapPosIndicate(xStartPos, yStartPos, gridWidth, gridHeight, objCategory));
    }

    /// <summary>
    /// 拖动检查: 物体按现在的占地 (posIndicate 的长宽) 放到 mapPos 是否可以, 吸附后的地图坐标和占地高度同 AddCheck
    /// </summary>
    public bool MoveCheck(Transform objTransform, Vector3 mapPos, ObjMapPosIndicate posIndicate, ObjType objType, ObjGeneralCategory objCategory, out Vector3 validPos, out float maxAltitude, out float minAltitude)
    {
        // Uses the object's current footprint size. Its own cells never block it, because
        // GridPlaceCheck ignores owners equal to objTransform.
        return AddCheck(objTransform, mapPos, posIndicate.XLength, posIndicate.YLength, objType, objCategory, out validPos, out maxAltitude, out minAltitude);
    }

    /// <summary>
    /// 移动到 mapPos: 可以放时改登记的栅格和 posIndicate 的起点, 不能放时不动
    /// </summary>
    public bool MoveObject(Transform objTransform, Vector3 mapPos, ObjMapPosIndicate posIndicate, ObjType objType, ObjGeneralCategory objCategory, out Vector3 validPos, out float maxAltitude, out float minAltitude)
    {
        // A failed check leaves both the registration and posIndicate unchanged.
        if (!MoveCheck(objTransform, mapPos, posIndicate, objType, objCategory, out validPos, out maxAltitude, out minAltitude))
        {
            return false;
        }
        // These values are copied from the shared fields that AddCheck just set, and must be read
        // before any other call overwrites them.
        posIndicate.XStartPos = xStartPos;
        posIndicate.YStartPos = yStartPos;
        UpdatePosMsg(objTransform, posIndicate);
        return true;
    }

    //移动时判断
    public bool MoveCheck(Transform obj, ObjectMapController objectMapController, ObjMapPosIndicate posIndicate, Vector3 moveDir, int checkNumber)
    {
        //前进
        if (moveDir == Vector3.forward)
        {
            //希望移动后的栅格点
            if (posIndicate.YStartPos + posIndicate.YLength + checkNumber * 2 - 1 >= 600)
            {
                // The strip of 2*checkNumber rows past the front edge must lie inside the grid.
                // For example, YStartPos 590, YLength 4 and checkNumber 2 gives 590 + 4 + 4 - 1 =
                // 597, so rows 594 to 597 are scanned.
                return false;
            }
            // Owners are collected only to report contact. The move is never blocked by them, so
            // this overload returns true whenever the strip is in bounds.
            colliderListTemp = new List<Transform>();
            for (int i = 0; i < posIndicate.XLength; i++)
            {
                //碰撞一格
                for (int j = 0; j < checkNumber * 2; j++)
                {
                    // The same owner appears once for each scanned cell it covers, so
                    // colliderListTemp can hold duplicates.
                    for (int k = 0; k < map[posIndicate.XStartPos + i, posIndicate.YStartPos + posIndicate.YLength + j].Owner.Count; k++)
                    {
                        colliderListTemp.Add(map[posIndicate.XStartPos + i, posIndicate.YStartPos + posIndicate.YLength + j].Owner[k]);
                        //只有前面一格的被当做Stay对象
                        if (j < checkNumber && !objectMapController.StayCollideList.Contains(map[posIndicate.XStartPos + i, posIndicate.YStartPos + posIndicate.YLength + j].Owner[k]))
                        {
                            objectMapController.StayCollideList.Add(map[posIndicate.XStartPos + i, posIndicate.YStartPos + posIndicate.YLength + j].Owner[k]);
                        }
                    }
                }
            }
            // Rebuilt as a list parallel to colliderListTemp. An entry is 1 when that owner was
            // already in the previous EnterCollideList and 0 when it is new.
            objectMapController.EnterCollideListState = new List<int>();

            for (int index = 0; index < colliderListTemp.Count; index++)
            {
                if (objectMapController.EnterCollideList.Contains(colliderListTemp[index]))
                {
                    objectMapController.EnterCollideListState.Add(1);
                }
                else
                {
                    objectMapController.EnterCollideListState.Add(0);
                }
            }
            // This list must be compared with the old EnterCollideList before it replaces it,
            // otherwise every state would read 1.
            objectMapController.EnterCollideList = colliderListTemp;
            // The object moves by checkNumber cells while the scan looked twice as far ahead.
            // StayCollideList only gains the owners of the nearer half.
            posIndicate.YStartPos += checkNumber;
            //算新栅格
            UpdatePosMsg(obj, posIndicate);
            // The controller is refreshed only after the registration matches the new footprint.
            objectMapController.UpdateSurround();
            return true;
        }
        else if (moveDir == Vector3.back)
        {
            // The strip runs from row YStartPos - 1 down to row YStartPos - 2*checkNumber. For
            // example, start 4 with checkNumber 2 scans rows 3 to 0.
            if (posIndicate.YStartPos - checkNumber * 2 < 0)
            {
                return false;
            }
            colliderListTemp = new List<Transform>();
            for (int i = 0; i < posIndicate.XLength; i++)
            {
                //碰撞一格,已经尝试在checkNumber外增加碰撞检测，但会扰乱碰撞方向判断
                for (int j = 0; j < checkNumber * 2; j++)
                {
                    // Row index YStartPos - 1 - j walks away from the back edge, so j <
                    // checkNumber still selects the rows nearest the object.
                    for (int k = 0; k < map[posIndicate.XStartPos + i, posIndicate.YStartPos - 1 - j].Owner.Count; k++)
                    {
                        colliderListTemp.Add(map[posIndicate.XStartPos + i, posIndicate.YStartPos - 1 - j].Owner[k]);
                        //只有前面一格的被当做Stay对象
                        if (j < checkNumber && !objectMapController.StayCollideList.Contains(map[posIndicate.XStartPos + i, posIndicate.YStartPos - 1 - j].Owner[k]))
                        {
                            objectMapController.StayCollideList.Add(map[posIndicate.XStartPos + i, posIndicate.YStartPos - 1 - j].Owner[k]);
                        }
                    }
                }
            }
            objectMapController.EnterCollideListState = new List<int>();

            for (int index = 0; index < colliderListTemp.Count; index++)
            {
                if (objectMapController.EnterCollideList.Contains(colliderListTemp[index]))
                {
                    objectMapController.EnterCollideListState.Add(1);
                }
                else
                {
                    objectMapController.EnterCollideListState.Add(0);
                }

            }
            objectMapController.EnterCollideList = colliderListTemp;

            // Decreasing the start moves the footprint toward lower y, which is world -z.
            posIndicate.YStartPos -= checkNumber;
            //算新栅格
            UpdatePosMsg(obj, posIndicate);
            objectMapController.UpdateSurround();
            return true;
        }
        else if (moveDir == Vector3.left)
        {
            // Mirrors the back case along x: columns XStartPos - 1 down to XStartPos -
            // 2*checkNumber must be 0 or more.
            if (posIndicate.XStartPos - checkNumber * 2 < 0)
            {
                return false;
            }
            colliderListTemp = new List<Transform>();
            for (int i = 0; i < posIndicate.YLength; i++)
            {
                //碰撞一格
                for (int j = 0; j < checkNumber * 2; j++)
                {
                    // The outer loop runs over the footprint's rows (YLength) because the strip
                    // lies alongside the left edge.
                    for (int k = 0; k < map[posIndicate.XStartPos - 1 - j, posIndicate.YStartPos + i].Owner.Count; k++)
                    {
                        colliderListTemp.Add(map[posIndicate.XStartPos - 1 - j, posIndicate.YStartPos + i].Owner[k]);
                        //只有前面一格的被当做Stay对象
                        if (j < checkNumber && !objectMapController.StayCollideList.Contains(map[posIndicate.XStartPos - 1 - j, posIndicate.YStartPos + i].Owner[k]))
                        {
                            objectMapController.StayCollideList.Add(map[posIndicate.XStartPos - 1 - j, posIndicate.YStartPos + i].Owner[k]);
                        }
                    }
                }
            }
            objectMapController.EnterCollideListState = new List<int>();

            for (int index = 0; index < colliderListTemp.Count; index++)
            {
                if (objectMapController.EnterCollideList.Contains(colliderListTemp[index]))
                {
                    objectMapController.EnterCollideListState.Add(1);
                }
                else
                {
                    objectMapController.EnterCollideListState.Add(0);
                }

            }
            objectMapController.EnterCollideList = colliderListTemp;

            posIndicate.XStartPos -= checkNumber;
            //算新栅格
            UpdatePosMsg(obj, posIndicate);
            objectMapController.UpdateSurround();
            return true;
        }
        else if (moveDir == Vector3.right)
        {
            //希望移动后的栅格点
            if (posIndicate.XStartPos + posIndicate.XLength + checkNumber * 2 - 1 >= 600)
            {
                // Mirrors the forward case along x: the last scanned column, XStartPos + XLength +
                // 2*checkNumber - 1, must be below 600.
                return false;
            }
            colliderListTemp = new List<Transform>();
            for (int i = 0; i < posIndicate.YLength; i++)
            {
                //碰撞一格
                for (int j = 0; j < checkNumber * 2; j++)
                {
                    // Column XStartPos + XLength + j is the first column past the right edge when
                    // j is 0.
                    for (int k = 0; k < map[posIndicate.XStartPos + posIndicate.XLength + j, posIndicate.YStartPos + i].Owner.Count; k++)
                    {
                        colliderListTemp.Add(map[posIndicate.XStartPos + posIndicate.XLength + j, posIndicate.YStartPos + i].Owner[k]);
                        //只有前面一格的被当做Stay对象
                        if (j < checkNumber && !objectMapController.StayCollideList.Contains(map[posIndicate.XStartPos + posIndicate.XLength + j, posIndicate.YStartPos + i].Owner[k]))
                        {
                            objectMapController.StayCollideList.Add(map[posIndicate.XStartPos + posIndicate.XLength + j, posIndicate.YStartPos + i].Owner[k]);
                        }
                    }
                }
            }
            objectMapController.EnterCollideListState = new List<int>();

            for (int index = 0; index < colliderListTemp.Count; index++)
            {
                if (objectMapController.EnterCollideList.Contains(colliderListTemp[index]))
                {
                    objectMapController.EnterCollideListState.Add(1);
                }
                else
                {
                    objectMapController.EnterCollideListState.Add(0);
                }

            }
            objectMapController.EnterCollideList = colliderListTemp;

            posIndicate.XStartPos += checkNumber;
            //算新栅格
            UpdatePosMsg(obj, posIndicate);
            objectMapController.UpdateSurround();
            return true;
        }
        // Only the four exact unit directions are handled, so any other vector moves nothing.
        return false;
    }

    /// <summary>
    /// 移动后检查
    /// </summary>
    /// <param name="objectMapController"></param>
    /// <param name="posIndicate"></param>
    public void MoveOverCheck(ObjectMapController objectMapController, ObjMapPosIndicate posIndicate)
    {
        // Replaces StayCollideList with the distinct owners of the footprint. The object itself is
        // included, because UpdatePosMsg has entered it into these cells.
        objectMapController.StayCollideList = new List<Transform>();
        for (int i = posIndicate.XStartPos; i < posIndicate.XStartPos + posIndicate.XLength; i++)
        {
            for (int j = posIndicate.YStartPos; j < posIndicate.YStartPos + posIndicate.YLength; j++)
            {
                for (int k = 0; k < map[i, j].Owner.Count; k++)
                {
                    if (!objectMapController.StayCollideList.Contains(map[i, j].Owner[k]))
                    {
                        objectMapController.StayCollideList.Add(map[i, j].Owner[k]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 旋转检查
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="posIndicate"></param>
    /// <returns></returns>
    public bool RotateCheck(Transform obj, ObjMapPosIndicate posIndicate)
    {
        // The centre cell comes from the live transform: (x + 150) * 2, rounded. The swapped
        // lengths then give the start. For position.x 10 and a new x length of 2, the centre is
        // 320 and the start is 319.
        xStartPos = (int)Mathf.Round((obj.position.x + 150f) * 2f) - posIndicate.YLength / 2;
        yStartPos = (int)Mathf.Round((obj.position.z + 150f) * 2f) - posIndicate.XLength / 2;
        //检查是否越界
        if (xStartPos < 0 || yStartPos < 0 || xStartPos + posIndicate.YLength > mapGridWidth || yStartPos + posIndicate.XLength > mapGridHeight)
        {
            return false;
        }

        // Only bounds are checked before the swap. A rotation onto cells occupied by other objects
        // is still accepted.
        int temp = posIndicate.XLength;
        posIndicate.XLength = posIndicate.YLength;
        posIndicate.YLength = temp;
        posIndicate.XStartPos = xStartPos;
        posIndicate.YStartPos = yStartPos;

        UpdatePosMsg(obj, posIndicate);

        return true;
    }

    /// <summary>
    /// 旋转后检查
    /// </summary>
    /// <param name="objectMapController"></param>
    /// <param name="posIndicate"></param>
    public void RotateOverCheck(ObjectMapController objectMapController, ObjMapPosIndicate posIndicate)
    {
        // Same rebuild as MoveOverCheck, applied to the rotated footprint.
        objectMapController.StayCollideList = new List<Transform>();
        for (int i = posIndicate.XStartPos; i < posIndicate.XStartPos + posIndicate.XLength; i++)
        {
            for (int j = posIndicate.YStartPos; j < posIndicate.YStartPos + posIndicate.YLength; j++)
            {
                for (int k = 0; k < map[i, j].Owner.Count; k++)
                {
                    if (!objectMapController.StayCollideList.Contains(map[i, j].Owner[k]))
                    {
                        objectMapController.StayCollideList.Add(map[i, j].Owner[k]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 放大前检查
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="posIndicate"></param>
    /// <param name="objectMapController"></param>
    /// <returns></returns>
    public bool AmplifyCheck(Transform obj, ObjMapPosIndicate posIndicate, ObjectMapController objectMapController)
    {
        // Multiplying before dividing keeps the integer truncation to one step. XLength 4 at
        // zoomingSize 2 becomes 4 * 3 / 2 = 6, and XLength 3 at zoomingSize 2 becomes 9 / 2 = 4.
        xLengthTempForAmpCheck = posIndicate.XLength * (objectMapController.zoomingSize + 1) / objectMapController.zoomingSize;
        yLengthTempForAmpCheck = posIndicate.YLength * (objectMapController.zoomingSize + 1) / objectMapController.zoomingSize;
        // The new footprint is centred on the object's current world position, not on its old
        // start cell.
        xStartPos = (int)Mathf.Round((obj.position.x + 150f) * 2f) - xLengthTempForAmpCheck / 2;
        yStartPos = (int)Mathf.Round((obj.position.z + 150f) * 2f) - yLengthTempForAmpCheck / 2;
        //检查是否越界
        if (xStartPos < 0 || yStartPos < 0 || xStartPos + xLengthTempForAmpCheck > mapGridWidth || yStartPos + yLengthTempForAmpCheck > mapGridHeight)
        {
            return false;
        }
        //面积检查
        if (!inRunning)
        {
            // Outside a saved run, any owner other than the object rejects the enlargement. While
            // inRunning is set, only the bounds check applies.
            for (int i = xStartPos; i < xStartPos + xLengthTempForAmpCheck; i++)
            {
                for (int j = yStartPos; j < yStartPos + yLengthTempForAmpCheck; j++)
                {
                    for (int k = 0; k < map[i, j].Owner.Count; k++)
                    {
                        if (map[i, j].Owner[k] != obj)
                        {
                            return false;
                        }

                    }
                }
            }
        }

        // posIndicate is changed only after every check has passed. zoomingSize is not changed
        // here.
        posIndicate.XLength = xLengthTempForAmpCheck;
        posIndicate.YLength = yLengthTempForAmpCheck;
        posIndicate.XStartPos = xStartPos;
        posIndicate.YStartPos = yStartPos;

        UpdatePosMsg(obj, posIndicate);

        return true;
    }

    /// <summary>
    /// 放大后检查
    /// </summary>
    /// <param name="posIndicate"></param>
    /// <param name="objectMapController"></param>
    public void AmplifyOverCheck(ObjMapPosIndicate posIndicate, ObjectMapController objectMapController)
    {
        // Same rebuild as MoveOverCheck, applied to the enlarged footprint.
        objectMapController.StayCollideList = new List<Transform>();
        for (int i = posIndicate.XStartPos; i < posIndicate.XStartPos + posIndicate.XLength; i++)
        {
            for (int j = posIndicate.YStartPos; j < posIndicate.YStartPos + posIndicate.YLength; j++)
            {
                for (int k = 0; k < map[i, j].Owner.Count; k++)
                {
                    if (!objectMapController.StayCollideList.Contains(map[i, j].Owner[k]))
                    {
                        objectMapController.StayCollideList.Add(map[i, j].Owner[k]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 缩小前检查
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="posIndicate"></param>
    /// <param name="objectMapController"></param>
    /// <returns></returns>
    public bool ReduceCheck(Transform obj, ObjMapPosIndicate posIndicate, ObjectMapController objectMapController)
    {

        // This reads zoomingSize from the controller on obj rather than from the parameter. At
        // size 1 there is nothing to shrink.
        if (obj.GetComponent<ObjectMapController>().zoomingSize == 1)
        {
            return false;
        }

        // XLength 6 at zoomingSize 3 becomes 6 * 2 / 3 = 4, the reverse of one amplify step.
        // Lengths that were truncated on the way up may not return exactly.
        xLengthForRedCheck = posIndicate.XLength * (objectMapController.zoomingSize - 1) / objectMapController.zoomingSize;
        yLengthForRedCheck = posIndicate.YLength * (objectMapController.zoomingSize - 1) / objectMapController.zoomingSize;

        // Recentred on the transform in the same way as AmplifyCheck.
        xStartPos = (int)Mathf.Round((obj.position.x + 150f) * 2f) - xLengthForRedCheck / 2;
        yStartPos = (int)Mathf.Round((obj.position.z + 150f) * 2f) - yLengthForRedCheck / 2;
        //检查是否越界
        if (xStartPos < 0 || yStartPos < 0 || xStartPos + xLengthForRedCheck > mapGridWidth || yStartPos + yLengthForRedCheck > mapGridHeight)
        {
            return false;
        }

        //面积检查
        if (!inRunning)
        {
            // The smaller footprint lies within cells the object mostly already holds, but any
            // foreign owner still rejects it unless inRunning is set.
            for (int i = xStartPos; i < xStartPos + xLengthForRedCheck; i++)
            {
                for (int j = yStartPos; j < yStartPos + yLengthForRedCheck; j++)
                {
                    for (int k = 0; k < map[i, j].Owner.Count; k++)
                    {
                        if (map[i, j].Owner[k] != obj)
                        {
                            return false;
                        }

                    }
                }
            }
        }

        posIndicate.XLength = xLengthForRedCheck;
        posIndicate.YLength = yLengthForRedCheck;
        posIndicate.XStartPos = xStartPos;
        posIndicate.YStartPos = yStartPos;

        UpdatePosMsg(obj, posIndicate);

        return true;
    }

    /// <summary>
    /// 缩小后检查
    /// </summary>
    /// <param name="posIndicate"></param>
    /// <param name="objectMapController"></param>
    public void ReduceOverCheck(ObjMapPosIndicate posIndicate, ObjectMapController objectMapController)
    {
        // Same rebuild as MoveOverCheck, applied to the reduced footprint.
        objectMapController.StayCollideList = new List<Transform>();
        for (int i = posIndicate.XStartPos; i < posIndicate.XStartPos + posIndicate.XLength; i++)
        {
            for (int j = posIndicate.YStartPos; j < posIndicate.YStartPos + posIndicate.YLength; j++)
            {
                for (int k = 0; k < map[i, j].Owner.Count; k++)
                {
                    if (!objectMapController.StayCollideList.Contains(map[i, j].Owner[k]))
                    {
                        objectMapController.StayCollideList.Add(map[i, j].Owner[k]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 更新位置信息
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="posIndicate"></param>
    public void UpdatePosMsg(Transform obj, ObjMapPosIndicate posIndicate)
    {
        // The caller must already have validated the footprint against the grid bounds, because it
        // is entered without checks.
        ableGridsForUpdateMsg = new List<MapGrid>();
        // Removing first is required. Otherwise the object would stay in its old cells and the
        // Dictionary.Add below would throw for the existing key. An object that was never
        // registered only logs an error here and is then registered.
        RemoveObject(obj);
        for (int i = posIndicate.XStartPos; i < posIndicate.XStartPos + posIndicate.XLength; i++)
        {
            for (int j = posIndicate.YStartPos; j < posIndicate.YStartPos + posIndicate.YLength; j++)
            {
                map[i, j].Enter(obj);
                ableGridsForUpdateMsg.Add(map[i, j]);
            }
        }
        // A fresh list per registration keeps any snapshot taken by SaveState unchanged.
        mapMsg.Add(obj, ableGridsForUpdateMsg);
    }

    /// <summary>
    /// Takes the object out of every cell it was registered in and deletes its entry. An unknown
    /// object logs an error and returns false.
    /// </summary>
    public bool RemoveObject(Transform obj)
    {
        if (!mapMsg.ContainsKey(obj))
        {
            Debug.LogError("未找到该对象");
            return false;
        }
        grids = null;
        // The list comes from the registration table, so only cells recorded for this object are
        // touched.
        grids = mapMsg.TryGet(obj);
        for (int i = 0; i < grids.Count; i++)
        {
            grids[i].Remove(obj);
        }
        // Deleted after the cells are cleared, so a later UpdatePosMsg can Add the key again.
        mapMsg.Remove(obj);
        return true;
    }

    //检查占地高度
    private void CheckAltitude(int xLength, int yLength)
    {
        // Reads the footprint from xStartPos and yStartPos. With a zero length no cell is sampled
        // and the previous altitudes remain.
        for (int i = xStartPos; i < xStartPos + xLength; i++)
        {
            for (int j = yStartPos; j < yStartPos + yLength; j++)
            {
                // Samples the cell centre in world space, (i + 0.5) / 2 - 150. Cell 300 maps to x
                // = 0.25.
                altitudeTemp = mapTerrain.SampleHeight(new Vector3(1f * i + 0.5f, 0, 1f * j + 0.5f) / 2 + new Vector3(-150f, 0, -150f));
                // The first cell seeds both extremes, so the result never mixes with values from
                // an earlier call.
                if (i == xStartPos && j == yStartPos)
                {
                    _minAltitude = altitudeTemp;
                    _maxAltitude = altitudeTemp;
                }
                else
                {
                    if (_maxAltitude < altitudeTemp)
                    {
                        _maxAltitude = altitudeTemp;
                    }
                    if (_minAltitude > altitudeTemp)
                    {
                        _minAltitude = altitudeTemp;
                    }
                }
            }
        }
    }

    //核对栅格位置与对象实际位置是否一致
    private void CheckValue(int pos, Transform transform, ObjMapPosIndicate posIndicate)
    {
        // The footprint centre in world units is XStartPos / 2 + XLength / 4. The difference and
        // pos are logged when the transform differs from it by more than 0.001.
        if (Mathf.Abs(posIndicate.XLength / 2f / 2f + posIndicate.XStartPos / 2f - transform.position.x) > 0.001)
        {
            Debug.LogError(Mathf.Abs(posIndicate.XLength / 2f / 2f + posIndicate.XStartPos / 2f - transform.position.x));
            Debug.Log(pos);
        }
        if (Mathf.Abs(posIndicate.YLength / 2f / 2f + posIndicate.YStartPos / 2f - transform.position.z) > 0.001)
        {
            Debug.LogError(Mathf.Abs(posIndicate.YLength / 2f / 2f + posIndicate.YStartPos / 2f - transform.position.z));
            Debug.Log(pos);
        }
    }

    //历史记录
    private Dictionary<Transform, List<MapGrid>> mapMsgForRecover;
    /// <summary>
    /// A snapshot holding copies of every cell's indices, occupancy and owner list, filled by
    /// SaveState.
    /// </summary>
    private MapGrid[,] mapForRecover;
    //用于标记栅格运行状态
    [HideInInspector]
    public bool inRunning = false;

    /// <summary>
    /// Scratch reference used while RecoverState walks the registrations.
    /// </summary>
    ObjectMapController mbjMapCtl;

    /// <summary>
    /// Lets each registered object save its own state first, then snapshots the registrations and
    /// every cell.
    /// </summary>
    public void SaveState()
    {
        foreach (KeyValuePair<Transform, List<MapGrid>> kv in mapMsg)
        {
            kv.Key.GetComponent<ObjectMapController>().SaveState();
        }
        // A shallow copy: the saved values are the same cell lists used by mapMsg. They stay valid
        // because registrations replace lists instead of editing them.
        mapMsgForRecover = new Dictionary<Transform, List<MapGrid>>(mapMsg);
        // Builds 360,000 new cells on each save.
        mapForRecover = new MapGrid[mapGridWidth, mapGridHeight];
        for (int i = 0; i < mapGridWidth; i++)
        {
            for (int j = 0; j < mapGridHeight; j++)
            {
                mapForRecover[i, j] = new MapGrid();
                mapForRecover[i, j].XIndex = map[i, j].XIndex;
                mapForRecover[i, j].YIndex = map[i, j].YIndex;
                mapForRecover[i, j].IsOccupied = map[i, j].IsOccupied;

                // Owners are copied into a new list, so later Enter and Remove calls on the live
                // map leave the snapshot untouched.
                mapForRecover[i, j].Owner = new List<Transform>();

                for (int k = 0; k < map[i, j].Owner.Count; k++)
                {
                    mapForRecover[i, j].Owner.Add(map[i, j].Owner[k]);
                }
            }
        }
        // Relaxes the area checks in AmplifyCheck and ReduceCheck until RecoverState runs.
        inRunning = true;
    }

    /// <summary>
    /// Restores each object's own state, then the registration table, then cell occupancy, and
    /// finally the cell owners rebuilt from the restored registrations.
    /// </summary>
    public void RecoverState()
    {
        foreach (KeyValuePair<Transform, List<MapGrid>> kv in mapMsg)
        {
            mbjMapCtl = kv.Key.GetComponent<ObjectMapController>();
            //红框已经被删除，控制栅格属性无意义
            if (mbjMapCtl)
                mbjMapCtl.RecoverState();
        }

        // A new dictionary is made from the snapshot, so the snapshot itself stays usable for
        // another recovery.
        mapMsg = new Dictionary<Transform, List<MapGrid>>(mapMsgForRecover);
        for (int i = 0; i < mapGridWidth; i++)
        {
            for (int j = 0; j < mapGridHeight; j++)
            {
                map[i, j].XIndex = mapForRecover[i, j].XIndex;
                map[i, j].YIndex = mapForRecover[i, j].YIndex;
                map[i, j].IsOccupied = mapForRecover[i, j].IsOccupied;
                // Owners are cleared here and refilled from the restored registrations below, not
                // copied from the snapshot cells.
                map[i, j].Owner = new List<Transform>();
            }
        }
        // The saved lists refer to the live map cells, so Enter writes straight into map. Objects
        // registered after SaveState end up in no cell.
        foreach (KeyValuePair<Transform, List<MapGrid>> kv in mapMsg)
        {

            for (int j = 0; j < kv.Value.Count; j++)
            {
                kv.Value[j].Enter(kv.Key);
            }

        }
        inRunning = false;
    }
}

/// <summary>
/// One grid cell. Owner lists every Transform covering it, and IsOccupied is true while that list
/// is non-empty.
/// </summary>
public class MapGrid
{
    public int XIndex;
    public int YIndex;
    public bool IsOccupied;
    public List<Transform> Owner;
    public MapGrid() { }

    /// <summary>
    /// Must run before Enter or Remove, because the parameterless constructor leaves Owner null.
    /// </summary>
    public void Initialize(int xIndex, int yIndex)
    {
        Owner = new List<Transform>();
        IsOccupied = false;
        XIndex = xIndex;
        YIndex = yIndex;
    }

    /// <summary>
    /// Duplicates are not filtered: entering the same object twice lists it twice, and it then
    /// needs two Remove calls.
    /// </summary>
    public void Enter(Transform obj)
    {
        if (!IsOccupied)
        {
            IsOccupied = true;
        }
        // IsOccupied becomes true on the first entry and stays true until Remove empties the list.
        Owner.Add(obj);
    }

    /// <summary>
    /// Logs an error when obj is not an owner, then still calls Remove, which has no effect in that
    /// case.
    /// </summary>
    public void Remove(Transform obj)
    {
        if (!Owner.Contains(obj))
        {
            Debug.LogError("在" + XIndex + ":" + YIndex + "未找到对象" + obj.name + "剩余" + Owner.Count);
        }
        // List.Remove drops only the first matching entry.
        Owner.Remove(obj);
        if (Owner.Count == 0)
        {
            IsOccupied = false;
        }
    }
}

//记录对象位置信息结构体
[System.Serializable]
public class ObjMapPosIndicate
{
    //X偏移量
    public int XStartPos;
    //Y偏移量
    public int YStartPos;
    //占地几个栅格X方向
    public int XLength;
    //占地几个栅格Y方向
    public int YLength;
    //对象类型
    public ObjGeneralCategory objGeneralCategory;

    /// <summary>
    /// Every value is in cells, which are half world units. The start is the lowest x and y cell of
    /// the footprint, and the lengths count cells, with XLength along world x and YLength along
    /// world z.
    /// </summary>
    [SerializeField]
    public ObjMapPosIndicate(int xStartPos, int yStartPos, int xlength, int yLength, ObjGeneralCategory objCategory)
    {
        XStartPos = xStartPos;
        YStartPos = yStartPos;
        XLength = xlength;
        YLength = yLength;
        objGeneralCategory = objCategory;
    }
}
