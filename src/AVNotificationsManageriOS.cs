/*
 * iOS notifications manager whose cancel, schedule and permission-request overrides all have empty
 * bodies, so each call returns without doing anything.
 */
using System;
using UnityEngine;

public class AVNotificationsManageriOS : AVNotificationsManager
{
	//---------------------------------
	// Public Functions

	public override void CancelNotifications()
	{
	}
	
	public override void SetNotification(DateTime when, string title, string contents, int offset)
	{
	}

	public override void RequestNotificationPermission()
	{
	}

	//---------------------------------
}
