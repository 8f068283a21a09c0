/*
 * Command blocks that create and remove scene objects. CreatePrefab and CreatePrefab2 evaluate
 * their inputs, clone the prefab either at a world pose or under a parent, and tag the clone's
 * name with its instance ID. DestroyChild, DestroyGameObject and DestroyThisByTime pass objects to
 * UnityEngine.Object.Destroy, which removes them at the end of the frame or after a delay, not at
 * the moment of the call. An empty or null target raises an error exception in CreatePrefab2 and a
 * warning exception in DestroyChild and DestroyGameObject.
 */
using System;
using UnityEngine;
using Ublockly.UI;
namespace Ublockly.Block
{
    /// <summary>
    /// 生成预制体
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both,env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BlockOrder = 10, ShowdowBlocksXML =
        "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
        "<shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\">" +
        "<field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\">" +
        "<field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\">" +
        "<field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class CreatePrefab : Command
    {
        /// <summary>
        /// Block producing the object to clone; any UnityEngine.Object is accepted, not only
        /// GameObjects.
        /// </summary>
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("prefab", 1)]
        public InputValue<UnityEngine.Object> prefab;
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("position", 2)]
        public InputValue<Vector3> position;
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("rotation", 3)]
        public InputValue<Quaternion> rotation;
        
        /// <summary>
        /// Clones the prefab at a world position and rotation with no parent; the position and
        /// rotation blocks run before the prefab block, whose value is produced inside the
        /// Instantiate call.
        /// </summary>
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // This checks only that a prefab block is attached; the value it evaluates to is first
            // seen by Instantiate.
            if (prefab == null)
            {
                throw new System.Exception("prefab为空");
            }
            // With no position block the clone goes to the world origin, and with no rotation
            // block it gets Quaternion.identity.
            Vector3 direction = position == null ? Vector3.zero : position.Run(ubb);
            Quaternion qRotation = rotation == null ? Quaternion.identity : rotation.Run(ubb);

            //生成物体,名字加上实例ID,方便识别
            UnityEngine.Object obj = UnityEngine.Object.Instantiate(prefab.Run(ubb), direction, qRotation);
            obj.name = obj.name + "(" + obj.GetInstanceID() + ")";
            return false;
        }
    }

    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BlockOrder = 11, ShowdowBlocksXML =
        "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class CreatePrefab2 : Command
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("prefab", 1)]
        public InputValue<UnityEngine.Object> prefab;
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 2)]
        public InputValue<GameObject> gameObject;

        /// <summary>
        /// Clones the prefab as a child of the gameobject input's transform, keeping the prefab's
        /// stored local pose relative to that parent. The target is resolved and checked before the
        /// prefab, so an empty target reports its error even when the prefab input is also empty.
        /// </summary>
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            if (prefab == null)
            {
                throw new System.Exception("prefab为空");
            }
            UnityEngine.Object obj = UnityEngine.Object.Instantiate(prefab.Run(ubb),go.transform);
            obj.name = obj.name + "(" + obj.GetInstanceID() + ")";
            return false;
        }
    }

    /// <summary>
    /// Removes every direct child of the given object; deeper descendants go with their parents,
    /// and the object itself stays.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BackGroundColor = 0, BlockOrder = 60, ShowdowBlocksXML =
            "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    public class DestroyChild:Command
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到游戏对象");
            }
            // Destroy only marks objects for removal at the end of the frame, so childCount stays
            // fixed during the loop and each index still points at a child. With 3 children,
            // GetChild(0), GetChild(1) and GetChild(2) are each destroyed once.
            for (int i = 0; i < go.transform.childCount; i++)
            {
                UnityEngine.Object.Destroy(go.transform.GetChild(i).gameObject);
            }
            return false;
        }
    }

    /// <summary>
    /// Destroys the object produced by the gameobject input, together with its children, at the end
    /// of the current frame.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BackGroundColor = 0, BlockOrder = 40, ShowdowBlocksXML =
            "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>)")]
    public class DestroyGameObject : Command
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 1)]
        public InputValue<GameObject> gameobject;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameobject == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameobject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteWarningException(ubb, this, "找不到游戏对象");
            }
            UnityEngine.Object.Destroy(go);
            return false;
        }
    }

    /// <summary>
    /// Destroys the game object running this block after a delay in seconds taken from the TIME
    /// input.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BackGroundColor = 0, BlockOrder = 50, ShowdowBlocksXML =
            "<value name=\"TIME\"><shadow type =\"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
    public class DestroyThisByTime : Command
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("TIME", 1)]
        public InputValue<float> seconds;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // No TIME block means a delay of 0, so the object goes at the end of the current
            // frame; a value of 2.5 removes it 2.5 seconds later.
            float time = seconds == null ? 0 : seconds.Run(ubb);
            UnityEngine.Object.Destroy(o, time);
            return false;
        }
    }
}
