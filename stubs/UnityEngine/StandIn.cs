// Stand-in for Unity's UnityEngine (not the real engine): the host-control API (StandIn.RunFrame/Reset/quitRequested)
// and the engine loop behind it – object registry, Awake/OnEnable/Start/Update/FixedUpdate/LateUpdate/OnDisable/OnDestroy
// dispatch by reflection, coroutines, Invoke and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class StandIn
	{
		public static bool quitRequested;
		// exceptions thrown by game scripts are logged (as Unity does) and counted here
		public static int exceptionCount;
		public static Exception lastException;

		[ThreadStatic] internal static GameObject s_PendingOwner;
		static int s_Suspend;
		internal static bool SuspendActivation => s_Suspend > 0;
		internal static void Suspend(bool on) { s_Suspend += on ? 1 : -1; }

		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		class InvokeItem { public MonoBehaviour mb; public string name; public float time, repeat; public bool dead; }
		static readonly List<InvokeItem> s_Invokes = new List<InvokeItem>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static bool s_InFrame;

		// ---------------- host API ----------------
		public static void RunFrame(float deltaTime)
		{
			s_InFrame = true;
			try
			{
				Time.BeginFrame(deltaTime);
				StartPass();
				int steps = Time.TakeFixedSteps();
				for (int i = 0; i < steps; i++)
				{
					Time.BeginFixed();
					try
					{
						Phase(Msg.FixedUpdate);
						Physics.Simulate(Time.fixedDeltaTime);
						ResumeFixedWaiters();
					}
					finally { Time.EndFixed(); }
				}
				StartPass();
				Phase(Msg.Update);
				RunInvokes();
				RunCoroutines(false);
				Phase(Msg.LateUpdate);
				RunCoroutines(true);
				ProcessDestroy(false);
			}
			finally { s_InFrame = false; }
		}

		public static void Reset()
		{
			// scene teardown (OnDisable/OnDestroy run; objects they create are torn down too)
			for (int round = 0; round < 8 && s_GameObjects.Exists(g => !g.m_Destroyed); round++)
				foreach (var go in s_GameObjects.ToArray())
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
			s_GameObjects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_PendingDestroy.Clear();
			Physics.ResetState();
			Time.ResetState();
			Input.ResetState();
			Resources.ResetState();
			PlayerPrefs.ResetCache();
			Screen.ResetState();
			QualitySettings.ResetState();
			Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
			quitRequested = false;
			exceptionCount = 0; lastException = null;
		}

		// ---------------- registry ----------------
		internal static void RegisterGameObject(GameObject go) => s_GameObjects.Add(go);
		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			foreach (var go in s_GameObjects.ToArray())
			{
				if (go.m_Destroyed || (!includeInactive && !go.m_ActiveInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static Component CreateComponent(GameObject go, Type type, bool lifecycle)
		{
			Component c;
			var prev = s_PendingOwner; s_PendingOwner = go;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
			finally { s_PendingOwner = prev; }
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is Collider col) Physics.Register(col);
			if (c is Rigidbody rb) Physics.Register(rb);
			if (c is MonoBehaviour mb)
			{
				s_Behaviours.Add(mb);
				if (lifecycle && go.m_ActiveInHierarchy && !SuspendActivation) Activate(mb);
			}
			return c;
		}

		// ---------------- messages by reflection ----------------
		internal enum Msg { Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerStay, OnTriggerExit, OnCollisionEnter, OnCollisionStay, OnCollisionExit, Count }
		static readonly Dictionary<Type, MethodInfo[]> s_Tables = new Dictionary<Type, MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static MethodInfo[] Table(Type t)
		{
			if (s_Tables.TryGetValue(t, out var tab)) return tab;
			tab = new MethodInfo[(int)Msg.Count];
			for (int i = 0; i < tab.Length; i++)
			{
				var m = (Msg)i; string n = m.ToString();
				Type arg = m >= Msg.OnCollisionEnter ? typeof(Collision) : m >= Msg.OnTriggerEnter ? typeof(Collider) : null;
				tab[i] = arg != null ? (Lookup(t, n, new[] { arg }) ?? Lookup(t, n, Type.EmptyTypes)) : Lookup(t, n, Type.EmptyTypes);
			}
			s_Tables[t] = tab;
			return tab;
		}
		// most-derived declaration wins; a virtual one dispatches to the override when invoked
		static MethodInfo Lookup(Type t, string name, Type[] args)
		{
			for (var c = t; c != null && c != typeof(MonoBehaviour) && c != typeof(object); c = c.BaseType)
			{
				var m = c.GetMethod(name, Flags, null, args, null);
				if (m != null) return m;
			}
			return null;
		}
		internal static MethodInfo FindMethod(Type t, string name, object arg)
		{
			for (var c = t; c != null && c != typeof(object); c = c.BaseType)
				foreach (var m in c.GetMethods(Flags))
				{
					if (m.Name != name) continue;
					var ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))) return m;
				}
			return null;
		}
		internal static object Call(object target, MethodInfo m, object arg)
		{
			try { return m.GetParameters().Length == 0 ? m.Invoke(target, null) : m.Invoke(target, new[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
		}
		internal static void Report(Exception e)
		{
			exceptionCount++; lastException = e;
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}
		static bool Has(MonoBehaviour mb, Msg m) => Table(mb.GetType())[(int)m] != null;
		internal static void Send(MonoBehaviour mb, Msg msg, object arg = null)
		{
			var m = Table(mb.GetType())[(int)msg];
			if (m == null) return;
			if (msg == Msg.Start && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				if (Call(mb, m, null) is IEnumerator e) StartCoroutine(mb, e, "Start");
				return;
			}
			Call(mb, m, arg);
		}
		internal static void SendPhysics(GameObject go, Msg msg, object arg)
		{
			if (go == null || go.m_Destroyed || !go.m_ActiveInHierarchy) return;
			foreach (var c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awoken) Send(mb, msg, arg);
		}

		// ---------------- lifecycle ----------------
		static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_Awoken) { mb.m_Awoken = true; Send(mb, Msg.Awake); }
			if (mb.m_Enabled && !mb.m_EnableNotified && !mb.m_Destroyed && mb.m_GameObject.m_ActiveInHierarchy)
			{ mb.m_EnableNotified = true; Send(mb, Msg.OnEnable); }
		}
		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.m_EnableNotified) { mb.m_EnableNotified = false; Send(mb, Msg.OnDisable); }
		}
		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.m_GameObject == null || !mb.m_GameObject.m_ActiveInHierarchy || SuspendActivation) return;
			if (mb.m_Enabled) Activate(mb); else Deactivate(mb);
		}
		// recompute activeInHierarchy for t and its subtree (whole subtree first, as Unity does),
		// then send Awake/OnEnable or OnDisable to the behaviours of the objects that changed
		internal static void RefreshActive(Transform t)
		{
			if (SuspendActivation) return;
			var changed = new List<GameObject>();
			CollectActive(t, changed);
			foreach (var go in changed)
			{
				bool now = go.m_ActiveInHierarchy;
				foreach (var c in go.m_Components.ToArray())
				{
					if (go.m_ActiveInHierarchy != now || go.m_Destroyed) break;
					if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
					if (now) Activate(mb);
					else { Deactivate(mb); StopCoroutines(mb, x => true); }
				}
			}
		}
		static void CollectActive(Transform t, List<GameObject> changed)
		{
			var go = t.m_GameObject;
			if (go == null || go.m_Destroyed) return;
			bool now = go.m_ActiveSelf && (t.m_Parent == null || t.m_Parent.m_GameObject.m_ActiveInHierarchy);
			if (now == go.m_ActiveInHierarchy) return;
			go.m_ActiveInHierarchy = now;
			changed.Add(go);
			foreach (var ch in t.m_Children) CollectActive(ch, changed);
		}
		internal static void ActivateClone(Transform root)
		{
			// clone was built with activation suspended: every object starts inactive-in-hierarchy
			RefreshActive(root);
		}
		static bool Runnable(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject != null && mb.m_GameObject.m_ActiveInHierarchy;
		static void EnsureStarted(MonoBehaviour mb)
		{
			if (mb.m_Started) return;
			mb.m_Started = true;
			Send(mb, Msg.Start);
		}
		static void StartPass()
		{
			foreach (var mb in s_Behaviours.ToArray()) if (!mb.m_Started && Runnable(mb)) EnsureStarted(mb);
		}
		static void Phase(Msg msg)
		{
			foreach (var mb in s_Behaviours.ToArray())
			{
				if (!Runnable(mb)) continue;
				if (!mb.m_Started) { EnsureStarted(mb); if (!Runnable(mb)) continue; }
				if (Has(mb, msg)) Send(mb, msg);
			}
		}

		// ---------------- coroutines ----------------
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.m_ActiveInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = mb, m_Root = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (var co in s_Coroutines.ToArray())
				if (co.m_Owner == (object)mb && !co.m_Done && which(co)) { co.m_Done = true; s_Coroutines.Remove(co); }
		}
		static void Step(Coroutine co)
		{
			for (int guard = 0; guard < 100000; guard++)
			{
				if (co.m_Done) return;
				var top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(co); return; }
				if (co.m_Done) return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object cur = top.Current;
				co.m_WaitFor = null; co.m_EndOfFrame = false; co.m_ResumeTime = float.NegativeInfinity; co.m_ResumeRealtime = float.NegativeInfinity;
				co.m_ResumeFrame = Time.frameCount + 1;
				switch (cur)
				{
					case IEnumerator nested: co.m_Stack.Push(nested); continue;
					case Coroutine other: if (other.m_Done) continue; co.m_WaitFor = other; co.m_ResumeFrame = 0; return;
					case WaitForSeconds w: co.m_ResumeTime = Time.time + w.m_Seconds; return;
					case WaitForEndOfFrame _: co.m_EndOfFrame = true; co.m_ResumeFrame = Time.frameCount; return;
					// An AsyncOperation lets the coroutine carry on within the same step, because
					// this stub's operation has nothing to complete; Unity waits until the
					// operation is done.
					case AsyncOperation _: continue;
					default: return; // null, WaitForFixedUpdate and anything else: next frame
				}
			}
		}
		static void Finish(Coroutine co) { co.m_Done = true; s_Coroutines.Remove(co); }
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.m_Done || co.m_EndOfFrame != endOfFrame) return false;
			if (co.m_WaitFor != null) return co.m_WaitFor.m_Done;
			return Time.frameCount >= co.m_ResumeFrame && Time.time >= co.m_ResumeTime;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in s_Coroutines.ToArray())
			{
				var mb = co.m_Owner;
				if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.m_ActiveInHierarchy) { Finish(co); continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
		}
		/// <summary>
		/// Empty body, so fixed steps resume no coroutines. A yielded WaitForFixedUpdate falls to
		/// the default case and resumes next frame, whereas Unity resumes it after the next physics
		/// step.
		/// </summary>
		static void ResumeFixedWaiters() { }

		// ---------------- Invoke ----------------
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) => s_Invokes.Add(new InvokeItem { mb = mb, name = name, time = Time.time + Math.Max(0f, time), repeat = repeat });
		internal static void CancelInvoke(MonoBehaviour mb, string name) { foreach (var i in s_Invokes) if (i.mb == (object)mb && (name == null || i.name == name)) i.dead = true; s_Invokes.RemoveAll(i => i.dead); }
		static void RunInvokes()
		{
			foreach (var it in s_Invokes.ToArray())
			{
				if (it.dead) continue;
				if (it.mb.m_Destroyed) { it.dead = true; continue; }
				if (Time.time < it.time) continue;
				if (it.repeat > 0f) it.time += it.repeat; else it.dead = true;
				// With a null argument, FindMethod also accepts a method with one reference-type
				// parameter and calls it with null, whereas Unity's Invoke only calls
				// parameterless methods.
				var m = FindMethod(it.mb.GetType(), it.name, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + it.mb.GetType().Name + "." + it.name + " couldn't be called.");
				else Call(it.mb, m, null);
			}
			s_Invokes.RemoveAll(i => i.dead);
		}

		// ---------------- destruction ----------------
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
		}
		static void ProcessDestroy(bool all)
		{
			for (int round = 0; round < 16; round++)
			{
				bool any = false;
				var due = s_PendingDestroy.FindAll(kv => all || kv.Value <= Time.time);
				s_PendingDestroy.RemoveAll(kv => all || kv.Value <= Time.time);
				foreach (var kv in due)
					if (Object.IsAlive(kv.Key)) { DestroyNow(kv.Key); any = true; }
				if (!any) break;
			}
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			Physics.Compact();
		}
		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			switch (obj)
			{
				case GameObject go: DestroyGameObject(go); break;
				case Transform t: Debug.LogError("Destroying the transform component is not allowed (" + t.name + ")"); break;
				case Component c: DestroyComponent(c, true); break;
				default: obj.m_Destroyed = true; break;
			}
		}
		static void DestroyGameObject(GameObject go)
		{
			// disable the subtree first (OnDisable), then OnDestroy, then detach
			if (go.m_ActiveInHierarchy) { go.m_ActiveSelf = false; RefreshActive(go.m_Transform); }
			DestroySubtree(go);
			var t = go.m_Transform;
			t.m_Parent?.m_Children.Remove(t);
			t.m_Parent = null;
			Transform.Changed();
			if (!s_InFrame) { s_GameObjects.RemoveAll(g => g.m_Destroyed); s_Behaviours.RemoveAll(b => b.m_Destroyed); }
		}
		static void DestroySubtree(GameObject go)
		{
			if (go.m_Destroyed) return;
			go.m_Destroyed = true;
			foreach (var c in go.m_Components.ToArray()) DestroyComponent(c, false);
			foreach (var ch in go.m_Transform.m_Children.ToArray()) DestroySubtree(ch.m_GameObject);
		}
		static void DestroyComponent(Component c, bool detach)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb);
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
				if (mb.m_Awoken) Send(mb, Msg.OnDestroy);
			}
			c.m_Destroyed = true;
			if (detach) c.m_GameObject.m_Components.Remove(c);
			if (c is Collider || c is Rigidbody) Physics.Forget(c);
		}
	}
}
