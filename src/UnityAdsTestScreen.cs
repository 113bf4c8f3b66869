using System;
using UnityEngine;

public class UnityAdsTestScreen : BaseTestScreen
{
    private bool setUp;
    private string lastResult = "not setup";

    /// <summary>
    /// Handle user interface layout here instead of OnGUI()
    /// </summary>
    /// <returns>
    /// The screen that the gui manager should switch to after this pass, null keeps it on this screen.
    /// </returns>
    public override BaseTestScreen OnDrawScreen()
    {
        BaseTestScreen.BeginButtonLayoutArea();
        BaseTestScreen.LayoutLabel("UNITY ADS");

        if (BaseTestScreen.LayoutButton("Main Menu"))
        {
            return AVTestSuite.GetScreen<MainTestScreen>();
        }

        // Show Video appears only after Init has attached VideoShown, so every shown video can
        // update the label.
        if (!this.setUp)
        {
            if (BaseTestScreen.LayoutButton("Init"))
            {
                this.lastResult = "Setup complete";
                this.setUp = true;
                // Subscribed once, because Init disappears after setUp. The handler stays attached
                // after leaving this screen.
                AVUnityAdsManager.Instance.OnVideoWatched += this.VideoShown;   
            }
        }
        else
        {
            if (BaseTestScreen.LayoutButton("Show Video"))
            {
                AVUnityAdsManager.Instance.ShowVideo();
            }
        }

        BaseTestScreen.LayoutLabel(lastResult);
        BaseTestScreen.EndButtonLayoutArea();

        return null;
    }

    /// <summary>
    /// Called when a video has been watched.
    /// </summary>
    private void VideoShown(string zone)
    {
        // zone is ignored. The label shows local time of the event.
        Debug.Log("Video shown");
        this.lastResult = "Video Shown at " + DateTime.Now.ToLongTimeString();
    }
}
