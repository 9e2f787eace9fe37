// Stand-in for Unity's UnityEngine (not the real engine): a plain physics stand-in – Collider/BoxCollider/SphereCollider
// (all treated as boxes), Rigidbody (gravity, forces, drag, constraints, axis-by-axis
// movement against world AABBs so bodies rest on and are blocked by solids), trigger/collision messages, and
// Physics queries (Raycast, RaycastAll, SphereCast) against oriented boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
	}

	public class Collider : Component
	{
		bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		public Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.m_Parent) { var rb = t.m_GameObject.GetComponent<Rigidbody>(); if (rb != null) return rb; } return null; }
		}
		// the collider's box in its own transform space
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }
		internal bool Live => !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.m_ActiveInHierarchy;
		public Bounds bounds
		{
			get
			{
				LocalBox(out var c, out var s);
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 wc = m.MultiplyPoint3x4(c), h = s * 0.5f;
				// world extents of an oriented box: |M| * half-size
				Vector3 e = new Vector3(
					Math.Abs(m.m00) * h.x + Math.Abs(m.m01) * h.y + Math.Abs(m.m02) * h.z,
					Math.Abs(m.m10) * h.x + Math.Abs(m.m11) * h.y + Math.Abs(m.m12) * h.z,
					Math.Abs(m.m20) * h.x + Math.Abs(m.m21) * h.y + Math.Abs(m.m22) * h.z);
				return new Bounds(wc, e * 2f);
			}
		}
		internal static Vector3 MeshSize(GameObject go, out Vector3 center)
		{
			var mf = go?.GetComponent<MeshFilter>();
			if (mf != null && mf.sharedMesh != null && mf.sharedMesh.vertexCount > 0) { center = mf.sharedMesh.bounds.center; return mf.sharedMesh.bounds.size; }
			center = Vector3.zero; return Vector3.one;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public BoxCollider() { size = MeshSize(gameObject, out var c); center = c; }
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)); }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public SphereCollider() { Vector3 s = MeshSize(gameObject, out var c); center = c; radius = Math.Max(s.x, Math.Max(s.y, s.z)) * 0.5f; }
		/// <summary>
		/// A sphere collider is treated as a cube whose side is the diameter. Casts and collisions
		/// can therefore touch its corners, unlike Unity's true sphere.
		/// </summary>
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; float d = Math.Abs(radius) * 2f; s = new Vector3(d, d, d); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get => m_Mass; set => m_Mass = Math.Max(1e-7f, value); }
		float m_Mass = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		public Vector3 centerOfMass { get; set; }
		public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);
		/// <summary>
		/// The setter ignores the value, whereas Unity lets scripts set the inertia tensor. The
		/// getter always recomputes a solid-box estimate from the body's colliders.
		/// </summary>
		public Vector3 inertiaTensor { get => Physics.Inertia(this); set { } }
		public Vector3 position { get => transform.position; set => transform.position = value; }

		// per-step accumulators: linear acceleration, velocity change, angular acceleration (world torque), angular velocity change
		[NonSerialized] internal Vector3 m_Accel, m_DeltaV, m_Torque, m_TorqueImpulse;
		[NonSerialized] internal Vector3? m_MovePos;
		[NonSerialized] internal Quaternion? m_MoveRot;
		[NonSerialized] bool m_Sleeping;

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			m_Sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: m_Accel += force / m_Mass; break;
				case ForceMode.Acceleration: m_Accel += force; break;
				case ForceMode.Impulse: m_DeltaV += force / m_Mass; break;
				case ForceMode.VelocityChange: m_DeltaV += force; break;
			}
		}
		public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			m_Sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: m_Torque += torque; break;
				case ForceMode.Acceleration: m_Torque += Vector3.Scale(torque, inertiaTensor); break;
				case ForceMode.Impulse: m_TorqueImpulse += torque; break;
				case ForceMode.VelocityChange: m_TorqueImpulse += Vector3.Scale(torque, inertiaTensor); break;
			}
		}
		public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForceAtPosition(force, position, ForceMode.Force);
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = position - explosionPosition; float dist = d.magnitude;
			if (radius > 0f && dist > radius) return;
			float scale = radius > 0f ? 1f - dist / radius : 1f;
			Vector3 dir = (d + Vector3.up * upwardsModifier).normalized;
			AddForce(dir * force * scale, mode);
		}
		// moves asked for between two physics steps add up (each is taken from the body's position before the step)
		public void MovePosition(Vector3 position) { m_MovePos = m_MovePos.HasValue ? m_MovePos.Value + (position - transform.position) : position; }
		public void MoveRotation(Quaternion rot) { m_MoveRot = rot; }
		/// <summary>
		/// m_Sleeping is only ever set to false in this class, so IsSleeping always returns false
		/// and bodies never fall asleep as they do in Unity.
		/// </summary>
		public bool IsSleeping() => m_Sleeping;
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider => m_Collider;
	}

	/// <summary>
	/// In this stub, ContactPoint carries no point, normal or separation, unlike Unity's contact
	/// points.
	/// </summary>
	public struct ContactPoint { }

	public class Collision
	{
		internal Collider m_Collider; internal ContactPoint[] m_Contacts;
		// as in Unity: the hit collider's rigidbody's object, else the collider's
		public GameObject gameObject { get { if (m_Collider == null) return null; var rb = m_Collider.attachedRigidbody; return rb != null ? rb.gameObject : m_Collider.gameObject; } }
		public ContactPoint[] contacts => m_Contacts;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;
		const float Eps = 1e-3f, ContactEps = 0.01f;

		static readonly List<Collider> s_Colliders = new List<Collider>();
		static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
		static readonly int[] s_IgnoreMatrix = new int[32];
		static Physics() { DefaultMatrix(); }
		// default layer collision matrix: every layer collides, except the UI layers (only with themselves)
		// and each robot colour with its own "<colour>Only" layer
		static void DefaultMatrix()
		{
			Array.Clear(s_IgnoreMatrix, 0, 32);
			foreach (var ui in new[] { "MGUI", "MGUIMask" })
			{
				int l = LayerMask.NameToLayer(ui);
				for (int i = 0; i < 32; i++) if (i != LayerMask.NameToLayer("MGUI") && i != LayerMask.NameToLayer("MGUIMask")) IgnoreLayerCollision(l, i, true);
			}
			foreach (var c in new[] { "Red", "Blue", "Yellow", "Green" })
				IgnoreLayerCollision(LayerMask.NameToLayer("player" + c), LayerMask.NameToLayer(c.ToLowerInvariant() + "Only"), true);
		}
		public static void IgnoreLayerCollision(int a, int b, bool ignore)
		{
			if (a < 0 || b < 0 || a > 31 || b > 31) return;
			if (ignore) { s_IgnoreMatrix[a] |= 1 << b; s_IgnoreMatrix[b] |= 1 << a; }
			else { s_IgnoreMatrix[a] &= ~(1 << b); s_IgnoreMatrix[b] &= ~(1 << a); }
		}
		public static bool GetIgnoreLayerCollision(int a, int b) => a >= 0 && b >= 0 && a < 32 && b < 32 && (s_IgnoreMatrix[a] & (1 << b)) != 0;
		static long PairKey(Collider a, Collider b) { int x = a.m_InstanceID, y = b.m_InstanceID; if (x > y) (x, y) = (y, x); return ((long)x << 32) | (uint)y; }
		static bool Collides(Collider a, Collider b) => !GetIgnoreLayerCollision(a.m_GameObject.layer, b.m_GameObject.layer);

		internal static void Register(Collider c) => s_Colliders.Add(c);
		internal static void Register(Rigidbody r) => s_Bodies.Add(r);
		/// <summary>
		/// Forget does nothing here. Destroyed colliders and bodies leave the lists only through
		/// Compact.
		/// </summary>
		internal static void Forget(Component c) { }
		internal static void Compact() { s_Colliders.RemoveAll(c => c.m_Destroyed); s_Bodies.RemoveAll(b => b.m_Destroyed); }
		internal static void ResetState()
		{
			s_Colliders.Clear(); s_Bodies.Clear(); s_Contacts.Clear(); DefaultMatrix();
			gravity = new Vector3(0f, -9.81f, 0f); queriesHitTriggers = true;
		}

		internal static Vector3 Inertia(Rigidbody rb)
		{
			// solid box approximation from the body's colliders (local size incl. scale)
			Vector3 s = Vector3.zero; bool any = false;
			foreach (var c in rb.GetComponentsInChildren<Collider>(true))
			{
				if (c.attachedRigidbody != rb) continue;
				c.LocalBox(out _, out var ls); ls = Vector3.Scale(ls, c.transform.lossyScale);
				s = Vector3.Max(s, new Vector3(Math.Abs(ls.x), Math.Abs(ls.y), Math.Abs(ls.z))); any = true;
			}
			if (!any) s = Vector3.one;
			float m = rb.mass / 12f;
			return new Vector3(Math.Max(1e-4f, m * (s.y * s.y + s.z * s.z)), Math.Max(1e-4f, m * (s.x * s.x + s.z * s.z)), Math.Max(1e-4f, m * (s.x * s.x + s.y * s.y)));
		}

		// ---------------- simulation ----------------
		class Shape { public Collider c; public Bounds b; public Rigidbody body; }
		static List<Shape> s_Shapes = new List<Shape>();

		/// <summary>
		/// Bodies are moved one after another against the snapshot boxes instead of in one joint
		/// contact solve as in Unity's engine. Refresh updates a moved body's boxes, so bodies
		/// stepped later see the new positions of earlier ones.
		/// </summary>
		public static void Simulate(float step)
		{
			// snapshot of the live colliders with their world boxes and owning bodies
			s_Shapes = new List<Shape>();
			foreach (var c in s_Colliders.ToArray())
				if (c.Live) s_Shapes.Add(new Shape { c = c, b = c.bounds, body = c.attachedRigidbody });
			foreach (var rb in s_Bodies.ToArray())
			{
				if (rb.m_Destroyed || rb.m_GameObject == null || !rb.m_GameObject.m_ActiveInHierarchy) continue;
				Step(rb, step);
			}
			Contacts();
		}

		static void Refresh(Rigidbody rb)
		{
			foreach (var s in s_Shapes) if (s.body == rb) s.b = s.c.bounds;
		}

		/// <summary>
		/// Contacts here only stop a body or share its velocity along one axis. Unlike Unity, they
		/// never make it bounce and never change its angular velocity.
		/// </summary>
		static void Step(Rigidbody rb, float dt)
		{
			var t = rb.transform;
			if (rb.m_MovePos.HasValue) { t.position = rb.m_MovePos.Value; rb.m_MovePos = null; }
			if (rb.m_MoveRot.HasValue) { t.rotation = rb.m_MoveRot.Value; rb.m_MoveRot = null; }
			if (rb.isKinematic)
			{
				rb.m_Accel = rb.m_DeltaV = rb.m_Torque = rb.m_TorqueImpulse = Vector3.zero;
				Refresh(rb); return;
			}
			if (rb.IsSleeping() && rb.m_Accel == Vector3.zero && rb.m_DeltaV == Vector3.zero && rb.m_Torque == Vector3.zero && rb.m_TorqueImpulse == Vector3.zero) { Refresh(rb); return; }
			var cons = rb.constraints;
			// linear
			Vector3 v = rb.velocity + rb.m_DeltaV + (rb.m_Accel + (rb.useGravity ? gravity : Vector3.zero)) * dt;
			v *= Math.Max(0f, 1f - rb.drag * dt);
			if ((cons & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((cons & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((cons & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			// angular: world torque -> body space, divided by the diagonal inertia
			Vector3 w = rb.angularVelocity;
			if (rb.m_Torque != Vector3.zero || rb.m_TorqueImpulse != Vector3.zero)
			{
				Quaternion r = t.rotation, ri = Quaternion.Inverse(r); Vector3 I = Inertia(rb);
				Vector3 tl = ri * (rb.m_Torque * dt + rb.m_TorqueImpulse);
				w += r * new Vector3(tl.x / I.x, tl.y / I.y, tl.z / I.z);
			}
			w *= Math.Max(0f, 1f - rb.angularDrag * dt);
			if ((cons & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((cons & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((cons & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			float wm = w.magnitude;
			if (wm > rb.maxAngularVelocity) { w *= rb.maxAngularVelocity / wm; wm = rb.maxAngularVelocity; }
			rb.m_Accel = rb.m_DeltaV = rb.m_Torque = rb.m_TorqueImpulse = Vector3.zero;
			if (wm > 1e-7f) t.rotation = Quaternion.AngleAxis(wm * dt * Mathf.Rad2Deg, w) * t.rotation;
			Refresh(rb);

			// own solid shapes and the solids they can hit
			var own = new List<Shape>(); var others = new List<Shape>();
			foreach (var s in s_Shapes)
			{
				if (s.c.isTrigger || s.c.m_Destroyed) continue;
				if (s.body == rb) own.Add(s);
			}
			if (own.Count > 0)
				foreach (var s in s_Shapes)
				{
					if (s.body == rb || s.c.isTrigger || s.c.m_Destroyed || !s.c.Live) continue;
					if (s.body != null && !s.body.detectCollisions) continue;
					foreach (var o in own) if (Collides(o.c, s.c)) { others.Add(s); break; }
				}
			Vector3 move = Vector3.zero; Shape support = null;
			if (own.Count > 0 && rb.detectCollisions && others.Count > 0)
			{
				// push out of anything already overlapping (smallest-penetration axis)
				for (int iter = 0; iter < 4; iter++)
				{
					bool pushed = false;
					foreach (var o in own)
						foreach (var s in others)
						{
							if (!Collides(o.c, s.c)) continue;
							Vector3 push = Penetration(o.b, s.b);
							if (push == Vector3.zero) continue;
							Shift(own, push); move += push; pushed = true;
							if (push.y > 0f) support = s;
							for (int a = 0; a < 3; a++) if (push[a] != 0f && Math.Sign(v[a]) == -Math.Sign(push[a])) v[a] = 0f;
						}
					if (!pushed) break;
				}
				// sweep axis by axis: y first (landing), then x and z (blocking / pushing)
				foreach (int a in new[] { 1, 0, 2 })
				{
					float d = v[a] * dt;
					if (d == 0f) continue;
					Shape hit = null;
					foreach (var o in own)
						foreach (var s in others)
						{
							if (!Collides(o.c, s.c) || !OverlapOthers(o.b, s.b, a)) continue;
							Vector3 omin = o.b.min, omax = o.b.max, smin = s.b.min, smax = s.b.max;
							if (d > 0f && omax[a] <= smin[a] + Eps) { float lim = Math.Max(0f, smin[a] - omax[a]); if (d > lim) { d = lim; hit = s; } }
							else if (d < 0f && omin[a] >= smax[a] - Eps) { float lim = Math.Min(0f, smax[a] - omin[a]); if (d < lim) { d = lim; hit = s; } }
						}
					if (hit != null)
					{
						var ob = hit.body;
						if (a != 1 && ob != null && !ob.isKinematic)
						{
							// inelastic push of another dynamic body
							Vector3 v2 = ob.velocity; float m1 = rb.mass, m2 = ob.mass;
							// Example: a body of mass 1 moving at 4 along x hits a resting body of
							// mass 3. Then vc = (1*4 + 3*0) / 4 = 1, and both bodies leave at 1,
							// with no bounce.
							float vc = (m1 * v[a] + m2 * v2[a]) / (m1 + m2);
							v[a] = vc; v2[a] = vc; ob.velocity = v2;
						}
						else v[a] = 0f;
						if (a == 1 && d <= 0f && v.y <= 0f) support = hit;
					}
					Vector3 dv = Vector3.zero; dv[a] = d;
					Shift(own, dv); move += dv;
				}
			}
			else move = v * dt;
			if (support != null) v = Friction(v, own[0].c, support, dt);
			if (move != Vector3.zero) t.position += move;
			rb.velocity = v; rb.angularVelocity = w;
			Refresh(rb);
		}
		// sliding friction against the supporting collider: horizontal speed (relative to it) drops by mu*g*dt
		static Vector3 Friction(Vector3 v, Collider self, Shape support, float dt)
		{
			// Only dynamic friction is used, averaged between the two colliders, with 0.6 when a
			// collider has no material. Static friction, bounciness and combine modes play no part
			// here, unlike Unity.
			float mu = ((self.sharedMaterial != null ? self.sharedMaterial.dynamicFriction : 0.6f) + (support.c.sharedMaterial != null ? support.c.sharedMaterial.dynamicFriction : 0.6f)) * 0.5f;
			Vector3 sv = support.body != null ? support.body.velocity : Vector3.zero;
			Vector3 rel = new Vector3(v.x - sv.x, 0f, v.z - sv.z);
			float speed = rel.magnitude, dec = mu * Math.Abs(gravity.y) * dt;
			if (speed <= 1e-6f) return v;
			Vector3 nrel = speed <= dec ? Vector3.zero : rel * ((speed - dec) / speed);
			return new Vector3(sv.x + nrel.x, v.y, sv.z + nrel.z);
		}
		static void Shift(List<Shape> shapes, Vector3 d) { foreach (var s in shapes) { var b = s.b; b.center += d; s.b = b; } }
		static bool OverlapOthers(Bounds a, Bounds b, int axis)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int i = 0; i < 3; i++)
			{
				if (i == axis) continue;
				if (Math.Min(amax[i], bmax[i]) - Math.Max(amin[i], bmin[i]) <= Eps) return false;
			}
			return true;
		}
		// minimal translation that separates a from b (zero if they do not overlap by more than Eps on every axis)
		static Vector3 Penetration(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			int best = -1; float bestP = float.MaxValue, sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
				float p = Math.Min(up, down);
				if (p <= Eps) return Vector3.zero;
				// prefer resting on top when the overlap from above is shallow
				float bias = i == 1 && up <= down ? 0.5f : 1f;
				if (p * bias < bestP) { bestP = p * bias; best = i; sign = up <= down ? 1f : -1f; }
			}
			Vector3 r = Vector3.zero; r[best] = sign * (sign > 0 ? bmax[best] - amin[best] : amax[best] - bmin[best]);
			return r;
		}

		// ---------------- contacts and messages ----------------
		class Contact { public Collider a, b; public bool trigger; }
		static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

		static void Contacts()
		{
			// refresh boxes (scripts may have moved things during FixedUpdate)
			foreach (var s in s_Shapes) if (!s.c.m_Destroyed) s.b = s.c.bounds;
			var now = new Dictionary<long, Contact>();
			var live = s_Shapes.FindAll(s => s.c.Live);
			foreach (var s in live)
			{
				if (s.body == null) continue;
				foreach (var o in live)
				{
					if (o == s || o.body == s.body) continue;
					if (o.body != null && o.c.m_InstanceID < s.c.m_InstanceID) continue; // each body pair once
					if (!Collides(s.c, o.c)) continue;
					bool trigger = s.c.isTrigger || o.c.isTrigger;
					if (!trigger)
					{
						if (!s.body.detectCollisions || (o.body != null && !o.body.detectCollisions)) continue;
						if (s.body.isKinematic && (o.body == null || o.body.isKinematic)) continue;
					}
					if (!Touching(s.b, o.b, trigger ? 0f : ContactEps)) continue;
					long key = PairKey(s.c, o.c);
					if (!now.ContainsKey(key)) now[key] = new Contact { a = s.c, b = o.c, trigger = trigger };
				}
			}
			var prev = s_Contacts; s_Contacts = now;
			foreach (var kv in now)
			{
				bool stay = prev.TryGetValue(kv.Key, out var old) && old.trigger == kv.Value.trigger;
				Dispatch(kv.Value, stay ? 1 : 0);
			}
			foreach (var kv in prev)
				if (!now.ContainsKey(kv.Key) && kv.Value.a.Live && kv.Value.b.Live) Dispatch(kv.Value, 2);
		}
		static bool Touching(Bounds a, Bounds b, float eps)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int i = 0; i < 3; i++) if (Math.Min(amax[i], bmax[i]) - Math.Max(amin[i], bmin[i]) < -eps) return false;
			return true;
		}
		// kind: 0 enter, 1 stay, 2 exit
		static void Dispatch(Contact c, int kind)
		{
			if (c.a.m_Destroyed || c.b.m_Destroyed) return;
			if (c.trigger)
			{
				var msg = kind == 0 ? StandIn.Msg.OnTriggerEnter : kind == 1 ? StandIn.Msg.OnTriggerStay : StandIn.Msg.OnTriggerExit;
				SendBoth(c.a, msg, c.b); SendBoth(c.b, msg, c.a);
			}
			else
			{
				var msg = kind == 0 ? StandIn.Msg.OnCollisionEnter : kind == 1 ? StandIn.Msg.OnCollisionStay : StandIn.Msg.OnCollisionExit;
				SendBoth(c.a, msg, MakeCollision(c.b)); SendBoth(c.b, msg, MakeCollision(c.a));
			}
		}
		static void SendBoth(Collider receiver, StandIn.Msg msg, object arg)
		{
			if (receiver.m_Destroyed) return;
			var go = receiver.m_GameObject;
			StandIn.SendPhysics(go, msg, arg);
			var rb = receiver.attachedRigidbody;
			if (rb != null && rb.m_GameObject != go) StandIn.SendPhysics(rb.m_GameObject, msg, arg);
		}
		static Collision MakeCollision(Collider other)
		{
			return new Collision
			{
				m_Collider = other,
				m_Contacts = new[] { new ContactPoint() }
			};
		}

		// ---------------- queries ----------------
		static bool Usable(Collider c, int mask, QueryTriggerInteraction q)
		{
			if (!c.Live || ((1 << c.m_GameObject.layer) & mask) == 0) return false;
			if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) return false;
			return true;
		}
		// ray against the collider's oriented box (radius > 0: against the world box grown by radius, i.e. a sphere sweep)
		internal static bool RayBox(Collider c, Vector3 origin, Vector3 dir, float maxDist, float radius, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			dir = dir.normalized; if (dir == Vector3.zero) return false;
			Vector3 lo, ldir, bmin, bmax; Matrix4x4 l2w = default(Matrix4x4); bool local = radius <= 0f;
			if (local)
			{
				c.LocalBox(out var ctr, out var size);
				l2w = c.transform.localToWorldMatrix; Matrix4x4 w2l = l2w.inverse;
				if (w2l.m33 == 0f) return false;
				lo = w2l.MultiplyPoint3x4(origin); ldir = w2l.MultiplyVector(dir);
				bmin = ctr - size * 0.5f; bmax = ctr + size * 0.5f;
			}
			else
			{
				// A sphere cast here tests the ray against the collider's world box grown by the
				// radius on each side, not a true sphere sweep as in Unity. It can report hits
				// near box corners that a sphere would miss, and the point is the box face moved
				// back by the radius.
				Bounds b = c.bounds; b.Expand(radius * 2f);
				lo = origin; ldir = dir; bmin = b.min; bmax = b.max;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float nsign = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = lo[i], d = ldir[i];
				if (Math.Abs(d) < 1e-12f) { if (o < bmin[i] || o > bmax[i]) return false; continue; }
				float t1 = (bmin[i] - o) / d, t2 = (bmax[i] - o) / d; float s = -1f;
				if (t1 > t2) { (t1, t2) = (t2, t1); s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; nsign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			// rays starting inside a collider do not hit it (as in Unity)
			if (tmin < 0f || axis < 0 || tmin > maxDist) return false;
			Vector3 ln = Vector3.zero; ln[axis] = nsign;
			Vector3 n = local ? l2w.MultiplyVector(ln).normalized : ln;
			hit = new RaycastHit { m_Collider = c, distance = tmin, point = origin + dir * tmin - (local ? Vector3.zero : n * radius), normal = n };
			return true;
		}
		static List<RaycastHit> Cast(Vector3 origin, Vector3 dir, float radius, float maxDist, int mask, QueryTriggerInteraction q)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in s_Colliders.ToArray())
				if (Usable(c, mask, q) && RayBox(c, origin, dir, maxDist, radius, out var h)) hits.Add(h);
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}
		static bool First(List<RaycastHit> hits, out RaycastHit hit) { hit = hits.Count > 0 ? hits[0] : default(RaycastHit); return hits.Count > 0; }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => First(Cast(origin, direction, 0f, maxDistance, layerMask, q), out hitInfo);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, q);
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Cast(origin, direction, 0f, maxDistance, layerMask, q).ToArray();
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, q);
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => First(Cast(origin, direction, Math.Max(radius, 1e-6f), maxDistance, layerMask, q), out hitInfo);
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, q);
	}
}
