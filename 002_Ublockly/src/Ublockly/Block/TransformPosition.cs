/*
 * Value block that returns the world position of a Transform supplied by its transform slot, which
 * defaults to a SelfTransform shadow. An empty slot or a null evaluated Transform raises an error
 * exception.
 */
using UnityEngine;
namespace Ublockly.Block
{
    [System.Serializable]
    [Block(BlockAttribute.CrossFrameType.CrossFrame, Category = "GameObject/3DGameObjectAttr", PreviousConnection = null, nextStatement = null, env = BlockAttribute.ExecuteEnvironment.Server_Only, BlockOrder = 30,
        ShowdowBlocksXML = "<value name=\"transform\"><shadow type = \"Ublockly.Block.SelfTransform\"></shadow></value>")]
    public class TransformPosition : InputValue<Vector3>
    {
        [SerializeField]
        [BlockField("transform", 1)]
        public InputValue<Transform> transform;


        public TransformPosition() : base()
        {

        }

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

            // This is the world position, not localPosition: a Transform at local (0, 1, 0) under
            // an unrotated, unscaled parent at (0, 2, 0) returns (0, 3, 0).
            return tf.position;

        }
    }
}
