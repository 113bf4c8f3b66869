/*
 * Reports every video as available and, instead of showing an ad, calls VideoComplete at the end
 * of the frame in which ShowVideo ran.
 */
using UnityEngine;
using System.Collections;
using AVAndroidInterface;
public class AVAdMobVideoManagerEditor : AVAdMobVideoManager 
{
    public override void OnStart ()
    {
    }

    public override void ShowVideo (string videoId)
    {
        StartCoroutine(VideoCompleted());
    }

    private IEnumerator VideoCompleted()
    {
        yield return new WaitForEndOfFrame();
        VideoComplete("Resurrection");
    }

    public override bool VideoAvailable (string videoId)
    {
        return true;
    }
}
