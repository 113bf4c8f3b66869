// The host: does the Unity player's part. It builds the scene, runs the frames (60 a second of
// game time) and passes on the player's typed commands, one a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Fixed step of 1/60 of a second per frame, used by every command that advances time.
	/// </summary>
	const float FrameTime = 1f / 60f;

	static int Main(string[] args)
	{
		string scene = "game", prefs = "player.prefs";
		// Arguments are read in pairs, and an unmatched final argument is ignored. An unknown flag
		// is skipped together with its value, and a non-numeric --seed throws from int.Parse.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--scene") scene = args[i + 1];
			else if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
		}
		// The culture is fixed to en-US for everything the game formats. Command numbers are
		// parsed separately with the invariant culture.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
		// The prefs file is chosen before the scene is built, so the scene reads the chosen file.
		PlayerPrefs.UseFile(prefs);
		if (scene == "testsuite") TestSuiteScene.Build(); else GameScene.Build();
		// One frame runs after building, before the first command is read.
		Frames(1);

		string line;
		// Reading stops on quit or at the end of input.
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines whose first word starts with '#' are skipped.
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			// A failing command prints its message and the loop moves on. For example, "frames"
			// with no count throws IndexOutOfRangeException and prints "error: ...".
			try { Run(words); }
			catch (Exception e) { Console.Out.WriteLine("error: " + e.Message); }
		}
		// At the end of input the game is quit here, unless a command already did so.
		if (!EngineLoop.QuitRequested) EngineLoop.Quit();
		return 0;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineLoop.QuitRequested; i++) EngineLoop.Step(FrameTime);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "frames": Frames(int.Parse(w[1])); break;
			// Seconds are turned into whole frames. For example, "wait 0.5" is 0.5 / (1/60) = 30
			// frames.
			case "wait": Frames((int)Math.Round(Number(w[1]) / FrameTime)); break;
			case "tilt": Input.acceleration = new Vector3(Number(w[1]), 0, 0); break;
			// The key name is matched case-insensitively, and one frame runs so the press is seen.
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Frames(1); break;
			case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); break;
			case "drag": Drag(Number(w[1]), Number(w[2])); break;
			// All remaining words form the label, and two frames run after the click.
			case "gui":
				string label = string.Join(" ", w.Skip(1));
				if (!GUILayout.Click(label)) Console.Out.WriteLine("no button " + label);
				Frames(2);
				break;
			case "focus": EngineLoop.Step(FrameTime, () => EngineLoop.SetFocus(bool.Parse(w[1]))); break;
			// The tap runs inside a frame step, and any words after the target are joined into its
			// argument.
			case "tap": EngineLoop.Step(FrameTime, () => Tap(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null)); break;
			case "show": Show(); break;
			case "quit": EngineLoop.Quit(); break;
			default: Console.Out.WriteLine("unknown command: " + w[0]); break;
		}
	}

	/// <summary>A drag over the garage stand: the pointer moves with the button held, over the stand's collider.</summary>
	static void Drag(float dx, float dy)
	{
		var stand = UnityEngine.Object.FindObjectOfType<DragRotate>();
		if (stand == null) { Console.Out.WriteLine("nothing to drag"); return; }
		// The button and axes are set for exactly one frame, then cleared so later frames see no
		// drag.
		Input.SetMouseButton(0, true);
		Input.SetAxis("Mouse X", dx);
		Input.SetAxis("Mouse Y", dy);
		EngineLoop.Step(FrameTime, () => EngineLoop.SendPointerMessage(stand.gameObject, "OnMouseDrag"));
		Input.SetAxis("Mouse X", 0);
		Input.SetAxis("Mouse Y", 0);
		Input.SetMouseButton(0, false);
	}

	/// <summary>Taps the visible control wired to Target.Member (with arg), or the control that is the object Target.Member.</summary>
	static void Tap(string target, string arg)
	{
		Selectable control = null;
		// The key is the target followed by a space and the argument. Among the controls wired
		// under it, the first active and enabled one is preferred, falling back to the first.
		if (Kit.Controls.TryGetValue(target + (arg != null ? " " + arg : ""), out var wired))
		{
			control = wired.FirstOrDefault(c => c.isActiveAndEnabled) ?? wired[0];
		}
		if (control == null)
		{
			// Fallback: "Owner.Member" is split at the first dot. Owner matches an active object's
			// name or one of its component type names. With no member the object's own Selectable
			// is used; otherwise the first child Selectable named Member.
			int dot = target.IndexOf('.');
			string owner = dot < 0 ? target : target.Substring(0, dot), member = dot < 0 ? null : target.Substring(dot + 1);
			foreach (var go in EngineLoop.SceneObjects().Where(g => g.activeInHierarchy && (g.name == owner || g.GetComponents<Component>().Any(c => c.GetType().Name == owner))))
			{
				control = member == null ? go.GetComponent<Selectable>()
					: go.GetComponentsInChildren<Selectable>().FirstOrDefault(s => s.name == member);
				if (control != null) break;
			}
		}
		// The fallback wired[0] may be hidden, so visibility is checked again here.
		if (control == null || !control.gameObject.activeInHierarchy)
		{
			Console.Out.WriteLine("no visible control " + target + (arg != null ? " " + arg : ""));
			return;
		}
		try
		{
			// A slider takes the argument as its value; with no argument, Number throws and Main
			// prints the error. Exceptions wrapped in TargetInvocationException are unwrapped and
			// logged.
			if (control is Button b) b.Press();
			else if (control is Toggle t) t.Press();
			else if (control is Slider s) s.value = Number(arg);
		}
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}

	/// <summary>Prints the top screen of MenuManager and what it holds, read from the game's own objects.</summary>
	static void Show()
	{
		// The test-suite scene is reported from its drawn GUI list and advert renderers, and
		// nothing else is printed.
		var suite = UnityEngine.Object.FindObjectOfType<AVTestSuite>();
		if (suite != null)
		{
			Console.Out.WriteLine("screen: AVTestSuite");
			foreach (var d in GUILayout.Drawn) Console.Out.WriteLine("  " + d);
			foreach (var ad in UnityEngine.Object.FindObjectsOfType<AVAdRenderer>())
			{
				var texture = ad.GetComponent<Renderer>()?.sharedMaterial?.mainTexture;
				Console.Out.WriteLine("advert: " + ad.name + " shows " + (texture == null ? "nothing" : texture.name));
			}
			return;
		}
		var overlay = UnityEngine.Object.FindObjectOfType<FakeLoader>();
		if (overlay != null) Console.Out.WriteLine("overlay: " + overlay.name);
		var menus = MenuManager.Instance;
		// The screen is the top of MenuManager's private mStack, read by name. With no manager or
		// an empty stack, only "screen: none" prints and the popups are skipped.
		var stack = menus == null ? null : Kit.Get<Stack<MenuInterface>>(menus, "mStack");
		if (stack == null || stack.Count == 0) { Console.Out.WriteLine("screen: none"); return; }
		var top = (MonoBehaviour)stack.Peek();
		Console.Out.WriteLine("screen: " + top.name);
		Print(top.gameObject, "  ");
		if (top is InGameUI || top is MainMenu) PrintRace();
		// A source counts as heard only if it is playing, not muted and above zero volume.
		var sounds = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && !a.mute && a.volume > 0).Select(a => a.clip.name);
		Console.Out.WriteLine("sounds: " + string.Join(", ", sounds));
		PrintPopup(PopupPanel.Instance);
		PrintPopup(PopupPanelScaleCanvas.Instance);
	}

	/// <summary>The race the in-game screen shows: the car, the road pieces out and the traffic, from the game's own lists.</summary>
	static void PrintRace()
	{
		var car = PlayerCarController.Instance.CarToControl;
		Console.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "race: car {6} x {0:0.0} z {1:0.0} speed {2:0.00}{3}{4}{5} view {7:0}", car.CarBody.position.x,
			car.CarBody.position.z, car.ForwardSpeed, PlayerCarController.Instance.CarCrashed ? " crashed" : "",
			((PlayerCar)car).Boosting ? " boosting" : "", car.Lights.activeSelf ? " lights on" : "", car.name,
			Kit.Get<Camera>(PlayerCarController.Instance, "cam").fieldOfView));
		// Gathers the active pieces from every road pool and sorts them nearest first by z.
		var pieces = RoadSpawnManager.Instance.roadPieceDict.Values.SelectMany(pool => Kit.Get<ObjectPool<RoadPiece>>(pool, "roadPool").ActiveList)
			.OrderBy(r => r.RoadObject.transform.position.z).ToList();
		Console.Out.WriteLine("road: " + string.Join(" ", pieces.Select(r => r.RoadObject.transform.position.z.ToString("0", CultureInfo.InvariantCulture))));
		Console.Out.WriteLine("tiles: " + string.Join(", ", pieces.Select(r => r.name)));
		var gate = Kit.Get<GameObject>(UnityEngine.Object.FindObjectOfType<GateController>(), "currentGate");
		if (gate.activeSelf) Console.Out.WriteLine("gate: z " + gate.transform.position.z.ToString("0", CultureInfo.InvariantCulture));
		var spawner = UnityEngine.Object.FindObjectOfType<AICarSpawner>();
		foreach (var list in new[] { spawner.ActiveCarListSameWay, spawner.ActiveCarListOncoming })
		{
			// The label is chosen by comparing list references, so the same-way list prints as
			// traffic.
			Console.Out.WriteLine((list == spawner.ActiveCarListSameWay ? "traffic: " : "oncoming: ") + string.Join(", ", list.Select(a => string.Format(CultureInfo.InvariantCulture,
				"{0} x {1:0.0} z {2:0} speed {3:0.00}{4}{5}", a.name, a.CarBody.position.x, a.CarBody.position.z, a.ForwardSpeed,
				a.BreakLightsOn.activeSelf ? " braking" : "", a.IsChangingLane ? " changing lanes" : ""))));
		}
	}

	static void PrintPopup(MonoBehaviour popup)
	{
		// Nothing prints unless the popup exists and its IsShowing member is true.
		if (popup == null || !Kit.Get<bool>(popup, "IsShowing")) return;
		Console.Out.WriteLine("popup: " + Kit.Get<Text>(popup, "Title").text + " | " + Kit.Get<Text>(popup, "Description").text.Replace("\n", " "));
		Print(Kit.Get<GameObject>(popup, "ModalPanelObject"), "  ");
	}

	/// <summary>
	/// Inactive children and their subtrees are skipped. A car prints as one summary line and its
	/// children are not walked.
	/// </summary>
	static void Print(GameObject go, string indent)
	{
		foreach (Transform child in go.transform)
		{
			var c = child.gameObject;
			if (!c.activeSelf) continue;
			var car = c.GetComponent<PlayerCar>();
			if (car != null)
			{
				// The car's first child is its body, and stand parts are its active leaf children
				// named with "(Clone)". "with mirror" means another PlayerCar sits somewhere under
				// that body.
				var stand = c.transform.GetChild(0).Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<PlayerCar>() == null && t.childCount == 0 && t.name.EndsWith("(Clone)"));
				Console.Out.WriteLine(indent + "car: " + c.name + " wheels: " + string.Join(", ", car.Wheels.Select(w => w == null ? "none" : w.name))
					+ " paint: " + car.PaintMat.GetColor("_Color") + (car.RoofDecalParent.gameObject.activeSelf ? " roof decal: " + car.RoofDecalParent.builtSprite?.name : "")
					+ (c.transform.GetChild(0).GetComponentsInChildren<PlayerCar>().Length > 0 ? " with mirror" : "") + string.Concat(stand.Select(t => " on " + t.name))
					+ " turned " + c.transform.GetChild(0).localEulerAngles.y.ToString("0", CultureInfo.InvariantCulture));
				continue;
			}
			// A null description, from an empty text, skips only this line; the children are still
			// printed.
			string line = Describe(c);
			if (line != null) Console.Out.WriteLine(indent + line);
			Print(c, indent + "  ");
		}
	}

	/// <summary>
	/// The first matching component decides the line, in this order: Text, Toggle, Button, Slider,
	/// Image, RawImage. A button also reports its RawImage, and an object with none of these prints
	/// its name.
	/// </summary>
	static string Describe(GameObject c)
	{
		var text = c.GetComponent<Text>();
		if (text != null) return text.text.Length == 0 ? null : c.name + ": " + text.text.Replace("\n", " ");
		var toggle = c.GetComponent<Toggle>();
		if (toggle != null) return (toggle.isOn ? "[x] " : "[ ] ") + c.name;
		var button = c.GetComponent<Button>();
		var raw = c.GetComponent<RawImage>();
		string shows = raw == null ? "" : " shows " + (raw.texture == null ? "nothing" : raw.texture.name);
		if (button != null) return "[" + c.name + "]" + (button.interactable ? "" : " (disabled)") + shows;
		var slider = c.GetComponent<Slider>();
		if (slider != null) return c.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
		var image = c.GetComponent<Image>();
		if (image != null) return c.name + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
		if (raw != null) return c.name + ":" + shows;
		return c.name;
	}
}
