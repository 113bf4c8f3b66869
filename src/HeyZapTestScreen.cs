using System;
using UnityEngine;

/// <summary>
/// Hey zap test screen.
/// </summary>
public class HeyZapTestScreen : BaseTestScreen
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
        BaseTestScreen.LayoutLabel("HEYZAP");

        if (BaseTestScreen.LayoutButton("Main Menu"))
        {
            return AVTestSuite.GetScreen<MainTestScreen>();
        }

        // No Show Video button exists until Init has run. So ShowVideo is never called before
        // VideoShown is attached.
        if (!this.setUp)
        {
            if (BaseTestScreen.LayoutButton("Init"))
            {
                this.lastResult = "Setup complete";
                this.setUp = true;
                // Subscribed once, because Init disappears after setUp. The handler stays on the
                // manager's event after leaving this screen.
                AVHeyZapManager.Instance.OnVideoWatched += this.VideoShown;   
            }
        }
        else
        {
            if (BaseTestScreen.LayoutButton("Show Video"))
            {
                AVHeyZapManager.Instance.ShowVideo(string.Empty);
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
        // Runs from the manager's event. zone is ignored, and the label shows local time.
        Debug.Log("Video shown");
        this.lastResult = "Video Shown at " + DateTime.Now.ToLongTimeString();
    }
}
