/*
 * Three expression blocks run a 2D physics overlap query and return the GameObjects whose
 * colliders were found. Each block runs its inputs through Run(ubb) and turns the layer name into
 * a one-bit mask. It then queries Physics2D and copies each collider's gameObject into a new
 * array, in the order Physics2D returned the colliders. Missing inputs fall back to a zero vector,
 * zero or an empty name, except that OverlapCircleAll throws without a Radius. A query that finds
 * nothing yields null instead of an empty array, so anything that uses these blocks must check for
 * null.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    #region OverlapBoxAllByPos

    /// <summary>
    /// Box overlap at an explicit point. The shadow XML presets position (0,0), size (1,1), the
    /// Default layer and angle 0.
    /// </summary>
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics", PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"size\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">1</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">1</field></shadow></value></shadow></value><value name=\"Mask\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\">Default</field></shadow></value><value name=\"angle\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
    public class OverlapBoxAllByPos : InputValue<GameObject[]>
    {
        [SerializeField,
        BlockField("position", 1)]
        public InputValue<Vector2> position;

        [SerializeField,
        BlockField("size", 2)]
        public InputValue<Vector2> size;

        /// <summary>
        /// Rotation of the box, passed straight to Physics2D.OverlapBoxAll, which takes it in
        /// degrees.
        /// </summary>
        [SerializeField,
        BlockField("angle", 3)]
        public InputValue<float> angle;

        [SerializeField,
        BlockField("Mask", 4)]
        public InputValue<string> layerName;
        public override GameObject[] RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var center = position == null ? Vector2.zero : position.Run(ubb);
            var s = size == null ? Vector2.zero : size.Run(ubb);
            var g = angle == null ? 0f : angle.Run(ubb);
            var layerName = this.layerName == null ? string.Empty : this.layerName.Run(ubb);
            // This block has no empty-name branch, unlike the two circle blocks, so every name
            // goes through NameToLayer. Default, at index 0, gives the mask 1 << 0 = 1, and a
            // layer at index 8 gives 256.
            LayerMask layer = 1 << LayerMask.NameToLayer(layerName);
            var cs = Physics2D.OverlapBoxAll(center, s, g, layer.value);
            // Only an empty result reaches this branch, and callers get null rather than an empty
            // array.
            if (cs.Length <= 0)
            {
                return null;
            }
            GameObject[] gameObjects = new GameObject[cs.Length];
            for (int i = 0; i < cs.Length; i++)
            {
                // Collider order is kept, so gameObjects[i] belongs to cs[i]. An object with two
                // matching colliders appears twice.
                gameObjects[i] = cs[i].gameObject;
            }
            return gameObjects;

        }
    }

    #endregion

    #region OverlapCircleAll

    /// <summary>
    /// Circle overlap centred on the object running the block. A missing Radius input throws
    /// instead of falling back to 0, while a missing or empty Mask searches all layers.
    /// </summary>
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics", PreviousConnection = null, nextStatement = null)]
    public class OverlapCircleAll : InputValue<GameObject[]>
    {
        [SerializeField,
        BlockField("Radius", 1)]
        public InputValue<float> Radius;

        [SerializeField,
        BlockField("Mask", 2)]
        public InputValue<string> layerName;
        public override GameObject[] RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (Radius == null)
            {
                throw new Exception("Radius have not been set");
            }
            var layerName = this.layerName == null ? string.Empty : this.layerName.Run(ubb);
            LayerMask layer = string.IsNullOrEmpty(layerName) ? Physics2D.AllLayers : (1 << LayerMask.NameToLayer(layerName));
            // The transform position is a Vector3 and converts implicitly to Vector2, which drops
            // z.
            var cs = Physics2D.OverlapCircleAll(o.transform.position, this.Radius.Run(ubb), layer.value);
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

    #region OverlapCircleAllByPos
    /// <summary>
    /// Circle overlap at an explicit 2D point. The shadow XML gives an empty layer name by default,
    /// which selects all layers.
    /// </summary>
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics", PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"position\"><shadow type=\"Ublockly.Block.InputVector2\"></shadow><shadow type=\"Ublockly.Block.InputVector2\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value><value name=\"Radius\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value><value name=\"Mask\"><shadow  type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class OverlapCircleAllByPos : InputValue<GameObject[]>
    {
        [SerializeField,
        BlockField("position", 1)]
        public InputValue<Vector2> position;

        [SerializeField,
        BlockField("Radius", 2)]
        public InputValue<float> Radius;

        [SerializeField,
        BlockField("Mask", 3)]
        public InputValue<string> layerName;
        public override GameObject[] RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var position = this.position == null ? Vector2.zero : this.position.Run(ubb);
            // A missing Radius becomes 0 here rather than throwing as OverlapCircleAll does.
            var r = Radius == null ? 0f : Radius.Run(ubb);
            var layerName = this.layerName == null ? string.Empty : this.layerName.Run(ubb);
            // An empty name selects Physics2D.AllLayers. Any other name gives a single-layer mask;
            // for example, a layer at index 3 gives 1 << 3 = 8.
            LayerMask layer = string.IsNullOrEmpty(layerName) ? Physics2D.AllLayers : (1 << LayerMask.NameToLayer(layerName));
            var cs = Physics2D.OverlapCircleAll(position, r, layer.value);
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
}
