/*
 * Three expression blocks query Physics.OverlapSphere, either around the object running the block
 * or around a given point. OverlapSphere1 takes its mask as a raw number and returns Unity's
 * Collider array unchanged. The other two take a layer name, convert it to a mask and copy each
 * collider's gameObject into a new array, returning null when nothing overlaps. A missing input
 * becomes zero, an empty name or the all-layers mask, except that OverlapSphere1 throws when
 * Radius is absent.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{

    #region OverlapSphere
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics", PreviousConnection = null, nextStatement = null)]
    public class OverlapSphere1 : InputValue<Collider[]>
    {
        [SerializeField,
        BlockField("Radius", 1)]
        public InputValue<float> Radius;

        /// <summary>
        /// This input is read as a number and cast to int, so it is a raw layer bitmask rather than
        /// a layer name: 256 selects layer 8, and 3 selects layers 0 and 1.
        /// </summary>
        [SerializeField,
        BlockField("Mask", 2)]
        public InputValue<float> Mask;
        public override Collider[] RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (Radius == null)
            {
                throw new Exception("Radius have not been set");
            }
            // -1 sets every bit, so an unset Mask queries all layers.
            int masked = -1;
            if (this.Mask != null)
            {
                // The cast truncates toward zero, so 3.9 becomes 3.
                masked = (int)this.Mask.Run(ubb);
            }
            // Radius is run after Mask here. The Collider array comes back unchanged, and it is
            // empty rather than null when nothing overlaps.
            return Physics.OverlapSphere(o.transform.position, Radius.Run(ubb), masked);
        }
    }

    #endregion

    #region OverlapSphereOutGameObject

    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics", PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"Radius\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value><value name=\"Mask\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class OverlapSphereOutGameObject : InputValue<GameObject[]>
    {
        [SerializeField,
        BlockField("Radius", 1)]
        public InputValue<float> Radius;

        [SerializeField,
        BlockField("Mask", 2)]
        public InputValue<string> Mask;
        public override GameObject[] RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var r = Radius == null ? 0f : Radius.Run(ubb);
            var layerName = this.Mask == null ? string.Empty : this.Mask.Run(ubb);
            // An empty name queries all layers; an unknown name gives NameToLayer -1, and the shift
            // then resolves to layer 31.
            LayerMask layer = string.IsNullOrEmpty(layerName) ? -1 : (1 << LayerMask.NameToLayer(layerName));
            // The sphere is centred on the executing object's transform position.
            var cs = Physics.OverlapSphere(o.transform.position, r, layer);
            if (cs.Length <= 0)
            {
                return null;
            }
            GameObject[] gameObjects = new GameObject[cs.Length];
            for (int i = 0; i < cs.Length; i++)
            {
                gameObjects[i] = cs[i].gameObject;
            }
            return gameObjects;
        }
    }

    #endregion

    #region PositionOverlapSphereOutGameObject
    /// <summary>
    /// Runs the same query as OverlapSphereOutGameObject but around a supplied point. The shadow
    /// XML presets (0,0,0), radius 1 and an empty Mask, which selects all layers.
    /// </summary>
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics", PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\" ><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"Radius\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value><value name=\"Mask\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class PositionOverlapSphereOutGameObject : InputValue<GameObject[]>
    {
        [SerializeField,
        BlockField("position", 1)]
        public InputValue<Vector3> position;

        [SerializeField,
        BlockField("Radius", 2)]
        public InputValue<float> Radius;

        [SerializeField,
        BlockField("Mask", 3)]
        public InputValue<string> Mask;
        public override GameObject[] RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var p = position == null ? Vector3.zero : position.Run(ubb);
            var r = Radius == null ? 0f : Radius.Run(ubb);
            var layerName = this.Mask == null ? string.Empty : this.Mask.Run(ubb);
            // -1 is the all-layers mask used when the name is empty. A known name sets only its
            // own bit; for example, layer 2 gives 1 << 2 = 4.
            LayerMask layer = string.IsNullOrEmpty(layerName) ? -1 : (1 << LayerMask.NameToLayer(layerName));
            var cs = Physics.OverlapSphere(p, r, layer);
            if (cs.Length <= 0)
            {
                return null;
            }
            GameObject[] gameObjects = new GameObject[cs.Length];
            for (int i = 0; i < cs.Length; i++)
            {
                // Each collider maps to its own slot, so a GameObject with several colliders in
                // range appears several times.
                gameObjects[i] = cs[i].gameObject;
            }
            return gameObjects;
        }
    }
    #endregion
}
