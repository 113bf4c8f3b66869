/*
 * Host-level tests of the game's start: the main menu at launch, a first play going straight into
 * a race and later plays going to the mode select, the daily bonus and its saved streak, and
 * Escape quitting. Each test runs a command script through Host.Run and reads snapshots with Shows
 * and Line. Tests that need progress to carry across runs make a file with Host.NewPrefs and pass
 * it to each run, so a later run sees what an earlier one saved.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;
using static Host;

/// <summary>The start: the host runs the game scene and the main menu works.</summary>
public class StartJobTests
{
	[Fact]
	public void LaunchShowsTheMainMenuWithBalancesAndCarAndSetsReminders()
	{
		// The second snapshot, two seconds in, shows a race car at x 0.0 with a z above zero and
		// no traffic listed yet; analytics events go to the separate log.
		string output = Host.Run("show\nwait 2\nshow", out string log, Path.GetTempFileName());
		string menu = Shows(output)[0];
		Assert.Contains("traffic: \n", Shows(output)[1]);
		Assert.Matches(@"race: car Car1\(Clone\) x 0.0 z [1-9]", Shows(output)[1]);
		Assert.StartsWith("screen: MainMenu", menu);
		Assert.Contains("coinText: 0\n", menu);
		Assert.Contains("gemText: 10\n", menu);
		Assert.Contains("car: Car1(Clone) wheels: Wheel1(Clone), Wheel1(Clone), Wheel1(Clone), Wheel1(Clone)", menu);
		// Reminders are cancelled and then set again for 24 and 168 hours.
		Assert.Contains("[phone] reminders cancelled\n[phone] reminder 0 in 24 h: Traffic Racing", output);
		Assert.Contains("[phone] reminder 1 in 168 h: Traffic Racing", output);
		Assert.Contains("[houseads] ads requested", output);
		Assert.Contains("[store] prices requested", output);
		Assert.Contains("[analytics] page MainMenu", log);
	}

	[Fact]
	public void FirstPlayStartsARaceAndLaterPlaysOpenTheModeSelect()
	{
		string prefs = Host.NewPrefs();
		string output = Host.Run("tap MainMenu.StartGameOnClick\nframes 10\nshow\ntap PlayerCarController.Accelerate\nwait 2\nshow\n"
			+ "tap InGameUI.HomeOnClick\ntap DailyRewardsMenu.CloseButtonOnClick\nwait 1\nshow", prefs);
		string first = Shows(output)[0], later = Shows(output)[1], home = Shows(output)[2];
		Assert.StartsWith("screen: InGameUI", first);
		// Speed and distance change during the two seconds after Accelerate, so the race is
		// running.
		Assert.NotEqual(Line(first, "SpeedoText"), Line(later, "SpeedoText"));
		Assert.NotEqual(Line(first, "DistanceText"), Line(later, "DistanceText"));
		Assert.EndsWith(" miles", Line(later, "DistanceText"));
		Assert.StartsWith("screen: MainMenu", home);
		Assert.Matches("tiles: Tile", home);
		Assert.DoesNotContain("CarEngine", home);

		// The saved data now marks the first race as played, so Play opens the mode select
		// instead.
		Assert.StartsWith("screen: ModeSelect", Shows(Host.Run("tap MainMenu.StartGameOnClick\nshow", prefs))[0]);
	}

	[Fact]
	public void CarColourStartsAFirstRaceThenOpensTheGarage()
	{
		string prefs = Host.NewPrefs();
		Assert.StartsWith("screen: InGameUI", Shows(Host.Run("tap MainMenu.CarColourOnClick\nshow", prefs))[0]);
		Assert.StartsWith("screen: CarColourPicker", Shows(Host.Run("tap MainMenu.CarColourOnClick\nshow", prefs))[0]);
	}

	[Fact]
	public void DailyBonusIsCollectedOnceAndProgressIsKept()
	{
		string prefs = Host.NewPrefs();
		// One run plays first, so the next run starts as a returning player with the bonus screen
		// up.
		Host.Run("tap MainMenu.StartGameOnClick", prefs);
		string output = Host.Run("show\ntap DailyRewardsMenu.Collect 0\nshow\ntap DailyRewardsMenu.CloseButtonOnClick\nwait 1\nshow", prefs);
		string bonus = Shows(output)[0], collected = Shows(output)[1], menu = Shows(output)[2];
		Assert.StartsWith("screen: DailyBonus", bonus);
		Assert.Contains("[Collect 0]", bonus);
		Assert.Matches(@"TimeLeft: \d\d:\d\d:\d\d", bonus);
		Assert.DoesNotContain("[Collect 0]", collected);
		Assert.Contains("Collected", collected);
		Assert.StartsWith("screen: MainMenu", menu);
		Assert.Contains("gemText: 11\n", menu);

		string again = Shows(Host.Run("show\ntap MainMenu.StartGameOnClick\nshow", prefs))[0];
		Assert.StartsWith("screen: MainMenu", again);
		Assert.Contains("gemText: 11\n", again);

		// Back the next day, at 2 seconds past the minute of the last check: day 2 is offered.
		var saved = JsonNode.Parse(File.ReadAllText(prefs));
		// Each time is saved as a two-item array whose second item is the date string; it is
		// parsed and written back in the invariant culture, moved back by 24 hours and 2 seconds.
		foreach (string key in new[] { "TimeOfLastCheck", "StartingDate" })
			saved[key][1] = (DateTime.Parse((string)saved[key][1], CultureInfo.InvariantCulture) - new TimeSpan(24, 0, 2)).ToString(CultureInfo.InvariantCulture);
		File.WriteAllText(prefs, saved.ToJsonString());
		string nextDay = Shows(Host.Run("show", prefs))[0];
		Assert.Contains("[Collect 1]", nextDay);
		Assert.DoesNotContain("[Collect 0]", nextDay);
	}

	[Fact]
	public void EscapeQuitsAndTheLoadingOverlayGoesAfterItsTime()
	{
		string output = Host.Run("show\nwait 2.5\nshow\nkey Escape\nshow");
		Assert.Contains("overlay: LoadingOverlay\nscreen: MainMenu", output);
		// The overlay is only allowed before the first main menu line, so it is gone after 2.5
		// seconds; Escape on the menu quits, which ends the output.
		Assert.DoesNotContain("overlay", output.Substring(output.IndexOf("screen: MainMenu") + 10));
		Assert.EndsWith("[phone] quit\n", output);
	}
}
