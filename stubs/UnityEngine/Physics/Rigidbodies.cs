// Engine stand-in (UnityEngine): Rigidbody and Rigidbody2D, moved by their velocity (gravity, forces, drag) in each physics step.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_UseGravity = true;
        internal Vector3 force;
        internal Vector3? movePosition;
        internal Quaternion? moveRotation;

        public Rigidbody() { PhysicsWorld.bodies.Add(this); }

        public Vector3 velocity { get; set; }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float drag { get { return m_Drag; } set { m_Drag = value; } }
        /// <summary>
        /// Reads and writes the transform directly, so a new position shows at once; in Unity,
        /// setting Rigidbody.position updates the transform only after the next physics step.
        /// </summary>
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>力 (ForceMode.Force): 下一步里按质量和步长改速度.</summary>
        public void AddForce(Vector3 force) { this.force += force; }

        /// <summary>从爆炸点推开, 力随距离线性减弱到半径处为零; 半径 0 时不减弱.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var d = position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
            AddForce(d.normalized * (explosionForce * falloff));
        }

        /// <summary>在下一个物理步里移到 position.</summary>
        public void MovePosition(Vector3 position) { movePosition = position; }
        public void MoveRotation(Quaternion rot) { moveRotation = rot; }

        internal bool Live { get { return !destroyed && gameObject != null && gameObject.activeInHierarchy; } }
        internal bool Dynamic { get { return Live && !m_IsKinematic; } }
    }

    public class Rigidbody2D : Component
    {
        internal Vector2? movePosition;

        public Rigidbody2D() { PhysicsWorld.bodies2D.Add(this); }

        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
        public void MovePosition(Vector2 position) { movePosition = position; }

        internal bool Live { get { return !destroyed && gameObject != null && gameObject.activeInHierarchy; } }
    }
}
