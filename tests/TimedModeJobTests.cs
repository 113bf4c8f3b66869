/*
 * Plays time attack and time trial through Host scripts that tap menu handlers, advance frames or
 * seconds, and take snapshots, reading named lines such as TimerText with Line. A third test
 * builds a minimal GameManager, InGameUI and GateController by hand and fills their non-public
 * fields by reflection. It then calls the gate updates directly to check the gem rewards.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

/// <summary>The timed modes, time attack and time trial.</summary>
public class TimedModeJobTests
{
	/// <summary>
	/// Reuses script fragments from RaceJobTests so the timed runs set up the car with the same
	/// steps as the race tests.
	/// </summary>
	const string Go = RaceJobTests.Go, BetweenLanes = RaceJobTests.BetweenLanes, Speed = RaceJobTests.Speed;

	/// <summary>
	/// Builds the menu path shared by both modes, picking the mode through its handler name; for
	/// example, Mode("TimeTrial") taps ModeSelect.TimeTrialOnClick.
	/// </summary>
	static string Mode(string mode) { return RaceJobTests.CloseBonus + "tap MainMenu.StartGameOnClick\ntap ModeSelect." + mode + "OnClick\ntap ModeSelect.NextOnClick\ntap AreaSelectMenu.PlayOnClick\n"; }

	[Fact]
	public void TimeAttackCountsDownAndEachGateAddsThirtySeconds()
	{
		var shows = Shows(Host.Run(Mode("TimeAttack") + "tap CarColourPickerMenu.NextOnClick\nframes 2\nshow\nwait 2\nshow\ntap TutorialPopup.HideTutorualFive\n"
			+ "tap TutorialPopup.HideTutorialThree\n" + BetweenLanes + Speed + "wait 3\nshow\nwait 17\nshow\nwait 1\nshow\nwait 1\nshow", Returning()));
		Assert.Contains("  TimerPanel\n", shows[0]);
		Assert.Equal("00:29", Line(shows[0], "TimerText"));
		Assert.Contains("gate: z 1480", shows[0]);
		Assert.Contains("    TutorialFive\n", shows[0]);
		// Two seconds with TutorialFive still showing must leave the timer unchanged.
		Assert.Equal(Line(shows[0], "TimerText"), Line(shows[1], "TimerText"));
		Assert.Equal("00:20", Line(shows[2], "TimerText"));
		Assert.Contains("car Car1(Clone) x 0.0", shows[3]);
		Assert.DoesNotContain("crashed", shows[3]);
		// Passing the first gate at z 1480 must show +00:30 and lift the timer to 00:32; the next
		// snapshot then expects a gate at z 3230.
		Assert.Equal("+00:30", Line(shows[4], "TimeUpText"));
		Assert.Equal("00:32", Line(shows[4], "TimerText"));
		Assert.Contains("gate: z 3230", shows[5]);
	}

	[Fact]
	public void TimeTrialRunsOutThroughTheCrashPopupAndASaveGivesThirtySeconds()
	{
		// Both runs get the same prefs; the final assertion requires that the second run does not
		// show TutorialFour again.
		string prefs = Returning();
		string trial = Mode("TimeTrial") + "tap CarColourPickerMenu.NextOnClick\nframes 2\nshow\ntap TutorialPopup.HideTutorialFour\ntap TutorialPopup.HideTutorialThree\n"
			+ BetweenLanes + Speed + "wait 54\nshow\n";
		// After 54 seconds time runs out. Save Me gives thirty seconds (00:29 one second later),
		// time runs out again after 30.5 more, and GameOver follows 5 seconds later.
		var shows = Shows(Host.Run(trial + "tap CrashPopup.ButtonSaveMeOnClick\nwait 1\nshow\nwait 30.5\nshow\nwait 5\nshow\ntap GameOverMenu.HomeOnClick\n"
			+ "tap MainMenu.StartGameOnClick\nshow", prefs));
		Assert.Equal("00:59", Line(shows[0], "TimerText"));
		Assert.DoesNotContain("gate:", shows[0]);
		Assert.Contains("    TutorialFour\n", shows[0]);
		Assert.StartsWith("screen: CrashPopup", shows[1]);
		Assert.Contains("    outtaTimeText\n", shows[1]);
		Assert.DoesNotContain("crashText", shows[1]);
		Assert.Equal("00:29", Line(shows[2], "TimerText"));
		Assert.StartsWith("screen: InGameUI", shows[2]);
		Assert.StartsWith("screen: CrashPopup", shows[3]);
		Assert.StartsWith("screen: GameOver", shows[4]);
		// The game-over score must appear as the time-trial high score on the main menu, while the
		// endless high score stays 0.
		Assert.Equal(Line(shows[4], "ScoreAmount"), Line(shows[5], "timeTrialHighScore"));
		Assert.Equal("0", Line(shows[5], "endlessHighScore"));
		Assert.DoesNotContain("    TutorialFour\n", Host.Run(trial, prefs));
	}

	[Fact]
	public void EveryTenthGateGivesAGem()
	{
		PlayerPrefs.UseFile(null);
		// The scene is assembled between BeginLoad and EndLoad, and one 0.02 s step runs before
		// the mode is set and the gates start.
		EngineLoop.BeginLoad();
		var game = new GameObject("GameManager").AddComponent<GameManager>();
		var ui = new GameObject("InGameUI").AddComponent<InGameUI>();
		ui.multiplierController = new GameObject("Multiplier").AddComponent<MultiplierTextController>();
		ui.multiplierController.oncomingText = new MultiplierTextController.OncomingText();
		ui.multiplierController.highSpeedText = new MultiplierTextController.HighSpeedText();
		ui.multiplierController.multiplierText = new MultiplierTextController.MultiplierText[0];
		// Both fields are non-public, so each gets its own Text and Image set through reflection.
		foreach (var field in new[] { "gemText", "timerText" })
		{
			var shown = new MultiplierTextController.ImageText { text = new GameObject().AddComponent<Text>(), GemImage = new GameObject().AddComponent<Image>() };
			typeof(MultiplierTextController).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ui.multiplierController, shown);
		}
		var gates = new GameObject("Gates").AddComponent<GateController>();
		gates.Gate = new GameObject("Gate");
		typeof(GateController).GetField("inGameUI", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gates, ui);
		EngineLoop.EndLoad();
		EngineLoop.Step(0.02f);
		game.CurrentGameType = GameManager.GameType.TimeAttack;
		gates.OnStart();
		var gateZ = typeof(GateController).GetField("gateZ", BindingFlags.NonPublic | BindingFlags.Instance);
		// Each pass moves just past the current gate at z + 1; the gem total must stay 10 for
		// gates one to nine and reach 11 on the tenth, and the next gate must then lie more than
		// 1500 beyond.
		for (int i = 1; i <= 10; i++)
		{
			float z = (float)gateZ.GetValue(gates);
			Assert.Equal(i < 10 ? 10 : 11, Gems(() => gates.OnUpdate(z + 1)) );
			gates.OnUpdate(z + 25);
			Assert.True((float)gateZ.GetValue(gates) > z + 1500);
		}
	}

	/// <summary>
	/// Runs the action first and then reads PlayerData.Gems, so the caller sees the total after the
	/// update.
	/// </summary>
	static int Gems(System.Action act) { act(); return PlayerData.Gems; }
}
