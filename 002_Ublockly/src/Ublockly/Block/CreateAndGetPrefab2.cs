/*
 * Value blocks that clone a prefab or a Resources asset and return the clone so later blocks can
 * use it. Each RunInternal first evaluates its input blocks with Run(ubb) and checks the results.
 * It then calls UnityEngine.Object.Instantiate, under the transform of the object from the
 * gameobject input in every class except CreateAndGetPrefabFromRes. Every class except
 * CreateAndGetPrefabFromRes appends the clone's instance ID to its name, so a clone named like
 * "Enemy(Clone)(-4820)" can be looked up again by that number. An empty or null gameobject input
 * raises UBlockExecuteErrorException tied to the block, while a null prefab in the two
 * prefab-input blocks raises a plain System.Exception.
 */
using UnityEngine;
using Ublockly.UI;
using System;



namespace Ublockly.Block
{
    /// <summary>
    /// 生成预制体并获取
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BlockOrder = 211, PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class CreateAndGetPrefab2<T> : InputValue<T> where T : UnityEngine.Object
    {   //没什么问题,而且输出的是物体本身.

        /// <summary>
        /// Block that yields the asset to clone; RunInternal evaluates it first, so its error
        /// surfaces before the gameobject input is read.
        /// </summary>
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("prefab", 1)]
        public InputValue<T> prefab;
        /// <summary>
        /// Block giving the object whose transform becomes the clone's parent.
        /// </summary>
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 2)]
        public InputValue<GameObject> gameObject;

        /// <summary>
        /// Clones the prefab under go.transform with Instantiate(source, parent), which keeps the
        /// prefab's stored local position and rotation relative to the new parent rather than its
        /// world pose, and returns the clone typed as T.
        /// </summary>
        public override T RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // An unattached prefab block and a block that evaluates to null both end in the same
            // exception below.
            T obj = prefab == null ? null : prefab.Run(ubb);
            if (obj == null)
            {
                throw new System.Exception("Target object is null");
            }
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            T target = UnityEngine.Object.Instantiate<T>(obj, go.transform);
            // Adds the instance ID to the name; for example "Coin(Clone)" with ID -1520 becomes
            // "Coin(Clone)(-1520)", and FindGameObjectWithID can find the object again from that
            // number.
            target.name = target.name + "(" + target.GetInstanceID() + ")";
            return target;
        }
    }

    /// <summary>
    /// Loads a GameObject from a Resources path and clones it with no parent and without renaming
    /// it.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BlockOrder = 230, PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"path\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class CreateAndGetPrefabFromRes:InputValue<GameObject>
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("path", 1)]
        public InputValue<string> path;

        public InputValue<Quaternion> rotation;

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            string strPath = path == null ? null : path.Run(ubb);

            // Resources.Load gives null when no asset exists at the path, and the as cast also
            // gives null when the asset is not a GameObject; Instantiate then throws on the null
            // source object.
            GameObject gameObj = Resources.Load(strPath) as GameObject;

            GameObject target = UnityEngine.Object.Instantiate<GameObject>(gameObj);

            return target;
        }
    }

    /// <summary>
    /// Loads an asset of type T from a Resources path and clones it under a parent object, then
    /// places it at the given position and rotation measured in the parent's local space.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BlockOrder = 240, PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"path\"><shadow  type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>" +
        "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
        "<shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow " +
        "type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>" +
        "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class CreateAndGetPrefabFromResAndSet<T> : InputValue<T> where T : UnityEngine.Object
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("path", 1)]
        public InputValue<string> path;

        [UnityEngine.SerializeField]
        [Ublockly.BlockField("position", 2)]
        public InputValue<Vector3> position;
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("rotation", 3)]
        public InputValue<Quaternion> rotation;
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 4)]
        public InputValue<GameObject> gameObject;

        
        public override T RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            string strPath = path == null ? null : path.Run(ubb);

            // The as T cast yields null when the loaded asset is of another type, for example a
            // GameObject asset when T is a component type.
            T gameObj = Resources.Load(strPath) as T;

            // An empty position input means Vector3.zero and an empty rotation input means
            // Quaternion.identity, so by default the clone ends up on the parent's pivot with no
            // extra turn.
            Vector3 direction = position == null ? Vector3.zero : position.Run(ubb);

            Quaternion qRotation = rotation == null ? Quaternion.identity : rotation.Run(ubb);

            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            // This overload treats position and rotation as world values, so the local assignments
            // below give the inputs their final meaning.
            T target = UnityEngine.Object.Instantiate<T>(gameObj, direction, qRotation, go.transform);
            target.name = target.name + "(" + target.GetInstanceID() + ")";

            // The local assignments run only when the clone is a GameObject; for any other T the
            // pose from Instantiate stays. Example: with the parent at world (10,0,0), unrotated
            // and unscaled, and position (1,0,0), Instantiate puts the clone at world (1,0,0),
            // then localPosition moves it to world (11,0,0).
            if (typeof(GameObject).IsInstanceOfType(target))
            {
                GameObject obj = (GameObject)(object)target;
                obj.transform.localPosition = direction;
                obj.transform.localRotation = qRotation;
            }

            return target;
        }
    }

    /// <summary>
    /// Loads an asset of type T from a Resources path and clones it under the gameobject input's
    /// transform, keeping the asset's stored local pose relative to that parent.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BlockOrder = 241, PreviousConnection = null, nextStatement = null,
    ShowdowBlocksXML = "<value name=\"path\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>" +
    "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class CreateAndGetPrefabFromResAndSet2<T> : InputValue<T> where T : UnityEngine.Object
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("path", 1)]
        public InputValue<string> path;

        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 2)]
        public InputValue<GameObject> gameObject;

        public override T RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            string strPath = path == null ? null : path.Run(ubb);

            // As in CreateAndGetPrefabFromResAndSet, an absent asset or one that is not a T leaves
            // gameObj null.
            T gameObj = Resources.Load(strPath) as T;

            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            T target = UnityEngine.Object.Instantiate<T>(gameObj, go.transform);
            target.name = target.name + "(" + target.GetInstanceID() + ")";
            
            return target;
        }
    }

    /// <summary>
    /// Works like CreateAndGetPrefab2 but also takes position and rotation inputs, which end up as
    /// local values relative to the parent when the clone is a GameObject.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject", BlockOrder = 220, PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
        "<shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow " +
        "type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>" +
        "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class CreateAndGetPrefabSetParent<T> : InputValue<T> where T : UnityEngine.Object
    {   //没什么问题,而且输出的是物体本身.

        [UnityEngine.SerializeField]
        [Ublockly.BlockField("prefab", 1)]
        public InputValue<T> prefab;

        [UnityEngine.SerializeField]
        [Ublockly.BlockField("position", 2)]
        public InputValue<Vector3> position;
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("rotation", 3)]
        public InputValue<Quaternion> rotation;
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 4)]
        public InputValue<GameObject> gameObject;
        
        public override T RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            T obj = prefab == null ? null : prefab.Run(ubb);
            if (obj == null)
            {
                throw new System.Exception("Target object is null");
            }
            // Same defaults as the Resources variant: origin and identity rotation when the inputs
            // are empty.
            Vector3 direction = position == null ? Vector3.zero : position.Run(ubb);
            Quaternion qRotation = rotation == null ? Quaternion.identity : rotation.Run(ubb);

            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            // Places the clone in world space first; for a GameObject clone the assignments below
            // overwrite this with the same values as local position and rotation.
            T target = UnityEngine.Object.Instantiate<T>(obj, direction, qRotation, go.transform);
            target.name = target.name + "(" + target.GetInstanceID() + ")";

            if (typeof(GameObject).IsInstanceOfType(target))
            {
                GameObject obj1 = (GameObject)(object)target;
                obj1.transform.localPosition = direction;
                obj1.transform.localRotation = qRotation;
            }

            return target;
        }
    }
}
