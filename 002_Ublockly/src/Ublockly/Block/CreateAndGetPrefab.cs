/*
 * Value block that clones a Unity object at a position and rotation and returns the clone. The
 * generic T lets the same block work for any UnityEngine.Object type. The prefab input is
 * required, while position and rotation fall back to Vector3.zero and Quaternion.identity when
 * their slots are empty. The clone's name gets its instance ID appended, so several copies of one
 * prefab end up with distinct names.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [BlockAttribute(BlockAttribute.CrossFrameType.Both, BlockOrder = 210, Category = "GameObject", env = BlockAttribute.ExecuteEnvironment.Safe,
      PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow>" +
      "<shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\">" +
      "<field name=\"VALUE\">0</field></shadow></value>" +
      "<value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\">" +
      "<field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\">" +
      "<field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class CreateAndGetPrefab<T> : InputValue<T> where T : UnityEngine.Object
    {
        /// <summary>
        /// 预制件类型
        /// </summary>
        [SerializeField, BlockField("prefab", 1)]
        public InputValue<T> prefab;
        /// <summary>
        /// 位置
        /// </summary>
        [SerializeField, BlockField("position", 2)]
        public InputValue<Vector3> position;
        /// <summary>
        /// 旋转
        /// </summary>
        [SerializeField, BlockField("rotation", 3)]
        public InputValue<Quaternion> rotation;
        public override T RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // A missing prefab slot and a prefab input that yields null both end in the throw
            // below, which is a plain System.Exception rather than a block exception.
            T Prefab = prefab == null ? null : prefab.Run(ubb);
            if (Prefab == null)
            {
                throw new System.Exception("Target object is null");
            }
            Vector3 position1 = position == null ? Vector3.zero : position.Run(ubb);
            Quaternion quaternion = rotation == null ? Quaternion.identity : rotation.Run(ubb);
            T temp = GameObject.Instantiate(Prefab, position1, quaternion);
            // For example, a clone Unity names "Ball(Clone)" with instance ID 5120 becomes
            // "Ball(Clone)(5120)".
            temp.name = temp.name + "(" + temp.GetInstanceID().ToString() + ")";

            return temp;
        }
    }
}
