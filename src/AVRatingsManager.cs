using UnityEngine;

/// <summary>
/// Rating, e-mail, version and share calls to the phone. Instance makes the Android one; a
/// platform overrides what it does differently and the rest runs here.
/// </summary>
public class AVRatingsManager : MonoBehaviour
{
	protected const string StoreLink = "market://details?id=com.torriro.trafficracing";

	private static AVRatingsManager m_Instance;

	public static AVRatingsManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new GameObject("AVRatingsManager").AddComponent<AVRatingsManagerAndroid>();
				m_Instance.OnStart();
				DontDestroyOnLoad(m_Instance.gameObject);
			}
			return m_Instance;
		}
	}

	protected virtual void OnStart()
	{
	}

	public virtual void OpenStoreToRate()
	{
		Magic.Wand.OpenRate(StoreLink);
	}

	public virtual void OpenEmail(string sendTo, string subject, string contents)
	{
		Application.OpenURL("mailto:" + sendTo + "?subject=" + WWW.EscapeURL(subject) + "&body=" + WWW.EscapeURL(contents));
	}

	public virtual string GetVersion()
	{
		return Application.version;
	}

	public virtual void OpenStoreToOurGames()
	{
		AVAndroidInterface.Notification.OpenToOurGames();
	}

	public virtual void Share(string subject, string contents)
	{
		Magic.Wand.OpenShare(StoreLink);
	}

	public virtual void ShareImageTwitter(string subject, string file)
	{
		Share(subject, file);
	}

	public virtual void ShareImageFacebook(string subject, string file)
	{
		Share(subject, file);
	}
}
