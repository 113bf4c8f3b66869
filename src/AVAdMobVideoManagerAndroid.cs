/*
 * Android implementation that passes setup, showing and availability checks to AdMobVideoAds,
 * recording the requested id in m_lastZone before showing.
 */
using UnityEngine;
using AVAndroidInterface;
public class AVAdMobVideoManagerAndroid : AVAdMobVideoManager 
{
    public override void OnStart ()
    {
        AdMobVideoAds.SetUp("YOUR_ADMOB_VIDEO_AD_UNIT_ID");
    }

    public override void ShowVideo (string videoId)
    {
        m_lastZone = videoId;
        AdMobVideoAds.ShowVideo(videoId);
    }

    public override bool VideoAvailable (string videoId)
    {
        return AdMobVideoAds.IsVideoAvailable(videoId);
    }
}
