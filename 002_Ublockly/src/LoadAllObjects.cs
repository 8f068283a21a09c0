/*
 * On Start, gathers this object's direct children. For each child named Building, Plant, Charactor
 * or Vehicle, it instantiates every prefab in the Resources folder of the same name as an inactive
 * child of that node. Other children are ignored, so the folder names and the child names must
 * match exactly.
 */
using System.Collections.Generic;
using UnityEngine;
 
 public class LoadAllObjects : MonoBehaviour
 {
    
     List<Transform> goodsType = new List<Transform>();
     // Use this for initialization
     void Start () 
     {
         AddChildNode();
     }
     void AddChildNode()
     {
         foreach (Transform tr in transform)
         {
             goodsType.Add(tr);//把每类物体的父节点放进List
         }
         Classify();
     }
     void Classify()
     {
         foreach (Transform tr in goodsType)
         {
             switch (tr.name)
             {
                 case "Building":
                     InstantiateGood(tr);
                     break;
                 case "Plant":
                     InstantiateGood(tr);
                     break;
                 case "Charactor":
                     InstantiateGood(tr);
                     break;
                 case "Vehicle":
                     InstantiateGood(tr);
                     break;
             }
         }
     }
     void InstantiateGood(Transform item)
     {
         // LoadAll returns an empty array when the folder does not exist, so a missing folder just
         // creates nothing.
         GameObject[] goods = Resources.LoadAll<GameObject>(item.name);
         if (goods.Length > 0)
         {
             for (int i = 0; i < goods.Length; i++)
             {
                 //在预制体被重新赋名字前备份预制体的名字
                 string goodName = goods[i].name;
                 GameObject go = Instantiate(goods[i], item.transform);//实例化预制体为item子节点
                 // Instantiate appends "(Clone)" to the name, so the prefab's name is restored and
                 // lookups by prefab name still match.
                 go.name = goodName;
                //使物体隐藏
                go.SetActive(false);
             }
         }
     }
 }
