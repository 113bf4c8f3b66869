/*
 * Shows a house ad from a named slot on a UI element and passes clicks on to it. When the object
 * is enabled, it fetches the ad for slotName from AVHouseAdManager and hands it to SetAdvert.
 * SetAdvert stores the ad, runs HideInactive when the ad is missing or inactive, and draws the
 * ad's image. Click is wired in Start to clickItem, or to this object's own Button, and calls
 * AdvertPressed on whichever ad SetAdvert stored last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AVAdRenderer : MonoBehaviour
{
	public string defaultLocationAndroid;
	public string defaultLocationAmazon;
	public string defaultLocationWP8;
	public string defaultLocationW8;
	public string defaultLocationWeb;
	public string defaultLocationIos;
	public string slotName;
	
	public Texture2D webDefault;
	public Texture2D WP8Default;
	
	public RawImage image;
	
	private AVHouseAd advert;

	public Button clickItem;

	/// <summary>
	/// Optional callback run whenever a null or inactive ad is set.
	/// </summary>
	public Action HideInactive;

	private void Start()
	{
		if (clickItem == null) 
			GetComponent<Button> ().onClick.AddListener (Click);
		else
			clickItem.onClick.AddListener (Click);
	}

	void OnEnable()
	{
		string appName = "com.torriro.trafficracing";
		
		Debug.Log (slotName);
		AVHouseAd publicAd = AVHouseAdManager.Instance.GetAdFromSlot(slotName);

		SetAdvert(publicAd);

		// If the fetched ad's adURL equals appName, the slot is queried once more and that second
		// result replaces the first.
		if(publicAd != null && publicAd.adURL.Equals(appName)){
			publicAd = AVHouseAdManager.Instance.GetAdFromSlot(slotName);
		}
		
		SetAdvert(publicAd);

		if(advert == null && HideInactive != null)
			HideInactive();
	}
	
	internal void SetAdvert(AVHouseAd advert)
	{
		this.advert = advert;
		
		// A null or inactive ad is still stored, and an inactive one with an image is still drawn
		// and clickable.
		if(advert == null || !advert.active)
		{
			if (HideInactive != null)
				HideInactive();
		}
		
		if(advert != null && advert.image != null)
		{
			// Without a RawImage (the test suite's quad) the ad goes on the object's own renderer.
			if (image != null)
				image.texture = advert.image;
			else
				GetComponent<Renderer>().material.mainTexture = advert.image;
		}
	}
	
	public void Click()
	{
		Debug.Log ("ad click !" + this.advert);
		if(this.advert != null)
		{
			this.advert.AdvertPressed();
		}
	}	
}
