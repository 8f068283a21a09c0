/*
 * Samples the terrain height under a point, for correcting object heights on uneven ground.
 * Instance finds the component in the scene the first time it is read and keeps it.
 */
using UnityEngine;
//用于处理物体因地形高度不同而产生的误差
public class MeasuredTopographicAltitude : MonoBehaviour
{
    //地形组件
    public Terrain terrain;
    //起始地形的高度
    public float StartTerrainHeight;
    public static MeasuredTopographicAltitude _instance;
    public static MeasuredTopographicAltitude Instance
    {
        get
        {
            // If the scene has no such component, this returns null and keeps searching on later
            // reads.
            if(_instance==null)
            {
                _instance = FindObjectOfType<MeasuredTopographicAltitude>();
                return _instance;
            }
            else
            {
                return _instance;
            }
        }
        set
        {
            _instance = value;
        }
    }
	// Use this for initialization
	void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	}



    public float  OndetectionTerrain(Vector3 vector3)
    {
        // The point's x and z are taken as local to this transform, and its y is dropped.
        // Terrain.SampleHeight returns the height relative to the terrain's own position.
        return terrain.SampleHeight(transform.TransformPoint(new Vector3(vector3.x, 0, vector3.z)));
    }
}
