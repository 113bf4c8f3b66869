/*
 * Test screen for video ads. Init subscribes VideoShown to the AVAdColonyManager watched event,
 * then a Show Video button calls ShowVideo(0), and the label reports when the last video was
 * shown.
 */
using UnityEngine;
using System;

public class AdColonyTestScreen : BaseTestScreen
{
	//-----------------------------
	// Members
	
	bool setUp = false;
	string lastResult;
	
	//-----------------------------
	// Public Functions
	
	public override BaseTestScreen OnDrawScreen()
	{
		BeginButtonLayoutArea();
		LayoutLabel("ADCOLONY");
		
		if (LayoutButton("Main Menu"))
		{
			return AVTestSuite.GetScreen<MainTestScreen>();
		}
		
		if (!setUp)
		{
			if (LayoutButton("Init"))
			{
				lastResult = "Setup complete";
				setUp = true;
				// setUp hides Init afterwards, so the handler is added once per screen instance;
				// because GetScreen caches instances, returning to this screen does not subscribe
				// again.
				AVAdColonyManager.Instance.OnVideoWatched += VideoShown;
			}
		}
		else
		{
			if (LayoutButton("Show Video"))
			{
				AVAdColonyManager.Instance.ShowVideo(0);
			}
		}
		
		LayoutLabel(lastResult);
		
		EndButtonLayoutArea();	
		
		return null;
	}
	
	private void VideoShown(string zone)
	{
		Debug.Log("Video shown");
		lastResult = "Video Shown at " + DateTime.Now.ToLongTimeString();
	}
}
