// Stand-in for the Unity engine: small physics. Box colliders give world boxes from their
// transforms; raycasts hit active colliders whose box does not hold the ray's origin; trigger
// pairs are checked each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[NonSerialized] bool isEnabled = true;
		public bool isTrigger;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		/// <summary>
		/// Any collider other than BoxCollider gets a zero-size box at its position here, unlike
		/// Unity, which gives the world bounds of the collider's real shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		internal bool Active { get { return isEnabled && !destroyed && go != null && !go.isAsset && go.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var t = transform;
				var b = new Bounds(t.TransformPoint(center), Vector3.zero);
				var h = size * 0.5f;
				for (int i = 0; i < 8; i++)
				{
					b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
				}
				return b;
			}
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		/// <summary>What AddForce and AddTorque have added up to.</summary>
		public Vector3 force, torque;
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		/// <summary>
		/// The mode is ignored and nothing moves the body: velocity, mass and gravity never change
		/// here, while Unity applies the force to the velocity by the mode at the next physics
		/// step.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode) { force += f; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 t) { torque += t; }
		public void AddTorque(Vector3 t, ForceMode mode) { torque += t; }
		public void AddRelativeForce(Vector3 f) { force += transform.TransformDirection(f); }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		static readonly List<Collider> all = new List<Collider>();
		static readonly List<Collider> colliders = new List<Collider>();

		internal static void Track(Collider c) { all.Add(c); }

		static List<Collider> Active()
		{
			all.RemoveAll(c => c.destroyed);
			colliders.Clear();
			foreach (var c in all) if (c.Active) colliders.Add(c);
			return colliders;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (var c in Active())
			{
				var b = c.bounds;
				if (b.Contains(ray.origin)) continue;
				if (b.IntersectRay(ray, out float d) && d <= maxDistance && (!found || d < hitInfo.distance))
				{
					found = true;
					// The normal here is just the reversed ray direction, not the surface normal
					// Unity reports at the hit point.
					hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c, normal = -ray.direction };
				}
			}
			return found;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, out _, maxDistance); }
		public static bool Raycast(Ray ray) { return Raycast(ray, out _, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), out _, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction), out _, float.PositiveInfinity); }

		/// <summary>Pairs with a trigger and a rigidbody: Enter when they start to overlap, Stay while they do, Exit when they part.</summary>
		internal static void CheckTriggers(ref HashSet<(Collider, Collider)> touching)
		{
			var list = new List<Collider>(Active());
			var now = new HashSet<(Collider, Collider)>();
			var boxes = list.ConvertAll(c => c.bounds);
			for (int i = 0; i < list.Count; i++)
			{
				for (int j = i + 1; j < list.Count; j++)
				{
					var a = list[i]; var b = list[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (a.transform.IsChildOf(b.transform.root) && b.transform.IsChildOf(a.transform.root)) continue;
					if (!boxes[i].Intersects(boxes[j])) continue;
					var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					now.Add(key);
				}
			}
			foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in touching) if (!now.Contains(p) && p.Item1.Active && p.Item2.Active) Send(p, "OnTriggerExit");
			touching = now;
		}

		static void Send((Collider, Collider) p, string message)
		{
			if (p.Item1.Active && p.Item2.Active) Raise(p.Item1, p.Item2, message);
			if (p.Item1.Active && p.Item2.Active) Raise(p.Item2, p.Item1, message);
		}
		static void Raise(Collider self, Collider other, string message)
		{
			foreach (var c in self.gameObject.components.ToArray())
			{
				if (c is MonoBehaviour mb) EngineLoop.Message(mb, message, new object[] { other });
			}
		}
	}
}
