// Stand-ins for the ad services (AdMob, AdColony, HeyZap, Unity Ads, Facebook ads) and the
// Android video bridge. No ad is ever shown and no rewarded video is available; each request is
// printed as the phone would log it.
using System;
using UnityEngine;

public class AVAdMobManager
{
	private static AVAdMobManager instance;
	private bool bannerShowing;
	private bool interstitialsCreated;

	public static AVAdMobManager Instance
	{
		get { return instance ?? Create(); }
	}

	public static AVAdMobManager Create()
	{
		instance = new AVAdMobManager();
		return instance;
	}

	public bool BannerShowing { get { return bannerShowing; } }

	public void CreateAdMobInterstitials()
	{
		interstitialsCreated = true;
		Console.Out.WriteLine("[admob] interstitials created");
	}

	public void ShowBanner()
	{
		bannerShowing = true;
	}

	public void HideBanner()
	{
		bannerShowing = false;
	}

	public void ShowAbMobIntersitial()
	{
		Console.Out.WriteLine(interstitialsCreated ? "[admob] interstitial requested, none served" : "[admob] interstitial requested before setup");
	}

	/// <summary>The banner's height in screen pixels, 0 while it is hidden.</summary>
	public float GetAdvertHeight()
	{
		return bannerShowing ? 50f : 0f;
	}
}

public class AVAdColonyManager
{
	private static AVAdColonyManager instance;
	public Action<string> OnVideoWatched;

	public static AVAdColonyManager Instance { get { return instance ?? (instance = new AVAdColonyManager()); } }

	public void ShowVideo(int zone)
	{
		Console.Out.WriteLine("[adcolony] video requested for zone " + zone + ", none available");
	}
}

public class AVHeyZapManager
{
	private static AVHeyZapManager instance;
	public Action<string> OnVideoWatched;

	public static AVHeyZapManager Instance { get { return instance ?? (instance = new AVHeyZapManager()); } }

	public void ShowVideo(string tag)
	{
		Console.Out.WriteLine("[heyzap] video requested, none available");
	}
}

public class AVUnityAdsManager
{
	private static AVUnityAdsManager instance;
	public Action<string> OnVideoWatched;

	public static AVUnityAdsManager Instance { get { return instance ?? (instance = new AVUnityAdsManager()); } }

	public void ShowVideo()
	{
		Console.Out.WriteLine("[unityads] video requested, none available");
	}
}

public class AVFacebookAdManager
{
	private static AVFacebookAdManager instance;

	public static AVFacebookAdManager Instance { get { return instance ?? (instance = new AVFacebookAdManager()); } }

	public void ShowInterstitial()
	{
		Console.Out.WriteLine("[facebookads] interstitial requested, none served");
	}
}

namespace AVAndroidInterface
{
	/// <summary>The Android rewarded-video plug-in: it never has a video, and answers through NoAdAvailable as its message would.</summary>
	public static class AdMobVideoAds
	{
		public static void SetUp(string adUnitId)
		{
		}

		public static bool IsVideoAvailable(string videoId)
		{
			return false;
		}

		public static void ShowVideo(string videoId)
		{
			Console.Out.WriteLine("[admob] video requested for " + videoId + ", none available");
			AVAdMobVideoManager.Instance.NoAdAvailable(videoId);
		}
	}
}
