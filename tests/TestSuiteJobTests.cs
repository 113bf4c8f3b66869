/*
 * Drives the SDK test-suite scene with scripted Host runs. Each script line is either a "gui"
 * press by button label or a "show" that takes a screen snapshot. The tests check both the
 * snapshots and the SDK-tagged log lines in the returned output. Snapshots are indexed in the
 * order the "show" commands appear in the script.
 */
using System.Linq;
using Xunit;
using static Host;

/// <summary>The SDK test suite scene.</summary>
public class TestSuiteJobTests
{
	/// <summary>
	/// Passes null prefs and the "testsuite" scene to Host.Run, returns the full output through the
	/// out parameter for log checks, and returns the snapshots that Shows cuts from it.
	/// </summary>
	static string[] Run(string script, out string output)
	{
		output = Host.Run(script, null, "testsuite");
		return Shows(output);
	}

	[Fact]
	public void TheMainScreenListsTheSdksAndEachScreenReturns()
	{
		var shows = Run("show\ngui Notifications\nshow\ngui Main Menu\nshow", out _);
		string[] sdks = { "AdColony", "Admob", "FacebookAds", "HeyZap", "HouseAds", "GameServices", "IAP'S", "Ratings Manager", "Notifications" };
		// The first snapshot line is skipped, and the rest must be exactly these nine buttons in
		// this order, each indented two spaces; Trim drops the trailing newline so no empty entry
		// follows the last button.
		Assert.Equal(sdks.Select(s => "  button: " + s), shows[0].Trim('\n').Split('\n').Skip(1));
		Assert.Contains("label: NOTIFICATIONS", shows[1]);
		// Going back from Notifications via Main Menu must rebuild the main screen identically, so
		// whole snapshots are compared.
		Assert.Equal(shows[0], shows[2]);
	}

	[Fact]
	public void VideoNetworksSetUpAndAskForAds()
	{
		// The first AdColony "Show Video" press comes before Init and must fail with "no button
		// Show Video", so only the press after Init reaches the network.
		var shows = Run("gui AdColony\ngui Show Video\ngui Init\nshow\ngui Show Video\ngui Main Menu\ngui HeyZap\ngui Init\ngui Show Video\nshow\ngui Main Menu\n"
			+ "gui FacebookAds\ngui Init\ngui Show Advert\nshow", out string output);
		Assert.Contains("label: Setup complete", shows[0]);
		Assert.Contains("button: Show Video", shows[0]);
		// Init has to replace itself with the Show Video button once setup completes.
		Assert.DoesNotContain("button: Init", shows[0]);
		Assert.Contains("no button Show Video", output);
		// Splitting on the message gives one more piece than there are occurrences, so two pieces
		// means exactly one request.
		Assert.Equal(1, output.Split("[adcolony] video requested").Length - 1);
		Assert.Contains("[heyzap] video requested", output);
		Assert.Contains("[facebookads] interstitial requested", output);
		// The Facebook label carries a clock time, so only its shape is matched.
		Assert.Matches(@"label: ad display request at \d+:\d\d:\d\d", shows[2]);
	}

	[Fact]
	public void AdmobAndHouseAdsShowTheirAdverts()
	{
		// The snapshots are taken in this order: Admob after Init Adverts, HouseAds after Init
		// Adverts, after Show Advert, after Hide Advert, and the main menu after leaving.
		var shows = Run("gui Admob\ngui Init Adverts\nshow\ngui Show Interstitial\ngui Main Menu\ngui HouseAds\ngui Init Adverts\nshow\ngui Show Advert\nshow\n"
			+ "gui Hide Advert\nshow\ngui Main Menu\nshow", out string output);
		Assert.Contains("button: Show Banner", shows[0]);
		Assert.Contains("[admob] interstitials created", output);
		Assert.Contains("[admob] interstitial requested", output);
		Assert.Contains("label: Ads Fetched", shows[1]);
		Assert.Contains("advert: Quad shows house ad Interstitial", shows[2]);
		Assert.DoesNotContain("advert:", shows[3]);
		Assert.DoesNotContain("advert:", shows[4]);
	}

	[Fact]
	public void GameServicesSignInAndCountTheScore()
	{
		// Two Increase Score presses while signed in must give a score of 2, and Sign Out must
		// bring the Sign In button back.
		var shows = Run("gui GameServices\ngui Sign In\ngui Increase Score\ngui Increase Score\nshow\ngui Sign Out\nshow", out string output);
		Assert.Contains("label: Current score:2", shows[0]);
		Assert.Contains("button: Show Leaderboards", shows[0]);
		Assert.Contains("button: Sign In", shows[1]);
		Assert.Contains("[games] signed in", output);
	}

	[Fact]
	public void IapsListTheItemsThatStayUnbought()
	{
		// The purchase reaches the store but is logged as unpaid, so the button stays and the
		// amount remains 0.
		var shows = Run("gui IAP'S\ngui Request Prices\ngui Restore Purchases\ngui Purchase 25 Gems\nshow", out string output);
		Assert.Contains("button: Purchase 25 Gems", shows[0]);
		Assert.Contains("label: 25 Gems, Price $3.99 , amount:0", shows[0]);
		Assert.Contains("[store] purchase of trafficgem1 not completed: unpaid", output);
		Assert.Contains("[store] restore requested", output);
	}

	[Fact]
	public void RatingsAndNotificationsReachThePhone()
	{
		Run("gui Ratings Manager\ngui Open To Rate\ngui Open Email\ngui Share\ngui Main Menu\ngui Notifications\ngui Cancel\ngui Set for 2 mins", out string output);
		Assert.Contains("[phone] open market://details?id=com.torriro.trafficracing", output);
		Assert.Contains("[phone] e-mail to tester@example.com: The shared code email button works - it really does", output);
		// The cancel must be logged immediately before the new reminder; "2 mins" is logged as
		// 2/60 h, printed as 0.03 h.
		Assert.Contains("[phone] reminders cancelled\n[phone] reminder 0 in 0.03 h: Test title - test contents", output);
	}
}
