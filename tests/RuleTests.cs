using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
	public RuleTests()
	{
		PlayerPrefs.UseFile(null);
	}

	[Fact]
	public void SecureIntReadsBackAndFallsBackWhenItsCheckDoesNotMatch()
	{
		PlayerData.SetIntSecure("Coins", 1234);
		Assert.Equal(1234, PlayerData.GetIntSecure("Coins", 7));

		PlayerPrefs.SetInt(AVUtility.ScrambleStringFlip("Coins"), 99999);
		Assert.Equal(7, PlayerData.GetIntSecure("Coins", 7));
		Assert.Equal(0, PlayerData.GetIntSecure("Coins"));
	}

	[Fact]
	public void NewPlayerHasTenGemsAndNoCoins()
	{
		Assert.Equal(10, PlayerData.Gems);
		Assert.Equal(0, PlayerData.Coins);
	}
}
