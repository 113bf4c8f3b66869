using System;

/// <summary>
/// Local reminders. On Android this class itself hands them to the device; the editor and iOS
/// classes override it.
/// </summary>
public class AVNotificationsManager
{
	private static AVNotificationsManager m_Instance;

	public static AVNotificationsManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new AVNotificationsManager();
			}
			return m_Instance;
		}
	}

	public virtual void CancelNotifications()
	{
		AVAndroidInterface.Notification.CancelNotifications();
	}

	/// <summary>
	/// offset is the reminder's id: setting the same id again replaces it.
	/// </summary>
	public virtual void SetNotification(DateTime when, string title, string contents, int offset)
	{
		AVAndroidInterface.Notification.SetNotification((long)(when - DateTime.Now).TotalSeconds, title, contents, offset);
	}

	public virtual void RequestNotificationPermission()
	{
	}
}
