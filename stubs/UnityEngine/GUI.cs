// Stand-in for the Unity engine: GUILayout, for the SDK test suite. A pass records the labels
// and buttons drawn; a button the player clicked returns true once on the next pass.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;
	}

	public sealed class GUILayoutOption
	{
		internal float value;
	}

	public static class GUILayout
	{
		static List<string> drawing = new List<string>();
		static readonly List<string> clicks = new List<string>();

		/// <summary>What the last pass drew, one line a control: "label: X" or "button: X".</summary>
		public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();
		/// <summary>The player clicked the button with this label, if the last pass drew it; the next pass returns true for it once.</summary>
		public static bool Click(string label)
		{
			if (!Drawn.Contains("button: " + label)) return false;
			clicks.Add(label);
			return true;
		}

		internal static void BeginPass() { drawing = new List<string>(); }
		internal static void EndPass() { if (drawing.Count > 0) Drawn = drawing; }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { value = height }; }

		public static void Label(string text, params GUILayoutOption[] options) { drawing.Add("label: " + text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { drawing.Add("label: " + text); }
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			drawing.Add("button: " + text);
			return clicks.Remove(text);
		}
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(text, options); }
		public static void Space(float pixels) { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}
}
