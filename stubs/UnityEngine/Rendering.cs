// Stand-in for Unity's UnityEngine (not the real engine): rendering components that only hold values and draw nothing –
// Mesh, MeshFilter, Renderer/MeshRenderer/SkinnedMeshRenderer (world bounds from the mesh), Material, Shader, Texture,
// Camera (screen/world conversions), Light, LineRenderer, TrailRenderer, ParticleSystem.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2, CustomAxis = 3 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		int[] m_Triangles = new int[0];
		Bounds m_Bounds;
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0], uv3 = new Vector2[0];
		public Color[] colors = new Color[0];
		public Mesh() { }
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
		public int vertexCount => m_Vertices.Length;
		/// <summary>
		/// Indices are stored without checking them against vertexCount, whereas Unity rejects a
		/// triangle array that references out-of-range vertices and logs an error.
		/// RecalculateNormals skips such triangles.
		/// </summary>
		public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
		public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }
		internal Vector3[] RawVertices => m_Vertices;
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Vector3 mn = m_Vertices[0], mx = m_Vertices[0];
			foreach (var v in m_Vertices) { mn = Vector3.Min(mn, v); mx = Vector3.Max(mx, v); }
			m_Bounds = new Bounds((mn + mx) * 0.5f, mx - mn);
		}
		public void RecalculateNormals()
		{
			var n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
		internal Mesh CloneMesh()
		{
			var m = (Mesh)ShallowClone();
			
			m.m_Vertices = (Vector3[])m_Vertices.Clone(); m.m_Triangles = (int[])m_Triangles.Clone();
			m.normals = (Vector3[])normals.Clone(); m.tangents = (Vector4[])tangents.Clone(); m.uv = (Vector2[])uv.Clone();
			m.uv2 = (Vector2[])uv2.Clone(); m.uv3 = (Vector2[])uv3.Clone(); m.colors = (Color[])colors.Clone();
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh; [NonSerialized] bool m_Instanced;
		public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; m_Instanced = false; } }
		// `mesh` gives this filter its own instance (created on first access), as Unity does
		public Mesh mesh
		{
			get
			{
				if (!Object.IsAlive(m_Mesh)) { m_Mesh = new Mesh(); m_Instanced = true; }
				else if (!m_Instanced) { var c = m_Mesh.CloneMesh(); c.name = m_Mesh.name + " Instance"; m_Mesh = c; m_Instanced = true; }
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		[NonSerialized] bool m_Instanced;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
		// `material` hands out per-renderer copies on first access, as Unity does
		public Material material
		{
			get { Instance(); return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { sharedMaterial = value; m_Instanced = true; }
		}
		void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			for (int i = 0; i < m_Materials.Length; i++)
				if (Object.IsAlive(m_Materials[i])) { var c = new Material(m_Materials[i]); c.name = m_Materials[i].name + " (Instance)"; m_Materials[i] = c; }
		}
		internal virtual Mesh BoundsMesh { get { var mf = gameObject?.GetComponent<MeshFilter>(); return mf != null ? mf.sharedMesh : null; } }
		public Bounds bounds
		{
			get
			{
				var t = transform; Mesh m = BoundsMesh;
				if (t == null) return new Bounds();
				if (m == null || m.RawVertices.Length == 0) return new Bounds(t.position, Vector3.zero);
				Matrix4x4 l2w = t.localToWorldMatrix; var verts = m.RawVertices;
				Vector3 p0 = l2w.MultiplyPoint3x4(verts[0]), mn = p0, mx = p0;
				for (int i = 1; i < verts.Length; i++) { Vector3 p = l2w.MultiplyPoint3x4(verts[i]); mn = Vector3.Min(mn, p); mx = Vector3.Max(mx, p); }
				return new Bounds((mn + mx) * 0.5f, mx - mn);
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		internal override Mesh BoundsMesh => sharedMesh;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (name == null) return null;
			// Any non-null name yields a shader, created and cached on first request, whereas
			// Unity returns null for a shader it cannot find.
			if (!s_Shaders.TryGetValue(name, out var s) || !Object.IsAlive(s)) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Shader m_Shader;
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Material(Shader shader) { m_Shader = shader; name = ""; }
		public Material(Material source)
		{
			if (source == null) return;
			m_Shader = source.m_Shader; name = source.name;
			foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
		}
		internal Material CloneMaterial() => new Material(this);
		public Shader shader { get => m_Shader; set => m_Shader = value; }
		T Get<T>(string n, T def) => n != null && m_Props.TryGetValue(n, out var v) && v is T t ? t : def;
		public void SetColor(string n, Color c) => m_Props[n] = c;
		public void SetFloat(string n, float v) => m_Props[n] = v;
		public void SetTexture(string n, Texture t) => m_Props[n] = t;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
	}

	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = Math.Max(1, width); this.height = Math.Max(1, height); }
	}
	public class RenderTexture : Texture { }

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public TransparencySortMode transparencySortMode { get; set; }
		public RenderTexture targetTexture { get; set; }
		float? m_Aspect;
		public float aspect { get => m_Aspect ?? (pixelHeight > 0 ? pixelWidth / pixelHeight : 1f); set => m_Aspect = value; }
		public Rect pixelRect { get { var r = rect; float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height; return new Rect(r.x * w, r.y * h, r.width * w, r.height * h); } set { float w = Screen.width, h = Screen.height; rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h); } }
		public float pixelWidth => pixelRect.width;
		public float pixelHeight => pixelRect.height;

		// viewport (0..1) <-> camera-local direction/offset
		Vector3 ViewportToLocal(float vx, float vy, float z)
		{
			float nx = vx * 2f - 1f, ny = vy * 2f - 1f;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
			float th = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * th * aspect * z, ny * th * z, z);
		}
		Vector3 LocalToViewport(Vector3 l)
		{
			if (orthographic) return new Vector3((l.x / (orthographicSize * aspect) + 1f) * 0.5f, (l.y / orthographicSize + 1f) * 0.5f, l.z);
			float th = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3((l.x / (z * th * aspect) + 1f) * 0.5f, (l.y / (z * th) + 1f) * 0.5f, l.z);
		}
		Vector3 LocalToWorld(Vector3 l) { var t = transform; return t.position + t.rotation * l; }
		Vector3 WorldToLocal(Vector3 w) { var t = transform; return Quaternion.Inverse(t.rotation) * (w - t.position); }
		Vector3 ScreenToViewport3(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		Vector3 ViewportToScreen3(Vector3 v) { var r = pixelRect; return new Vector3(v.x * r.width + r.x, v.y * r.height + r.y, v.z); }

		public Vector3 ViewportToWorldPoint(Vector3 v) => LocalToWorld(ViewportToLocal(v.x, v.y, v.z));
		public Vector3 WorldToViewportPoint(Vector3 w) => LocalToViewport(WorldToLocal(w));
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewport3(p));
		public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreen3(WorldToViewportPoint(w));
		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic) { Vector3 o = ViewportToLocal(v.x, v.y, nearClipPlane); return new Ray(LocalToWorld(o), transform.forward); }
			Vector3 d = ViewportToLocal(v.x, v.y, 1f);
			return new Ray(LocalToWorld(d * nearClipPlane), transform.rotation * d);
		}
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewport3(p));
	}

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public LightRenderMode renderMode { get; set; }
		public float shadowStrength { get; set; } = 1f;
		public int cullingMask { get; set; } = -1;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public int positionCount { get => m_Positions.Length; set { var p = m_Positions; Array.Resize(ref p, Math.Max(0, value)); m_Positions = p; } }
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position; else Debug.LogError("LineRenderer.SetPosition index out of bounds!"); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TrailRenderer : Renderer { }

	// plain value holders
	public class ParticleSystem : Component
	{
		internal Color m_StartColor = Color.white;
		/// <summary>
		/// Empty body, so no particles are emitted, unlike Unity, where Emit spawns count
		/// particles.
		/// </summary>
		public void Emit(int count) { }
		// legacy direct properties
		public Color startColor { get => m_StartColor; set => m_StartColor = value; }
	}
}
