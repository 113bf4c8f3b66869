/*
 * Runs menu navigation as a stack of MenuInterface screens. Start publishes Instance, schedules
 * reminder notifications, registers each menu under a string id in mStates and pushes the main
 * menu. Ids given to ShowMenu, PopBackToMenuId or isShowinMenu must be registered, because the
 * dictionary indexer throws on unknown keys. Pushing hides the covered screen and shows the new
 * one, popping does the reverse, and Update forwards OnUpdate only to the top screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Magic;

public class MenuManager : MonoBehaviour 
{
	public const string MainMenuId = "MainMenu";
	public const string InGameMenuId = "InGameUI";
	public const string CarColourPickerId = "CarColourPicker";
	public const string ModeSelectId = "ModeSelect";
	public const string AreaSelectId = "AreaSelect";
	public const string CrashPopupId = "CrashPopup";
	public const string GameOverId = "GameOver";
	public const string InGameSettingsId = "InGameSettings";
	public const string HomeSettingsId = "HomeSettings";
	public const string IAPScreenId = "IAPSCREEN";
	public const string RewardsId = "RewardsScreen";
	public const string DailyBonusId = "DailyBonus";
	public const string HouseAdId = "HouseAd";
	public const string ResourcePopupId = "ResourcePackPopup";

	public static int InterstitalCount;
	public static int InterstitialsShown;

	/// <summary>
	/// ShowMenu sets this to the last menu requested before the purchase screen was opened.
	/// </summary>
	public static string InAppFrom = string.Empty;

	private bool paused = false;
	public MainMenu MainMenu;
	public InGameUI InGameMenu;
	public CarColourPickerMenu CarColourPicker;
	public ModeSelect ModeSelect;
	public AreaSelectMenu AreaSelect;
	public CrashPopup CrashPopup;
	public GameOverMenu GameOver;
	public InGameSettingsMenu InGameSettings;
	public InGameSettingsMenu HomeSettings;
	public InappMenu InAppMenu;
	public RewardsPopup RewardsMenu;
	public DailyRewardsMenu DailyBonusMenu;
	public HouseAds HouseAdMenu;
	public ResourcePackPopup ResourcePopup;

	Dictionary<string, MenuInterface> mStates = new Dictionary<string, MenuInterface>();
	Stack<MenuInterface> mStack = new Stack<MenuInterface>();

	public static MenuManager Instance;


	string prevMenu = string.Empty;

	string[] notificationMessages = new string[]
	{
		"Get your daily bonus now, don’t miss out!",
		"Let’s go for a drive!",
		"You’re missing out on the drive of your life"
	};

	// Use this for initialization
	void Start () 
	{
		Debug.Log("START ");

		// Other components reach this manager through Instance, which stays null until Start has
		// run.
		Instance = this;

        Application.targetFrameRate = 60;
        AVHouseAdManager.Instance.GetXMLFromServer (true);
        AVInAppUnity.Instance.RequestPurchasePrices ( );

        GoogleAnalytics.Instance.ToString ( );

        string notification = AVAndroidInterface.Notification.GetNotificationString ( );

        if( notification != string.Empty )
        {
            GoogleAnalytics.Instance.LogEvent (
                "Open From Notification",
                "Notification",
                notification,
                0
            );
        }



        AVNotificationsManager.Instance.CancelNotifications ( );
        // Existing reminders are cancelled first. Two more are then scheduled with ids 0 and 1,
        // one day and 168 hours ahead, each with a random message; integer Random.Range excludes
        // its upper bound, so the index is 0 to 2.
        AVNotificationsManager.Instance.SetNotification(
			DateTime.Now.Add(TimeSpan.FromHours(24)),
			"Traffic Racing",
			notificationMessages[UnityEngine.Random.Range(0, notificationMessages.Length)],
			0
		);

        AVNotificationsManager.Instance.SetNotification(
			DateTime.Now.Add(TimeSpan.FromHours(168)),
			"Traffic Racing",
			notificationMessages[UnityEngine.Random.Range(0, notificationMessages.Length)],
			1
		);

        // Add throws on a duplicate key, so each id constant must stay distinct.
        mStates.Add( MainMenuId, this.MainMenu );
		mStates.Add( InGameMenuId, InGameMenu);
		mStates.Add( CarColourPickerId, CarColourPicker );
		mStates.Add( ModeSelectId, this.ModeSelect );
		mStates.Add( AreaSelectId, AreaSelect );
		mStates.Add( CrashPopupId, this.CrashPopup );
		mStates.Add( GameOverId, GameOver );
		mStates.Add( InGameSettingsId, InGameSettings );
		mStates.Add( HomeSettingsId, HomeSettings );
		mStates.Add( IAPScreenId, InAppMenu );
		mStates.Add( RewardsId, RewardsMenu );
		mStates.Add( DailyBonusId, DailyBonusMenu );
		mStates.Add( HouseAdId, HouseAdMenu );
		mStates.Add( ResourcePopupId, ResourcePopup );
		ShowMenu( MainMenuId );
	}

	// Update is called once per frame
	void Update () 
	{
		if( mStack.Count > 0 )
		{
			mStack.Peek().OnUpdate();
		}


	}

	public void ShowMenu( string menuName, bool hide = true )
	{
		if( menuName == IAPScreenId )
		{
			// Opening the purchase screen leaves prevMenu unchanged, so InAppFrom names the screen
			// it was opened from.
			InAppFrom = prevMenu;
		}
		else
		{
			prevMenu = menuName;
		}

		MenuInterface state = mStates [menuName];
		// A menu field left unassigned is stored as null, and showing it then does nothing.
		if( state != null )
		{
			// With hide false the screen underneath is not hidden, as when settings open over the
			// game on focus loss.
			if( mStack.Count > 0 && hide )
			{
				mStack.Peek().OnHide();
			}

			mStack.Push ( state );
			GameAudioController.FilterMusic( true );
			state.OnShow();
			GoogleAnalytics.Instance.LogPageView (state.ToString ());
		}
	}
	public void HideMenu()
	{
		// The uncovered screen gets OnShow again, as if it had just been opened.
		MenuInterface state = mStack.Pop();
		state.OnHide ();

		if( mStack.Count > 0 )
		{
			MenuInterface uncovered = mStack.Peek();
			uncovered.OnShow();
            GoogleAnalytics.Instance.LogPageView (uncovered.ToString ());
		}
	}

	void OnApplicationFocus( bool focus )
	{
		if( !focus )
		{
			if( mStack.Peek() == mStates[InGameMenuId] )
			{
				// paused stops repeated focus losses from stacking several settings screens;
				// regaining focus clears it.
				if( !paused )
				{
					paused = true;
					ShowMenu (InGameSettingsId, false);
				}
			}
		}
		if( focus )
		{
			paused = false;
		}
	}

	public void PopBackToMenuId( string menuName )
	{
		// Example: with Main, ModeSelect, AreaSelect and InGame stacked and target ModeSelect,
		// InGame and AreaSelect are popped with OnHide, then ModeSelect gets OnShow. The main menu
		// is never popped, and screens passed over are not re-shown.
		int size = mStack.Count;

		for( int i = 0; i < size ; i++ )
		{
			if (mStack.Peek () == mStates [menuName] )
			{
				mStack.Peek ().OnShow ();
				return;
			}
			else if( mStack.Peek () != mStates [MainMenuId])
			{
				MenuInterface state = mStack.Pop ();
				state.OnHide ();
			}
		}

		// A target that is not on the stack leaves only the main menu, so the target is then
		// pushed over it.
		if( mStack.Count == 1 && menuName != MainMenuId)
		{
			ShowMenu (menuName);
		}
	}

	public bool isShowinMenu( string menuName )
	{
		return mStack.Peek () == mStates [menuName];
	}

}
