// Stand-in for Unity's UnityEngine (not the real engine): Object.Instantiate – copies a GameObject hierarchy the way
// Unity's serialization would (public and [SerializeField] fields; references inside the copied hierarchy remapped to the
// copy; serializable arrays, lists and [Serializable] classes deep-copied), or member-wise copies an asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly s_Engine = typeof(Object).Assembly, s_CoreLib = typeof(object).Assembly;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			switch (original)
			{
				case GameObject go: return CloneTree(go, parent, worldSpace, pos, rot, out _);
				case Component c:
					CloneTree(c.gameObject, parent, worldSpace, pos, rot, out var map);
					return map.TryGetValue(c, out var copy) ? copy : null;
				case Material m: { var r = m.CloneMaterial(); r.name = m.name + "(Clone)"; return r; }
				case Mesh mesh: { var r = mesh.CloneMesh(); r.name = mesh.name + "(Clone)"; return r; }
				default: { var r = original.ShallowClone(); r.name = original.name + "(Clone)"; return r; }
			}
		}

		static GameObject CloneTree(GameObject src, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Vector3 srcPos = src.transform.position; Quaternion srcRot = src.transform.rotation;
			StandIn.Suspend(true);
			try
			{
				root = CopyObjects(src, null, map);
				foreach (var kv in map)
					if (kv.Key is Component sc && !(sc is Transform)) CopyComponent(sc, (Component)kv.Value, map);
				root.name = src.name + "(Clone)";
				var rt = root.transform;
				if (parent != null && !parent.m_Destroyed)
				{
					rt.m_Parent = parent; parent.m_Children.Add(rt); Transform.Changed();
					if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot ?? Quaternion.identity; }
					else if (worldSpace) { rt.position = srcPos; rt.rotation = srcRot; }
				}
				else if (pos.HasValue) { rt.m_LocalPosition = pos.Value; rt.m_LocalRotation = rot ?? Quaternion.identity; Transform.Changed(); }
				else { rt.m_LocalPosition = srcPos; rt.m_LocalRotation = srcRot; Transform.Changed(); }
			}
			finally { StandIn.Suspend(false); }
			StandIn.ActivateClone(root.transform);
			return root;
		}

		static GameObject CopyObjects(GameObject src, GameObject parentCopy, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf; go.layer = src.layer; go.tag = src.tag; go.isStatic = src.isStatic; go.hideFlags = src.hideFlags;
			if (src.m_Transform is RectTransform srt)
			{
				var rt = RectTransform.Replace(go);
				rt.pivot = srt.pivot; rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.sizeDelta = srt.sizeDelta;
			}
			map[src] = go; map[src.m_Transform] = go.m_Transform;
			var st = src.m_Transform; var t = go.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			if (parentCopy != null) { t.m_Parent = parentCopy.m_Transform; parentCopy.m_Transform.m_Children.Add(t); }
			Transform.Changed();
			foreach (var c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = StandIn.CreateComponent(go, c.GetType(), false);
				if (copy != null) map[c] = copy;
			}
			foreach (var ch in st.m_Children.ToArray()) if (!ch.m_Destroyed) CopyObjects(ch.m_GameObject, go, map);
			return go;
		}

		static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
			if (src is MonoBehaviour sm) ((MonoBehaviour)dst).useGUILayout = sm.useGUILayout;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyFields(t, src, dst, map, 0);
		}

		static FieldInfo[] SerializedFields(Type t)
		{
			if (s_Fields.TryGetValue(t, out var fs)) return fs;
			var l = new List<FieldInfo>();
			bool engine = t.Assembly == s_Engine;
			foreach (var f in t.GetFields(Flags))
			{
				if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) continue;
				if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
				if (!Serializable(f.FieldType, 0)) continue;
				l.Add(f);
			}
			return s_Fields[t] = l.ToArray();
		}

		static void CopyFields(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in SerializedFields(t))
				if (TryCopy(f.GetValue(src), map, depth, out var v)) f.SetValue(dst, v);
		}

		// what Unity would serialize for a field of this declared type
		static bool Serializable(Type t, int nest)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return nest == 0 && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return nest == 0 && Serializable(t.GetGenericArguments()[0], 1);
			if (t.Assembly == s_CoreLib || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
			return (t.Attributes & TypeAttributes.Serializable) != 0;
		}
		static bool Plain(Type t)
		{
			if (s_Plain.TryGetValue(t, out var p)) return p;
			p = true;
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && !(f.FieldType.IsValueType && Plain(f.FieldType))) { p = false; break; }
			return s_Plain[t] = p;
		}

		static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			// A null field stays null in the copy, while Unity's Instantiate gives a null field of
			// a [Serializable] class type a new default instance.
			if (value == null) return true;
			if (value is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string) return true;
			if (depth > 10) return false;
			if (type.IsArray)
			{
				var src = (Array)value; var elem = type.GetElementType();
				var arr = Array.CreateInstance(elem, src.Length);
				for (int i = 0; i < src.Length; i++) if (TryCopy(src.GetValue(i), map, depth + 1, out var e)) arr.SetValue(e, i);
				result = arr; return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				var elemType = type.GetGenericArguments()[0];
				foreach (var item in (IList)value)
					list.Add(TryCopy(item, map, depth + 1, out var e) ? e : (elemType.IsValueType ? Activator.CreateInstance(elemType) : null));
				result = list; return true;
			}
			if (!Serializable(type, 0)) return false;
			if (type.IsValueType && Plain(type)) return true;
			if (value is AnimationCurve curve) { result = new AnimationCurve(curve.keys) { preWrapMode = curve.preWrapMode, postWrapMode = curve.postWrapMode }; return true; }
			object copy;
			if (type.IsValueType) copy = value; // boxed copy, fields overwritten below
			else
			{
				try { copy = Activator.CreateInstance(type, true); }
				catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(type); }
				catch (TargetInvocationException) { copy = RuntimeHelpers.GetUninitializedObject(type); }
			}
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				CopyFields(t, value, copy, map, depth + 1);
			result = copy; return true;
		}
	}
}
