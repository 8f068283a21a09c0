/*
 * Expression and command blocks for rigidbody lookup, PlayerPrefs string storage and 3D
 * raycasting. Each block resolves its inputs with Run(ubb) and then either returns a value or, for
 * SetStringPlayerPrefs, writes to PlayerPrefs. GameObjectRigidbody throws a plain Exception when
 * an input is missing. CameraScreenPointToRay, PhysicsRaycast and the two RaycastHit blocks
 * instead throw UBlockExecuteErrorException, which carries ubb and the block itself.
 * CameraScreenPointToRay produces a Ray that PhysicsRaycast can consume, and the RaycastHit blocks
 * unpack a hit supplied by another block.
 */
using System;
using UnityEngine;

namespace Ublockly.Block
{
    /// <summary>
    /// Returns the Rigidbody on a chosen object. The slot is preset with a SelfGameObject shadow
    /// block.
    /// </summary>
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics/RigidBody", BlockOrder = 1, PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GameObjectRigidbody : InputValue<Rigidbody>
    {
        [SerializeField,
        BlockField("gameobject", 1)]
        public InputValue<GameObject> gameOjb;

        public override Rigidbody RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // The input block is run here for the null check and run again below to obtain the
            // object, so it is evaluated twice per call.
            if (gameOjb == null || gameOjb.Run(ubb) == null)
            {
                throw new Exception("游戏对象为空");
            }
            var gameObject = gameOjb.Run(ubb);
            var rigid = gameObject.GetComponent<Rigidbody>();
            // A missing component throws here, whereas SelfRigidbody returns null.
            if (rigid == null)
            {
                throw new Exception("找不到刚体");
            }
            return rigid;
        }
    }

    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Physics/RigidBody", BlockOrder = 20, PreviousConnection = null, nextStatement = null)]
    public class SelfRigidbody : InputValue<Rigidbody>
    {
        /// <summary>
        /// Gives null when the executing object has no Rigidbody; no exception is raised.
        /// </summary>
        public override Rigidbody RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var rigid = o.GetComponent<Rigidbody>();
            return rigid;
        }
    }

    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "PlayerPrefs", BlockOrder = 2, PreviousConnection = null, nextStatement = null)]
    public class GetStringPlayerPrefs : InputValue<string>
    {
        [SerializeField,
        BlockField("A", 1)]
        public InputValue<object> A;

        public GetStringPlayerPrefs() : base() { }

        public override string RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Any input value is converted to text, so the number 5 reads the key "5". A missing
            // input or a null result becomes an empty key.
            var key = Convert.ToString(A == null ? string.Empty : A.Run(ubb));
            key = key == null ? string.Empty : key;
            // PlayerPrefs.GetString yields an empty string when the key does not exist.
            var res = PlayerPrefs.GetString(key);
            return res;
        }
    }

    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "PlayerPrefs", BlockOrder = 1)]
    public class SetStringPlayerPrefs : Command
    {
        [SerializeField,
        BlockField("A", 1)]
        public InputValue<object> A;

        [SerializeField,
        BlockField("B", 2)]
        public InputValue<object> B;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // Key and value use the same conversion as GetStringPlayerPrefs, so a value written
            // here under the number 5 is read back there under the text "5".
            var key = Convert.ToString(A == null ? string.Empty : A.Run(ubb));
            key = key == null ? string.Empty : key;
            var value = Convert.ToString(B == null ? string.Empty : B.Run(ubb));
            value = value == null ? string.Empty : value;
            PlayerPrefs.SetString(key, value);
            return false;
        }
    }

    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Ray", BlockOrder = 3, PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"pos\"><shadow type=\"Ublockly.Block.InputVector3\"></shadow><shadow type=\"Ublockly.Block.InputVector3\"><value name=\"X\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Y\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value><value name=\"Z\"><shadow type=\"Ublockly.Block.InputNumber\"><field name=\"VALUE\">0</field></shadow></value></shadow></value>")]
    public class CameraScreenPointToRay : InputValue<Ray>
    {
        [SerializeField,
        BlockField("cam", 1)]
        public InputValue<Camera> cam;

        [SerializeField,
        BlockField("pos", 2)]
        public InputValue<Vector3> pos;

        public override Ray RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            // The position is evaluated before the camera is checked, so its input block runs even
            // when the camera slot is empty. The default zero vector is the screen's bottom-left
            // pixel.
            var pos = this.pos == null ? Vector3.zero : this.pos.Run(ubb);
            if (cam == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到摄像机");
            }
            var c = cam.Run(ubb);
            // This check separates a camera block that produced null from the empty slot checked
            // above; both report the same message.
            if (c == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到摄像机");
            }
            return c.ScreenPointToRay(pos);
        }
    }
    /// <summary>
    /// Casts a ray straight down from the executing object and reports whether anything on the
    /// named layer lies within dis units. The shadow XML presets the Default layer and 0.
    /// </summary>
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Ray", BlockOrder = 50, PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"Mask\"><shadow  type = \"Ublockly.Block.InputString\"><field name = \"VALUE\">Default</field></shadow></value><value name=\"dis\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">0</field></shadow></value>")]
    public class IsRayCastLayer : InputValue<bool>
    {
        [SerializeField,
        BlockField("Mask", 1)]
        public InputValue<string> layerName;

        [SerializeField,
        BlockField("dis", 2)]
        public InputValue<float> dis;
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var layerName = this.layerName == null ? string.Empty : this.layerName.Run(ubb);
            // There is no empty-name branch: the mask always comes from NameToLayer, and Default
            // gives 1 << 0 = 1.
            LayerMask layer = (1 << LayerMask.NameToLayer(layerName));
            // A missing dis becomes 0, which makes a zero-length ray.
            var dis = this.dis == null ? 0f : this.dis.Run(ubb);
            var res = Physics.Raycast(o.transform.position, Vector3.down, dis, layer.value);
            return res;
        }
    }
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Ray", BlockOrder = 3, PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"dis\"><shadow type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">100</field></shadow></value>")]
    public class PhysicsRaycast : InputValue<Vector3>
    {
        [SerializeField,
        BlockField("ray", 1)]
        public InputValue<Ray> ray;

        [SerializeField,
        BlockField("dis", 2)]
        public InputValue<float> dis;

        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (ray == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "射线凹槽为空");
            }
            var r = ray.Run(ubb);
            // With no dis input the ray reaches 100 units, the same as the shadow default.
            var d = this.dis == null ? 100f : this.dis.Run(ubb);
            RaycastHit hit;
            // A miss returns Vector3.zero. On a hit, hit.point is where the ray struck; for
            // example, a ray from (0,2,0) along +z that meets a wall at z 5 gives (0,2,5).
            if (!Physics.Raycast(r, out hit, d))
            {
                return Vector3.zero;
            }
            Physics.Raycast(r, out hit, d);
            return hit.point;
        }
    }

    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Ray", PreviousConnection = null, nextStatement = null)]
    public class RaycastHitGameObject : InputValue<GameObject>
    {
        [SerializeField,
        BlockField("raycastHit", 1)]
        public InputValue<RaycastHit> raycastHit;

        public override GameObject RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (raycastHit == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "射线信息凹槽未放入块");
            }
            var s = raycastHit.Run(ubb);
            // RaycastHit is a struct, so s is a copy. The result is the GameObject of the
            // transform stored in it.
            return s.transform.gameObject;
        }
    }

    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Ray", PreviousConnection = null, nextStatement = null)]
    public class RaycastHitPoint : InputValue<Vector3>
    {
        [SerializeField,
        BlockField("raycastHit", 1)]
        public InputValue<RaycastHit> raycastHit;
        public override Vector3 RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (raycastHit == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "射线信息凹槽未放入块");
            }
            var s = raycastHit.Run(ubb);
            return s.point;
        }
    }

    /// <summary>
    /// Sweeps a sphere of Radius from the executing object and returns every RaycastHit. Unlike the
    /// overlap blocks, the result is an empty array rather than null when nothing is hit.
    /// </summary>
    [Serializable, BlockAttribute(BlockAttribute.CrossFrameType.NotCross, env = BlockAttribute.ExecuteEnvironment.Game, Category = "Ray", PreviousConnection = null, nextStatement = null, ShowdowBlocksXML = "<value name=\"Radius\"><shadow  type = \"Ublockly.Block.InputNumber\"><field name = \"VALUE\">1</field></shadow></value><value name=\"Mask\"><shadow type = \"Ublockly.Block.InputString\"><field name = \"VALUE\"></field></shadow></value>")]
    public class SphereCastAllOutRaycastHit : InputValue<RaycastHit[]>
    {
        [SerializeField,
        BlockField("Radius", 1)]
        public InputValue<float> Radius;


        [SerializeField,
        BlockField("Mask", 2)]
        public InputValue<string> Mask;
        public override RaycastHit[] RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            var r = Radius == null ? 0f : Radius.Run(ubb);
            var layerName = this.Mask == null ? string.Empty : this.Mask.Run(ubb);
            // An empty name selects Physics.DefaultRaycastLayers, which leaves out the Ignore
            // Raycast layer, instead of the -1 used by the overlap blocks.
            LayerMask layer = string.IsNullOrEmpty(layerName) ? Physics.DefaultRaycastLayers : (1 << LayerMask.NameToLayer(layerName));
            // The direction is the object's forward axis and the distance is 0.01, so this is a
            // sweep of almost zero length from the object's position.
            var cs = Physics.SphereCastAll(o.transform.position, r, o.transform.forward, 0.01f, layer);
            return cs;
        }
    }
}
