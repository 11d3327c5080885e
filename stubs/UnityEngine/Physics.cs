// Stand-in for Unity's physics: box colliders from their size and the transform, triggers, gravity, rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>Size of the axis-aligned box, scaled by the transform.</summary>
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
		/// <summary>
		/// The box stays axis-aligned whatever the rotation; only its center offset turns with the
		/// transform. Unity's box collider turns with the object.
		/// </summary>
		internal Vector3 Min { get { return Center - Half; } }
		internal Vector3 Max { get { return Center + Half; } }
		Vector3 Center { get { return transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale); } }
		Vector3 Half
		{
			get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		}
	}
	public class BoxCollider : Collider { }
	/// <summary>
	/// Treated here as a box of the given size, like any other collider. Unity's capsule is shaped
	/// by radius, height and direction.
	/// </summary>
	public class CapsuleCollider : Collider { }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		/// <summary>A force acting over one physics step.</summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Engine.FixedStep; }
		public void AddRelativeTorque(Vector3 torque) { angularVelocity += transform.rotation * (torque / mass) * Engine.FixedStep; }
	}

	public class Collision
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			return Engine.FindAll(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
		}
		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		/// <summary>Moves the rigidbodies, then reports each pair that starts to touch, as Unity does.</summary>
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Engine.FindAll(typeof(Rigidbody)).Cast<Rigidbody>())
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
				rb.transform.position += rb.velocity * dt;
				float w = rb.angularVelocity.magnitude;
				if (!rb.freezeRotation && w > 1e-5f)
					rb.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
			}
			List<Collider> cols = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || (!a.rigidbody && !b.rigidbody) || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
					// Only Enter messages are ever sent, and touching bodies are not pushed apart.
					// Unity also sends Stay and Exit messages and separates solid contacts.
					if (a.isTrigger || b.isTrigger)
					{
						Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
						if (b) Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			touching = now;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				Vector3 min = c.Min, max = c.Max;
				float t0 = 0, t1 = maxDistance;
				bool miss = false;
				for (int k = 0; k < 3 && !miss; k++)
				{
					float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z;
					float v = k == 0 ? d.x : k == 1 ? d.y : d.z;
					float lo = k == 0 ? min.x : k == 1 ? min.y : min.z, hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
					if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float a = (lo - o) / v, b = (hi - o) / v;
					if (a > b) { float s = a; a = b; b = s; }
					if (a > t0) t0 = a;
					if (b < t1) t1 = b;
					miss = t0 > t1;
				}
				// A ray that starts inside a box does not hit it, as in Unity.
				bool inside = origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z;
				if (miss || inside || t0 >= best) continue;
				best = t0;
				hit = new RaycastHit { collider = c, distance = t0, point = origin + d * t0 };
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(c =>
			{
				Vector3 min = c.Min, max = c.Max;
				Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return Vector3.Distance(p, position) <= radius;
			}).ToArray();
		}
	}
}
