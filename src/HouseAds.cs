/*
 * Shows a house advert panel and closes itself through the menu manager when the ad renderer
 * raises HideInactive.
 */
using AceAdNetwork;

using UnityEngine;

public class HouseAds : MonoBehaviour, MenuInterface
{

	public GameObject MenuPanel;

	public TweenScale tweenScale;

    [SerializeField]
    private AVAdRenderer adRenderer;

	private bool popping;

	public void Start() {
        // Close leads to PopDown and then Hide(null), which ends in MenuManager.HideMenu.
        adRenderer.HideInactive += Close;
	}

	public void OnShow()
	{
		MenuPanel.SetActive(true);
	}

	public void OnHide()
	{
		MenuPanel.SetActive(false);
	}

	public void OnUpdate()
	{

	}

	public void PopDown() {
        Hide(null);
	}

	private void Hide(UITweener tween) {
		MenuManager.Instance.HideMenu();
	}

    public void Close() {
        PopDown();
    }
}
