using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Issue: a standard race, from the mode select to the game over screen.</summary>
public class RaceJobTests
{
	public const string CloseBonus = "tap DailyRewardsMenu.CloseButtonOnClick\nwait 1\n";
	/// <summary>From the garage: Next, the third hint hidden, the pedal held, the speed hint hidden at 80 mph.</summary>
	public const string Drive = "tap CarColourPickerMenu.NextOnClick\nframes 2\ntap TutorialPopup.HideTutorialThree\ntap PlayerCarController.Accelerate\nwait 7\ntap TutorialPopup.HideTutorialTwo\n";
	public const string Race = CloseBonus + "tap MainMenu.CarColourOnClick\n" + Drive;
	/// <summary>Into the lane at x -2.4, where the seeded traffic runs into the car.</summary>
	public const string SteerLeft = "tilt -0.3\nframes 13\ntilt 0\n";

	/// <summary>A player who has played once: the next launch opens the daily bonus.</summary>
	public static string Returning()
	{
		string prefs = Host.NewPrefs();
		Host.Run("tap MainMenu.StartGameOnClick", prefs);
		return prefs;
	}

	public static string Line(string shown, string name)
	{
		foreach (var l in shown.Split('\n')) if (l.Trim().StartsWith(name + ": ")) return l.Trim().Substring(name.Length + 2);
		return null;
	}

	public static string[] Shows(string output) { return output.Split("screen: ").Skip(1).Select(s => "screen: " + s).ToArray(); }

	static float Car(string shown, string what)
	{
		return float.Parse(Regex.Match(shown, "race: car .*" + what + " (-?[0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void ModeSelectLightsTheChosenModeAndLeadsToTheAreaSelect()
	{
		var shows = Shows(Host.Run("tap DailyRewardsMenu.Collect 0\n" + CloseBonus + "tap MainMenu.StartGameOnClick\nshow\ntap ModeSelect.TimeAttackOnClick\ntap ModeSelect.TwoLaneModeOnClick\nshow\n"
			+ "tap ModeSelect.NextOnClick\nshow\ntap AreaSelectMenu.BackOnClick\nkey Escape\nshow", Returning()));
		Assert.StartsWith("screen: ModeSelect", shows[0]);
		Assert.Contains("    EndlessBack\n", shows[0]);
		Assert.Contains("    OnewayBack\n", shows[0]);
		Assert.Equal("0", Line(shows[0], "coinText"));
		Assert.Equal("11", Line(shows[0], "gemText"));
		Assert.Equal("0", Line(shows[0], "endlessHighScore"));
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
		var shows = Shows(Host.Run(CloseBonus + toArea + "tap AreaSelectMenu.DesertOnClick\ntap AreaSelectMenu.NightOnClick\nshow\n"
			+ "tap AreaSelectMenu.PurchaseArea\nshow\ntap PopupPanelScaleCanvas.OKButton\nwait 1\ntap AreaSelectMenu.PlayOnClick\nshow", prefs));
		Assert.Contains("    DesertBack\n", shows[0]);
		Assert.Contains("    NightBack\n", shows[0]);
		Assert.Contains("    NightPadlock\n", shows[0]);
		Assert.Equal("10000", Line(shows[0], "NightPrice"));
		Assert.Contains("popup: Can't Afford :'( | You need 10,000 more coins to buy this, would you like to buy 20,000 coins for $1.99", shows[1]);
		Assert.Equal("0", Line(shows[1], "coinText"));
		Assert.StartsWith("screen: CarColourPicker", shows[2]);

		// One race earns the coins and the gem of the night in the country.
		Host.Run(Race + SteerLeft + "wait 20\ntap GameOverMenu.HomeOnClick", prefs);
		shows = Shows(Host.Run(CloseBonus + toArea + "tap AreaSelectMenu.CountryOnClick\ntap AreaSelectMenu.NightOnClick\nshow\ntap AreaSelectMenu.PurchaseArea\nshow", prefs));
		Assert.Contains("    NightPadlock\n", shows[0]);
		Assert.Equal("20", Line(shows[0], "NightPrice"));
		int coins = int.Parse(Line(shows[0], "coinText").Replace(",", ""));
		Assert.Equal((coins - 20).ToString(), Line(shows[1], "coinText"));
		Assert.Equal("9", Line(shows[1], "gemText"));
		Assert.DoesNotContain("NightPadlock", shows[1]);
		Assert.DoesNotContain("NightPadlock", Shows(Host.Run(CloseBonus + toArea + "tap AreaSelectMenu.NightOnClick\nshow", prefs))[0]);
	}

	[Fact]
	public void TheRaceRunsOnRecycledRoadWithTrafficPedalsAndSteering()
	{
		var shows = Shows(Host.Run(Race + "show\ntilt 0.3\nwait 2\nshow\ntilt -0.3\nwait 3\nshow\ntilt 0\ntap PlayerCarController.AccelerateUp\n"
			+ "tap PlayerCarController.Break\nwait 1\nshow", Returning()));
		Assert.True(Car(shows[0], "speed") > 0.75f);
		Assert.Matches("traffic: (Sedan|Truck)", shows[0]);
		Assert.Equal("7.0", Car(shows[1], "x").ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
		Assert.Equal(-7f, Car(shows[2], "x"));
		string road0 = Regex.Match(shows[0], "road: (.*)").Groups[1].Value, road2 = Regex.Match(shows[2], "road: (.*)").Groups[1].Value;
		Assert.Equal(6, road2.Split(' ').Length);
		Assert.True(float.Parse(road2.Split(' ')[0]) > float.Parse(road0.Split(' ')[0]));
		Assert.True(Car(shows[3], "speed") < Car(shows[2], "speed"));
		Assert.EndsWith(" mph", Line(shows[3], "SpeedoText"));
	}

	[Fact]
	public void TwoWayRacesHaveOncomingTraffic()
	{
		var shows = Shows(Host.Run(CloseBonus + "tap MainMenu.StartGameOnClick\ntap ModeSelect.TwoLaneModeOnClick\ntap ModeSelect.NextOnClick\ntap AreaSelectMenu.PlayOnClick\n"
			+ Drive + "wait 2\nshow", Returning()));
		Assert.Matches("oncoming: (Sedan|Truck)", shows[0]);
	}
}
