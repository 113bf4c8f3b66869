/*
 * Each test builds a command script from the RaceJobTests step constants, runs it in a new Player
 * process through Host.Run, and reads the dumps printed by each show command with Shows, Line,
 * Number and CarLine. A prefs path carries progress from one run to the next, so a second launch
 * on the same path checks what was saved. Tests that spend coins start from Rich, which plays
 * fifteen races once and hands each caller its own copy. Coin checks on that profile compare
 * against the count read from an earlier dump, not a fixed total.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Host;

/// <summary>The garage, its cars, colours, wheels, decals and upgrades.</summary>
public class GarageJobTests
{
	/// <summary>
	/// Set by the first Rich call; later calls only copy the file it names.
	/// </summary>
	static string richPrefs;

	/// <summary>A fresh copy of the progress of a player who has raced fifteen times and holds a few thousand coins.</summary>
	static string Rich()
	{
		// A second caller waits here until the fifteen races are done, so the profile is built
		// once.
		lock (typeof(GarageJobTests))
		{
			if (richPrefs == null)
			{
				richPrefs = Returning();
				// One race: steer between lanes at speed, wait, tilt right briefly, wait again,
				// close the popups and play again; the next copy's Go then taps out of the car
				// picker.
				string race = RaceJobTests.Go + RaceJobTests.BetweenLanes + RaceJobTests.Speed + "wait 60\ntilt 0.3\nframes 12\ntilt 0\nwait 30\n"
					+ "tap PopupPanel.NoButton\ntap HouseAds.PopDown\nwait 1\ntap GameOverMenu.PlayAgainOnClick\n";
				Host.Run("tap DailyRewardsMenu.Collect 0\n" + RaceJobTests.Garage + string.Concat(Enumerable.Repeat(race, 15)), richPrefs);
			}
			// Each test gets a new path, so its purchases never reach the shared profile.
			string copy = Host.NewPrefs();
			File.Copy(richPrefs, copy);
			return copy;
		}
	}

	[Fact]
	public void BrowsingWrapsAndShowsEachCarsPrice()
	{
		string right = "tap CarColourPickerMenu.CycleRight\n";
		// Dumps: [0] on arrival, [1] one step left, [2] one step right, [3] thirteen more right,
		// [4] three more, [5] one more.
		var shows = Shows(Host.Run(RaceJobTests.Garage + "show\ntap CarColourPickerMenu.CycleLeft\nshow\n" + right + "show\n"
			+ string.Concat(Enumerable.Repeat(right, 13)) + "show\n" + right + right + right + "show\n" + right + "show\n", Returning()));
		Assert.StartsWith("car: Car1(Clone) wheels: Wheel1(Clone)", CarLine(shows[0]));
		Assert.Contains("with mirror on Plinth(Clone)", CarLine(shows[0]));
		Assert.DoesNotContain("carPadlock", shows[0]);
		// One step left from Car1 lands on Car25, so browsing wraps from the first car to the
		// last.
		Assert.StartsWith("car: Car25(Clone)", CarLine(shows[1]));
		Assert.Contains("carPadlock", shows[1]);
		Assert.Contains("carPurchaseCoin", shows[1]);
		Assert.Equal("1,000,000", Line(shows[1], "carPurchaseText"));
		Assert.StartsWith("car: Car1(Clone)", CarLine(shows[2]));
		// Thirteen steps right from Car1 reach Car14, and four more reach Car18, so Car15 and
		// Car16 are passed without a dump.
		Assert.StartsWith("car: Car14(Clone)", CarLine(shows[3]));
		Assert.Equal("$10.99", Line(shows[3], "carPurchaseText"));
		Assert.Contains("carPurchaseCash", shows[3]);
		Assert.StartsWith("car: Car17(Clone)", CarLine(shows[4]));
		Assert.Equal("300", Line(shows[4], "carPurchaseText"));
		Assert.Contains("carPurchaseGem", shows[4]);
		Assert.StartsWith("car: Car18(Clone)", CarLine(shows[5]));
		Assert.Equal("Info", Line(shows[5], "carPurchaseText"));
	}

	[Fact]
	public void CarsAreBoughtWithCoinsAndOtherwiseSentToTheStore()
	{
		string right = "tap CarColourPickerMenu.CycleRight\n";
		// Car2, Car14 and Car18 each get an UnlockCar tap; the popup's OK is tapped before
		// browsing on.
		string output = Host.Run(RaceJobTests.Garage + right + "tap CarColourPickCars.UnlockCar\nshow\ntap PopupPanel.OKButton\nwait 1\n"
			+ string.Concat(Enumerable.Repeat(right, 12)) + "tap CarColourPickCars.UnlockCar\nshow\n" + right + right + right + right
			+ "tap CarColourPickCars.UnlockCar\nshow", Returning());
		var shows = Shows(output);
		// The profile holds 0 coins, so the shortfall of 2,000 is Car2's full price, the same sum
		// taken on the rich profile below.
		Assert.Contains("popup: Can't Afford :'( | You need 2,000 more coins to buy this, would you like to buy 20,000 coins for $1.99", shows[0]);
		Assert.Equal("0", Line(shows[0], "coinText"));
		Assert.Contains("[store] purchase of trafficcoin1 not completed: unpaid", output);
		Assert.Contains("[store] purchase of trafficcar14 not completed: unpaid", output);
		Assert.Contains("carPadlock", shows[1]);
		Assert.StartsWith("screen: ResourcePackPopup", shows[2]);

		string prefs = Rich();
		shows = Shows(Host.Run(RaceJobTests.Garage + "show\n" + right + "tap CarColourPickCars.UnlockCar\nshow\ntap CarColourPickerMenu.BackOnClick\nshow", prefs));
		int coins = Number(shows[0], "coinText");
		// Worked: a dump reading 5,300 must read 3,300 after the purchase.
		Assert.Equal((coins - 2000).ToString("N0"), Line(shows[1], "coinText"));
		Assert.DoesNotContain("carPadlock", shows[1]);
		Assert.StartsWith("car: Car2(Clone)", CarLine(shows[2]));
		// The first show comes before the garage is opened yet already finds Car2 on display, so
		// the choice was saved.
		shows = Shows(Host.Run("show\n" + RaceJobTests.Garage + RaceJobTests.Go + "show", prefs));
		Assert.StartsWith("car: Car2(Clone)", CarLine(shows[0]));
		Assert.Contains("race: car Car2(Clone)", shows[1]);
	}

	[Fact]
	public void ColoursPreviewAndLockedOnesAreBought()
	{
		string prefs = Rich();
		// Dumps: [0] previewing Swatch3, [1] on Swatch2, [2] after buying Swatch3, [3] after a
		// custom colour is picked at mouse 10 20 and saved, [4] after buying that colour.
		var shows = Shows(Host.Run(RaceJobTests.Garage + "tap Swatch3\nshow\ntap Swatch2\nshow\ntap Swatch3\ntap CarColourPickCars.PurchaseColor\nshow\n"
			+ "tap Swatch7\nmouse 10 20\ntap ColorPicker.ChangeColour\ntap CarColourPickCars.SaveColour\nshow\ntap CarColourPickCars.PurchaseColorCustom 7\nshow", prefs));
		Assert.Contains("paint: RGBA(0.000, 0.000, 1.000, 1.000)", CarLine(shows[0]));
		Assert.Contains("[colorPurchaseButton]", shows[0]);
		Assert.Equal("200", Line(shows[0], "colourPrice"));
		// The multiline pattern ties the Padlock line to Swatch3's entry, so a padlock elsewhere
		// in the dump cannot satisfy it.
		Assert.Matches(@"\[x\] Swatch3\n\s+Colour: fill 1.00\n\s+Padlock", shows[0]);
		Assert.Contains("paint: RGBA(1.000, 0.000, 0.000, 1.000)", CarLine(shows[1]));
		Assert.DoesNotContain("[colorPurchaseButton]", shows[1]);
		Assert.Equal((Number(shows[1], "coinText") - 200).ToString("N0"), Line(shows[2], "coinText"));
		Assert.DoesNotMatch(@"Swatch3\n\s+Colour: fill 1.00\n\s+Padlock", shows[2]);
		Assert.Contains("paint: RGBA(0.000, 0.000, 1.000, 1.000)", CarLine(shows[2]));
		Assert.Contains("ColourPallete", shows[3]);
		Assert.Contains("paint: RGBA(0.541, 0.588, 0.459, 1.000)", CarLine(shows[3]));
		Assert.Contains("Rainbow", shows[3]);
		Assert.DoesNotContain("Rainbow", shows[4]);
		Assert.Equal((Number(shows[3], "coinText") - 500).ToString("N0"), Line(shows[4], "coinText"));
		Assert.Contains("paint: RGBA(0.541, 0.588, 0.459, 1.000)", CarLine(Shows(Host.Run("show", prefs))[0]));
	}

	[Fact]
	public void WheelsAreFittedAndLockedOnesBought()
	{
		string prefs = Rich();
		var shows = Shows(Host.Run(RaceJobTests.Garage + "tap WheelsTab\ntap Wheel2\nshow\ntap CarColourPickCars.PurchaseWheel\nshow\ntap Wheel1\ntap Wheel2\nshow", prefs));
		Assert.StartsWith("car: Car1(Clone) wheels: Wheel2(Clone), Wheel2(Clone), Wheel2(Clone), Wheel2(Clone)", CarLine(shows[0]));
		// The lazy match stops at the first CarColourPickCars; the count plus 4 must be 8, so
		// exactly four Wheel2 entries lie in that stretch.
		Assert.Equal(8, Regex.Matches(Regex.Match(shows[0], "GarageStand(.|\n)*?CarColourPickCars").Value, "Wheel2").Count + 4);
		Assert.Contains("[wheelPurchaseButton]", shows[0]);
		Assert.Equal("300", Line(shows[0], "wheelPrice"));
		Assert.Matches(@"\[x\] Wheel2\n\s+Padlock", shows[0]);
		Assert.DoesNotContain("[wheelPurchaseButton]", shows[1]);
		Assert.Equal((Number(shows[0], "coinText") - 300).ToString("N0"), Line(shows[1], "coinText"));
		Assert.DoesNotMatch(@"Wheel2\n\s+Padlock", shows[2]);
		Assert.StartsWith("car: Car1(Clone) wheels: Wheel2(Clone)", CarLine(Shows(Host.Run("show", prefs))[0]));
	}

	[Fact]
	public void RoofDecalsGoOnTheRoofAndLockedOnesAreBought()
	{
		string prefs = Rich();
		// Dumps: [0] previewing Decal0, [1] after buying it, [2] after a second tap takes it off
		// the roof; a third tap refits it before quit, which the next run checks.
		var shows = Shows(Host.Run(RaceJobTests.Garage + "tap DecalsTab\ntap Decal0\nshow\ntap CarColourPickCars.PurchaseRoofDecal\nshow\ntap Decal0\nshow\ntap Decal0\nquit", prefs));
		Assert.Contains("roof decal: Decal0", CarLine(shows[0]));
		Assert.Contains("[decalPurchaseButton]", shows[0]);
		Assert.Equal("250", Line(shows[0], "decalPrice"));
		Assert.DoesNotContain("[decalPurchaseButton]", shows[1]);
		Assert.Equal((Number(shows[0], "coinText") - 250).ToString("N0"), Line(shows[1], "coinText"));
		Assert.DoesNotContain("roof decal", CarLine(shows[2]));
		Assert.Contains("roof decal: Decal0", CarLine(Shows(Host.Run(RaceJobTests.Garage + "show", prefs))[0]));
	}

	[Fact]
	public void UpgradesRaiseTheBarsUpToMaxAndTheRaceDrivesWithThem()
	{
		string prefs = Rich();
		string up = "tap CarUpgrades.PowerUpOnClick\n";
		// Dumps: [0] on the Upgrades tab, [1] after one power upgrade, [2] after three, [3] after
		// a handling tap on the next car, [4] 25 seconds into a race on the upgraded car.
		var shows = Shows(Host.Run(RaceJobTests.Garage + "tap UpgradesTab\nshow\n" + up + "show\n" + up + up + "show\n"
			+ "tap CarColourPickerMenu.CycleRight\n" + "tap CarUpgrades.HandlingUpOnClick\nshow\ntap CarColourPickerMenu.CycleLeft\n"
			+ RaceJobTests.Go + RaceJobTests.BetweenLanes + "tap PlayerCarController.Accelerate\nwait 25\nshow", prefs));
		Assert.Equal("fill 0.46", Line(shows[0], "powerFill"));
		Assert.Equal("500", Line(shows[0], "PowerPrice"));
		Assert.Equal("fill 0.51", Line(shows[1], "powerFill"));
		Assert.Equal("1000", Line(shows[1], "PowerPrice"));
		Assert.Equal((Number(shows[0], "coinText") - 500).ToString("N0"), Line(shows[1], "coinText"));
		Assert.Equal("fill 0.61", Line(shows[2], "powerFill"));
		Assert.Equal("MAX", Line(shows[2], "PowerPrice"));
		// Worked: 500, then 1000, then by the total of 3500 a third step of 2000, after which the
		// price reads MAX.
		Assert.Equal((Number(shows[0], "coinText") - 3500).ToString("N0"), Line(shows[2], "coinText"));
		Assert.Equal(Line(shows[2], "coinText"), Line(shows[3], "coinText"));
		Assert.True(Car(shows[4], "speed") > 1.2f);
	}

	[Fact]
	public void TabsShowTheirPanelAndTheStandTurnsAndFreeCoinsHaveNoVideo()
	{
		// Dumps: [0] on arrival, [1] after a drag, [2] on Wheels, [3] on Upgrades via Decals, [4]
		// after asking for free coins, [5] after asking again, [6] after the OK and Escape.
		var shows = Shows(Host.Run("tap DailyRewardsMenu.Collect 0\n" + RaceJobTests.Garage + "show\ndrag 0.5 0\nwait 1\nshow\ntap WheelsTab\nshow\ntap DecalsTab\ntap UpgradesTab\nshow\n"
			+ "tap CarColourPickerMenu.FreeCoinOnClick\nshow\nwait 1\ntap PopupPanel.OKButton\ntap CarColourPickerMenu.FreeCoinOnClick\nwait 1\nshow\n"
			+ "tap PopupPanel.OKButton\nwait 1\nkey Escape\nshow", Returning()));
		string[] menus = { "colourMenu", "wheelMenu", "decalMenu", "upgradesMenu" };
		// The indent and line end match only a whole entry line, so just the open tab's panel may
		// appear that way.
		Assert.Equal(new[] { "colourMenu" }, menus.Where(m => shows[0].Contains("    " + m + "\n")));
		Assert.NotEqual(Regex.Match(shows[0], "turned -?[0-9]+").Value, Regex.Match(shows[1], "turned -?[0-9]+").Value);
		Assert.Equal(new[] { "wheelMenu" }, menus.Where(m => shows[2].Contains("    " + m + "\n")));
		Assert.Equal(new[] { "upgradesMenu" }, menus.Where(m => shows[3].Contains("    " + m + "\n")));
		Assert.Contains("popup: VIDEO ADVERT | No Video Available, please try again later.", shows[4]);
		// Asked again while the first closes: the new popup stays open.
		Assert.Contains("popup: VIDEO ADVERT", shows[5]);
		Assert.StartsWith("screen: MainMenu", shows[6]);
	}
}
