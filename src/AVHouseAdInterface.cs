/// <summary>
/// The main menu's More Games: the store's page of the maker's games.
/// </summary>
public class AVHouseAdInterface
{
	public static void OpenMoreGamesPage()
	{
		AVRatingsManager.Instance.OpenStoreToOurGames();
	}
}
