/*
 * One helper per UBlockBehaviour, kept as its "RigidBodyLogic" status, applies the
 * "RigidBody_Velocity" and "RigidBody_AngularVelocity" statuses through the behaviour's
 * FixedUpdateCallBacks. Enable creates and registers the helper once and makes sure a Rigidbody
 * exists; Disable unregisters it and can remove the Rigidbody.
 */
using UnityEngine;

namespace Ublockly.Block
{
	class RigidBodyLogic
	{
		private UBlockBehaviour ubb;

		private RigidBodyLogic(UBlockBehaviour ubb)
		{
			this.ubb = ubb;
		}

		public static void EnableRigidBodyLogic(UBlockBehaviour ubb)
		{
			RigidBodyLogic instance = ubb.GetStatus<RigidBodyLogic>("RigidBodyLogic");

			if (ubb.gameObject.GetComponent<Rigidbody>() == null)
			{
				ubb.gameObject.AddComponent<Rigidbody>();
			}

			// Creating the helper only when no status exists stops FixedUpdate from being
			// subscribed twice.
			if (instance == null)
			{
				instance = new RigidBodyLogic(ubb);
				ubb.FixedUpdateCallBacks += instance.FixedUpdate;
				ubb.SetStatus<RigidBodyLogic>("RigidBodyLogic", instance);
			}
		}

		public static void DisableRigidBodyLogic(UBlockBehaviour ubb, bool removeRigid)
		{
			RigidBodyLogic instance = ubb.GetStatus<RigidBodyLogic>("RigidBodyLogic");
			if (instance != null)
			{
				ubb.FixedUpdateCallBacks -= instance.FixedUpdate;
				// The velocity statuses stay set after disabling.
				ubb.SetStatus<RigidBodyLogic>("RigidBodyLogic", null);
			}
			if (removeRigid)
			{
				var rb = ubb.gameObject.GetComponent<Rigidbody>();
				if (rb != null)
				{
					Object.Destroy(rb);
				}
			}
		}

		void FixedUpdate()
		{
			float deltaTime = Time.deltaTime;
			var rb = ubb.gameObject.GetComponent<Rigidbody>();
			if (rb == null)
			{
				rb = ubb.gameObject.AddComponent<Rigidbody>();
			}

			if (ubb.HasStatus<Vector3>("RigidBody_Velocity"))
			{
				// The stored velocity is in local space: rotating it by the object's rotation and
				// scaling by the frame time gives the step, e.g. (0,0,2) on an unrotated object at
				// 0.02 s moves 0.04 along z.
				Vector3 v = ubb.GetStatus<Vector3>("RigidBody_Velocity");
				//计算刚体最后的速度方向和大小
				Vector3 direction = ubb.gameObject.transform.rotation * v * Time.deltaTime;
				//刚体移动速度等于当前累积移动速度
				rb.MovePosition(rb.position + direction);
			}

			if (ubb.HasStatus<Vector3>("RigidBody_AngularVelocity"))
			{
				Vector3 a = ubb.GetStatus<Vector3>("RigidBody_AngularVelocity");
				// The angular velocity is read as degrees per second and applied after the current
				// rotation, so the object turns about its local axes.
				Vector3 eula = a * Time.deltaTime;
				Quaternion q = Quaternion.Euler(eula);
				Quaternion q0 = ubb.gameObject.transform.rotation;
				Quaternion q1 = ubb.gameObject.transform.rotation * q;
				rb.MoveRotation(q1);
			}
		}
	}
}
