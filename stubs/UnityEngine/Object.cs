// Stand-in for Unity's UnityEngine (not the real engine): Object, GameObject, Component, Behaviour,
// MonoBehaviour (coroutines, Invoke), yield instructions and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
	public enum Space { World, Self }

	public class Object
	{
		static int s_NextId;
		internal int m_InstanceID = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";
		public HideFlags hideFlags;

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => m_Name;
		internal virtual void SetName(string v) => m_Name = v ?? "";
		internal Object ShallowClone() { var o = (Object)MemberwiseClone(); o.m_InstanceID = ++s_NextId; o.m_Destroyed = false; return o; }
		public override int GetHashCode() => m_InstanceID;
		public override bool Equals(object o) => o is Object u ? this == u : (o == null && !IsAlive(this));
		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;
		public static implicit operator bool(Object o) => IsAlive(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = !IsAlive(a), bn = !IsAlive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		// instantiation (see Clone.cs for the copy itself)
		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (IsAlive(obj)) StandIn.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
		/// <summary>
		/// allowDestroyingAssets is ignored, so every live object is destroyed at once, whereas
		/// Unity refuses to destroy an asset unless this argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (IsAlive(obj)) StandIn.DestroyNow(obj); }

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in StandIn.FindAll(type, false)) return o;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal Transform m_Transform;
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_ActiveInHierarchy;
		int m_Layer;
		/// <summary>
		/// A plain field that accepts any string here, whereas Unity throws when a tag that is not
		/// defined is assigned.
		/// </summary>
		public string tag = "Untagged";
		public bool isStatic;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Transform = new Transform(this);
			m_Components.Add(m_Transform);
			m_ActiveInHierarchy = !StandIn.SuspendActivation;
			StandIn.RegisterGameObject(this);
			if (components != null) foreach (var t in components) AddComponent(t);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public int layer { get => m_Layer; set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else m_Layer = value; } }
		public bool activeSelf => m_ActiveSelf;
		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			StandIn.RefreshActive(m_Transform);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent asking for invalid type " + type); return null; }
			if (type == typeof(Transform)) return m_Transform;
			if (type == typeof(RectTransform)) return RectTransform.Replace(this);
			return StandIn.CreateComponent(this, type, true);
		}

		public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) l.Add(t); return l.ToArray(); }

		// includeInactive=false: objects whose activeSelf chain from this object down is on (the holder above is not consulted)
		internal void CollectInChildren(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			if (!includeInactive && !m_ActiveSelf) return;
			foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) { into.Add(c); if (firstOnly) return; }
			foreach (var ch in m_Transform.m_Children) { ch.m_GameObject.CollectInChildren(type, includeInactive, into, firstOnly); if (firstOnly && into.Count > 0) return; }
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { var l = new List<Component>(); CollectInChildren(typeof(T), includeInactive, l, true); return l.Count > 0 ? (T)(object)l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<Component>(); CollectInChildren(typeof(T), includeInactive, l, false); var r = new T[l.Count]; for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i]; return r; }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public Component() { m_GameObject = StandIn.s_PendingOwner; }
		internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
		internal override void SetName(string v) { if (m_GameObject != null) m_GameObject.name = v; else base.SetName(v); }
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.m_Transform;
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled == value || m_Destroyed) return; m_Enabled = value; if (this is MonoBehaviour mb) StandIn.EnabledChanged(mb); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_EnableNotified;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) => StandIn.StartCoroutine(this, routine, null);
		public void StopCoroutine(IEnumerator routine) => StandIn.StopCoroutines(this, c => c.m_Root == routine);
		/// <summary>
		/// Only coroutines that carry a method name can match. StartCoroutine(IEnumerator) here
		/// records none, so this stops only a Start method that runs as a coroutine. Unity's string
		/// form instead stops coroutines begun with StartCoroutine(string).
		/// </summary>
		public void StopCoroutine(string methodName) => StandIn.StopCoroutines(this, c => c.m_MethodName == methodName);

		public void Invoke(string methodName, float time) => StandIn.AddInvoke(this, methodName, time, -1f);
		public void CancelInvoke(string methodName) => StandIn.CancelInvoke(this, methodName);
	}

	// ---- yield instructions ----
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Root;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done, m_EndOfFrame;
		internal int m_ResumeFrame;
		internal float m_ResumeTime = float.NegativeInfinity, m_ResumeRealtime = float.NegativeInfinity;
		internal Coroutine m_WaitFor;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction { }

	// ---- attributes ----
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
}
