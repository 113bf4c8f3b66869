/*
 * Drives five one-time tutorial overlays during a race and records in PlayerData which ones have
 * been shown, so each appears once across sessions. Start loads the shown flags. OnUpdate is
 * called with the car speed and, while the in-game menu is active, decides which overlay to open.
 * Tutorial one is timed and closes itself; the other four pause the game and sound effects until
 * their Hide method runs. HideAllShowing closes whatever is open, using showing flags that track
 * only the current session.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPopup : MonoBehaviour
{
	[SerializeField] private GameObject TutorialOne, TutorialTwo, TutorialThree, TutorialFour, TutorialFive;

	/// <summary>
	/// Loaded from PlayerData in Start; a true flag stops OnUpdate from opening that overlay again.
	/// </summary>
	private bool shownTutorialOne, shownTutorialTwo, shownTutorialThree, shownTutorialFour, shownTutorialFive;

	private const string TUT_ONE_STRING = "ShownTutorialOne";
	private const string TUT_TWO_STRING = "ShownTutorialTwo";
	private const string TUT_THREE_STRING = "ShownTutorualThree";
	private const string TUT_FOUR_STRING = "ShownTutorialFour";
	private const string TUT_FIVE_STRING = "ShownTutorialFive";

	/// <summary>
	/// Seconds tutorial one has been open, counted only while the game is not paused; past 10 it
	/// closes.
	/// </summary>
	private float tutorialOneStartTime = 0f;
	private const float timeToShowTutOneFor = 10.0f;

	private bool showingTutorialOne, showingTutorialTwo, showingTutorialThree, showingTutorialFour, showingTutorialFive;

	/// <summary>
	/// Tutorial two opens on the first active frame where carSpeed is 0.8 or more.
	/// </summary>
	private float speedForTutorialTwo = 0.8f;

	public void ShowTutorialOne()
	{
		showingTutorialOne = true;

		TutorialOne.SetActive (true);
		shownTutorialOne = true;
		// Saved as shown when it opens, so leaving mid-tutorial still counts it as seen.
		PlayerData.SetBoolSecure(TUT_ONE_STRING, shownTutorialOne);
	}

	public void HideTutorialOne()
	{
		showingTutorialOne = false;
		
		TutorialOne.SetActive (false);
	}

	public void ShowTutorialTwo()
	{
		TutorialTwo.SetActive (true);
		// Pausing here also freezes tutorial one's timer, which advances only while not paused.
		InGameSettingsMenu.Paused = true;
		GameAudioController.PauseSFX ();
		shownTutorialTwo = true;
		showingTutorialTwo = true;
		PlayerData.SetBoolSecure(TUT_TWO_STRING, shownTutorialTwo);
	}

	public void HideTutorialTwo()
	{
		showingTutorialTwo = false;
		TutorialTwo.SetActive (false);
		InGameSettingsMenu.Paused = false;
		GameAudioController.ResumeSFX ();
	}

	public void ShowTutorialThree()
	{
		showingTutorialThree = true;
		TutorialThree.SetActive (true);
		GameAudioController.PauseSFX ();
		InGameSettingsMenu.Paused = true;
		shownTutorialThree = true;
		PlayerData.SetBoolSecure(TUT_THREE_STRING, shownTutorialThree);
	}

	public void HideTutorialThree()
	{
		showingTutorialThree = false;
		TutorialThree.SetActive (false);
		InGameSettingsMenu.Paused = false;
		GameAudioController.ResumeSFX ();
	}

	public void ShowTutorialFour()
	{
		TutorialFour.SetActive (true);
		GameAudioController.PauseSFX ();
		InGameSettingsMenu.Paused = true;
		shownTutorialFour = true;
		showingTutorialFour = true;
		PlayerData.SetBoolSecure(TUT_FOUR_STRING, shownTutorialFour);
	}

	public void HideTutorialFour()
	{
		showingTutorialFour = false;
		TutorialFour.SetActive (false);
		InGameSettingsMenu.Paused = false;
		GameAudioController.ResumeSFX ();
	}

	public void ShowTutorialFive()
	{
		showingTutorialFive = true;
		TutorialFive.SetActive (true);
		GameAudioController.PauseSFX ();
		InGameSettingsMenu.Paused = true;
		shownTutorialFive = true;
		PlayerData.SetBoolSecure(TUT_FIVE_STRING, shownTutorialFive);
	}

	public void HideTutorualFive()
	{
		showingTutorialFive = false;
		TutorialFive.SetActive (false);
		InGameSettingsMenu.Paused = false;
		GameAudioController.ResumeSFX ();
	}

	public void Start()
	{
		shownTutorialOne = PlayerData.GetBoolSecure(TUT_ONE_STRING, false);
		shownTutorialTwo = PlayerData.GetBoolSecure(TUT_TWO_STRING, false);
		shownTutorialThree = PlayerData.GetBoolSecure(TUT_THREE_STRING, false);
		shownTutorialFour = PlayerData.GetBoolSecure(TUT_FOUR_STRING, false);
		shownTutorialFive = PlayerData.GetBoolSecure(TUT_FIVE_STRING, false);
	}

	/// <summary>
	/// Hides only the overlays whose showing flag is set, so resume calls come only from overlays
	/// that paused.
	/// </summary>
	public void HideAllShowing()
	{
		if (showingTutorialOne)
			HideTutorialOne ();
		if (showingTutorialTwo)
			HideTutorialTwo ();
		if (showingTutorialThree)
			HideTutorialThree ();
		if (showingTutorialFour)
			HideTutorialFour ();
		if (showingTutorialFive)
			HideTutorualFive ();
	}

	public void OnUpdate(float carSpeed)
	{
		if (MenuManager.Instance.InGameMenu.isActiveAndEnabled)
		{
			if(!shownTutorialOne)
			{
				ShowTutorialOne();
				// Restarts the ten-second countdown; this branch runs once because ShowTutorialOne
				// sets shownTutorialOne.
				tutorialOneStartTime = 0f;
			}

			if(showingTutorialOne && !InGameSettingsMenu.Paused)
			{
				tutorialOneStartTime += Time.deltaTime;
				if(tutorialOneStartTime > timeToShowTutOneFor)
				{
					HideTutorialOne();
				}
			}

			if (!shownTutorialFour) 
			{
				// Four and five depend only on the game type, so each opens on the first active
				// frame of a race of that type.
				if (GameManager.Instance.CurrentGameType == GameManager.GameType.TimeTrial)
					ShowTutorialFour ();
			}

			if (!shownTutorialFive) 
			{
				if (GameManager.Instance.CurrentGameType == GameManager.GameType.TimeAttack)
					ShowTutorialFive ();
			}

			// Three follows once tutorial one has closed, unless four or five is open. Example: in
			// an early TimeTrial race, four opens above and sets showingTutorialFour, so three
			// waits until four is hidden.
			if (shownTutorialOne && !showingTutorialOne && !shownTutorialThree && !showingTutorialFour && !showingTutorialFive)
			{
				ShowTutorialThree ();
			}

			// Checked last, so tutorial two can open in the same frame as another overlay.
			if (!shownTutorialTwo) 
			{
				if (carSpeed >= speedForTutorialTwo)
				{
					ShowTutorialTwo();
				}
			}
		}
	}
}
