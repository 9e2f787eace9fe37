// Stand-in for Unity's UnityEngine (not the real engine): rendering components that only hold values and draw nothing –
// Mesh, MeshFilter, Renderer/MeshRenderer/SkinnedMeshRenderer (world bounds from the mesh), Material, Shader, Texture,
// Camera (screen/world conversions), Light, LineRenderer, TrailRenderer, ParticleSystem.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2, CustomAxis = 3 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum LightRenderMode { Auto = 0, ForcePixel = 1, ForceVertex = 2 }
	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		int[] m_Triangles = new int[0];
		Bounds m_Bounds;
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0], uv3 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int subMeshCount = 1;
		public Mesh() { }
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); } }
		public int vertexCount => m_Vertices.Length;
		public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
		public Color32[] colors32
		{
			get { var r = new Color32[colors.Length]; for (int i = 0; i < r.Length; i++) r[i] = colors[i]; return r; }
			set { colors = new Color[value?.Length ?? 0]; for (int i = 0; i < colors.Length; i++) colors[i] = value[i]; }
		}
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
		public void RecalculateTangents() { }
		public void Clear() => Clear(true);
		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0]; m_Triangles = new int[0]; normals = new Vector3[0]; tangents = new Vector4[0];
			uv = new Vector2[0]; uv2 = new Vector2[0]; uv3 = new Vector2[0]; colors = new Color[0]; m_Bounds = new Bounds();
		}
		public void MarkDynamic() { }
		public void Optimize() { }
		public void UploadMeshData(bool markNoLongerReadable) { }
		public void SetVertices(List<Vector3> v) => vertices = v.ToArray();
		public void SetColors(List<Color> c) => colors = c.ToArray();
		public void SetUVs(int channel, List<Vector2> u) { if (channel == 0) uv = u.ToArray(); else if (channel == 1) uv2 = u.ToArray(); else uv3 = u.ToArray(); }
		public void SetTriangles(int[] t, int submesh) => triangles = t;
		public void SetTriangles(List<int> t, int submesh) => triangles = t.ToArray();
		public int[] GetTriangles(int submesh) => triangles;
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) => triangles = indices;
		internal Mesh CloneMesh()
		{
			var m = (Mesh)ShallowClone();
			
			m.m_Vertices = (Vector3[])m_Vertices.Clone(); m.m_Triangles = (int[])m_Triangles.Clone();
			m.normals = (Vector3[])normals.Clone(); m.tangents = (Vector4[])tangents.Clone(); m.uv = (Vector2[])uv.Clone();
			m.uv2 = (Vector2[])uv2.Clone(); m.uv3 = (Vector2[])uv3.Clone(); m.colors = (Color[])colors.Clone();
			return m;
		}
		internal static Mesh CreateCube()
		{
			var m = new Mesh { name = "Cube" };
			var v = new List<Vector3>();
			for (int i = 0; i < 8; i++) v.Add(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f));
			m.vertices = v.ToArray();
			m.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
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
		public bool isVisible => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
		public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_Instanced = false; } }
		// `material`/`materials` hand out per-renderer copies on first access, as Unity does
		public Material material
		{
			get { Instance(); return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { sharedMaterial = value; m_Instanced = true; }
		}
		public Material[] materials { get { Instance(); return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_Instanced = true; } }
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
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		internal override Mesh BoundsMesh => sharedMesh;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!s_Shaders.TryGetValue(name, out var s) || !Object.IsAlive(s)) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name) => name == null ? 0 : name.GetHashCode();
		public int renderQueue => 2000;
		public bool isSupported => true;
	}

	public class Material : Object
	{
		Shader m_Shader;
		readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
		readonly HashSet<string> m_Keywords = new HashSet<string>();
		int m_RenderQueue = -1;
		public Material(Shader shader) { m_Shader = shader; name = ""; }
		public Material(Material source)
		{
			if (source == null) return;
			m_Shader = source.m_Shader; m_RenderQueue = source.m_RenderQueue; name = source.name;
			foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value;
			foreach (var k in source.m_Keywords) m_Keywords.Add(k);
		}
		internal Material CloneMaterial() => new Material(this);
		public Shader shader { get => m_Shader; set => m_Shader = value; }
		public int renderQueue { get => m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); set => m_RenderQueue = value; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		public string[] shaderKeywords { get => new List<string>(m_Keywords).ToArray(); set { m_Keywords.Clear(); if (value != null) foreach (var k in value) m_Keywords.Add(k); } }
		T Get<T>(string n, T def) => n != null && m_Props.TryGetValue(n, out var v) && v is T t ? t : def;
		public bool HasProperty(string n) => n != null && (m_Props.ContainsKey(n) || n == "_Color" || n == "_MainTex");
		public void SetColor(string n, Color c) => m_Props[n] = c;
		public Color GetColor(string n) => Get(n, n == "_Color" ? Color.white : new Color(0, 0, 0, 0));
		public void SetFloat(string n, float v) => m_Props[n] = v;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetInt(string n, int v) => m_Props[n] = (float)v;
		public int GetInt(string n) => (int)Get(n, 0f);
		public void SetVector(string n, Vector4 v) => m_Props[n] = v;
		public Vector4 GetVector(string n) => Get(n, Vector4.zero);
		public void SetTexture(string n, Texture t) => m_Props[n] = t;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void SetTextureOffset(string n, Vector2 v) => m_Props[n + "_ST_offset"] = v;
		public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", Vector2.zero);
		public void SetTextureScale(string n, Vector2 v) => m_Props[n + "_ST_scale"] = v;
		public Vector2 GetTextureScale(string n) => Get(n + "_ST_scale", Vector2.one);
		public void EnableKeyword(string k) => m_Keywords.Add(k);
		public void DisableKeyword(string k) => m_Keywords.Remove(k);
		public bool IsKeywordEnabled(string k) => m_Keywords.Contains(k);
		public void CopyPropertiesFromMaterial(Material m) { if (m == null) return; foreach (var kv in m.m_Props) m_Props[kv.Key] = kv.Value; }
	}

	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
	}
	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public Texture2D() { m_Pixels = new Color[1]; }
		public Texture2D(int width, int height) { this.width = Math.Max(1, width); this.height = Math.Max(1, height); m_Pixels = new Color[this.width * this.height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		public Color GetPixel(int x, int y) => m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
		public Color[] GetPixels() => (Color[])m_Pixels.Clone();
		public void SetPixels(Color[] c) { if (c != null) Array.Copy(c, m_Pixels, Math.Min(c.Length, m_Pixels.Length)); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}
	public class RenderTexture : Texture { public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; } }
	public class Font : Object { public Material material { get; set; } }

	public class Camera : Behaviour
	{
		static readonly List<Camera> s_Cameras = new List<Camera>();
		internal static void Register(Camera c) => s_Cameras.Add(c);
		internal static void Compact() => s_Cameras.RemoveAll(c => c.m_Destroyed);
		internal static void ResetState() => s_Cameras.Clear();
		public static Camera main
		{
			get
			{
				foreach (var c in s_Cameras) if (!c.m_Destroyed && c.isActiveAndEnabled && c.tag == "MainCamera") return c;
				foreach (var c in s_Cameras) if (!c.m_Destroyed && c.isActiveAndEnabled) return c;
				return null;
			}
		}
		public static Camera current => main;
		public static Camera[] allCameras { get { var l = new List<Camera>(); foreach (var c in s_Cameras) if (!c.m_Destroyed && c.isActiveAndEnabled) l.Add(c); return l.ToArray(); } }
		public static int allCamerasCount => allCameras.Length;

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public TransparencySortMode transparencySortMode { get; set; }
		public RenderTexture targetTexture { get; set; }
		public bool allowHDR { get; set; }
		public bool allowMSAA { get; set; } = true;
		public bool useOcclusionCulling { get; set; } = true;
		float? m_Aspect;
		public float aspect { get => m_Aspect ?? (pixelHeight > 0 ? pixelWidth / pixelHeight : 1f); set => m_Aspect = value; }
		public void ResetAspect() => m_Aspect = null;
		public Rect pixelRect { get { var r = rect; float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height; return new Rect(r.x * w, r.y * h, r.width * w, r.height * h); } set { float w = Screen.width, h = Screen.height; rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h); } }
		public float pixelWidth => pixelRect.width;
		public float pixelHeight => pixelRect.height;
		public void Render() { }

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

		public Vector3 ScreenToViewportPoint(Vector3 p) => ScreenToViewport3(p);
		public Vector3 ViewportToScreenPoint(Vector3 v) => ViewportToScreen3(v);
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
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
		public LightRenderMode renderMode { get; set; }
		public float shadowStrength { get; set; } = 1f;
		public int cullingMask { get; set; } = -1;
		public float bounceIntensity { get; set; } = 1f;
	}

	public enum LineAlignment { View = 0, Local = 1, TransformZ = 1 }
	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];
		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public int numCapVertices { get; set; }
		public int numCornerVertices { get; set; }
		public LineAlignment alignment { get; set; }
		public int positionCount { get => m_Positions.Length; set { var p = m_Positions; Array.Resize(ref p, Math.Max(0, value)); m_Positions = p; } }
		public int numPositions { get => positionCount; set => positionCount = value; }
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position; else Debug.LogError("LineRenderer.SetPosition index out of bounds!"); }
		public Vector3 GetPosition(int index) => m_Positions[index];
		public void SetPositions(Vector3[] positions) { if (positions != null) Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length)); }
		public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, m_Positions.Length); Array.Copy(m_Positions, positions, n); return n; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool emitting { get; set; } = true;
		public bool autodestruct { get; set; }
		public float minVertexDistance { get; set; } = 0.1f;
		public void Clear() { }
	}

	public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
	public struct ParticleSystemMinMaxCurve
	{
		public float constant { get; set; }
		public float constantMin { get; set; }
		public float constantMax { get; set; }
		public ParticleSystemMinMaxCurve(float constant) { this.constant = constant; constantMin = constant; constantMax = constant; }
		public static implicit operator ParticleSystemMinMaxCurve(float f) => new ParticleSystemMinMaxCurve(f);
	}
	public struct ParticleSystemMinMaxGradient
	{
		public Color color { get; set; }
		public Color colorMin { get; set; }
		public Color colorMax { get; set; }
		public ParticleSystemMinMaxGradient(Color c) { color = c; colorMin = c; colorMax = c; }
		public static implicit operator ParticleSystemMinMaxGradient(Color c) => new ParticleSystemMinMaxGradient(c);
	}

	// plain value holders; the particle count rises on Emit and is cleared on Clear/Stop(StopEmittingAndClear)
	public class ParticleSystem : Component
	{
		internal int m_Count; bool m_Playing, m_Paused;
		internal float m_Duration = 5f, m_StartLifetime = 5f, m_StartSize = 1f, m_StartSpeed = 5f, m_GravityModifier, m_Rate = 10f, m_StartRotation;
		internal bool m_Loop = true, m_PlayOnAwake = true, m_EmissionEnabled = true;
		internal Color m_StartColor = Color.white;
		internal int m_MaxParticles = 1000;
		internal ParticleSystemSimulationSpace m_Space;
		public bool isPlaying => m_Playing;
		public bool isStopped => !m_Playing && !m_Paused;
		public bool isPaused => m_Paused;
		public bool isEmitting => m_Playing && m_EmissionEnabled;
		public int particleCount => m_Count;
		public float time { get; set; }
		public void Play() => Play(true);
		public void Play(bool withChildren) { m_Playing = true; m_Paused = false; if (withChildren) foreach (var ps in Children()) ps.Play(false); }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
		public void Stop(bool withChildren, ParticleSystemStopBehavior behavior) { m_Playing = false; m_Paused = false; if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear) m_Count = 0; if (withChildren) foreach (var ps in Children()) ps.Stop(false, behavior); }
		public void Pause() { m_Paused = true; m_Playing = false; }
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) { m_Count = 0; if (withChildren) foreach (var ps in Children()) ps.Clear(false); }
		public void Simulate(float t) { }
		public void Emit(int count) { m_Count = Math.Min(m_MaxParticles, m_Count + Math.Max(0, count)); }
		public bool IsAlive() => m_Playing || m_Count > 0;
		IEnumerable<ParticleSystem> Children() { foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) if (ps != this) yield return ps; }
		// legacy direct properties
		public float startLifetime { get => m_StartLifetime; set => m_StartLifetime = value; }
		public float startSize { get => m_StartSize; set => m_StartSize = value; }
		public float startSpeed { get => m_StartSpeed; set => m_StartSpeed = value; }
		public Color startColor { get => m_StartColor; set => m_StartColor = value; }
		public float emissionRate { get => m_Rate; set => m_Rate = value; }
		public bool loop { get => m_Loop; set => m_Loop = value; }
		public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
		public float duration => m_Duration;
		public float gravityModifier { get => m_GravityModifier; set => m_GravityModifier = value; }
		public int maxParticles { get => m_MaxParticles; set => m_MaxParticles = value; }
		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);

		public struct MainModule
		{
			readonly ParticleSystem p;
			internal MainModule(ParticleSystem ps) { p = ps; }
			public float duration { get => p.m_Duration; set => p.m_Duration = value; }
			public bool loop { get => p.m_Loop; set => p.m_Loop = value; }
			public bool playOnAwake { get => p.m_PlayOnAwake; set => p.m_PlayOnAwake = value; }
			public ParticleSystemMinMaxCurve startLifetime { get => p.m_StartLifetime; set => p.m_StartLifetime = value.constant; }
			public ParticleSystemMinMaxCurve startSize { get => p.m_StartSize; set => p.m_StartSize = value.constant; }
			public ParticleSystemMinMaxCurve startSpeed { get => p.m_StartSpeed; set => p.m_StartSpeed = value.constant; }
			public ParticleSystemMinMaxCurve startRotation { get => p.m_StartRotation; set => p.m_StartRotation = value.constant; }
			public ParticleSystemMinMaxCurve gravityModifier { get => p.m_GravityModifier; set => p.m_GravityModifier = value.constant; }
			public ParticleSystemMinMaxGradient startColor { get => p.m_StartColor; set => p.m_StartColor = value.color; }
			public int maxParticles { get => p.m_MaxParticles; set => p.m_MaxParticles = value; }
			public ParticleSystemSimulationSpace simulationSpace { get => p.m_Space; set => p.m_Space = value; }
		}
		public struct EmissionModule
		{
			readonly ParticleSystem p;
			internal EmissionModule(ParticleSystem ps) { p = ps; }
			public bool enabled { get => p.m_EmissionEnabled; set => p.m_EmissionEnabled = value; }
			public ParticleSystemMinMaxCurve rateOverTime { get => p.m_Rate; set => p.m_Rate = value.constant; }
			public ParticleSystemMinMaxCurve rate { get => p.m_Rate; set => p.m_Rate = value.constant; }
		}
	}
	public class ParticleSystemRenderer : Renderer { }
}
