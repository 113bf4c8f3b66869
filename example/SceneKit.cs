// The host's scene tools: what Unity's scene file and inspector do. Objects are made and wired
// here, controls get the persistent listeners the scene would give them, and unset references
// are filled with blank objects named after their field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Kit
{
	/// <summary>
	/// Instance members of any visibility; Field adds DeclaredOnly for each level it searches, and
	/// Wire uses this set as it stands.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>Every control wired to a handler, under "Type.Member" and "Object.Member" (with " arg" when it passes one).</summary>
	public static readonly Dictionary<string, List<Selectable>> Controls = new Dictionary<string, List<Selectable>>();

	/// <summary>Fields whose null the code relies on, left unfilled.</summary>
	static readonly HashSet<string> KeepNull = new HashSet<string>
	{
		"FollowCam.FollowTarget", "FollowCamForCar.CarToFollow", "CarController.CarToControl", "ButtonClickSound.clickItem",
		"ButtonClickSound.overrideClip", "AVAdRenderer.clickItem", "LargeButton.expansion",
		"DragRotate.YRotObject", "DragRotate.XRotObject", "ColourCircle.Padlock", "ColourCircle.RainbowCircle", "ColourCircle.PurchaseButton", "WheelButton.PurchaseButton",
	};
	/// <summary>Component types that each field gets its own of; other game types are the scene's one object.</summary>
	static readonly Type[] OwnPerField = { typeof(UITweener), typeof(Decal), typeof(AVAdRenderer), typeof(Trails.TrailEmitter), typeof(Weather) };
	/// <summary>
	/// FillComponent checks these names in this order, and each one that is a GameObject field
	/// becomes the parent for that component's blanks, so when several exist the last one found
	/// wins.
	/// </summary>
	static readonly string[] PanelFields = { "MenuPanel", "Panel", "ModalPanelObject" };

	/// <summary>
	/// The parent is set with worldPositionStays false, so the new object keeps its local position
	/// under the parent; the active flag is applied after parenting.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Walks up the base types with DeclaredOnly because GetField on a derived type does not return
	/// private fields declared in a base class; a name found on no level throws
	/// MissingFieldException.
	/// </summary>
	static FieldInfo Field(Type type, string name)
	{
		for (var t = type; t != null; t = t.BaseType)
		{
			var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new MissingFieldException(type.Name, name);
	}

	/// <summary>Sets a serialized field, as the inspector does.</summary>
	public static void Set(object target, string field, object value) { Field(target.GetType(), field).SetValue(target, value); }
	/// <summary>
	/// The cast throws InvalidCastException when the stored value is not a T.
	/// </summary>
	public static T Get<T>(object target, string field) { return (T)Field(target.GetType(), field).GetValue(target); }

	/// <summary>Gives a control a persistent listener that calls target.Member(args) and registers it for "tap".</summary>
	public static T Wire<T>(T control, object target, string member, params object[] args) where T : Selectable
	{
		// Only the name and the argument count are matched, not the argument types, so among
		// overloads with equal counts the first one reflection lists is used; no match throws
		// InvalidOperationException from First.
		var method = target.GetType().GetMethods(All).First(m => m.Name == member && m.GetParameters().Length == args.Length);
		// The target and args are captured now and passed on every invocation, so the handler
		// always gets these same argument objects.
		UnityEngine.Events.UnityAction call = () => method.Invoke(target, args);
		// Toggle and Slider listeners drop the new value they are given; any other Selectable gets
		// no listener but is still registered below.
		if (control is Button b) b.onClick.AddPersistentListener(call);
		else if (control is Toggle t) t.onValueChanged.AddPersistentListener(v => call());
		else if (control is Slider s) s.onValueChanged.AddPersistentListener(v => call());
		// For example, calling Wire on a button with a target component named "ShopPanel" of type
		// Shop, member "Buy" and a Component arg named "Red" gives the suffix "Buy Red",
		// registered as "Shop.Buy Red" and "ShopPanel.Buy Red".
		string suffix = member + (args.Length > 0 ? " " + string.Join(" ", args.Select(a => a is Component c ? c.name : a.ToString())) : "");
		Register(target.GetType().Name + "." + suffix, control);
		if (target is Component comp) Register(comp.name + "." + suffix, control);
		return control;
	}

	static void Register(string key, Selectable control)
	{
		// One list per key, created on first use; a control wired twice to the same key is listed
		// once.
		if (!Controls.TryGetValue(key, out var list)) Controls[key] = list = new List<Selectable>();
		if (!list.Contains(control)) list.Add(control);
	}

	/// <summary>A button named after its handler under parent, wired to it.</summary>
	public static Button Button(Transform parent, object target, string member, params object[] args)
	{
		// The object's name joins each arg's ToString, unlike the registry key in Wire, which uses
		// a Component arg's name.
		string name = member + (args.Length > 0 ? " " + string.Join(" ", args) : "");
		return Wire(Add<Button>(name, parent), target, member, args);
	}

	public static void Buttons(Transform parent, object target, params string[] members)
	{
		foreach (var m in members) Button(parent, target, m);
	}

	public static Toggle Toggle(Transform parent, string name, ToggleGroup group, bool on)
	{
		var t = Add<Toggle>(name, parent);
		// The backing field is written by reflection instead of going through the isOn property.
		Set(t, "m_IsOn", on);
		t.group = group;
		return t;
	}

	/// <summary>Fills unset serialized references of the game's components in a hierarchy with blank objects.</summary>
	public static void Fill(GameObject root)
	{
		// Passing true includes components on inactive objects.
		foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true)) FillComponent(c);
	}

	/// <summary>
	/// A game type is one declared in the same assembly as GameManager.
	/// </summary>
	static bool GameType(Type t) { return t.Assembly == typeof(GameManager).Assembly; }

	static IEnumerable<FieldInfo> Serialized(Type type)
	{
		// The walk stops at the first base type outside the game's assembly, so MonoBehaviour's
		// own fields are never filled.
		for (var t = type; t != null && GameType(t); t = t.BaseType)
		{
			foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
			{
				// Readonly, const, NonSerialized and delegate or event fields are skipped.
				if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (f.GetCustomAttribute<HideInInspector>() != null) continue;
				// A non-public field counts only when it is marked SerializeField, which is the
				// inspector's rule.
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				yield return f;
			}
		}
	}

	static void FillComponent(MonoBehaviour c)
	{
		// Without a panel field, blanks are made as children of the component's own object.
		Transform parent = c.transform;
		foreach (var name in PanelFields)
		{
			var pf = c.GetType().GetField(name, All);
			if (pf == null || pf.FieldType != typeof(GameObject)) continue;
			// A missing panel is made as a child named after the field, and the code below then
			// uses it as the parent.
			if (pf.GetValue(c) == null) pf.SetValue(c, Obj(name, c.transform));
			parent = ((GameObject)pf.GetValue(c)).transform;
		}
		FillFields(c, parent);
	}

	static void FillFields(object target, Transform parent)
	{
		foreach (var f in Serialized(target.GetType()))
		{
			// The key uses the declaring type, so one entry covers every subclass that inherits
			// the field.
			if (KeepNull.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
			f.SetValue(target, FillValue(f.FieldType, f.GetValue(target), f.Name, parent));
		}
	}

	static object FillValue(Type t, object v, string name, Transform parent)
	{
		if (t.IsArray)
		{
			// A null array becomes an empty one; existing elements of plain game classes are
			// filled in place, and null elements are left as they are.
			if (v == null) return Array.CreateInstance(t.GetElementType(), 0);
			foreach (var e in (Array)v) if (e != null && Plain(e.GetType())) FillFields(e, parent);
			return v;
		}
		// A null list becomes an empty one; the elements of an existing list are not visited.
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return v ?? Activator.CreateInstance(t);
		if (t == typeof(string)) return v ?? "";
		// For Unity objects the bool conversion is used, so a destroyed object counts as absent
		// and gets replaced.
		bool present = v is UnityEngine.Object o ? (bool)o : v != null;
		if (present)
		{
			if (Plain(t)) FillFields(v, parent);
			return v;
		}
		if (t == typeof(GameObject)) return Obj(name, parent);
		if (t == typeof(Transform)) return Obj(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(t))
		{
			// A game component type outside OwnPerField reuses the first instance found on the
			// scene's objects, which may be a subclass of the field's type.
			if (GameType(t) && !OwnPerField.Any(x => x.IsAssignableFrom(t)))
			{
				var existing = EngineLoop.SceneObjects().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(t.IsInstanceOfType);
				if (existing != null) return existing;
			}
			// An abstract type with no scene instance is left null, since it cannot be added.
			if (t.IsAbstract) return null;
			var made = Obj(name, parent).AddComponent(t);
			// A newly made game behaviour has its own references filled as well.
			if (made is MonoBehaviour mb && GameType(t)) FillComponent(mb);
			return made;
		}
		if (t == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
		if (t == typeof(AudioClip)) return new AudioClip { name = name, length = 1f };
		if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(4, 4) { name = name };
		if (t == typeof(Sprite)) return new Sprite { name = name };
		// The shader is looked up by the field's name rather than made.
		if (t == typeof(Shader)) return Shader.Find(name);
		if (Plain(t))
		{
			// Passing true lets a private parameterless constructor be used.
			var made = Activator.CreateInstance(t, true);
			FillFields(made, parent);
			return made;
		}
		// Any other type, such as value types and interfaces, keeps its current value.
		return v;
	}

	/// <summary>
	/// Serializable game classes that are not Unity objects: the nested data that Unity stores
	/// inline in its owner.
	/// </summary>
	static bool Plain(Type t) { return t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(UnityEngine.Object).IsAssignableFrom(t) && GameType(t); }
}
