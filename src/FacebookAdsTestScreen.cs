using System;
using UnityEngine;

/// <summary>
/// Facebook ads test screen.
/// </summary>
public class FacebookAdsTestScreen : BaseTestScreen
{
    /// <summary>
    /// Set only by the Init button and never reset, so Init shows once per screen instance.
    /// </summary>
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
        BaseTestScreen.LayoutLabel("FACEBOOKADS");

        if (BaseTestScreen.LayoutButton("Main Menu"))
        {
            return AVTestSuite.GetScreen<MainTestScreen>();
        }

        // Init and Show Advert are exclusive. Show Advert can only be pressed after Init has
        // touched the manager singleton.
        if (!this.setUp)
        {
            if (BaseTestScreen.LayoutButton("Init"))
            {
                this.lastResult = "Setup complete";
                this.setUp = true;
                // Setup is only this read of the singleton instance. setUp is already true, so an
                // exception here still leaves the screen in its shown state.
                AVFacebookAdManager manager = AVFacebookAdManager.Instance;
            }
        }
        else
        {
            if (BaseTestScreen.LayoutButton("Show Advert"))
            {
                AVFacebookAdManager.Instance.ShowInterstitial();
                // Records only that a request was sent. Nothing here reports whether an ad
                // actually appeared.
                this.lastResult = "ad display request at " + DateTime.Now.ToLongTimeString();
            }
        }

        BaseTestScreen.LayoutLabel(lastResult);
        BaseTestScreen.EndButtonLayoutArea();

        return null;
    }
}
