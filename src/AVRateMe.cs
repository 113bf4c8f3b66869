/// <summary>
/// The rate-me prompt of the game-over screen: yes opens the store's rating page.
/// </summary>
public class AVRateMe
{
	public static void ShowRateMePopup()
	{
		PopupPanel.Instance.Choice("RATE US", "Enjoying Traffic Racing?\nPlease rate us!", RateYes, null);
	}

	private static void RateYes()
	{
		AVRatingsManager.Instance.OpenStoreToRate();
	}
}
