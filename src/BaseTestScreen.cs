/*
 * Base class for test screens, with empty virtual lifecycle hooks and static immediate-mode GUI
 * helpers that size buttons relative to a 480 by 800 reference resolution. Subclasses draw between
 * BeginButtonLayoutArea and EndButtonLayoutArea, which open a full-screen area, a scroll view and
 * a vertical group and then close them in reverse order. The scroll position and GUIStyle are
 * static, so every screen shares them.
 */
using UnityEngine;

public class BaseTestScreen
{
	//-----------------------------
	// Members

	private static Vector2 scrollVector;

	private static GUIStyle guiStyle = new GUIStyle();

	private const float ResolutionTargetWidth    = 480;
	private const float ResolutionTargetHeight   = 800;
	
	private const float ButtonTargetWidth        = 240;
	private const float ButtonTargetHeight       =  80;

	private const float VerticalPadding          =  10;

	//-----------------------------
	// Virtual Functions

	public virtual void OnInit()
	{
		
	}

	public virtual void OnShow()
	{
		
	}
	
	public virtual void OnHide()
	{
		
	}
	
	/// <summary>
	/// Returning a screen asks the host to switch to it, while null keeps the current screen.
	/// </summary>
	public virtual BaseTestScreen OnDrawScreen()
	{                                                          
		return null;
	}
	
	public virtual void OnUpdate()
	{
		
	}

	public virtual string GetScreenName()
	{
		return "Base Test Screen";
	}
	
	//-----------------------------
	// Protected Functions

	private static float GetAppropriateButtonWidth()
	{
		// Width scales with screen width, e.g. on a 1080-pixel-wide screen 240 * (1080 / 480) =
		// 540. Height and padding scale with screen height in the same way.
		return ButtonTargetWidth * ( Screen.width / ResolutionTargetWidth );
	}
	
	private static float GetAppropriateButtonHeight()
	{
		return ButtonTargetHeight * ( Screen.height / ResolutionTargetHeight );
	}

	private static float GetAppropriateVerticalPadding()
	{
		return VerticalPadding * ( Screen.height / ResolutionTargetHeight );
	}

	protected static void LayoutLabel(string label)
	{
		// The font size is set on the shared style, which the scroll view also uses.
		guiStyle.fontSize = 20;
		GUILayout.Label( label, guiStyle );
	}
	
	protected static bool LayoutButton(string title)
	{
		return GUILayout.Button( title, GUILayout.Width(GetAppropriateButtonWidth()), GUILayout.Height(GetAppropriateButtonHeight()));
	}

	protected static void BeginButtonLayoutArea()
	{
		GUILayout.BeginArea( new Rect(0, 0, Screen.width, Screen.height) );
		// The returned position is stored back so that scrolling persists between frames.
		scrollVector = GUILayout.BeginScrollView( scrollVector, guiStyle );
		GUILayout.BeginVertical();
	}

	protected static void EndButtonLayoutArea()
	{
		GUILayout.EndVertical();
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}
}
