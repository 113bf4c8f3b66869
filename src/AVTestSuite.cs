/*
 * Hosts a GUI test harness that draws one test screen at a time and switches screens between
 * frames. Screens are created on first request and cached in a static list that every instance
 * shares, one per type. OnGUI records any screen that the current one returns as pending, and the
 * next Update hides the old screen, shows the new one and then runs its OnUpdate, so a switch
 * takes effect outside the GUI pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class AVTestSuite : MonoBehaviour 
{
	//---------------------------
	// Members

	static List<BaseTestScreen> m_Screens;

	bool m_HasInit;
	BaseTestScreen m_CurrentScreen;
	BaseTestScreen m_NewScreen;

	//--------------------------
	// Public Functions

	public static BaseTestScreen GetScreen<T>() where T : BaseTestScreen, new()
	{
		// Returns the first cached entry that is a T, where a subclass instance also matches.
		// Otherwise it creates a new screen, runs OnInit on it and caches it; OnShow is not called
		// here.
		if (m_Screens == null)
		{
			m_Screens = new List<BaseTestScreen>();
		}

		for( int i = 0; i < m_Screens.Count; i++)
		{
			if (m_Screens[i] is T)
			{
				return m_Screens[i];
			}
		}

		// Haven't created this test screen yet. Lets do it.
		var newScreen = new T();
		newScreen.OnInit();

		m_Screens.Add(newScreen);

		return newScreen;
	}
	
	//--------------------------
	// Unity Functions

	public void Awake()
	{
		Init();
	}
	
	public void Start()
	{
		Init();
	}

	public void OnGUI()
	{
		DrawCurrentScreen();
	}
	
	public void Update()
	{
		UpdateScreen();
	}
	
	//--------------------------
	// Private Functions

	private void Init()
	{
		if (!m_HasInit)
		{
			m_CurrentScreen = GetScreen<MainTestScreen>();
		}
	}
	
	private void DrawCurrentScreen()
	{
		if (m_CurrentScreen != null)
		{
			var returnScreen = m_CurrentScreen.OnDrawScreen();
			if (returnScreen != null)
			{
				m_NewScreen = returnScreen;
			}
		}
	}
	
	private void UpdateScreen()
	{
		if (m_NewScreen != null)
		{
			// m_NewScreen is set only while m_CurrentScreen is non-null, so OnHide always has a
			// screen to act on. The first screen, which Init assigns directly, never receives
			// OnShow.
			m_CurrentScreen.OnHide();
			m_CurrentScreen = m_NewScreen;
			m_CurrentScreen.OnShow();
			
			m_NewScreen = null;
		}
		
		if (m_CurrentScreen != null)
		{
			m_CurrentScreen.OnUpdate();
		}
	}
}
