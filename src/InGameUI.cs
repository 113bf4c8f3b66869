/*
 * Drives the in-race HUD: on show it enables fog and shows the timer only for non-default game
 * types, and it formats the distance, speed, timer and popup texts that other game code feeds in.
 * Pause and Escape both open the in-game settings menu, and Home clears the game and returns to
 * the main menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class InGameUI : MonoBehaviour, MenuInterface {

	public GameObject Panel;

	public MultiplierTextController multiplierController;

	public Text DistanceText;

	public Text SpeedoText;

	public Text TimerText;

	public Text ScoreText;

	public GameObject TimerPanel;

	private void Start()
	{
	}

	public void Reset() {
		multiplierController.Reset();
	}

	public void OnShow()
	{
		GameAudioController.FilterMusic(false);
		CameraController.Instance.SetCamera (true);
		Panel.SetActive(true);
        RenderSettings.fog = true;
        // The default GameType value counts as a mode without a timer.
        if (GameManager.Instance.CurrentGameType != default(GameManager.GameType)) {
            TimerPanel.SetActive(true);
        } else {
            TimerPanel.SetActive(false);
        }

	}

	public void OnHide()
	{
		Panel.SetActive(false);
	}

	public void HomeOnClick()
	{
		// As the game over screen's Home: the game is cleared and its sounds stopped before the
		// main menu starts its own race.
		CameraController.Instance.SetCamera (false);
		GameManager.Instance.ClearGame();
		GameAudioController.StopSFX();
		MenuManager.Instance.PopBackToMenuId("MainMenu");
	}

	public void PauseOnClick()
	{
		MenuManager.Instance.ShowMenu("InGameSettings", true);
		CameraController.Instance.SetCamera(true);
	}

	public void GemUp(int gemAmount) {
		multiplierController.ShowGemText(gemAmount.ToString());
	}

	public void TimeUp(float timeIncrease) {
		TimeSpan t = TimeSpan.FromSeconds( timeIncrease );
		// Only minutes and seconds are formatted, so 75 s shows as "01:15".
		string answer = string.Format("{1:D2}:{2:D2}",t.Hours, t.Minutes, t.Seconds, t.Milliseconds);
		multiplierController.ShowTimerText( answer);
	}

	public void CarPassed(int score, Vector3 carPos) {
		multiplierController.ShowText(score.ToString(), carPos);
	}

	public void Oncoming(int distance)
	{
		multiplierController.SetOncomingText(distance.ToString());
	}

	public void HighSpeed(int distance)
	{
		multiplierController.SetHighSpeedText(distance.ToString());
	}

	public void SetDistanceText() {
		// N2 keeps two decimals, so 1.234 shows as "1.23 miles".
		DistanceText.text = GameManager.Instance.DistanceTravelled.ToString("N2") + " miles";
	}

	public void SetSpeedoText(float forwardSpeed) {
		// Abs keeps the reading positive when the forward speed is negative, and N0 rounds it to
		// whole units.
		SpeedoText.text = Mathf.Abs(GameConstants.SPEEDO_MOD * forwardSpeed).ToString("N0") + " mph";
	}

	public void SetTimerText(float time) {
		TimeSpan t = TimeSpan.FromSeconds( time );
		string answer = string.Format("{1:D2}:{2:D2}",t.Hours, t.Minutes, t.Seconds, t.Milliseconds);
		TimerText.text = answer;
	}

	public void HideTimerText() {
		TimerText.text = string.Empty;
	}

	public void OnUpdate() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			MenuManager.Instance.ShowMenu("InGameSettings", true);
		}
	}
}
