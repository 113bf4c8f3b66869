/*
 * End-to-end tests that give Host.Run a script of newline-separated commands (tap, show, wait,
 * key, tilt, focus, frames) and check the text it returns. Each show writes a snapshot of the
 * current screen, and store and phone events appear as bracketed lines. Shows splits the output
 * into one snapshot per show, Line reads one named field from a snapshot and Car reads a
 * coordinate of the race car. Most scripts start with Menu and pass Returning() as the saved data,
 * while the race scripts come from RaceJobTests. The tests cover shop prices and unpaid purchases,
 * going back to the calling screen, settings in and out of a race, and popups that close after
 * their tween.
 */
using System.Linq;
using Xunit;
using static Host;

/// <summary>The shop, the settings and the popups.</summary>
public class ShopJobTests
{
	/// <summary>
	/// Collects the day-0 bonus and closes the bonus screen so that the main menu is in front; the
	/// 11 gems seen later are the starting 10 plus this bonus.
	/// </summary>
	const string Menu = "tap DailyRewardsMenu.Collect 0\n" + RaceJobTests.CloseBonus;

	[Fact]
	public void TheShopShowsPricesSellsNothingUnpaidAndReturnsWhereItCameFrom()
	{
		// Three purchases and a restore are tapped with nothing paid, and then the shop is opened
		// from the mode select, the area select and the car colour picker and left each time with
		// Back or Escape.
		string output = Host.Run(Menu + "tap MainMenu.IAPOnClick\nshow\ntap InappMenu.PurchaseCoins1\ntap InappMenu.PurchaseGems3\ntap InappMenu.PurchaseDoubeCoins\n"
			+ "tap InappMenu.RestoreOnClick\nshow\ntap InappMenu.BackOnClick\nshow\ntap MainMenu.StartGameOnClick\ntap ModeSelect.IAPOnClick\nkey Escape\nshow\n"
			+ "tap ModeSelect.NextOnClick\ntap AreaSelectMenu.IAPOnClick\ntap InappMenu.BackOnClick\nshow\ntap AreaSelectMenu.PlayOnClick\ntap CarColourPickerMenu.IAPOnClick\n"
			+ "tap InappMenu.BackOnClick\nshow", Returning());
		var shows = Shows(output);
		Assert.StartsWith("screen: IAPSCREEN", shows[0]);
		string[] prices = { "$1.99", "$4.99", "$14.99", "$34.99", "$74.99" };
		Assert.Equal(prices, Enumerable.Range(1, 5).Select(i => Line(shows[0], "coin" + i + "Price")));
		Assert.Equal(new[] { "$3.99", "$14.99", "$49.99" }, Enumerable.Range(1, 3).Select(i => Line(shows[0], "gem" + i + "Price")));
		Assert.Equal("$4.99", Line(shows[0], "doubleCoinPrice"));
		// The balances stay at 0 coins and 11 gems, so no unpaid purchase added anything.
		Assert.Equal("0", Line(shows[0], "coinText"));
		Assert.Equal("11", Line(shows[0], "gemText"));
		Assert.Contains("[store] purchase of trafficcoin1 not completed: unpaid", output);
		Assert.Contains("[store] purchase of trafficgem3 not completed: unpaid", output);
		Assert.Contains("[store] purchase of trafficdoublecoins not completed: unpaid", output);
		Assert.Contains("[store] restore requested: nothing to restore", output);
		Assert.Equal("0", Line(shows[1], "coinText"));
		Assert.Equal("11", Line(shows[1], "gemText"));
		// Each of these is the screen the shop was opened from, so leaving the shop returns to its
		// caller.
		Assert.StartsWith("screen: MainMenu", shows[2]);
		Assert.StartsWith("screen: ModeSelect", shows[3]);
		Assert.StartsWith("screen: AreaSelect", shows[4]);
		Assert.StartsWith("screen: CarColourPicker", shows[5]);
	}

	[Fact]
	public void TheResourcePackPopupSendsItsPurchaseAndClosesAfterItsTween()
	{
		// wait 1 lets the popup's tween end before each show; after Buy the popup is still up, and
		// only a second later is the shop in front again, and Escape closes it the same way.
		string output = Host.Run(Menu + "tap MainMenu.IAPOnClick\ntap InappMenu.ResourcePackOnClick\nwait 1\nshow\ntap ResourcePackPopup.BuyOnClick\nshow\nwait 1\nshow\n"
			+ "tap InappMenu.ResourcePackOnClick\nwait 1\nkey Escape\nshow\nwait 1\nshow", Returning());
		var shows = Shows(output);
		Assert.StartsWith("screen: ResourcePackPopup", shows[0]);
		Assert.Equal("$19.99", Line(shows[0], "price"));
		Assert.Contains("[store] purchase of trrafficresourcepack not completed: unpaid", output);
		Assert.StartsWith("screen: ResourcePackPopup", shows[1]);
		Assert.StartsWith("screen: IAPSCREEN", shows[2]);
		Assert.StartsWith("screen: ResourcePackPopup", shows[3]);
		Assert.StartsWith("screen: IAPSCREEN", shows[4]);
	}

	[Fact]
	public void PauseStopsTheRaceAndItsSettingsTakeEffect()
	{
		string prefs = Returning();
		var shows = Shows(Host.Run(Menu + "tap MainMenu.CarColourOnClick\n" + RaceJobTests.Go + "tilt 0.02\nwait 1\nshow\ntilt 0\ntap InGameUI.PauseOnClick\nwait 2\n"
			+ "tap InGameSettings.soundOff\ntap InGameSettings.specialFXOn\ntap InGameSettings.blurOn\ntap InGameSettings.sensitivitySlider 1.5\nshow\n"
			+ "tap InGameSettingsMenu.CloseOnClick\nwait 1\nshow\ntilt 0.02\nwait 1\nshow\ntilt 0\nfocus false\nfocus true\nfocus false\nshow\nkey Escape\nwait 1\nshow", prefs));
		// x0 is the sideways drift after one second of a 0.02 tilt at the default sensitivity,
		// taken before any setting is changed.
		float x0 = Car(shows[0], "x"), z0 = Car(shows[0], "z");
		Assert.Contains("sounds: MainMusic, CarEngine", shows[0]);
		Assert.StartsWith("screen: InGameSettings", shows[1]);
		Assert.Equal("v 1.0", Line(shows[1], "versionNumber"));
		Assert.Contains("[x] soundOff", shows[1]);
		Assert.Contains("[x] specialFXOn", shows[1]);
		Assert.Contains("[x] blurOn", shows[1]);
		// The empty sounds list means soundOff stopped the music and engine listed in the first
		// snapshot.
		Assert.Contains("sounds: \n", shows[1]);
		// Between these snapshots lie two paused seconds and one second of driving; the 20 to 30
		// units of forward travel match only the driving second, so the pause held the car.
		Assert.InRange(Car(shows[2], "z") - z0, 20f, 30f);
		float x2 = Car(shows[2], "x"), x3 = Car(shows[3], "x");
		// After sensitivity goes from 0.5 to 1.5, the same tilt for one second must move the car
		// sideways by more than 1.8 times x0.
		Assert.True(x3 - x2 > 1.8f * x0);
		Assert.StartsWith("screen: InGameSettings", shows[4]);
		Assert.StartsWith("screen: InGameUI", shows[5]);

		// A new run on the same saved data opens the home settings and still finds sound off and
		// sensitivity at 1.50, so both settings were saved.
		string again = Shows(Host.Run("tap MainMenu.SettingsOnClick\nshow", prefs))[0];
		Assert.Contains("[x] soundOff", again);
		Assert.Equal("1.50", Line(again, "sensitivitySlider"));
		Assert.Contains("sounds: \n", again);
	}

	[Fact]
	public void HomeSettingsOpenOverTheMenuWithPrivacyAndConsent()
	{
		string output = Host.Run(Menu + "tap MainMenu.SettingsOnClick\nshow\ntap HomeSettings.soundOff\ntap InGameSettingsMenu.PrivacyOnClick\n"
			+ "tap InGameSettingsMenu.UpdateConsentOnClick\ntap InGameSettingsMenu.CloseOnClick\nwait 1\nshow", Returning());
		var shows = Shows(output);
		Assert.StartsWith("screen: HomeSettings", shows[0]);
		Assert.Contains("[x] soundOn", shows[0]);
		Assert.Equal("0.50", Line(shows[0], "sensitivitySlider"));
		// The privacy button opens a web page and Update Consent shows a consent form, both
		// recorded as phone lines.
		Assert.Contains("[phone] open https://www.studio.example/privacy.php", output);
		Assert.Contains("[phone] consent form shown", output);
		Assert.StartsWith("screen: MainMenu", shows[1]);
		// Sound was turned off in these settings, so the main menu plays nothing once they close.
		Assert.Contains("sounds: \n", shows[1]);
	}

	[Fact]
	public void TheRewardsPopupOpensLikesAndHidesItsVideoButton()
	{
		string output = Host.Run(Menu + "tap MainMenu.RewardsOnClick\nshow\ntap RewardsPopup.LikeFacebookOnClick\ntap RewardsPopup.LikeTwitterOnClick\n"
			+ "tap RewardsPopup.VideoOnClick\nkey Escape\nshow\nwait 1\nshow", Returning());
		var shows = Shows(output);
		Assert.StartsWith("screen: RewardsScreen", shows[0]);
		// The video button is missing from the snapshot and tapping it is reported as not visible,
		// so that reward is hidden.
		Assert.DoesNotContain("[VideoOnClick]", shows[0]);
		Assert.Contains("[phone] open https://www.facebook.com/ExampleGamePage/", output);
		Assert.Contains("no visible control RewardsPopup.VideoOnClick", output);
		Assert.StartsWith("screen: RewardsScreen", shows[1]);
		Assert.StartsWith("screen: MainMenu", shows[2]);
		// Gems are still at 11, so the like buttons added none.
		Assert.Equal("11", Line(shows[2], "gemText"));
	}

	[Fact]
	public void PopupButtonsRunTheirActionCloseAfterTheTweenAndClick()
	{
		string output = Host.Run(Menu + "tap MainMenu.CarColourOnClick\ntap CarColourPickerMenu.CycleRight\ntap CarColourPickCars.UnlockCar\nwait 1\nshow\n"
			+ "tap PopupPanel.OKButton\nframes 2\nshow\nwait 1\nshow\ntap CarColourPickerMenu.BackOnClick\ntap MainMenu.StartGameOnClick\ntap ModeSelect.NextOnClick\n"
			+ "tap AreaSelectMenu.NightOnClick\ntap AreaSelectMenu.PurchaseArea\nwait 1\nshow\ntap PopupPanelScaleCanvas.OKButton\nwait 1\nshow", Returning());
		var shows = Shows(output);
		// The locked car is 2,000 coins out of reach and the night area 20; each OK tap sends an
		// unpaid coin-pack purchase, and two frames later the popup is still up with the click
		// sound, closing only after a second.
		Assert.Contains("popup: Can't Afford :'( | You need 2,000 more coins", shows[0]);
		Assert.Contains("  [OKButton]", shows[0]);
		Assert.Contains("[store] purchase of trafficcoin1 not completed: unpaid", output);
		Assert.Contains("popup: Can't Afford", shows[1]);
		Assert.Contains("ButtonSelect", Line(shows[1], "sounds"));
		Assert.DoesNotContain("popup:", shows[2]);
		Assert.Contains("popup: Can't Afford :'( | You need 20 more coins", shows[3]);
		Assert.DoesNotContain("popup:", shows[4]);
		// Exactly two unpaid coin-pack requests are expected, one for each OK tap.
		Assert.Equal(2, output.Split("[store] purchase of trafficcoin1 not completed").Length - 1);

		string game = RaceJobTests.Go + RaceJobTests.Speed + RaceJobTests.Left + "wait 25\n";
		// Two races of speeding and steering left for 25 seconds lead to the rate-us popup; No
		// closes it and no store page is opened.
		output = Host.Run(RaceJobTests.Garage + game + "tap GameOverMenu.PlayAgainOnClick\n" + game + "wait 1\nshow\ntap PopupPanel.NoButton\nwait 1\nshow", Returning());
		shows = Shows(output);
		Assert.Contains("popup: RATE US", shows[0]);
		Assert.Contains("  [YesButton]", shows[0]);
		Assert.DoesNotContain("popup:", shows[1]);
		Assert.DoesNotContain("[phone] open market", output);
	}

	[Fact]
	public void TheHouseAdShowsItsAdOpensItAndCloses()
	{
		string game = RaceJobTests.Go + RaceJobTests.Speed + RaceJobTests.Left + "wait 25\n";
		// After the rate-us popup is declined, five more races end on the house ad, and tapping it
		// opens its store page once before PopDown goes back to game over.
		string output = Host.Run(RaceJobTests.Garage + game + "tap GameOverMenu.PlayAgainOnClick\n" + game + "tap PopupPanel.NoButton\nwait 1\n"
			+ string.Concat(Enumerable.Repeat("tap GameOverMenu.PlayAgainOnClick\n" + game, 5)) + "show\ntap AdRenderer\ntap HouseAds.PopDown\nshow",
			Returning());
		var shows = Shows(output);
		Assert.StartsWith("screen: HouseAd", shows[0]);
		Assert.Contains("[AdRenderer] shows house ad Interstitial", shows[0]);
		Assert.Equal(1, output.Split("[phone] open market://details?id=com.example.housead.interstitial").Length - 1);
		Assert.StartsWith("screen: GameOver", shows[1]);
	}

	[Fact]
	public void MoreGamesOpensTheMakersPage()
	{
		// The more-games button is expected to open a store search for the maker's page.
		Assert.Contains("[phone] open market://search?q=pub:TorriRo", Host.Run(Menu + "tap MainMenu.MoreGamesOnClick", Returning()));
	}
}
