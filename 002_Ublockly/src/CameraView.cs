/*
 * Draws a wireframe of another camera's view over the rendered image: a rectangle at a set
 * distance in front of that camera, plus four lines from the camera's position to its corners.
 * Open supplies the camera object and enables drawing, and Close disables it. In OnPostRender,
 * GetCorners recomputes the corners in world space and projects them into main camera viewport
 * coordinates. GL then draws the eight lines in that 0..1 space.
 */
using UnityEngine;

public class CameraView : MonoBehaviour
{
    /// <summary> 存储相机 </summary>
    private GameObject theCamera;
    /// <summary> 存储相机坐标 </summary>
    private Transform CameraTrans;
    /// <summary> 画线材质 </summary>
    public Material mat;
    /// <summary> 相机的屏幕坐标点 </summary>
    Vector2 cameraPos;
    /// <summary> 开始画线 </summary>
    private bool DrawFrame;
    /// <summary> 四个角点 </summary>
    private Vector3[] corners;
    /// <summary> 距离 </summary>
    public float distance = 6f;
    /// <summary> 镜头广阔度 </summary>
    public float fileOfView = 60f;
    /// <summary> 宽高比 </summary>
    public float aspect = 1f;

    /// <summary>
    /// Scratch values overwritten by every GetCorners call.
    /// </summary>
    float fov;
    float height;
    float width;

    /// <summary>
    /// 打开相机视野画线
    /// </summary>
    /// <param name="obj">相机对象</param>
    public void Open(GameObject obj)
    {
        // Open must run before drawing starts: it allocates the corner array and sets the
        // transform GetCorners reads.
        corners = new Vector3[4];
        theCamera = obj;
        CameraTrans = obj.transform;
        DrawFrame = true;
    }
    /// <summary>
    /// 关闭相机视野画线
    /// </summary>
    public void Close()
    {
        DrawFrame = false;
    }
    /// <summary>
    /// 渲染结束后执行
    /// </summary>
    void OnPostRender()
    {
        //不画线则直接退出
        if (!DrawFrame)
            return;
        //调用获得角点的方法
        corners = GetCorners(distance);

        //判断角点是否在摄像机里面
        for (int i = 0; i < 4; i++)
        {
            // A negative viewport z means the corner is behind the main camera, so the whole frame
            // is skipped for this render.
            if (corners[i].z < 0)
                return;
        }

        mat.SetPass(0);
        GL.PushMatrix();
        GL.LoadPixelMatrix();
        // LoadOrtho sets a 0..1 projection, matching the viewport coordinates GetCorners produces.
        GL.LoadOrtho();
        GL.Begin(GL.LINES);
        // Corners are 0 top-left, 1 top-right, 2 bottom-left and 3 bottom-right, so the four pairs
        // trace the top, right, bottom and left edges.
        GL.Vertex3(corners[0].x, corners[0].y, 0);
        GL.Vertex3(corners[1].x, corners[1].y, 0);

        GL.Vertex3(corners[1].x, corners[1].y, 0);
        GL.Vertex3(corners[3].x, corners[3].y, 0);

        GL.Vertex3(corners[2].x, corners[2].y, 0);
        GL.Vertex3(corners[3].x, corners[3].y, 0);

        GL.Vertex3(corners[0].x, corners[0].y, 0);
        GL.Vertex3(corners[2].x, corners[2].y, 0);



        // Each pair joins the camera's projected position to one corner, giving the edges of the
        // view pyramid.
        GL.Vertex3(cameraPos.x, cameraPos.y, 0);
        GL.Vertex3(corners[0].x, corners[0].y, 0);

        GL.Vertex3(cameraPos.x, cameraPos.y, 0);
        GL.Vertex3(corners[1].x, corners[1].y, 0);

        GL.Vertex3(cameraPos.x, cameraPos.y, 0);
        GL.Vertex3(corners[2].x, corners[2].y, 0);

        GL.Vertex3(cameraPos.x, cameraPos.y, 0);
        GL.Vertex3(corners[3].x, corners[3].y, 0);
        GL.End();

        GL.PopMatrix();
    }

    /// <summary>
    /// 获取带距离的角点位置
    /// </summary>
    Vector3[] GetCorners(float distance)
    {
        //镜头广阔度=视野*math.pi/180
        fov = fileOfView * Mathf.Deg2Rad;
        //镜头高度=距离*math.tan(广阔度)
        height = distance * Mathf.Tan(fov);
        //镜头宽度=镜头高度*宽高比
        width = height * aspect;
        //左上顶点
        corners[0] = CameraTrans.position - CameraTrans.right * width;
        //把左上顶点往上移动height距离达到矫正的目的
        corners[0] += CameraTrans.up * height;
        //把左上顶点往前移动distance距离
        corners[0] += CameraTrans.forward * distance;
        //右上定点
        corners[1] = CameraTrans.position + CameraTrans.right * width;
        // With the defaults distance 6, fileOfView 60 and aspect 1, height = 6 × tan(60°) ≈ 10.39
        // and width ≈ 10.39, so each corner lies 6 units ahead and about 10.39 units off-centre
        // both sideways and vertically.
        corners[1] += CameraTrans.up * height;
        corners[1] += CameraTrans.forward * distance;
        //左下顶点
        corners[2] = CameraTrans.position - CameraTrans.right * width;
        // Bottom corners subtract the up vector where top corners add it.
        corners[2] -= CameraTrans.up * height;
        corners[2] += CameraTrans.forward * distance;
        //右下顶点
        corners[3] = CameraTrans.position + CameraTrans.right * width;
        corners[3] -= CameraTrans.up * height;
        corners[3] += CameraTrans.forward * distance;
        //转换到视口坐标系
        corners[0] = Camera.main.WorldToViewportPoint(corners[0]);
        // Projection uses Camera.main, not the camera being outlined; x and y fall in 0..1 only
        // while a point lies inside the main camera's view.
        corners[1] = Camera.main.WorldToViewportPoint(corners[1]);
        corners[2] = Camera.main.WorldToViewportPoint(corners[2]);
        corners[3] = Camera.main.WorldToViewportPoint(corners[3]);
        //获取相机坐标点
        cameraPos = Camera.main.WorldToViewportPoint(CameraTrans.position);
        // Returns the same array field it filled, so corners and the result are one array.
        return corners;
    }
}
