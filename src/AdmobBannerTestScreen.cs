/*
 * Test screen for AdMob. Init Adverts creates the manager and its interstitials once, after which
 * the screen offers buttons to show or hide the banner and to show an interstitial.
 */
using UnityEngine;

public class AdmobBannerTestScreen : BaseTestScreen
{
	//-----------------------------
	// Members

	bool setup = false;

	//-----------------------------
	// Public Functions
	
	public override BaseTestScreen OnDrawScreen()
	{
		BeginButtonLayoutArea();		
		LayoutLabel("ADMOB");

		if (LayoutButton("Main Menu"))
		{
			// Hiding the banner before returning keeps it from staying visible over the main menu.
			AVAdMobManager.Instance.HideBanner();
			return AVTestSuite.GetScreen<MainTestScreen>();
		}

		if (!setup)
		{
			if (LayoutButton("Init Adverts"))
			{
				AVAdMobManager.Create();
				AVAdMobManager.Instance.CreateAdMobInterstitials();
				setup = true;
			}
		}
		else
		{
			if (LayoutButton("Show Banner"))
			{
				AVAdMobManager.Instance.ShowBanner();
			}
			if (LayoutButton("Hide Banner"))
			{
				AVAdMobManager.Instance.HideBanner();
			}
			if (LayoutButton("Show Interstitial"))
			{
				AVAdMobManager.Instance.ShowAbMobIntersitial();
			}
		}

		EndButtonLayoutArea();	

		return null;
	}
}
