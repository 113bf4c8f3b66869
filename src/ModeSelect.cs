/*
 * Drives the mode selection screen, where the player picks a game type and one-way or two-way
 * lanes before going on to area selection. OnShow restores the highlight panels from GameManager's
 * current choice, fills the coin, gem and high score labels, and shows the banner advert. The
 * click handlers write the choice back into GameManager. While this screen is on top, OnUpdate
 * keeps the advert holder placed and treats Escape as Back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeSelect : MonoBehaviour, MenuInterface 
{
	public GameObject MenuPanel, EndlessBack, TimeTrialBack, TimeAttackBack, OnewayBack, TwowayBack;

	[SerializeField]
	private Text coinText;

	[SerializeField]
	private Text gemText;

	[SerializeField]
	private Text endlessHighScore;

	[SerializeField]
	private Text timeTrialHighScore;

	[SerializeField]
	private Text timeAttackHighScore;

	[SerializeField]
	private Canvas canvas;

	[SerializeField]
	RectTransform AdvertHolderTransform;

	public void OnShow()
	{
		CameraController.Instance.SetCamera ( false );
		MenuPanel.SetActive (true);

		OnewayBack.SetActive( !GameManager.Instance.TwoLaneMode );
		TwowayBack.SetActive( GameManager.Instance.TwoLaneMode );
		// Reusing the click handlers sets the matching highlight; any type other than TimeTrial or
		// TimeAttack falls back to Standard.
		if (GameManager.Instance.CurrentGameType == GameManager.GameType.TimeTrial)
		{
			TimeTrialOnClick ();
		}
		else if (GameManager.Instance.CurrentGameType == GameManager.GameType.TimeAttack)
		{
			TimeAttackOnClick ();
		}
		else
		{
			StandardOnClick ();
		}

		// N0 adds group separators and drops decimals, so 12345 shows as 12,345 in an English
		// culture.
		coinText.text = PlayerData.Coins.ToString("N0");
		gemText.text = PlayerData.Gems.ToString("N0");

		AVAdMobManager.Instance.ShowBanner ();
		// Dividing the reported advert height by the canvas scale factor converts pixels to canvas
		// units: 100 at a scale of 2 sets the holder's y to 50.
		float height = AVAdMobManager.Instance.GetAdvertHeight() / canvas.scaleFactor;
		AdvertHolderTransform.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x,height,AdvertHolderTransform.anchoredPosition3D.z);

		SetScoreText ();
	}

	void SetScoreText()
	{
		// Scores are read for the current lane mode, so the lane toggles call this again.
		endlessHighScore.text = PlayerData.GetHighScore(GameManager.GameType.Standard, GameManager.Instance.TwoLaneMode).ToString("N0");
		timeTrialHighScore.text = PlayerData.GetHighScore(GameManager.GameType.TimeTrial, GameManager.Instance.TwoLaneMode).ToString("N0");
		timeAttackHighScore.text = PlayerData.GetHighScore(GameManager.GameType.TimeAttack, GameManager.Instance.TwoLaneMode).ToString("N0");
	}
	
	public void OnHide()
	{
        // ShowMenu hides the covered screen, so opening area selection or purchases from here also
        // hides the banner.
        AVAdMobManager.Instance.HideBanner ();
		MenuPanel.SetActive (false);
	}

	public void BackOnClick()
	{
		MenuManager.Instance.HideMenu ();
	}

	public void NextOnClick()
	{
		string type = GameManager.Instance.CurrentGameType.ToString ();
		GoogleAnalytics.Instance.LogEvent (
			"Game Mode Selected",
			type,
			(GameManager.Instance.TwoLaneMode) ? "Two Way" : "One Way",
            0
		);

		MenuManager.Instance.ShowMenu (MenuManager.AreaSelectId);
	}

	void HideBacks()
	{
		EndlessBack.SetActive (false);
		TimeTrialBack.SetActive (false);
		TimeAttackBack.SetActive (false);
	}

	public void StandardOnClick()
	{
		GameManager.Instance.CurrentGameType = GameManager.GameType.Standard;
		// HideBacks clears all three game-type highlights so that only the chosen one stays on.
		HideBacks ();
		EndlessBack.SetActive (true);

	}
	public void TimeAttackOnClick()
	{
		GameManager.Instance.CurrentGameType = GameManager.GameType.TimeAttack;
		HideBacks ();
		TimeAttackBack.SetActive (true);
	}
	public void TimeTrialOnClick()
	{
		GameManager.Instance.CurrentGameType = GameManager.GameType.TimeTrial;
		HideBacks ();
		TimeTrialBack.SetActive (true);
	}

	public void IAPOnClick()
	{
		MenuManager.Instance.ShowMenu (MenuManager.IAPScreenId);
	}

	public void TwoLaneModeOnClick()
	{
		GameManager.Instance.TwoLaneMode = true;
		SetScoreText ();
		OnewayBack.SetActive(false);
		TwowayBack.SetActive(true);
	}

	public void OneLaneModeOnClick()
	{
		GameManager.Instance.TwoLaneMode = false;
		SetScoreText ();
		OnewayBack.SetActive(true);
		TwowayBack.SetActive(false);
	}

	public void OnUpdate()
	{
		// Repeated each frame so the holder follows any change in the reported advert height.
		float height = AVAdMobManager.Instance.GetAdvertHeight() / canvas.scaleFactor;
		AdvertHolderTransform.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x,height,AdvertHolderTransform.anchoredPosition3D.z);

		if( Input.GetKeyDown(KeyCode.Escape))
		{
			BackOnClick();
		}
	}
}
