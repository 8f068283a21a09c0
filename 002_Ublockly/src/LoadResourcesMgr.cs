/*
 * A singleton that, at Start, puts every prefab from the Building, Plant, Vehicle and Charactor
 * Resources folders into one list, in that folder order. LoadObject then looks up a prefab asset
 * by name from that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadResourcesMgr : MonoSingleton<LoadResourcesMgr>
{
    GameObject[] allGoods;
    List<GameObject> AllPool = new List<GameObject>();
   // Use this for initialization
    void Start()
    {
        LoadObjects();
    }

    /// <summary>
    /// Each call appends to AllPool without clearing it, so a second call adds every prefab again.
    /// Lookups still return the first copy.
    /// </summary>
    public void LoadObjects()
    {
        //取出了在resources底下的Building文件夹下的所有物体，并临时存储。
        allGoods = Resources.LoadAll<GameObject>("Building");
        //遍历老物体存储list，将其当到新的存储list
        foreach (var item in allGoods)
        {
            AllPool.Add(item);
        }
        //取出了在resources底下的Plant文件夹下的所有物体，并临时存储。
        allGoods = Resources.LoadAll<GameObject>("Plant");
        //遍历老物体存储list，将其当到新的存储list
        foreach (var item in allGoods)
        {
            AllPool.Add(item);
        }
        //取出了在resources底下的Vehicle文件夹下的所有物体，并临时存储。
        allGoods = Resources.LoadAll<GameObject>("Vehicle");
        //遍历老物体存储list，将其当到新的存储list
        foreach (var item in allGoods)
        {
            AllPool.Add(item);
        }
        //取出了在resources底下的Charactor文件夹下的所有物体，并临时存储。
        allGoods = Resources.LoadAll<GameObject>("Charactor");
        //遍历老物体存储list，将其当到新的存储list
        foreach (var item in allGoods)
        {
            AllPool.Add(item);
        }
    }

    /// <summary>
    /// 入参：资源加载需要的名字，此方法用在BackPack类里加载已有的物体
    /// </summary>
    internal GameObject LoadObject<T>(object name)
    {
        GameObject a = null;
        // This is a linear search, and the first match wins. If two folders hold the same prefab
        // name, the earlier folder in load order is returned. If no prefab matches, the result is
        // null.
        for (int i = 0; i < AllPool.Count; i++)
        {
            // The key is compared through ToString, so a string argument is matched as is.
            if (AllPool[i].name == name.ToString())
            {
                a = AllPool[i];
                break;
            }
        }
        return a;
    }
}
