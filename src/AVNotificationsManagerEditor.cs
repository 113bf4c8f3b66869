/*
 * Editor notifications manager whose cancel and schedule overrides have empty bodies, so both
 * calls return without effect.
 */
using System;

public class AVNotificationsManagerEditor : AVNotificationsManager
{
	//---------------------------------
	// Public Functions

	public override void CancelNotifications()
	{
	}
	
	public override void SetNotification(DateTime when, string title, string contents, int offset)
	{
	}

	//---------------------------------
}
