// Stand-in for the Unity engine: the player loop that the host drives. It keeps the scene's
// objects, sends the MonoBehaviour messages by reflection (private ones included), runs
// coroutines, checks trigger pairs and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int phase;
		const int PhaseUpdate = 1, PhaseEndOfFrame = 2, PhaseBetween = 3;

		/// <summary>While the scene loads, Awake and OnEnable wait for EndLoad, as when Unity loads a scene.</summary>
		public static bool Loading;
		public static bool QuitRequested { get; internal set; }

		public static void BeginLoad() { Loading = true; }
		public static void EndLoad()
		{
			Loading = false;
			foreach (var go in objects.ToArray()) if (go.transform.parent == null) Awaken(go);
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Track(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			else if (c is Collider col) Physics.Track(col);
		}
		internal static bool NeedsRect(Type t)
		{
			return typeof(UI.Graphic).IsAssignableFrom(t) || typeof(UI.Selectable).IsAssignableFrom(t) || t == typeof(Canvas);
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (var go in objects.ToArray()) if (!go.destroyed && !go.isAsset) yield return go;
		}
		internal static IEnumerable<Component> SceneComponents(Type type)
		{
			foreach (var go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		/// <summary>Makes a hierarchy an asset, as a prefab is: not updated and not found.</summary>
		public static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			for (int i = 0; i < go.transform.childCount; i++) MarkAsset(go.transform.GetChild(i).gameObject);
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.go != null && !mb.go.isAsset; }

		internal static void Added(Component c)
		{
			if (Loading || !(c is MonoBehaviour mb) || !Live(mb) || !mb.go.activeInHierarchy) return;
			mb.awoken = true;
			Message(mb, "Awake", null);
			if (mb.enabled && Live(mb)) Message(mb, "OnEnable", null);
		}

		/// <summary>Awake (once) and OnEnable for every behaviour of a hierarchy that is now active.</summary>
		internal static void Awaken(GameObject go)
		{
			if (Loading || go.isAsset || go.destroyed || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !Live(mb)) continue;
				if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake", null); }
				if (mb.enabled && Live(mb) && go.activeInHierarchy) Message(mb, "OnEnable", null);
			}
			for (int i = 0; i < go.transform.childCount; i++)
			{
				var child = go.transform.GetChild(i).gameObject;
				if (child.activeSelf) Awaken(child);
			}
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !Live(mb)) continue;
				StopCoroutines(mb, x => true);
				if (mb.awoken && mb.enabled) Message(mb, "OnDisable", null);
			}
			for (int i = 0; i < go.transform.childCount; i++)
			{
				var child = go.transform.GetChild(i).gameObject;
				if (child.activeSelf) Deactivated(child);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && !x.IsAbstract && !x.ContainsGenericParameters).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) break;
			}
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a message on a behaviour; an exception is logged and the frame goes on.</summary>
		internal static bool Message(MonoBehaviour mb, string name, object[] args)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] call = ps.Length == 0 ? null : new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) call[i] = args != null && i < args.Length ? args[i] : null;
			try
			{
				var result = m.Invoke(mb, call);
				if (result is IEnumerator e && mb.go != null && mb.go.activeInHierarchy) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		static bool Runs(MonoBehaviour mb) { return Live(mb) && mb.enabled && mb.go.activeInHierarchy; }

		/// <summary>One frame: Start, triggers, the player's input (as the event system's Update handles it), Update,
		/// coroutines, LateUpdate, OnGUI, end of frame, destroys.</summary>
		public static void Step(float deltaTime, Action input = null)
		{
			// Unity also runs FixedUpdate and its physics steps each frame, but this loop never
			// calls FixedUpdate; trigger pairs are only checked once per Step.
			Time.Advance(deltaTime);
			phase = PhaseUpdate;
			for (int i = 0; i < behaviours.Count; i++)
			{
				var mb = behaviours[i];
				if (!mb.started && Runs(mb)) { mb.started = true; Message(mb, "Start", null); }
			}
			Physics.CheckTriggers(ref touching);
			input?.Invoke();
			foreach (var mb in behaviours.ToArray()) if (mb.started && Runs(mb)) Message(mb, "Update", null);
			ResumeCoroutines(false);
			foreach (var mb in behaviours.ToArray()) if (mb.started && Runs(mb)) Message(mb, "LateUpdate", null);
			GUILayout.BeginPass();
			// OnGUI is called once per frame here, while Unity calls it at least twice per frame
			// (for a layout and a repaint event) and again for each input event.
			foreach (var mb in behaviours.ToArray()) if (mb.started && Runs(mb)) Message(mb, "OnGUI", null);
			GUILayout.EndPass();
			phase = PhaseEndOfFrame;
			ResumeCoroutines(true);
			DestroyPending();
			Input.EndFrame();
			phase = PhaseBetween;
		}

		/// <summary>Sends OnApplicationFocus to every running behaviour, as the phone does.</summary>
		public static void SetFocus(bool focus)
		{
			foreach (var mb in behaviours.ToArray()) if (Runs(mb)) Message(mb, "OnApplicationFocus", new object[] { focus });
		}

		/// <summary>Sends a message to the behaviours of one object, as a pointer event on its collider does.</summary>
		public static void SendPointerMessage(GameObject go, string message)
		{
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && Runs(mb)) Message(mb, message, null);
		}

		public static void Quit()
		{
			// On quit, Unity also disables and destroys every object, sending OnDisable and
			// OnDestroy, but this stub only sends OnApplicationQuit, saves PlayerPrefs and sets
			// QuitRequested.
			foreach (var mb in behaviours.ToArray()) if (Runs(mb)) Message(mb, "OnApplicationQuit", null);
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			var c = new Coroutine { owner = owner, root = routine, method = routine.GetType().Name };
			c.stack.Push(routine);
			coroutines.Add(c);
			Run(c);
			return c;
		}

		internal static IEnumerator InvokeLater(MonoBehaviour mb, string method, float time)
		{
			yield return new WaitForSeconds(time);
			Message(mb, method, null);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines) if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		static void Run(Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; break; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waiting = y;
				c.yieldFrame = Time.frameCount;
				c.yieldPhase = phase;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!Live(c.owner) || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				bool ready;
				if (c.waiting is WaitForEndOfFrame)
				{
					ready = endOfFrame && (c.yieldFrame < Time.frameCount || c.yieldPhase < PhaseEndOfFrame);
				}
				else if (endOfFrame) ready = false;
				else if (c.waiting is Coroutine other) ready = other.done;
				else if (c.waiting is WaitForSeconds) ready = c.yieldFrame < Time.frameCount && Time.time >= c.resumeAt;
				else ready = c.yieldFrame < Time.frameCount;
				if (ready) Run(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void ScheduleDestroy(Object obj, float at) { toDestroy.Add(new KeyValuePair<Object, float>(obj, at)); }

		static void DestroyPending()
		{
			var due = toDestroy.Where(p => p.Value <= Time.time).ToList();
			toDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (var p in due) if (!p.Key.destroyed) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy && !go.isAsset) Deactivated(go);
				go.transform.SetParentRaw(null);
				DestroyTree(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform does nothing here, while Unity logs an error that a
				// Transform can't be destroyed and the game object should be destroyed instead.
				if (c is Transform) return;
				if (c is MonoBehaviour mb && Live(mb))
				{
					StopCoroutines(mb, x => true);
					if (mb.awoken && mb.enabled && mb.go.activeInHierarchy) Message(mb, "OnDisable", null);
					if (mb.awoken) Message(mb, "OnDestroy", null);
				}
				c.destroyed = true;
				c.go?.components.Remove(c);
				if (c is MonoBehaviour m2) behaviours.Remove(m2);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyTree(go.transform.GetChild(i).gameObject);
			foreach (var c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && Live(mb))
				{
					StopCoroutines(mb, x => true);
					if (mb.awoken) Message(mb, "OnDestroy", null);
					behaviours.Remove(mb);
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}
	}
}
