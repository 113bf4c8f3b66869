using System;
using UnityEngine;

public class NotificationsTestScreen : BaseTestScreen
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
        BaseTestScreen.LayoutLabel("NOTIFICATIONS");

        if (BaseTestScreen.LayoutButton("Main Menu"))
        {
            return AVTestSuite.GetScreen<MainTestScreen>();
        }

        if (BaseTestScreen.LayoutButton("Cancel"))
        {
            // Not gated on any setup step, so it can be pressed before a notification has been
            // set.
            AVNotificationsManager.Instance.CancelNotifications();
        }

        if (BaseTestScreen.LayoutButton("Set for 2 mins"))
        {
            // Local time two minutes after the press. For example, pressed at 10:00:00, it is due
            // at 10:02:00.
            DateTime notificationTime = DateTime.Now.Add(TimeSpan.FromMinutes(2));
            AVNotificationsManager.Instance.SetNotification(notificationTime, "Test title", "test contents", 0);
        }

        BaseTestScreen.EndButtonLayoutArea();

        return null;
    }

    /// <summary>
    /// Called when a video has been watched.
    /// </summary>
    private void VideoShown(string zone)
    {
        Debug.Log("Video shown");
        this.lastResult = "Video Shown at " + DateTime.Now.ToLongTimeString();
    }
}
