/*
 * Value block that returns the world rotation of a Transform as Euler angles, taking the Transform
 * from its transform slot, which defaults to a SelfTransform shadow. An empty slot or a null
 * evaluated Transform raises an error exception.
 */
using UnityEngine;

namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 50,
        ShowdowBlocksXML = "<value name=\"transform\"><shadow  type = \"Ublockly.Block.SelfTransform\"></shadow></value>")]
    public class TransformRotationEuler : InputValue<Vector3>
    {
        [SerializeField]
        [BlockField("transform", 1)]
        public InputValue<Transform> transform;


        public TransformRotationEuler() : base() { }

        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (transform == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "三维变换未放入块");
            }
            Transform tf = transform.Run(ubb);
            if (tf == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到三维变换");
            }

            // eulerAngles are in degrees and normalised into 0 to 360, so a rotation of -90
            // degrees about Y returns (0, 270, 0).
            return tf.rotation.eulerAngles;
        }

    }

}
