// Stand-in for the Unity engine's physics: no gravity and no collision response. A non-kinematic
// Rigidbody moves by its velocity, slowed by its drag; when two colliders' bounds start or stop
// overlapping, the trigger or collision messages go to both objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1f, drag;
		/// <summary>
		/// angularVelocity is stored but never applied by Move, so bodies here do not turn, unlike
		/// Unity.
		/// </summary>
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic;
		Vector3 force;

		public void AddForce(Vector3 f, ForceMode mode)
		{
			if(mode == ForceMode.Impulse) velocity += f / mass;
			else if(mode == ForceMode.VelocityChange) velocity += f;
			else if(mode == ForceMode.Acceleration) force += f * mass;
			else force += f;
		}
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

		internal void Move(float dt)
		{
			velocity += force / mass * dt;
			force = Vector3.zero;
			velocity *= Mathf.Max(0f, 1f - drag * dt);
			if(velocity.sqrMagnitude < 1e-8f) velocity = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center;
		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				// The size ignores rotation, so a turned box is tested as an axis-aligned box of
				// its unturned size, unlike Unity, which tests the turned box.
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// The bounds are the cube around the sphere, so overlap and mouse picking here
				// treat the sphere as that cube, unlike Unity, which tests the sphere itself.
				float d = 2f * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(d, d, d));
			}
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static void Reset() { touching = new HashSet<Tuple<Collider, Collider>>(); }

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach(GameObject g in Runtime.objects)
			{
				if(!g.active) continue;
				foreach(Component c in g.components) if(c is Collider && ((Collider)c).enabled && !c.destroyed) list.Add((Collider)c);
			}
			return list;
		}

		internal static void Step(float dt)
		{
			foreach(GameObject g in Runtime.objects.ToArray())
			{
				Rigidbody body = g.active ? g.rigidbody : null;
				if(body != null && !body.isKinematic) body.Move(dt);
			}
			List<Collider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for(int i = 0; i < all.Count; i++)
			{
				for(int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if(a.gameObject == b.gameObject || (a.rigidbody == null && b.rigidbody == null)) continue;
					if(a.bounds.Intersects(b.bounds)) now.Add(Tuple.Create(a, b));
				}
			}
			foreach(Tuple<Collider, Collider> p in now) if(!touching.Contains(p)) Send(p, "Enter");
			foreach(Tuple<Collider, Collider> p in touching) if(!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Send(p, "Exit");
			touching = now;
		}

		static void Send(Tuple<Collider, Collider> p, string phase)
		{
			bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
			Message(p.Item1, p.Item2, trigger, phase);
			Message(p.Item2, p.Item1, trigger, phase);
		}

		static void Message(Collider to, Collider other, bool trigger, string phase)
		{
			if(!to.gameObject.active) return;
			if(trigger) to.gameObject.SendMessage("OnTrigger" + phase, other);
			else
			{
				Collision c = new Collision();
				c.collider = other;
				to.gameObject.SendMessage("OnCollision" + phase, c);
			}
		}

		// The nearest collider along the main camera's ray through the mouse.
		internal static Collider ColliderUnderMouse()
		{
			Camera cam = Camera.main;
			if(cam == null) return null;
			Vector3 p = Input.mousePosition;
			Vector3 origin = cam.orthographic ? cam.ScreenToWorldPoint(new Vector3(p.x, p.y, 0)) : cam.transform.position;
			Vector3 dir = (cam.ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - origin).normalized;
			Collider best = null;
			float bestT = float.MaxValue;
			foreach(Collider c in Colliders())
			{
				float t;
				if(RayHits(origin, dir, c.bounds, out t) && t < bestT) { bestT = t; best = c; }
			}
			return best;
		}

		static bool RayHits(Vector3 o, Vector3 d, Bounds b, out float t)
		{
			float tMin = 0f, tMax = float.MaxValue;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			t = 0;
			for(int i = 0; i < 3; i++)
			{
				if(Math.Abs(dd[i]) < 1e-8f) { if(oo[i] < lo[i] || oo[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if(tMin > tMax) return false;
			}
			t = tMin;
			return true;
		}
	}
}
