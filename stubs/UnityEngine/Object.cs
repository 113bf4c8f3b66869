// Stand-in for the Unity engine (UnityEngine.dll): Object with Unity's "destroyed equals null",
// Destroy at the end of the frame, and Instantiate's deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;
		[NonSerialized] readonly int instanceId = ++nextId;
		static int nextId;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// Empty body in this stub, so nothing is kept across scene loads, unlike Unity, where the
		/// target survives loading a new scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type)
		{
			foreach (var c in EngineLoop.SceneComponents(type)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(EngineLoop.SceneComponents(type)).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return new List<Object>(EngineLoop.SceneComponents(typeof(T))).ConvertAll(o => (T)o).ToArray(); }

		public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
		/// <summary>
		/// A null original fails here with a NullReferenceException when the copy reads its type,
		/// whereas Unity throws an ArgumentException for a null original.
		/// </summary>
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			var copy = Cloner.Clone(original, parent, instantiateInWorldSpace);
			return copy;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Cloner.Clone(original, null, false, position, rotation);
			return copy;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
	}

	/// <summary>Instantiate: references inside the copied hierarchy point at the copies; serialized
	/// fields, arrays and [Serializable] classes are copied; outside references are kept.</summary>
	static class Cloner
	{
		public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos = null, Quaternion? rot = null)
		{
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var plain = (Object)CopyPlain(original, new Dictionary<object, object>());
				return plain;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = EngineLoop.Loading;
			EngineLoop.Loading = true;
			var clone = CreateTree(srcGo, map);
			clone.name = srcGo.name + "(Clone)";
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
			}
			var t = clone.transform;
			t.SetLocal(srcGo.transform.localPosition, srcGo.transform.localRotation, srcGo.transform.localScale);
			if (parent != null) t.SetParent(parent, worldStays);
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			if (parent == null && !pos.HasValue) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
			EngineLoop.Loading = wasLoading;
			if (!wasLoading) EngineLoop.Awaken(clone);
			if (original is GameObject) return clone;
			return (Object)map[original];
		}

		static GameObject CreateTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.SetActiveRaw(src.activeSelf);
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Create(c.GetType());
				go.AttachRaw(copy);
				map[c] = copy;
			}
			for (int i = 0; i < src.transform.childCount; i++)
			{
				var child = CreateTree(src.transform.GetChild(i).gameObject, map);
				child.transform.SetParentRaw(go.transform);
				var sc = src.transform.GetChild(i);
				child.transform.SetLocal(sc.localPosition, sc.localRotation, sc.localScale);
			}
			return go;
		}

		static object Create(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stopAt)
		{
			for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral) continue;
					if (!IsEngineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!IsEngineType(t) && !Serializable(f.FieldType)) continue;
					yield return f;
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return IsEngineType(t) || (t.Attributes & TypeAttributes.Serializable) != 0;
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).SetEnabledRaw(sb.enabled);
			foreach (var f in SerializedFields(src.GetType(), typeof(Component)))
			{
				f.SetValue(dst, Map(f.GetValue(src), map));
			}
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var e in list) nl.Add(Map(e, map));
				return nl;
			}
			if (!Serializable(t)) return v;
			var copy = Create(t);
			map[v] = copy;
			foreach (var f in SerializedFields(t, null)) f.SetValue(copy, Map(f.GetValue(v), map));
			return copy;
		}

		static object CopyPlain(Object original, Dictionary<object, object> map)
		{
			var copy = Create(original.GetType());
			foreach (var f in SerializedFields(original.GetType(), typeof(Object))) f.SetValue(copy, Map(f.GetValue(original), map));
			((Object)copy).name = original.name + "(Clone)";
			return copy;
		}
	}
}
