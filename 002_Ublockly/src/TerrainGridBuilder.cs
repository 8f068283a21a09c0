/*
 * Draws a rectangular grid over a terrain with one LineRenderer. CheckPos stores the grid size,
 * centre and cell length. MathWork then computes the corner points in row-major order at terrain
 * height. ShowGrid reorders them through GrdiInfoChange into one continuous path that traces every
 * row line and then every column line. Start must run first, since it fetches the LineRenderer.
 */
using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// 利用LineRenderer画格子
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class TerrainGridBuilder : MonoBehaviour
{
    #region 私有变量

    LineRenderer lineRender;

    /// <summary>
    /// Row-major corner points: the point at column x, row y sits at index y * (xNumber + 1) + x.
    /// </summary>
    Vector3[] mapGridInfo; // 格子坐标

    private Color mainColor = new Color(0, 1, 0, 1);

    private Color subColor = new Color(0, 0.5f, 0, 1);

    private bool inShow; // 是否正在显示格子
    #endregion


    #region 公共变量

    /// <summary>
    /// MathWork uses this as the centre of the grid, not a corner.
    /// </summary>
    public Vector3 original; // 起点坐标

    public int xNumber; // x轴格子数

    public int yNumber; // z轴格子数

    public float gridLength; // 单个格子的长度

    public Terrain terrain;

    #endregion


    #region 方法

    private void Start()
    {
        // 初始化LineRenderer
        lineRender = GetComponent<LineRenderer>();
        lineRender.startWidth = 0.1f;
        lineRender.endWidth = 0.1f;
        lineRender.startColor = Color.blue;
        lineRender.endColor = Color.blue;
    }

    private void Update()
    {
     
    }

    /// <summary>
    /// 获取最终地图格坐标
    /// </summary>
    /// <param name="xNum">x轴上有多少格</param>
    /// <param name="yNum">z轴上有多少格</param>
    /// <param name="o">中心点</param>
    /// <param name="width">每格的宽幅</param>
    /// <returns></returns>
    public Vector3[] CheckPos(int xNum, int yNum, Vector3 o, float width = 1)
    {
        // 确定地图大小
        xNumber = xNum;
        yNumber = yNum;
        original = o;
        gridLength = width;

        // 获取地图格坐标
        MathWork();
        // 绘制格子
        ShowGrid();

        // Returns the row-major points, not the reordered path, and the array is replaced on the
        // next call.
        return mapGridInfo;
    }

    /// <summary>
    /// 把格子隐藏
    /// </summary>
    public void RemoveGrid()
    {
        // Clears only the drawn line, while mapGridInfo keeps the last computed points.
        lineRender.positionCount = 0;
    }

    /// <summary>
    /// 获取网格点的坐标
    /// </summary>
    private void MathWork()
    {
        mapGridInfo = new Vector3[(xNumber + 1) * (yNumber + 1)];
        // Bottom-left corner, half the grid's extent back from the centre: for 2 by 2 cells of
        // length 1 around the origin it is (-1, 0, -1).
        Vector3 v = new Vector3(original.x - gridLength * xNumber / 2, 0, original.z - gridLength * yNumber / 2);
        for (int y = 0; y <= yNumber; y++)
        {
            for (int x = 0; x <= xNumber; x++)
            {
                int index = y * (xNumber + 1) + x;
                mapGridInfo[index] = new Vector3(v.x + x * gridLength, 0, v.z + y * gridLength);
                // Lifts each point to the sampled terrain height with a fixed offset, so terrain
                // must be assigned before CheckPos.
                mapGridInfo[index] = new Vector3(mapGridInfo[index].x, terrain.SampleHeight(mapGridInfo[index]) + 0.1f-60, mapGridInfo[index].z);
            }
        }
    }

    /// <summary>
    /// 调换格点坐标信息，以实现蛇形效果
    /// </summary>
    /// <returns></returns>
    private Vector3[] GrdiInfoChange()
    {
        Vector3[] temp0 = new Vector3[(xNumber + 1) * (yNumber + 1)];
        Vector3[] temp1 = new Vector3[(xNumber + 1) * (yNumber + 1)];

        int index = 0;
        for (int i = 0; i <= yNumber; i++)
        {
            for (int j = 0; j <= xNumber; j++)
            {
                // Odd rows are read right to left, so consecutive rows join at their ends instead
                // of jumping back across the grid.
                if (i % 2 != 0)
                {
                    temp0[index] = mapGridInfo[i * (xNumber + 1) + xNumber - j];
                }
                else
                {
                    temp0[index] = mapGridInfo[i * (xNumber + 1) + j];
                }
                index++;
            }
        }

        index = 0;
        // The column pass starts where the row pass ended. When yNumber is even, the last row runs
        // left to right and ends at column xNumber; otherwise it ends at column 0.
        if (yNumber % 2 == 0)
        {
            for (int i = 0; i <= xNumber; i++)
            {
                for (int j = 0; j <= yNumber; j++)
                {
                    if (i % 2 != 0)
                    {
                        temp1[index] = mapGridInfo[j * (xNumber + 1) + xNumber - i];
                    }
                    else
                    {
                        temp1[index] = mapGridInfo[(yNumber - j) * (xNumber + 1) + xNumber - i];
                    }
                    index++;
                }
            }
        }
        else
        {
            for (int i = 0; i <= xNumber; i++)
            {
                for (int j = 0; j <= yNumber; j++)
                {
                    if (i % 2 != 0)
                    {
                        // For xNumber = 2 and yNumber = 1, the row pass gives indices 0,1,2,5,4,3
                        // and this branch continues with 3,0,1,4,5,2.
                        temp1[index] = mapGridInfo[j * (xNumber + 1) + i];
                    }
                    else
                    {
                        temp1[index] = mapGridInfo[(yNumber - j) * (xNumber + 1) + i];
                    }
                    index++;
                }
            }
        }

        // The full path has 2 * (xNumber + 1) * (yNumber + 1) points.
        Vector3[] temp2 = new Vector3[temp0.Length + temp1.Length];
        temp0.CopyTo(temp2, 0);
        temp1.CopyTo(temp2, temp0.Length);

        return temp2;
    }

    /// <summary>
    /// 显示格子
    /// </summary>
    private void ShowGrid()
    {
        // 转换Point中记录的格点坐标
        var temp = GrdiInfoChange();

        // 设置格子线段的节点数
        lineRender.positionCount = temp.Length;
        // 写入Line Renderer
        lineRender.SetPositions(temp);
    }

    #endregion
}
