/*
 * Step scripts and race checks: the constants here are the pieces that RaceJobTests,
 * RaceEndJobTests and GarageJobTests concatenate into Host.Run scripts. Host starts every run with
 * seed 1, so traffic comes at the same places each time, and the tilt frame counts and waits
 * depend on that seed to reach a lane or a crash. RaceJobTests covers mode and area choice and the
 * race itself; RaceEndJobTests covers hints, crashes, the game over screen and what follows it.
 * Each index into the result of Shows is one show command, in script order.
 */
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Host;

/// <summary>A standard race, from the mode select to the game over screen.</summary>
public class RaceJobTests
{
	/// <summary>
	/// Closes the bonus screen a returning profile opens with; the wait lets it go before the next
	/// tap, so a fresh profile, which opens without it, starts differently.
	/// </summary>
	public const string CloseBonus = "tap DailyRewardsMenu.CloseButtonOnClick\nwait 1\n";
	/// <summary>
	/// Every script that begins in the car picker builds on this, so it needs a profile that opens
	/// with the bonus.
	/// </summary>
	public const string Garage = CloseBonus + "tap MainMenu.CarColourOnClick\n";
	/// <summary>From the garage into the race, the third hint hidden.</summary>
	public const string Go = "tap CarColourPickerMenu.NextOnClick\nframes 2\ntap TutorialPopup.HideTutorialThree\n";
	/// <summary>The pedal held up to 80 mph, where the speed hint is hidden.</summary>
	public const string Speed = "tap PlayerCarController.Accelerate\nwait 7\ntap TutorialPopup.HideTutorialTwo\n";
	/// <summary>Steering into the lane at x -2.4 or 1.6, where the seeded traffic runs into the car.</summary>
	public const string Left = "tilt -0.3\nframes 13\ntilt 0\n", Right = "tilt 0.3\nframes 9\ntilt 0\n";
	/// <summary>Steering to x -4.4, between two lanes, where cars pass close on both sides.</summary>
	public const string BetweenLanes = "tilt -0.3\nframes 25\ntilt 0\n";
	/// <summary>A race that ends in a crash and the game over screen.</summary>
	public const string CrashRun = Go + Speed + Left + "wait 25\n";

	[Fact]
	public void ModeSelectLightsTheChosenModeAndLeadsToTheAreaSelect()
	{
		// Collect 0 adds the gem that makes gemText 11 here, where a returning player without it
		// ends a race holding 10, as LikeButtonsOpenTheirPagesWithoutGems shows.
		var shows = Shows(Host.Run("tap DailyRewardsMenu.Collect 0\n" + CloseBonus + "tap MainMenu.StartGameOnClick\nshow\ntap ModeSelect.TimeAttackOnClick\n"
			+ "tap ModeSelect.TwoLaneModeOnClick\nshow\ntap ModeSelect.NextOnClick\nshow\ntap AreaSelectMenu.BackOnClick\nkey Escape\nshow", Returning()));
		Assert.StartsWith("screen: ModeSelect", shows[0]);
		Assert.Contains("    EndlessBack\n", shows[0]);
		Assert.Contains("    OnewayBack\n", shows[0]);
		Assert.Equal("0", Line(shows[0], "coinText"));
		Assert.Equal("11", Line(shows[0], "gemText"));
		Assert.Equal("0", Line(shows[0], "endlessHighScore"));
		// Choosing TimeAttack and two lanes moves both highlights off Endless and Oneway, which
		// were lit on arrival.
		Assert.Contains("    TimeAttackBack\n", shows[1]);
		Assert.Contains("    TwowayBack\n", shows[1]);
		Assert.DoesNotContain("EndlessBack", shows[1]);
		Assert.DoesNotContain("OnewayBack", shows[1]);
		Assert.StartsWith("screen: AreaSelect", shows[2]);
		Assert.StartsWith("screen: MainMenu", shows[3]);
	}

	[Fact]
	public void AreaSelectPicksAreaAndTimeAndSellsLockedTimesOfDay()
	{
		string prefs = Returning();
		string toArea = "tap MainMenu.StartGameOnClick\ntap ModeSelect.NextOnClick\n";
		// Dumps: [0] desert at night, [1] after the first purchase try, [2] after a second try as
		// the popup closes, [3] after Play, [4] in the race.
		var shows = Shows(Host.Run(CloseBonus + toArea + "tap AreaSelectMenu.DesertOnClick\ntap AreaSelectMenu.NightOnClick\nshow\n"
			+ "tap AreaSelectMenu.PurchaseArea\nshow\nwait 1\ntap PopupPanelScaleCanvas.OKButton\ntap AreaSelectMenu.PurchaseArea\nwait 1\nshow\ntap PopupPanelScaleCanvas.OKButton\nwait 1\n"
			+ "tap AreaSelectMenu.PlayOnClick\nshow\n" + Go + "show", prefs));
		Assert.Contains("    DesertBack\n", shows[0]);
		Assert.Contains("    NightBack\n", shows[0]);
		Assert.Contains("    NightPadlock\n", shows[0]);
		Assert.Equal("10000", Line(shows[0], "NightPrice"));
		// With 0 coins the shortfall is the full price of 10,000.
		Assert.Contains("popup: Can't Afford :'( | You need 10,000 more coins to buy this, would you like to buy 20,000 coins for $1.99", shows[1]);
		Assert.Equal("0", Line(shows[1], "coinText"));
		// Asked again while the first closes: the new popup stays open.
		Assert.Contains("popup: Can't Afford :'(", shows[2]);
		Assert.StartsWith("screen: CarColourPicker", shows[3]);
		Assert.Matches("tiles: Tile Sand [^,]*Prefab", shows[4]);

		// One race earns the coins and the gem of the night in the country.
		Host.Run(Garage + CrashRun + "tap GameOverMenu.HomeOnClick", prefs);
		shows = Shows(Host.Run(CloseBonus + toArea + "tap AreaSelectMenu.CountryOnClick\ntap AreaSelectMenu.NightOnClick\nshow\ntap AreaSelectMenu.PurchaseArea\nshow\n"
			+ "tap AreaSelectMenu.PlayOnClick\n" + Go + "show", prefs));
		Assert.Contains("    NightPadlock\n", shows[0]);
		Assert.Equal("20", Line(shows[0], "NightPrice"));
		// Plain ToString, not N0, so this holds only while the count stays below 1,000; past that
		// the dump prints a comma.
		Assert.Equal((Number(shows[0], "coinText") - 20).ToString(), Line(shows[1], "coinText"));
		Assert.Equal("9", Line(shows[1], "gemText"));
		Assert.DoesNotContain("NightPadlock", shows[1]);
		Assert.Contains(" lights on", shows[2]);
		// Third run: the night has lost its padlock, and choosing City after it gives a race
		// without lights.
		shows = Shows(Host.Run(CloseBonus + toArea + "tap AreaSelectMenu.NightOnClick\nshow\ntap AreaSelectMenu.CityOnClick\ntap AreaSelectMenu.PlayOnClick\n" + Go + "show", prefs));
		Assert.DoesNotContain("NightPadlock", shows[0]);
		Assert.DoesNotContain("SnowParticles", shows[0]);
		Assert.DoesNotContain(" lights on", shows[1]);
	}

	[Fact]
	public void TheRaceRunsOnRecycledRoadWithTrafficPedalsAndSteering()
	{
		// Dumps: [0] at speed, [1] after two seconds tilted right, [2] after three seconds tilted
		// left, [3] one second after releasing the pedal and braking.
		var shows = Shows(Host.Run(Garage + Go + Speed + "show\ntilt 0.3\nwait 2\nshow\ntilt -0.3\nwait 3\nshow\ntilt 0\ntap PlayerCarController.AccelerateUp\n"
			+ "tap PlayerCarController.Break\nwait 1\nshow", Returning()));
		Assert.True(Car(shows[0], "speed") > 0.75f);
		Assert.Matches("traffic: (Sedan|Truck)", shows[0]);
		// Two seconds right and three seconds left end within 0.1 of 7 and -7, mirrored on either
		// side.
		Assert.InRange(Car(shows[1], "x"), 7f, 7.1f);
		Assert.InRange(Car(shows[2], "x"), -7.1f, -7f);
		string road0 = Regex.Match(shows[0], "road: (.*)").Groups[1].Value, road2 = Regex.Match(shows[2], "road: (.*)").Groups[1].Value;
		// The road line keeps six values while its first one rises, so the same count of pieces
		// moves on with the car.
		Assert.Equal(6, road2.Split(' ').Length);
		Assert.True(float.Parse(road2.Split(' ')[0]) > float.Parse(road0.Split(' ')[0]));
		Assert.True(Car(shows[3], "speed") < Car(shows[2], "speed"));
		// E.g. "64 mph" and "0.42 miles": a whole number for speed, two decimals for distance.
		Assert.Matches(@"^\d+ mph$", Line(shows[3], "SpeedoText"));
		Assert.Matches(@"^\d+\.\d\d miles$", Line(shows[3], "DistanceText"));
	}

	[Fact]
	public void TwoWayRacesHaveOncomingTrafficAndOncomingPoints()
	{
		var shows = Shows(Host.Run(CloseBonus + "tap MainMenu.StartGameOnClick\ntap ModeSelect.TwoLaneModeOnClick\ntap ModeSelect.NextOnClick\ntap AreaSelectMenu.PlayOnClick\n"
			+ Go + "tap PlayerCarController.Accelerate\ntilt -0.3\nframes 7\ntilt 0\nwait 1.5\nshow", Returning()));
		Assert.Matches("oncoming: (Sedan|Truck)", shows[0]);
		Assert.Matches(@"OncomingText: \d+m", shows[0]);

		// Holding right for 25 frames and waiting 12 seconds without the pedal finds an oncoming
		// car braking.
		shows = Shows(Host.Run(CloseBonus + "tap MainMenu.StartGameOnClick\ntap ModeSelect.TwoLaneModeOnClick\ntap ModeSelect.NextOnClick\ntap AreaSelectMenu.PlayOnClick\n"
			+ Go + "tilt 0.3\nframes 25\ntilt 0\nwait 12\nshow", Returning()));
		Assert.Matches("oncoming: .* braking", shows[0]);
	}

	[Fact]
	public void NearMissesScoreWithAGrowingComboAndHighSpeedScores()
	{
		var shows = Shows(Host.Run(Garage + Go + BetweenLanes + Speed + "wait 6\nshow\nwait 3\nshow\nwait 2\nshow", Returning()));
		Assert.Equal("+50", Line(shows[0], "NearMiss0"));
		// Worked: the first near miss scores +50 and the next +100, so the combo grows and the
		// score reads 150 = 50 + 100.
		Assert.Equal("+100", Line(shows[1], "NearMiss0"));
		Assert.Matches("traffic: .* changing lanes", shows[1]);
		Assert.Equal("150", Line(shows[1], "ScoreText"));
		Assert.Matches(@"HighSpeedText: \d+m", shows[2]);
		Assert.True(Number(shows[2], "ScoreText") > 150);
	}

	[Fact]
	public void NosBoostsAnUpgradedCarAndTheHornFlashesTheLights()
	{
		string earn = "wait 30\ntilt 0.3\nframes 12\ntilt 0\nwait 30\nshow\ntap PopupPanel.NoButton\nwait 1\ntap GameOverMenu.PlayAgainOnClick\n";
		// Dumps: [0] first race, [1] to [3] the three game overs, [4] five seconds into the race
		// after the nitro upgrade, [5] one second into NOS, [6] five seconds on, [7] just after
		// the horn, [8] a second later, [9] after a save from a crash.
		var shows = Shows(Host.Run(Garage + Go + BetweenLanes + Speed + "show\n" + earn + Go + BetweenLanes + Speed + earn + Go + BetweenLanes + Speed + earn
			+ "tap UpgradesTab\ntap CarUpgrades.NitroUpOnClick\n" + Go + BetweenLanes + Speed + "wait 5\nshow\ntap PlayerCarController.ActivateNOS\nwait 1\nshow\n"
			+ "wait 5\nshow\ntap PlayerCarController.Horn\nframes 2\nshow\nwait 1\nshow\n"
			+ "wait 4\ntap PlayerCarController.ActivateNOS\ntilt -0.3\nframes 11\ntilt 0\nwait 7\ntap CrashPopup.ButtonSaveMeOnClick\nwait 1\nshow", Returning()));
		Assert.DoesNotContain("nosButton", shows[0]);
		// At least 500 coins are on hand before the nitro upgrade is tapped.
		Assert.True(Number(shows[3], "totalCoin") >= 500);
		Assert.Contains("  [nosButton]\n", shows[4]);
		Assert.Contains("[nosButton] (disabled)", shows[5]);
		Assert.Contains(" boosting", shows[5]);
		// Worked: with the race line at speed 0.9 the dial must read above 90; the first word of
		// SpeedoText is the number.
		Assert.True(int.Parse(Line(shows[5], "SpeedoText").Split(' ')[0]) > 100 * Car(shows[5], "speed"));
		Assert.Equal("fill 0.00", Line(shows[6], "nosImage"));
		Assert.Contains(" lights on", shows[7]);
		Assert.Matches("sounds: .*Horn", shows[7]);
		Assert.DoesNotContain(" lights on", shows[8]);
		// Saved from a crash into a truck while boosting: the view is back to the car's speed, no boost left in it.
		Assert.InRange(Car(shows[9], "view"), 60f, 66f);

		// The horn moves the sedan 27 units ahead in the car's lane.
		shows = Shows(Host.Run(Garage + Go + Speed + Left + "wait 3.7\ntap PlayerCarController.Horn\nframes 2\nshow", Returning()));
		Assert.Matches(@"traffic: Sedan\(Clone\) x -2\.4 z \d+ speed [\d.]+ changing lanes", shows[0]);
	}
}

/// <summary>
/// The RaceJobTests step constants under short names.
/// </summary>
public class RaceEndJobTests
{
	const string Garage = RaceJobTests.Garage, Go = RaceJobTests.Go, Speed = RaceJobTests.Speed, Left = RaceJobTests.Left, Right = RaceJobTests.Right;

	[Fact]
	public void TheHintsShowOnceAndTheSpeedHintPausesTheRace()
	{
		string prefs = Host.NewPrefs();
		// A new prefs path opens with no bonus, so the script starts the race from the main menu.
		// Dumps: [0] after 10 frames, [1] 10 seconds on, [2] 2 more, [3] after 8 seconds on the
		// pedal, [4] 2 more, [5] a second after hiding the speed hint.
		var shows = Shows(Host.Run("tap MainMenu.StartGameOnClick\nframes 10\nshow\nwait 10\nshow\nwait 2\nshow\ntap TutorialPopup.HideTutorialThree\n"
			+ "tap PlayerCarController.Accelerate\nwait 8\nshow\nwait 2\nshow\ntap TutorialPopup.HideTutorialTwo\nwait 1\nshow", prefs));
		Assert.Contains("    TutorialOne\n", shows[0]);
		Assert.DoesNotContain("TutorialOne", shows[1]);
		Assert.Contains("    TutorialThree\n", shows[1]);
		// Equal distances over two seconds with TutorialThree up: the car has not moved.
		Assert.Equal(Line(shows[1], "DistanceText"), Line(shows[2], "DistanceText"));
		Assert.Contains("    TutorialTwo\n", shows[3]);
		Assert.Equal(Line(shows[3], "DistanceText"), Line(shows[4], "DistanceText"));
		// Removing "Tutorials" first keeps an entry of that longer name from failing the check.
		Assert.DoesNotContain("Tutorial", shows[5].Replace("Tutorials", ""));
		Assert.NotEqual(Line(shows[4], "DistanceText"), Line(shows[5], "DistanceText"));

		// Same prefs: the profile now returns, so Garage closes the bonus, and 12 seconds pass
		// with no hint.
		string again = Shows(Host.Run(Garage + "tap CarColourPickerMenu.NextOnClick\nwait 12\nshow", prefs))[0];
		Assert.DoesNotContain("Tutorial", again.Replace("Tutorials", ""));
	}

	[Fact]
	public void ACrashIsSavedWithDoublingGemsUntilTheyRunOut()
	{
		// Dumps: [0] at the first crash, [1] after saving, [2] to [4] at the next three crashes,
		// [5] after the save that can't be paid, [6] two seconds later, [7] after the OK and seven
		// seconds.
		var shows = Shows(Host.Run(Garage + Go + Speed + Left + "wait 6\nshow\ntap CrashPopup.ButtonSaveMeOnClick\nwait 1\nshow\n" + Right
			+ "wait 9\nshow\ntap CrashPopup.ButtonSaveMeOnClick\nwait 1\n" + Left + "wait 4\nshow\ntap CrashPopup.ButtonSaveMeOnClick\nwait 1\n" + Left
			+ "wait 8\nshow\ntap CrashPopup.ButtonSaveMeOnClick\nshow\nwait 2\nshow\ntap PopupPanel.OKButton\nwait 7\nshow", Returning()));
		Assert.StartsWith("screen: CrashPopup", shows[0]);
		Assert.Contains("    crashText\n", shows[0]);
		Assert.Equal("1", Line(shows[0], "GemCost"));
		Assert.StartsWith("screen: InGameUI", shows[1]);
		Assert.DoesNotContain("crashed", shows[1]);
		Assert.Equal("2", Line(shows[2], "GemCost"));
		Assert.Equal("4", Line(shows[3], "GemCost"));
		Assert.Equal("8", Line(shows[4], "GemCost"));
		// Worked: 10 gems less 1 + 2 + 4 leaves 3, so a cost of 8 is 5 short, and 3 is what the
		// game over reports.
		Assert.Contains("popup: Can't Afford :'( | You need 5 more gems to buy this, would you like to buy 25 gems for $3.99", shows[5]);
		Assert.Equal(Line(shows[5], "CrashBar"), Line(shows[6], "CrashBar"));
		Assert.StartsWith("screen: GameOver", shows[7]);
		Assert.Equal("3", Line(shows[7], "totalGem"));
	}

	[Fact]
	public void GameOverAddsTheCoinsOnceAndSavesTheHighScore()
	{
		string prefs = Returning();
		// Dumps: [0] at the crash, [1] half a second on, [2] half a second after SpeedUp, [3] as
		// the game over opens, [4] five seconds on, [5] the store, [6] the garage, [7] the mode
		// select.
		var shows = Shows(Host.Run("tap DailyRewardsMenu.Collect 0\n" + Garage + Go + Speed + Left + "wait 6\nshow\nwait 0.5\nshow\ntap CrashPopup.SpeedUp\nwait 0.5\nshow\n"
			+ "wait 1.5\nshow\nwait 5\nshow\ntap GameOverMenu.IAPOnClick\nshow\ntap InappMenu.BackOnClick\ntap GameOverMenu.GarageOnClick\nshow\n"
			+ "tap CarColourPickerMenu.BackOnClick\ntap MainMenu.StartGameOnClick\nshow", prefs));
		// Substring(5) drops "fill ", so "fill 0.80" parses as 0.80.
		float bar0 = float.Parse(Line(shows[0], "CrashBar").Substring(5)), bar1 = float.Parse(Line(shows[1], "CrashBar").Substring(5)),
			bar2 = float.Parse(Line(shows[2], "CrashBar").Substring(5));
		// The bar falls, and after SpeedUp it falls more than twice as far in the same half
		// second.
		Assert.True(bar1 < bar0 && bar1 - bar2 > 2 * (bar0 - bar1));
		Assert.StartsWith("screen: GameOver", shows[3]);
		string over = shows[4];
		int total = int.Parse(Line(over, "TotalAmount").Replace(",", ""));
		Assert.True(total > 0);
		Assert.True(int.Parse(Line(shows[3], "TotalAmount").Replace(",", "")) < total);
		Assert.Equal(total, int.Parse(Line(over, "NearMissAmount")) + int.Parse(Line(over, "HighSpeedAmount")) + int.Parse(Line(over, "OncomingAmount"))
			+ int.Parse(Line(over, "TotalDistanceAmount")));
		Assert.Equal(total.ToString("N0"), Line(over, "totalCoin"));
		Assert.Contains("[DoubleCoinsOnClick]", over);
		Assert.Equal("$10.99", Line(over, "car14Price"));
		Assert.Equal("$21.99", Line(over, "car19Price"));
		Assert.Equal("$25.99", Line(over, "car21Price"));
		Assert.StartsWith("screen: IAPSCREEN", shows[5]);
		Assert.StartsWith("screen: CarColourPicker", shows[6]);
		Assert.StartsWith("screen: ModeSelect", shows[7]);
		Assert.Equal(Line(over, "ScoreAmount"), Line(shows[7], "endlessHighScore"));
		// The profile starts with 0 coins, so the menu count equals the race total; the store and
		// garage visits must not add it again.
		Assert.Equal(total.ToString("N0"), Line(shows[7], "coinText"));

		// A new process reads the same count, so it was saved once; the 11 gems include the
		// collected bonus gem.
		string menu = Shows(Host.Run("show", prefs))[0];
		Assert.Equal(total.ToString("N0"), Line(menu, "coinText"));
		Assert.Equal("11", Line(menu, "gemText"));
	}

	[Fact]
	public void EverySecondGameRunsTheInterstitialTurn()
	{
		string game = Go + Speed + Left + "wait 25\nshow\n";
		// Seven games in all; after the second the Rate Us popup is answered Yes.
		string output = Host.Run(RaceJobTests.Garage + game + "tap GameOverMenu.PlayAgainOnClick\n" + game + "tap PopupPanel.YesButton\nwait 1\n"
			+ string.Concat(Enumerable.Repeat("tap GameOverMenu.PlayAgainOnClick\n" + game, 5)), Returning());
		var shows = Shows(output);
		Assert.DoesNotContain("popup:", shows[0]);
		Assert.Contains("popup: RATE US", shows[1]);
		Assert.Contains("[phone] open market://details?id=com.torriro.trafficracing", output);
		Assert.Equal(2, Regex.Matches(output, @"\[admob\] interstitial requested").Count);
		Assert.StartsWith("screen: HouseAd", shows[6]);
		Assert.Contains("[AdRenderer] shows house ad Interstitial", shows[6]);
		Assert.DoesNotContain("HouseAd", string.Concat(shows.Take(6)));
	}

	[Fact]
	public void LikeButtonsOpenTheirPagesWithoutGems()
	{
		string output = Host.Run(Garage + Go + Speed + Left + "wait 25\ntap GameOverMenu.LikeFacebookOnClick\ntap GameOverMenu.LikeTwitterOnClick\nshow", Returning());
		Assert.Contains("[phone] open https://www.facebook.com/BikeBlast", output);
		Assert.Contains("[phone] open https://twitter.com/intent/tweet?", output);
		// Without the bonus collect a returning player ends the race with 10 gems; the like
		// buttons leave that unchanged and raise no popup.
		Assert.Equal("10", Line(Shows(output)[0], "totalGem"));
		Assert.DoesNotContain("popup:", Shows(output)[0]);
	}
}
