// Stand-ins for billing (AVInAppUnity), sign-in (AVGameServices), analytics (GoogleAnalytics) and
// the device (AVAndroidInterface.Notification and Consent). Billing answers unpaid; only a test's
// own call to CompletePurchasesForTest makes it complete purchases.
using System;
using UnityEngine;

public class AVInAppUnity
{
	private static AVInAppUnity instance;
	private bool completesPurchases;

	public Action OnPurchaseSuccess;

	public static AVInAppUnity Instance { get { return instance ?? (instance = new AVInAppUnity()); } }

	/// <summary>For tests only: the store completes the purchases asked of it from now on.</summary>
	public void CompletePurchasesForTest()
	{
		completesPurchases = true;
	}

	public void RequestPurchasePrices()
	{
		Console.Out.WriteLine("[store] prices requested");
	}

	public void RequestPurchase(AVInAppID item)
	{
		if (!completesPurchases)
		{
			Console.Out.WriteLine("[store] purchase of " + item.AndroidID + " not completed: unpaid");
			return;
		}
		item.AmountBought++;
		if (item.OnBought != null)
		{
			item.OnBought();
		}
		if (OnPurchaseSuccess != null)
		{
			OnPurchaseSuccess();
		}
	}

	public void RestorePurchases()
	{
		Console.Out.WriteLine("[store] restore requested: nothing to restore");
	}
}

public class AVGameServices
{
	private static AVGameServices instance;
	private bool signedIn;

	public static AVGameServices Instance { get { return instance ?? (instance = new AVGameServices()); } }

	public bool IsSignedIn()
	{
		return signedIn;
	}

	public void SignIn()
	{
		signedIn = true;
		Console.Out.WriteLine("[games] signed in");
	}

	public void SignOut()
	{
		signedIn = false;
		Console.Out.WriteLine("[games] signed out");
	}

	public void ShowLeaderboards()
	{
		Console.Out.WriteLine("[games] leaderboards shown");
	}

	public void ShowAchievements()
	{
		Console.Out.WriteLine("[games] achievements shown");
	}
}

public class GoogleAnalytics
{
	private static GoogleAnalytics instance;

	public static GoogleAnalytics Instance { get { return instance ?? (instance = new GoogleAnalytics()); } }

	public void LogEvent(string category, string action, string label)
	{
		Debug.Log("[analytics] event " + category + " / " + action + " / " + label);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("[analytics] event " + category + " / " + action + " / " + label + " / " + value);
	}

	public void LogPageView(string page)
	{
		Debug.Log("[analytics] page " + page);
	}
}

namespace AVAndroidInterface
{
	/// <summary>The phone: it prints what it would do.</summary>
	public static class Notification
	{
		/// <summary>The text of the notification the game was opened from; empty when it was started by hand.</summary>
		public static string GetNotificationString()
		{
			return string.Empty;
		}

		public static string GetVersion()
		{
			return Application.version;
		}

		public static void OpenEmail(string sendTo, string subject, string contents)
		{
			Console.Out.WriteLine("[phone] e-mail to " + sendTo + ": " + subject + " - " + contents);
		}

		public static void OpenToOurGames()
		{
			Application.OpenURL("market://search?q=pub:TorriRo");
		}

		public static void CancelNotifications()
		{
			Console.Out.WriteLine("[phone] reminders cancelled");
		}

		public static void SetNotification(long secondsFromNow, string title, string contents, int id)
		{
			// Nothing is scheduled here, unlike the device, which AVNotificationsManager hands
			// reminders to. The delay is only printed in hours, rounded to two places, so 5400
			// seconds shows as 1.5 h.
			Console.Out.WriteLine("[phone] reminder " + id + " in " + Math.Round(secondsFromNow / 3600.0, 2) + " h: " + title + " - " + contents);
		}
	}

	public static class Consent
	{
		public static void CheckConsent()
		{
			Console.Out.WriteLine("[phone] consent checked");
		}

		public static void UpdateConsent()
		{
			Console.Out.WriteLine("[phone] consent form shown");
		}
	}
}
