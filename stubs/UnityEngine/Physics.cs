// Stand-in for the engine's (UnityEngine) physics, plain: bodies move by their velocity under gravity, box, sphere
// and capsule colliders overlap for triggers and collisions (a body bounces off what it hits; a character's
// capsule only meets triggers), and rays test enabled colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool enabledField = true;
		public bool enabled { get { return enabledField; } set { enabledField = value; } }
		public bool isTrigger;
		public Vector3 center;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal bool Active { get { return enabledField && !destroyed && go.activeInHierarchy; } }

		// The shape in world space: a capsule from a to b with radius r (a sphere when a == b), or a box.
		internal virtual bool IsBox { get { return false; } }
		internal virtual void Capsule(out Vector3 a, out Vector3 b, out float r) { a = b = transform.TransformPoint(center); r = 0; }
		internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
		internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

		public Vector3 ClosestPoint(Vector3 p) {
			if (IsBox) {
				Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.TransformPoint(center)), h = HalfSize;
				local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
				return transform.TransformPoint(center) + transform.rotation * local;
			}
			Vector3 a, b; float r;
			Capsule(out a, out b, out r);
			Vector3 s = Physics.ClosestOnSegment(a, b, p), d = p - s;
			return d.magnitude <= r ? p : s + d.normalized * r;
		}
		public Bounds bounds {
			get {
				// The box's bounds here ignore its rotation and use its own half size around the
				// centre, while Unity's bounds enclose the rotated box.
				if (IsBox) return new Bounds(transform.TransformPoint(center), HalfSize * 2);
				Vector3 a, b; float r; Capsule(out a, out b, out r);
				Bounds bounds = new Bounds(a, Vector3.one * r * 2); bounds.Encapsulate(b + Vector3.one * r); bounds.Encapsulate(b - Vector3.one * r);
				return bounds;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override bool IsBox { get { return true; } }
		internal override Vector3 HalfSize { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override void Capsule(out Vector3 a, out Vector3 b, out float r) { a = b = transform.TransformPoint(center); r = radius * MaxAbs(transform.lossyScale); }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override void Capsule(out Vector3 a, out Vector3 b, out float r) {
			r = radius * MaxAbs(transform.lossyScale);
			float half = Mathf.Max(0, height * 0.5f * Mathf.Abs(transform.lossyScale.y) - r);
			Vector3 c = transform.TransformPoint(center);
			a = c - transform.up * half; b = c + transform.up * half;
		}
	}

	// A capsule moved by its transform, not by a body; grounded at the floor.
	public class CharacterController : CapsuleCollider
	{
		/// <summary>
		/// Grounding here is only a height test against a y of 0.05, whereas Unity reports whether
		/// the last Move touched ground below.
		/// </summary>
		public bool isGrounded { get { return transform.position.y <= 0.05f; } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag;
		public bool isKinematic, useGravity = true, detectCollisions = true;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) {
			if (isKinematic) return;
			// Velocity changes at once here, and Force and Acceleration scale by Time.deltaTime
			// (or Time.frameTime when that is zero), where Unity applies them in the next physics
			// step over the fixed timestep.
			float dt = Time.deltaTime > 0 ? Time.deltaTime : Time.frameTime;
			switch (mode) {
				case ForceMode.Force: velocity += force / mass * dt; break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque / mass * Time.deltaTime; }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static int solverIterationCount = 6;
		public const float Bounciness = 0.6f;
		static readonly HashSet<long> ignored = new HashSet<long>();
		static HashSet<long> touching = new HashSet<long>();
		static Dictionary<long, Collider[]> touchingPairs = new Dictionary<long, Collider[]>();

		static long Key(Collider a, Collider b) {
			int x = Math.Min(a.id, b.id), y = Math.Max(a.id, b.id);
			return ((long)x << 32) | (uint)y;
		}
		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) {
			if (a == null || b == null) return;
			if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
		}

		internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p) {
			Vector3 ab = b - a; float l = ab.sqrMagnitude;
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}

		// How far a pushes into b and the direction from b to a; false when they do not touch.
		static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth) {
			normal = Vector3.up; depth = 0;
			if (a.IsBox && b.IsBox) {
				// Two boxes are tested by their axis-aligned bounds, so their rotation is ignored,
				// unlike Unity's oriented box colliders.
				Bounds ba = a.bounds, bb = b.bounds;
				Vector3 d = ba.center - bb.center, o = ba.extents + bb.extents;
				float px = o.x - Mathf.Abs(d.x), py = o.y - Mathf.Abs(d.y), pz = o.z - Mathf.Abs(d.z);
				if (px <= 0 || py <= 0 || pz <= 0) return false;
				if (px < py && px < pz) { normal = new Vector3(Mathf.Sign(d.x), 0, 0); depth = px; }
				else if (py < pz) { normal = new Vector3(0, Mathf.Sign(d.y), 0); depth = py; }
				else { normal = new Vector3(0, 0, Mathf.Sign(d.z)); depth = pz; }
				return true;
			}
			if (a.IsBox) { bool hit = Overlap(b, a, out normal, out depth); normal = -normal; return hit; }
			Vector3 a0, a1; float ra;
			a.Capsule(out a0, out a1, out ra);
			Vector3 pa, pb;
			float rb = 0;
			if (b.IsBox) {
				pa = (a0 + a1) * 0.5f;
				for (int i = 0; i < 3; i++) pa = ClosestOnSegment(a0, a1, pb = b.ClosestPoint(pa));
				pb = b.ClosestPoint(pa);
				if ((pa - pb).sqrMagnitude < 1e-10f) {
					Vector3 local = Quaternion.Inverse(b.transform.rotation) * (pa - b.transform.TransformPoint(b.center)), h = b.HalfSize;
					Vector3 gap = new Vector3(h.x - Mathf.Abs(local.x), h.y - Mathf.Abs(local.y), h.z - Mathf.Abs(local.z));
					Vector3 n = gap.x < gap.y && gap.x < gap.z ? new Vector3(Mathf.Sign(local.x), 0, 0) : gap.y < gap.z ? new Vector3(0, Mathf.Sign(local.y), 0) : new Vector3(0, 0, Mathf.Sign(local.z));
					normal = b.transform.rotation * n; depth = Mathf.Min(gap.x, gap.y, gap.z) + ra;
					return true;
				}
			}
			else {
				Vector3 b0, b1;
				b.Capsule(out b0, out b1, out rb);
				pa = ClosestOnSegment(a0, a1, (b0 + b1) * 0.5f);
				pb = ClosestOnSegment(b0, b1, pa);
				pa = ClosestOnSegment(a0, a1, pb);
			}
			Vector3 offset = pa - pb;
			float dist = offset.magnitude;
			if (dist >= ra + rb) return false;
			normal = dist > 1e-6f ? offset / dist : Vector3.up;
			depth = ra + rb - dist;
			return true;
		}

		static bool Moves(Collider c) {
			Rigidbody rb = c.attachedRigidbody;
			return (rb != null && rb.detectCollisions) || c is CharacterController;
		}
		static bool Dynamic(Collider c) { Rigidbody rb = c.attachedRigidbody; return rb != null && !rb.isKinematic && rb.detectCollisions; }
		static Vector3 Velocity(Collider c) {
			Rigidbody rb = c.attachedRigidbody;
			return rb != null ? rb.velocity : Vector3.zero;
		}

		static void Send(Collider to, string message, object arg) {
			HashSet<GameObject> targets = new HashSet<GameObject> { to.gameObject };
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null) targets.Add(rb.gameObject);
			foreach (GameObject g in targets) g.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Step() {
			float dt = Time.deltaTime;
			if (dt <= 0) return;
			List<Collider> colliders = Engine.FindObjects(typeof(Collider)).Cast<Collider>().Where(c => c.Active).ToList();
			foreach (Rigidbody rb in Engine.FindObjects(typeof(Rigidbody)).Cast<Rigidbody>().ToArray()) {
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				if (rb.drag > 0) rb.velocity *= Mathf.Max(0, 1 - rb.drag * dt);
				rb.transform.position += rb.velocity * dt;
				if (rb.angularVelocity.sqrMagnitude > 1e-10f)
					rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
			}
			HashSet<long> now = new HashSet<long>();
			Dictionary<long, Collider[]> pairs = new Dictionary<long, Collider[]>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!Moves(a) && !Moves(b)) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					long key = Key(a, b);
					if (ignored.Contains(key)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(a) && !Dynamic(b)) continue;
					// A character's capsule touches triggers only; bodies pass through it.
					if (!trigger && (a is CharacterController || b is CharacterController)) continue;
					Vector3 n; float depth;
					if (!a.Active || !b.Active || !Overlap(a, b, out n, out depth)) continue;
					now.Add(key); pairs[key] = new[] { a, b };
					bool entering = !touching.Contains(key);
					if (trigger) {
						string msg = entering ? "OnTriggerEnter" : "OnTriggerStay";
						Send(a, msg, b); Send(b, msg, a);
						continue;
					}
					Vector3 relative = Velocity(a) - Velocity(b);
					Resolve(a, n, depth, Dynamic(b) ? 0.5f : 1);
					Resolve(b, -n, depth, Dynamic(a) ? 0.5f : 1);
					// Only Enter and Exit are sent for collisions, while Unity also sends
					// OnCollisionStay on every step that the bodies stay in contact.
					if (entering) {
						Send(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = relative });
						Send(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = -relative });
					}
				}
			foreach (long key in touching)
				if (!now.Contains(key) && touchingPairs.ContainsKey(key)) {
					Collider[] p = touchingPairs[key];
					bool trigger = p[0].isTrigger || p[1].isTrigger;
					if (p[0] && p[1]) { Send(p[0], trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)p[1] : new Collision { collider = p[1] }); Send(p[1], trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? (object)p[0] : new Collision { collider = p[0] }); }
				}
			touching = now; touchingPairs = pairs;
		}

		// Pushes a dynamic body out along n and turns back the part of its velocity that goes into the surface.
		static void Resolve(Collider c, Vector3 n, float depth, float share) {
			if (!Dynamic(c)) return;
			Rigidbody rb = c.attachedRigidbody;
			rb.transform.position += n * depth * share;
			float into = Vector3.Dot(rb.velocity, n);
			// Every collision bounces with the fixed Bounciness of 0.6, where Unity's default
			// physics material has a bounciness of zero.
			if (into < 0) rb.velocity -= n * into * (1 + Bounciness);
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
			RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
			hit = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.FindObjects(typeof(Collider)).Cast<Collider>()) {
				if (!c.Active || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t; Vector3 n;
				if (Intersect(ray, c, out t, out n) && t <= maxDistance)
					hits.Add(new RaycastHit { point = ray.GetPoint(t), normal = n, distance = t, collider = c });
			}
			// Hits are sorted nearest first here, while Unity gives RaycastAll results in no set
			// order.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Intersect(Ray ray, Collider c, out float t, out Vector3 normal) {
			t = 0; normal = Vector3.up;
			if (c.IsBox) {
				Quaternion inv = Quaternion.Inverse(c.transform.rotation);
				Vector3 o = inv * (ray.origin - c.transform.TransformPoint(c.center)), d = inv * ray.direction, h = c.HalfSize;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0;
				for (int i = 0; i < 3; i++) {
					if (Mathf.Abs(d[i]) < 1e-9f) { if (Mathf.Abs(o[i]) > h[i]) return false; continue; }
					float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					tmax = Mathf.Min(tmax, t2);
				}
				if (tmax < Mathf.Max(tmin, 0)) return false;
				// A ray that starts inside the box hits it at distance 0 here, while Unity's
				// raycasts do not detect colliders that contain the origin.
				t = Mathf.Max(tmin, 0);
				Vector3 ln = Vector3.zero; ln[axis] = -Mathf.Sign(d[axis]);
				normal = c.transform.rotation * ln;
				return true;
			}
			Vector3 a, b; float r;
			c.Capsule(out a, out b, out r);
			// March along the ray to the first point within r of the capsule's segment.
			Vector3 mid = (a + b) * 0.5f;
			float along = Vector3.Dot(mid - ray.origin, ray.direction);
			Vector3 closest = ClosestOnSegment(a, b, ray.GetPoint(Mathf.Max(0, along)));
			Vector3 oc = ray.origin - closest;
			float bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
			if (disc < 0) return false;
			float best = -bq - Mathf.Sqrt(disc);
			// The same holds for a sphere or capsule: an origin inside it gives a hit at 0, which
			// Unity would not report.
			if (best < 0) best = cq <= 0 ? 0 : -bq + Mathf.Sqrt(disc);
			if (best < 0) return false;
			t = best;
			normal = (ray.GetPoint(t) - closest).normalized;
			return true;
		}
	}
}
