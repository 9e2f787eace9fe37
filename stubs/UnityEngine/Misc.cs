// Stand-in for Unity's UnityEngine (not the real engine): Time, Application, Screen, QualitySettings, Cursor,
// Debug, Gizmos, PlayerPrefs (file-backed), Resources (host registry + src/Resources files + placeholders), TextAsset,
// and the placeholder namespaces UnityEngine.UI / EventSystems / SocialPlatforms / Rendering.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float s_DeltaTime, s_Time, s_UnscaledDelta, s_UnscaledTime, s_FixedTime, s_Accum;
		static bool s_InFixed;
		static int s_FrameCount;
		static float s_TimeScale = 1f, s_FixedDelta = 0.02f;
		public static float deltaTime => s_InFixed ? s_FixedDelta : s_DeltaTime;
		public static float time => s_InFixed ? s_FixedTime : s_Time;
		public static float unscaledDeltaTime => s_InFixed ? s_FixedDelta : s_UnscaledDelta;
		public static float unscaledTime => s_UnscaledTime;
		public static int frameCount => s_FrameCount;
		public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }
		public static float fixedDeltaTime { get => s_FixedDelta; set => s_FixedDelta = Math.Max(0.0001f, value); }
		public static float maximumDeltaTime { get; set; } = 1f / 3f;

		internal static void BeginFrame(float dt)
		{
			if (dt < 0f) dt = 0f;
			s_FrameCount++;
			s_UnscaledDelta = dt; s_UnscaledTime += dt;
			s_DeltaTime = Math.Min(dt, maximumDeltaTime) * s_TimeScale;
			s_Time += s_DeltaTime;
			s_Accum += s_DeltaTime;
		}
		internal static int TakeFixedSteps()
		{
			int n = (int)Math.Floor((s_Accum + 1e-5f) / s_FixedDelta);
			if (n < 0) n = 0;
			s_Accum -= n * s_FixedDelta;
			if (s_Accum < 0f) s_Accum = 0f;
			return n;
		}
		internal static void BeginFixed() { s_FixedTime += s_FixedDelta; s_InFixed = true; }
		internal static void EndFixed() { s_InFixed = false; }
		internal static void ResetState()
		{
			s_DeltaTime = s_Time = s_UnscaledDelta = s_UnscaledTime = s_FixedTime = s_Accum = 0f;
			s_InFixed = false; s_FrameCount = 0; s_TimeScale = 1f; s_FixedDelta = 0.02f; maximumDeltaTime = 1f / 3f;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
		PS4 = 25, PSP2 = 26, XboxOne = 27, tvOS = 31, Switch = 32
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				// persistentDataPath comes from the DS_DATA_PATH environment variable or from a
				// PersistentData folder under the current directory, and the getter creates that
				// folder. Unity instead gives a fixed location for each platform.
				string p = Environment.GetEnvironmentVariable("DS_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// platform always reports LinuxPlayer and isMobilePlatform always reports false here,
		/// whatever machine runs the code.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool isMobilePlatform => false;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Quit only sets a flag for the host to read, while Unity's Quit shuts the player down.
		/// </summary>
		public static void Quit() { StandIn.quitRequested = true; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		static int s_W = 1920, s_H = 1080;
		static bool s_Full = true;
		public static int width => s_W;
		public static int height => s_H;
		public static bool fullScreen { get => s_Full; set => s_Full = value; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		/// <summary>
		/// resolutions is a fixed list of three 60 Hz modes, not the display's real modes.
		/// </summary>
		public static Resolution[] resolutions => new[] {
			new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1600, height = 900, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
		/// <summary>
		/// In this stub, width and height change at once. In Unity the new size takes effect only
		/// after the current frame.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { s_W = Math.Max(1, w); s_H = Math.Max(1, h); s_Full = full; }
		internal static void ResetState() { s_W = 1920; s_H = 1080; s_Full = true; orientation = ScreenOrientation.LandscapeLeft; }
	}

	public static class QualitySettings
	{
		static int s_Level = 5;
		/// <summary>
		/// The six names are fixed here, while Unity returns the levels set up in the project.
		/// SetQualityLevel clamps the index into 0..5 and ignores applyExpensiveChanges.
		/// </summary>
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => s_Level;
		public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Math.Max(0, Math.Min(index, names.Length - 1)); }
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
		internal static void ResetState() { s_Level = 5; antiAliasing = 0; vSyncCount = 1; }
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		/// <summary>
		/// Cursor only stores these values, and nothing happens to a real cursor.
		/// </summary>
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }
	public class Logger { public bool logEnabled { get; set; } = true; public LogType filterLogType { get; set; } = LogType.Log; }

	public static class Debug
	{
		public static Logger unityLogger { get; } = new Logger();
		static void Write(LogType t, object message)
		{
			if (!unityLogger.logEnabled) return;
			if (unityLogger.filterLogType < t && t != LogType.Exception) return;
			string prefix = t == LogType.Warning ? "WARNING: " : (t == LogType.Log ? "" : "ERROR: ");
			// Messages go to standard output instead of Unity's console. Warnings get a "WARNING:
			// " prefix, plain logs get none, and every other type gets "ERROR: ".
			Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) => Write(LogType.Log, message);
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		/// <summary>
		/// DrawLine, like every Gizmos draw call below, draws nothing.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	// ---- PlayerPrefs: in memory, written to <persistentDataPath>/PlayerPrefs.txt as "key<TAB>type<TAB>value" lines ----
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		const string FileName = "PlayerPrefs.txt";
		static string FilePath => Path.Combine(Application.persistentDataPath, FileName);
		internal static void ResetCache() { s_Values = null; }
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				try
				{
					string path = FilePath;
					if (File.Exists(path))
						foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
						{
							var parts = line.Split('\t');
							if (parts.Length != 3) continue;
							string key = Unescape(parts[0]), val = Unescape(parts[2]);
							switch (parts[1])
							{
								case "int": if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) s_Values[key] = i; break;
								case "float": if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) s_Values[key] = f; break;
								default: s_Values[key] = val; break;
							}
						}
				}
				catch (IOException e) { Debug.LogWarning("PlayerPrefs: could not read " + e.Message); }
				return s_Values;
			}
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { char n = s[++i]; sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n); }
				else sb.Append(c);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, object v) { if (key == null) return; Values[key] = v; Save(); }
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => key != null && Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => key != null && Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => key != null && Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => key != null && Values.ContainsKey(key);
		public static void DeleteKey(string key) { if (key != null && Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(val)).Append('\n');
			}
			try
			{
				string path = FilePath, tmp = path + ".tmp";
				File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
				File.Move(tmp, path, true);
			}
			catch (IOException e) { Debug.LogWarning("PlayerPrefs: could not write " + e.Message); }
		}
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal static TextAsset FromBytes(string name, byte[] data) => new TextAsset { name = name, m_Bytes = data };
		public string text
		{
			get
			{
				var b = m_Bytes; int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, start, b.Length - start);
			}
		}
		public override string ToString() => text;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static string s_Root; static bool s_RootSearched;
		// hook for asset types defined outside UnityEngine (e.g. TMPro font assets): return null to fall through
		public static Func<string, Type, Object> placeholderFactory;

		/// <summary>
		/// Register has no Unity counterpart. Load returns a registered asset (or a component or
		/// GameObject reached through it) before it looks at any file.
		/// </summary>
		public static void Register(string path, Object asset) { if (path != null) s_Registered[Norm(path)] = asset; }
		internal static void ResetState() { s_Registered.Clear(); s_Cache.Clear(); s_RootSearched = false; s_Root = null; }
		static string Norm(string p) => p.Replace('\\', '/').Trim('/');

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			if (type == null) type = typeof(Object);
			string key = Norm(path);
			if (s_Registered.TryGetValue(key, out var reg) && Object.IsAlive(reg))
			{
				if (type.IsInstanceOfType(reg)) return reg;
				if (reg is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
				if (reg is Component c && type == typeof(GameObject)) return c.gameObject;
				if (reg is Component c2 && typeof(Component).IsAssignableFrom(type)) return c2.GetComponent(type);
				return null;
			}
			string cacheKey = key + "|" + type.FullName;
			if (s_Cache.TryGetValue(cacheKey, out var cached) && Object.IsAlive(cached)) return cached;
			Object result = null;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindFile(key);
				if (file != null) result = TextAsset.FromBytes(Path.GetFileName(key), File.ReadAllBytes(file));
			}
			// When no file or registered asset is found, Load builds a placeholder for types that
			// are not Object, GameObject or a component. The placeholder comes from
			// placeholderFactory or from a parameterless constructor, whereas Unity returns null
			// for a missing asset.
			if (result == null && type != typeof(Object) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				result = placeholderFactory?.Invoke(key, type);
				if (result == null && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
				{
					if (type == typeof(TextAsset)) result = null;
					else
					{
						result = (Object)Activator.CreateInstance(type);
						if (result is AudioClip clip) clip.SetPlaceholder(1f);
					}
				}
				if (result != null) result.name = Path.GetFileName(key);
			}
			if (result != null) s_Cache[cacheKey] = result;
			return result;
		}
		public static void UnloadAsset(Object assetToUnload)
		{
			if (ReferenceEquals(assetToUnload, null)) return;
			foreach (var kv in new List<KeyValuePair<string, Object>>(s_Cache)) if (ReferenceEquals(kv.Value, assetToUnload)) s_Cache.Remove(kv.Key);
		}
		/// <summary>
		/// UnloadUnusedAssets unloads nothing here and only hands back a new AsyncOperation.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		static string FindFile(string key)
		{
			string root = ResourcesRoot();
			if (root == null) return null;
			// Text assets are read from loose files under src/Resources or DS_RESOURCES_PATH. The
			// extensions are tried in this order, so "a" finds a.xml before a.txt.
			foreach (var ext in new[] { ".xml", ".txt", ".bytes", ".json", ".csv", "" })
			{
				string f = Path.Combine(root, key + ext);
				if (File.Exists(f)) return f;
			}
			return null;
		}
		static string ResourcesRoot()
		{
			if (s_RootSearched) return s_Root;
			s_RootSearched = true;
			string env = Environment.GetEnvironmentVariable("DS_RESOURCES_PATH");
			if (!string.IsNullOrEmpty(env) && Directory.Exists(env)) return s_Root = env;
			foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string c = Path.Combine(d.FullName, "src", "Resources");
					if (Directory.Exists(c)) return s_Root = c;
				}
			return null;
		}
	}
}

namespace UnityEngine.UI
{
	public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }
}
namespace UnityEngine.EventSystems
{
	// placeholder: the code only names this namespace in a using directive
	public enum EventHandle { Unused = 0, Used = 1 }
}
namespace UnityEngine.SocialPlatforms
{
	// placeholder: the code only names this namespace in a using directive
	public enum UserScope { Global = 0, FriendsOnly = 1 }
}
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
