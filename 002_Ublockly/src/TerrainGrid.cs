/*
 * Builds a placement preview: a grid of quads draped over the terrain and coloured valid or
 * invalid. Start creates one child cell per slot. UpdateGrid snaps the requested point to the cell
 * lattice, resizes the cell pool, moves the grid, then sets each cell's material and mesh. The
 * overload that takes a type also reports whether placement is allowed and the lowest and highest
 * corner heights. Validity is one flag shared across the pass, so after a blocked cell every later
 * cell also shows invalid.
 */
using UnityEngine;

public class TerrainGrid : MonoBehaviour
{
    public float cellSize = 1f;
    public int gridWidth = 10;
    public int gridHeight = 10;
    public Terrain terrain;
    public float yOffset = 0.5f;
    public Material cellMaterialValid;
    public Material cellMaterialInvalid;

    /// <summary>
    /// Cells are stored row by row at index z * gridWidth + x.
    /// </summary>
    private GameObject[] _cells;
    /// <summary>
    /// Corner heights, one per lattice point, (gridWidth + 1) × (gridHeight + 1) in all.
    /// </summary>
    private float[] _heights;
    private bool isValid = true;
    private Vector2 meshPosOffset = Vector2.zero;

    /// <summary>
    /// The lowest and highest sampled corner heights minus 60, reset at corner (0, 0) on each pass.
    /// </summary>
    private float minHeight;
    private float maxHeight;

    private ObjType objType;
    private void Start()
    {
        _cells = new GameObject[gridHeight * gridWidth];
        _heights = new float[(gridHeight + 1) * (gridWidth + 1)];
        for (int z = 0; z < gridHeight; z++)
        {
            for (int x = 0; x < gridWidth; x++)
            {
                _cells[z * gridWidth + x] = CreateChild();
            }
        }
    }

    /// <summary>
    /// Sizing comes before UpdateCells because that loop indexes _cells with the new dimensions.
    /// Returns the snapped centre at terrain height.
    /// </summary>
    public Vector3 UpdateGrid(Vector3 pos, int xNum, int yNum, float cellLength, float yOff)
    {
        gridWidth = xNum;
        gridHeight = yNum;
        yOffset = yOff;
        cellSize = cellLength;
        Vector2 movePos = ValidPosCaculate(pos.x, pos.z);
        UpdateSize();
        UpdatePosition(movePos);
        UpdateHeights();
        UpdateCells();
        return new Vector3(movePos.x, terrain.SampleHeight(new Vector3(movePos.x, 0, movePos.y)), movePos.y);
    }

    /// <summary>
    /// objType must be set before UpdateCells, which reads it in IsCellValid. The out values are
    /// read afterwards because that pass computes them.
    /// </summary>
    public Vector3 UpdateGrid(Vector3 pos, int xNum, int yNum, float cellLength, float yOff, ObjType type, out float minLevel, out float maxLevel,out bool canPut)
    {
        gridWidth = xNum;
        gridHeight = yNum;
        yOffset = yOff;
        cellSize = cellLength;
        objType = type;
        Vector2 movePos = ValidPosCaculate(pos.x, pos.z);
        UpdateSize();
        UpdatePosition(movePos);
        UpdateHeights();
        UpdateCells();
        canPut= isValid;
        minLevel = minHeight;
        maxLevel = maxHeight;
        return new Vector3(movePos.x, terrain.SampleHeight(new Vector3(movePos.x, 0, movePos.y)), movePos.y);
    }

    /// <summary>
    /// Grids with an even count along an axis centre on multiples of cellSize, and odd counts
    /// centre on half-cell offsets, so cell edges stay on the lattice. E.g. cellSize 1, x 2.3:
    /// width 2 gives 2 (edges 1 and 3); width 3 gives round(1.8) + 0.5 = 2.5 (edges 1 to 4).
    /// </summary>
    public Vector2 ValidPosCaculate(float x,float z)
    {
        if (gridWidth % 2 == 0)
        {
            if (gridHeight % 2 == 0)
            {
                return new Vector2(cellSize * Mathf.RoundToInt(x / cellSize), cellSize * Mathf.RoundToInt(z / cellSize));
            }
            else//24
            {
                return new Vector2(cellSize * Mathf.RoundToInt(x / cellSize), cellSize * Mathf.RoundToInt((z - 0.5f * cellSize) / cellSize) + 0.5f * cellSize);
            }
        }
        else
        {
            if (gridHeight % 2 == 0)
            {
                return new Vector2(cellSize * Mathf.RoundToInt((x - 0.5f * cellSize) / cellSize) + 0.5f * cellSize, cellSize * Mathf.RoundToInt(z / cellSize));
            }
            else//35
            {
                return new Vector2(cellSize * Mathf.RoundToInt((x - 0.5f * cellSize) / cellSize) + 0.5f * cellSize, cellSize * Mathf.RoundToInt((z - 0.5f * cellSize) / cellSize) + 0.5f * cellSize);
            }
        }
    }

    /// <summary>
    /// Each cell gets its own mesh, whose vertices stay zeroed until UpdateMesh runs.
    /// </summary>
    private GameObject CreateChild()
    {
        GameObject child = new GameObject { name = "GridCell" };
        child.transform.parent = transform;
        child.transform.localPosition = Vector3.zero;
        child.AddComponent<MeshRenderer>();
        child.AddComponent<MeshFilter>().mesh = CreateMesh();
        return child;
    }

    /// <summary>
    /// Existing cells are reused by index; surplus ones are destroyed and missing ones created.
    /// E.g. 3×3 to 2×2 keeps 4 and destroys 5. _heights is reallocated in every case.
    /// </summary>
    private void UpdateSize()
    {
        int numValue = gridHeight * gridWidth;
        int numCells = _cells.Length;

        if (numValue == numCells)
        {
            _heights = new float[(gridHeight + 1) * (gridWidth + 1)];
            return;
        }

        GameObject[] oldCells = _cells;
        _cells = new GameObject[numValue];

        if (numValue < numCells)
        {
            for (int j = 0; j < numValue; j++)
            {
                _cells[j] = oldCells[j];
            }

            for (int j = numValue; j < numCells; j++)
            {
                Destroy(oldCells[j]);
            }
        }
        else if (numValue > numCells)
        {
            for (int j = 0; j < numCells; j++)
            {
                _cells[j] = oldCells[j];
            }

            for (int j = numCells; j < numValue; j++)
            {
                _cells[j] = CreateChild();
            }
        }

        _heights = new float[(gridHeight + 1) * (gridWidth + 1)];
    }

    private void UpdatePosition(Vector2 parameter)
    {
        // The grid root sits at y 0; vertex heights come from terrain sampling instead.
        transform.position = new Vector3(parameter.x, 0, parameter.y);
    }

    /// <summary>
    /// Casts down from 200 above each lattice point onto the Terrain layer. On a miss, the default
    /// hit leaves a height of 0.
    /// </summary>
    private void UpdateHeights()
    {
        RaycastHit hit;
        Vector3 v3;
        for (int z = 0; z < gridHeight + 1; z++)
        {
            for (int x = 0; x < gridWidth + 1; x++)
            {
                v3 = new Vector3(x * cellSize, 200, z * cellSize);
                Physics.Raycast(transform.TransformPoint(v3), Vector3.down, out hit, Mathf.Infinity, LayerMask.GetMask("Terrain"));
                _heights[z * (gridWidth + 1) + x] = hit.point.y;
            }
        }
    }

    private void UpdateCells()
    {
        isValid = true;
        // Centres the cells on the root; e.g. 3 cells of size 1 start at -1.5 and span -1.5 to
        // 1.5.
        meshPosOffset = new Vector2(-(float)gridWidth / 2 * cellSize, -(float)gridHeight / 2 * cellSize);
        for (int z = 0; z < gridHeight; z++)
        {
            for (int x = 0; x < gridWidth; x++)
            {
                GameObject child = _cells[z * gridWidth + x];
                MeshRenderer childRenderer = child.GetComponent<MeshRenderer>();
                MeshFilter childFilter = child.GetComponent<MeshFilter>();

                // Validity is set before the mesh update for each cell.
                childRenderer.material = IsCellValid(x, z) ? cellMaterialValid : cellMaterialInvalid;
                UpdateMesh(childFilter.mesh, x, z);
            }
        }
    }

    /// <summary>
    /// 进行检测 若为市民则不可放在房屋里; 若为房屋则不可接近道路和房屋
    /// 发出射线检测碰撞器的Tag 如果是房屋，表示网格不可站立
    /// 完成内容：不可接触碰撞器
    /// </summary>
    private bool IsCellValid(int x, int z)
    {
        RaycastHit hit;
        Vector3 v3 = new Vector3(x * cellSize + cellSize / 2, 200, z * cellSize + cellSize / 2);
        Physics.Raycast(transform.TransformPoint(v3 + new Vector3(meshPosOffset.x, 0, meshPosOffset.y)), Vector3.down, out hit, Mathf.Infinity, LayerMask.GetMask("Goods"));

        //发出射线检测碰撞器
        if (hit.collider != null)
        {
            //如果碰撞到地板
            bool isCityFloor = (hit.collider.gameObject.tag == "City_Floor" ? true : false);

            if (isCityFloor)
            {
                switch (objType)
                {
                    case ObjType.Null:

                        break;
                    case ObjType.Person:   
                        break;
                    case ObjType.Animal:
                        break;
                    case ObjType.Tree:  
                        isValid = false;
                        break;
                    case ObjType.Flower:
                        isValid = false;
                        break;
                    case ObjType.Grass:
                        isValid = false;
                        break;
                    case ObjType.Vehicle:  
                        break;
                    case ObjType.House:
                        isValid = false; 
                       
                        break;
                    case ObjType.Road:
                        isValid = false;
                        
                        break;
                    case ObjType.SmallBuilding:
                       
                        break;
                    case ObjType.Record:
                       
                        break;
                    case ObjType.Audio:
                       
                        break;
                    default:
                        
                        break;
                }   
            }
            else
            {
                isValid = false;
            }
        }

        return isValid;
    }

    /// <summary>
    /// Four vertices split into triangles 0-1-2 and 2-1-3 along the diagonal from vertex 1 to
    /// vertex 2.
    /// </summary>
    private Mesh CreateMesh()
    {
        Mesh mesh = new Mesh
        {
            name = "GridCell",
            vertices = new Vector3[]
            {
                Vector3.zero,
                Vector3.zero,
                Vector3.zero,
                Vector3.zero,
            },
            triangles = new int[]
            {
                0, 1, 2,
                2, 1, 3,
            },
            normals = new Vector3[]
            {
                Vector3.up,
                Vector3.up,
                Vector3.up,
                Vector3.up,
            },
            uv = new Vector2[]
            {
                new Vector2(1, 1),
                new Vector2(1, 0),
                new Vector2(0, 1),
                new Vector2(0, 0),
            }
        };

        return mesh;
    }

    /// <summary>
    /// Vertex order (x, z), (x, z+1), (x+1, z), (x+1, z+1) matches the UV order set in CreateMesh.
    /// </summary>
    private void UpdateMesh(Mesh mesh, int x, int z)
    {
        mesh.vertices = new Vector3[]
        {
            MeshVertex(x, z),
            MeshVertex(x, z + 1),
            MeshVertex(x + 1, z),
            MeshVertex(x + 1, z + 1),
        };
    }

    /// <summary>
    /// Samples terrain under the corner's world point and lifts the vertex by the yOffset field,
    /// which the local variable of the same name hides. Corner (0, 0) is only produced for cell (0,
    /// 0), the first cell visited, so the min/max reset happens first.
    /// </summary>
    private Vector3 MeshVertex(int x, int z)
    {
        float yOffset = terrain.SampleHeight(transform.TransformPoint(new Vector3(x * cellSize+meshPosOffset.x, 0, z * cellSize + meshPosOffset.y)));

        if (x == 0 && z == 0)
        {
            minHeight = yOffset - 60f;
            maxHeight = yOffset - 60f;
        }
        else
        {
            if ((yOffset - 60f) > maxHeight)
            {
                maxHeight = yOffset - 60f;
            }
            if ((yOffset - 60f) < minHeight)
            {
                minHeight = yOffset - 60f;
            }
        }
        return new Vector3(x * cellSize + meshPosOffset.x, yOffset + this.yOffset, z * cellSize + meshPosOffset.y);
    }
}
