// Stand-in for Unity's UnityEngine (not the real engine): Transform – parent/child hierarchy,
// local and world position/rotation/scale, direction vectors, point/direction conversions, LookAt, Rotate, Translate.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		// world-space cache, invalidated by any transform change anywhere (global version stamp)
		static int s_Version;
		int m_CacheVersion = -1;
		Matrix4x4 m_L2W; Quaternion m_WorldRot; Vector3 m_WorldScale;
		/// <summary>
		/// Only the transform whose own value or parent changes gets hasChanged set to true in this
		/// stub, while Unity also sets it on all of that transform's children.
		/// </summary>
		public bool hasChanged { get; set; }

		internal Transform(GameObject go) { m_GameObject = go; }
		internal static void Changed() { s_Version++; }
		void Touch() { s_Version++; hasChanged = true; }

		void Refresh()
		{
			if (m_CacheVersion == s_Version) return;
			Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
			if (m_Parent == null) { m_L2W = local; m_WorldRot = m_LocalRotation; m_WorldScale = m_LocalScale; }
			else
			{
				m_Parent.Refresh();
				m_L2W = m_Parent.m_L2W * local;
				m_WorldRot = m_Parent.m_WorldRot * m_LocalRotation;
				m_WorldScale = Vector3.Scale(m_Parent.m_WorldScale, m_LocalScale);
			}
			m_CacheVersion = s_Version;
		}

		public Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; Touch(); } }
		public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = Quaternion.Normalize(value); Touch(); } }
		public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; Touch(); } }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get { Refresh(); return new Vector3(m_L2W.m03, m_L2W.m13, m_L2W.m23); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { Refresh(); return m_WorldRot; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// This stub takes lossyScale as the componentwise product of local scales down the chain.
		/// When rotation is combined with non-uniform scale, this differs from Unity, which derives
		/// lossyScale from the full world matrix.
		/// </summary>
		public Vector3 lossyScale { get { Refresh(); return m_WorldScale; } }
		public Matrix4x4 localToWorldMatrix { get { Refresh(); return m_L2W; } }

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Vector3 TransformPoint(Vector3 p) { Refresh(); return m_L2W.MultiplyPoint3x4(p); }
		/// <summary>
		/// This stub undoes the world rotation and divides by lossyScale, giving 0 on any zero
		/// axis. With rotation and non-uniform scale, this is not the exact inverse of
		/// localToWorldMatrix, unlike Unity.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Refresh();
			Vector3 v = Quaternion.Inverse(m_WorldRot) * (p - new Vector3(m_L2W.m03, m_L2W.m13, m_L2W.m23));
			return new Vector3(Div(v.x, m_WorldScale.x), Div(v.y, m_WorldScale.y), Div(v.z, m_WorldScale.z));
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}
		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		// ---- hierarchy ----
		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent || m_Destroyed) return;
			if (ReferenceEquals(p, null) == false && p.m_Destroyed) p = null;
			for (var t = p; t != null; t = t.m_Parent) if (t == this) { Debug.LogError("SetParent: cannot parent a transform to itself or its child"); return; }
			Vector3 wp = Vector3.zero, ws = Vector3.one; Quaternion wr = Quaternion.identity;
			if (worldPositionStays) { wp = position; wr = rotation; ws = lossyScale; }
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
			Touch();
			if (worldPositionStays)
			{
				if (p == null) { m_LocalPosition = wp; m_LocalRotation = wr; m_LocalScale = ws; }
				else
				{
					m_LocalPosition = p.InverseTransformPoint(wp);
					m_LocalRotation = Quaternion.Normalize(Quaternion.Inverse(p.rotation) * wr);
					Vector3 ps = p.lossyScale; m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
				}
				Touch();
			}
			StandIn.RefreshActive(this);
		}
		public int childCount => m_Children.Count;
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}
		public IEnumerator GetEnumerator() { for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i]; }
	}

	// a GameObject gets one through AddComponent<RectTransform>(), which replaces its plain Transform (as in Unity)
	public class RectTransform : Transform
	{
		internal RectTransform(GameObject go) : base(go) { }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		internal static RectTransform Replace(GameObject go)
		{
			var old = go.m_Transform;
			if (old is RectTransform r) return r;
			var rt = new RectTransform(go) { m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale, m_Parent = old.m_Parent };
			rt.m_Children.AddRange(old.m_Children);
			foreach (var c in rt.m_Children) c.m_Parent = rt;
			if (old.m_Parent != null) { int i = old.m_Parent.m_Children.IndexOf(old); old.m_Parent.m_Children[i] = rt; }
			old.m_Children.Clear(); old.m_Parent = null; old.m_Destroyed = true;
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
			Changed();
			return rt;
		}
	}

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
