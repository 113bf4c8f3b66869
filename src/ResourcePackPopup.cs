/*
 * Scale-tweened popup that shows the price of one in-app product and lets the player buy it or
 * close the popup. OnShow activates the panel and plays the tween forward. PopDown plays the tween
 * back, and when the tween finishes, asks MenuManager to hide the menu. OnHide unhooks the finish
 * handler and deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcePackPopup : MonoBehaviour, MenuInterface
{
	[SerializeField] private TweenScale tweenScale;

	public GameObject MenuPanel;
	
	/// <summary>
	/// Set by PopDown so that repeated close requests before the next OnShow neither replay the
	/// tween nor add Hide to onFinished twice.
	/// </summary>
	private bool popping = false;

	[SerializeField] private Text price;

	/// <summary>
	/// Index into AVAppConstants.InAppPurchases; the shown price and the purchase request both use
	/// entry 9.
	/// </summary>
	private int resourcePackPos = 9;

	public void OnShow()
	{
		price.text = AVAppConstants.InAppPurchases [resourcePackPos].Price;

		MenuPanel.SetActive(true);

		tweenScale.Play(true);

		popping = false;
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

	public void BuyOnClick()
	{
		AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases [resourcePackPos]);

		PopDown();
	}

	public void OnUpdate()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			PopDown();
		}
	}
}
