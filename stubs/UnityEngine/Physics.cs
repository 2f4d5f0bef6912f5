// Stand-in for the Unity engine: box colliders, rays, rigidbodies and the physics step that
// integrates them and sends trigger stays. No gravity.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		internal float distance;
	}

	/// <summary>
	/// An axis-aligned box centred on its transform's position, sized by its lossy scale.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		internal Vector3 halfSize
		{
			get
			{
				Vector3 size = transform.lossyScale;
				return new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) / 2;
			}
		}

		/// <summary>
		/// Slab test of the ray against this box, from the ray's origin up to maxDistance.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 centre = transform.position;
			Vector3 half = halfSize;
			float near = 0, far = maxDistance;
			for (int axis = 0; axis < 3; axis++)
			{
				float origin = ray.origin[axis], direction = ray.direction[axis];
				float low = centre[axis] - half[axis], high = centre[axis] + half[axis];
				if (Mathf.Abs(direction) < 1e-9f)
				{
					if (origin < low || origin > high)
					{
						return false;
					}
					continue;
				}
				float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
				if (near > far)
				{
					return false;
				}
			}
			hitInfo.collider = this;
			hitInfo.distance = near;
			return true;
		}

		internal float DistanceTo(Vector3 point)
		{
			Vector3 centre = transform.position;
			Vector3 half = halfSize;
			Vector3 outside = new Vector3(
				System.Math.Max(Mathf.Abs(point.x - centre.x) - half.x, 0),
				System.Math.Max(Mathf.Abs(point.y - centre.y) - half.y, 0),
				System.Math.Max(Mathf.Abs(point.z - centre.z) - half.z, 0));
			return outside.magnitude;
		}

		internal static bool Overlaps(Vector3 centreA, Vector3 halfA, Vector3 centreB, Vector3 halfB)
		{
			Vector3 gap = centreA - centreB;
			Vector3 reach = halfA + halfB;
			return Mathf.Abs(gap.x) < reach.x && Mathf.Abs(gap.y) < reach.y && Mathf.Abs(gap.z) < reach.z;
		}
	}

	/// <summary>
	/// Forces act in the next physics step: velocity += force / mass * dt, damped by drag, then
	/// position += velocity * dt; torque likewise turns the rotation with unit inertia.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		private Vector3 _force;
		private Vector3 _torque;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddRelativeForce(Vector3 force)
		{
			_force += transform.TransformDirection(force);
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			_torque += transform.TransformDirection(torque);
		}

		internal void Integrate(float dt)
		{
			velocity = (velocity + _force / mass * dt) * Mathf.Clamp(1 - drag * dt, 0, 1);
			angularVelocity = (angularVelocity + _torque * dt) * Mathf.Clamp(1 - angularDrag * dt, 0, 1);
			_force = Vector3.zero;
			_torque = Vector3.zero;
			position += velocity * dt;
			float turn = angularVelocity.magnitude;
			if (turn > 0)
			{
				rotation = Quaternion.AngleAxis(turn * dt * 180f / Mathf.PI, angularVelocity) * rotation;
			}
		}
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest hit among the scene's active colliders, triggers included.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in PlayerLoop.SceneComponents<Collider>())
			{
				if (collider.Raycast(ray, out RaycastHit hit, float.PositiveInfinity) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return PlayerLoop.SceneComponents<Collider>().FindAll(collider => collider.DistanceTo(position) <= radius).ToArray();
		}

		/// <summary>
		/// Moves every body, then sends OnTriggerStay to both sides of each overlap of a trigger
		/// with another collider where one of the two has a rigidbody.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in PlayerLoop.SceneComponents<Rigidbody>())
			{
				body.Integrate(dt);
			}
			List<Collider> colliders = PlayerLoop.SceneComponents<Collider>();
			List<bool> hasBody = colliders.ConvertAll(collider => collider.attachedRigidbody != null);
			List<Vector3> centres = colliders.ConvertAll(collider => collider.transform.position);
			List<Vector3> halves = colliders.ConvertAll(collider => collider.halfSize);
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (hasBody[i] || hasBody[j]) && Collider.Overlaps(centres[i], halves[i], centres[j], halves[j]))
					{
						PlayerLoop.SendToObject(a.gameObject, "OnTriggerStay", b);
						PlayerLoop.SendToObject(b.gameObject, "OnTriggerStay", a);
					}
				}
			}
		}
	}
}
