/*
 * Value blocks that look up a GameObject, either as a named descendant of a given object or by
 * instance ID across all loaded GameObjects. FindGameObjectByParent uses Transform.Find on the
 * resolved parent. FindGameObjectWithID scans Resources.FindObjectsOfTypeAll and returns the first
 * match or null.
 */
using System;
using Ublockly;
using UnityEngine;
namespace Ublockly.Block
{
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both,env= Ublockly.BlockAttribute.ExecuteEnvironment.Both, PreviousConnection =null, nextStatement =null, Category = "GameObject", BlockOrder = 203, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>" +
        "<value name=\"name\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class FindGameObjectByParent : InputValue<GameObject>
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        [UnityEngine.SerializeField]
        [Ublockly.BlockField("name", 2)]
        public InputValue<string> name;
        /// <summary>
        /// Transform.Find takes a child name or a slash-separated path such as "Arm/Hand" and
        /// searches only below the resolved parent.
        /// </summary>
        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new System.Exception("游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new System.Exception("找不到游戏对象");
            }
            string n = name.Run(ubb);
            return go.transform.Find(n).gameObject;
        }
    }
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both,env = Ublockly.BlockAttribute.ExecuteEnvironment.Both,PreviousConnection =null, nextStatement =null, Category = "GameObject", BlockOrder = 200, ShowdowBlocksXML = "<value name=\"id\"><shadow type =\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
    public class FindGameObjectWithID : InputValue<GameObject>
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("id", 1)]
        public InputValue<float> GoId;
        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // The number input is a float cast to int, which truncates toward zero: 123.9 becomes
            // 123 and -45.7 becomes -45. The whole-number IDs that the create blocks append to
            // names pass through unchanged.
            int newId = GoId == null ? 0 : (int)GoId.Run(ubb);
            // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as
            // prefabs, not just active scene objects.
            UnityEngine.Object[] allObj = Resources.FindObjectsOfTypeAll(typeof(GameObject));
            foreach (UnityEngine.Object go in allObj)
            {
                if (go.GetInstanceID() == newId)
                {
                    return (GameObject)go;
                }
            }
            return null;
        }
    }
}
