/*
 * Popup offering gem rewards for social-page actions and for watching a video. It opens and closes
 * with the same tween and popping guard as the resource pack popup. Each like handler adds gems
 * only while its PlayerData flag is false, then sets the flag, so later clicks grant nothing.
 * OnShow reads those flags to hide reward texts that have already been claimed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardsPopup : MonoBehaviour, MenuInterface
{
	[SerializeField] private TweenScale tweenScale;

	public GameObject MenuPanel;
	
	private bool popping = false;

	[SerializeField] private GameObject FacebookRewardText, TwitterRewardText, WatchVideoButton, VideoRewardText;

	public void OnShow()
	{
		MenuPanel.SetActive(true);

		tweenScale.Play(true);

		popping = false;

		if (PlayerData.FacebookLiked)
			FacebookRewardText.SetActive (false);

		if (PlayerData.TwitterLiked)
			TwitterRewardText.SetActive (false);

		// The video button and its reward text are hidden on every show, whatever
		// PlayerData.GemVideoWatched holds.
		WatchVideoButton.SetActive (false);
		VideoRewardText.SetActive (false);
	}
	
	public void PopDown()
	{
		if(!popping)
		{
			tweenScale.Play(false);
			tweenScale.onFinished += Hide;
			popping = true;
		}
	}
	
	private void Hide(UITweener tween)
	{
		MenuManager.Instance.HideMenu();
	}

	public void OnHide()
	{
		tweenScale.onFinished -= Hide;
		CameraController.Instance.SetCamera(false);
		MenuPanel.SetActive(false);
	}

	public void CloseOnClick()
	{
		PopDown();
	}

	/// <summary>
	/// Hides the video button and its text only once PlayerData marks the gem video as watched.
	/// </summary>
	public void VideoWatched()
	{
		if (PlayerData.GemVideoWatched) 
		{
			WatchVideoButton.SetActive (false);
			VideoRewardText.SetActive (false);
		}
	}

	public void LikeFacebookOnClick()
	{
		if (!PlayerData.FacebookLiked) 
		{
			PlayerData.Gems += AVAppConstants.FacebookReward;
			// Gems are added even when another popup is already showing. In that case only the
			// message and the hiding of the reward text are skipped, and the next OnShow hides the
			// text through the flag.
			if (!PopupPanel.Instance.IsShowing)
			{
				PopupPanel.Instance.Choice(GameAudioController.Instance.IAPPurchaseSuccess, "FACEBOOK REWARD", "You Earned " + AVAppConstants.FacebookReward + " Gems!", null);

				FacebookRewardText.SetActive (false);
			}
		}

		PlayerData.FacebookLiked = true;

		Magic.Wand.OpenGmg ("https://www.facebook.com/ExampleGamePage/");
	}

	public void LikeTwitterOnClick()
	{
		if (!PlayerData.TwitterLiked) 
		{
			PlayerData.Gems += AVAppConstants.TwitterReward;
			if (!PopupPanel.Instance.IsShowing)
			{
				PopupPanel.Instance.Choice(GameAudioController.Instance.IAPPurchaseSuccess, "TWITTER REWARD", "You Earned " + AVAppConstants.TwitterReward + " Gems!", null);

				TwitterRewardText.SetActive (false);
			}
		}

		// Unlike the Facebook handler, this one opens no page after granting the reward.
		PlayerData.TwitterLiked = true;
	}

	public void VideoOnClick()
	{
		// The video slot name depends on whether the gem video was already watched.
		if (!PlayerData.GemVideoWatched)
			AVAdMobVideoManager.Instance.ShowVideo ("freeGemsAndroid");
		else
			AVAdMobVideoManager.Instance.ShowVideo ("freeCoinsAndroid");
	}

	public void OnUpdate()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PopDown();
		}
	}
}
