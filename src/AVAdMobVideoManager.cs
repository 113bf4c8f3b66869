/*
 * Wraps rewarded video ads behind a lazily created singleton. The first read of Instance builds a
 * persistent GameObject carrying the Android subclass and calls its OnStart. Subclasses implement
 * showing an ad and checking availability. The public callback methods on this base class forward
 * ad events to the delegate fields that other code subscribes to.
 */
using UnityEngine;
using System;

public abstract class AVAdMobVideoManager : MonoBehaviour 
{
    //Currently, Singltonves acces
    public static AVAdMobVideoManager Instance
    {
        get
        {
            if(m_Instance == null)
            {
                // The Android subclass is used whatever the platform; the editor subclass is never
                // picked here.
                m_Instance = new GameObject().AddComponent<AVAdMobVideoManagerAndroid>();
                m_Instance.OnStart();
                m_Instance.gameObject.name = "AVAdMobVideoManager";
                DontDestroyOnLoad(m_Instance.gameObject);
            }
            return m_Instance;
        }
    }
    
    public abstract void OnStart();
    public abstract void ShowVideo(string videoId);
    public abstract bool VideoAvailable(string videoId);

    public System.Action<string> OnVideoWatched;
    public System.Action OnVideoShown;
    public System.Action OnVideoDismissed;
    public System.Action NoVideoAvailable;
    protected string m_lastZone = string.Empty;

    private static AVAdMobVideoManager m_Instance;
    public void VideoComplete(string zoneId)
    {
        Debug.Log("VIDEO WATCHEDDDDDDD");
        if(OnVideoWatched != null)
        {
            Debug.Log("VIDEO WATCHEDDDDD 2");
            // The subscriber receives m_lastZone, which ShowVideo sets; the zoneId argument is not
            // read.
            OnVideoWatched(m_lastZone);
        }
    }

    public void NoAdAvailable(string param)
    {
        PopupPanel.Instance.Choice(GameAudioController.Instance.IAPPurchaseError, "VIDEO ADVERT", "No Video Available,\nplease try again later.", null);
        if(NoVideoAvailable != null)
        {
            NoVideoAvailable();
        }
    }

    public void VideoShown(string param)
    {
        if(OnVideoShown != null)
        {
            OnVideoShown();
        }
    }

    public void VideoDismissed(string param)
    {
        if(OnVideoDismissed != null)
        {
            OnVideoDismissed();
        }
    }
}
