/*
 * Unit tests that drive game classes directly in one process: saved integer checks, a new player's
 * balances, traffic lane changes, player steering against a car beside it, the daily bonus across
 * a culture change, car upgrades and selection, the can't-afford popup and a coin purchase.
 * Parallel test runs are turned off for the assembly because these tests share static state:
 * PlayerPrefs, GameManager.Instance, Input values, the current culture and a static popup.
 * RuleTests and CarDataRuleTests call PlayerPrefs.UseFile(null) in their constructors, and
 * PurchaseRuleTests calls it inside its test, so that each test starts from empty saved data.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
	public RuleTests()
	{
		// xUnit builds a new instance for each fact, so this runs before every test; the
		// new-player test expects 10 gems and 0 coins, which only holds with nothing saved.
		PlayerPrefs.UseFile(null);
	}

	[Fact]
	public void SecureIntReadsBackAndFallsBackWhenItsCheckDoesNotMatch()
	{
		PlayerData.SetIntSecure("Coins", 1234);
		Assert.Equal(1234, PlayerData.GetIntSecure("Coins", 7));

		// Writes 99999 straight under the key ScrambleStringFlip makes from "Coins", without going
		// through SetIntSecure, so the stored check no longer fits the value and the read falls
		// back to its default: 7 when one is passed, 0 when none is.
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

	[Fact]
	public void TrafficChangesLaneOnlyWhereNoCarRunsBesideItFromRearToFront()
	{
		// A GameManager instance is set before the truck is built and left disabled, as the test
		// drives the truck itself through OnUpdate and EngineLoop.Step.
		GameManager.Instance = new GameObject("GameManager").AddComponent<GameManager>();
		GameManager.Instance.enabled = false;
		var go = new GameObject("Truck");
		go.transform.position = new Vector3(1.6f, 0, 100);
		var truck = go.AddComponent<Car>();
		truck.CarBody = truck.CarBodyForRotation = truck.CarBodyForLean = go.transform;
		// Read as full sizes centred on the position, a length of 8 puts the truck from z 96 to
		// 104; a 4.4-long sedan at z 104 covers 101.8 to 106.2 and overlaps it, while one at 107
		// starts at 104.8, just clear of its front.
		truck.Extents = new Vector3(2.1f, 2.6f, 8);
		truck.ForwardVector = Vector3.forward;
		truck.Wheels = new Transform[0];
		truck.CurrentLane = 2;
		var controller = go.AddComponent<CarController>();
		controller.CarToControl = truck;
		// The cars beside the truck are bare BoxColliders with no Car component, so the lane check
		// is expected to find them by collider alone.
		var beside = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			var box = new GameObject("Sedan").AddComponent<BoxCollider>();
			box.size = new Vector3(2, 1.4f, 4.4f);
			beside[i] = box.transform;
		}
		void SedansAt(float z)
		{
			beside[0].position = new Vector3(-2.4f, 0, z);
			// Both sedans are 4 units from the truck's x of 1.6, one lane over on each side, so
			// neither direction is free while they overlap it.
			beside[1].position = new Vector3(5.6f, 0, z);
		}

		// Sedans beside the truck's front half in both lanes: it stays.
		SedansAt(104);
		// ShouldChangeLane is a request that is set again before each OnUpdate; IsChangingLane
		// shows whether the request was taken up.
		truck.ShouldChangeLane = true;
		controller.OnUpdate();
		Assert.False(truck.IsChangingLane);

		// Sedans just ahead of its front: the lane is free.
		SedansAt(107);
		truck.ShouldChangeLane = true;
		controller.OnUpdate();
		Assert.True(truck.IsChangingLane);

		// A car moves in beside it before it has moved: the change is called off, and it may try again.
		SedansAt(104);
		// One 1/60 s step with a sedan back beside the truck is enough to call the change off
		// before the truck has moved, so CurrentLane is still 2.
		EngineLoop.Step(1 / 60f);
		Assert.False(truck.IsChangingLane);
		Assert.Equal(2, truck.CurrentLane);

		// One moves in after a second: the truck goes back, and it is in its old lane again.
		SedansAt(107);
		truck.ShouldChangeLane = true;
		controller.OnUpdate();
		for (int i = 0; i < 60; i++) EngineLoop.Step(1 / 60f);
		SedansAt(104);
		// Steps up to 600 more frames, ten seconds, until the change ends; the truck must then be
		// back at x 1.6 to three decimals and in lane 2.
		for (int i = 0; i < 600 && truck.IsChangingLane; i++) EngineLoop.Step(1 / 60f);
		Assert.False(truck.IsChangingLane);
		Assert.Equal(1.6f, go.transform.position.x, 3);
		Assert.Equal(2, truck.CurrentLane);
	}

	[Fact]
	public void SteeringTowardACarBesideThePlayerIsBlockedAndKeysAddToTheTilt()
	{
		var go = new GameObject("Player");
		go.transform.position = new Vector3(1.6f, 0, 100);
		var car = go.AddComponent<PlayerCar>();
		car.CarBody = go.transform;
		car.Extents = new Vector3(2, 1.4f, 4.4f);
		var controller = go.AddComponent<PlayerCarController>();
		controller.CarToControl = car;
		var sedan = new GameObject("Sedan");
		// The sedan sits 2 units left of the player, x -0.4 against 1.6, at the same z and with
		// the same extents.
		sedan.transform.position = new Vector3(-0.4f, 0, 100);
		var other = sedan.AddComponent<Car>();
		other.CarBody = sedan.transform;
		other.Extents = car.Extents;
		for (int i = 0; i < 30; i++) EngineLoop.Step(1 / 60f);
		try
		{
			// Pressed against a sedan on its left: tilting left leans nowhere, tilting right still steers.
			controller.HittingCar(sedan.AddComponent<BoxCollider>());
			Input.acceleration = new Vector3(-0.3f, 0, 0);
			controller.SetLean();
			// A tilt of 0.3 is expected to give the full lean of 1 to the right, while the same
			// tilt toward the sedan gives 0.
			Assert.Equal(0f, car.lean);
			Input.acceleration = new Vector3(0.3f, 0, 0);
			controller.SetLean();
			Assert.Equal(1f, car.lean);

			// The keys steer with the phone held level.
			Input.acceleration = Vector3.zero;
			// With zero tilt, a Horizontal axis of 0.5 is expected to give a lean of exactly 0.5.
			Input.SetAxis("Horizontal", 0.5f);
			controller.SetLean();
			Assert.Equal(0.5f, car.lean);
		}
		finally
		{
			// Input values and the two objects outlive this test, so they are reset and destroyed
			// even when an assertion fails.
			Input.acceleration = Vector3.zero;
			Input.SetAxis("Horizontal", 0);
			Object.DestroyImmediate(sedan);
			Object.DestroyImmediate(go);
		}
	}

	[Fact]
	public void DailyBonusDatesAreReadBackAfterTheLanguageChanges()
	{
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		try
		{
			// The menu is made while the culture is Korean and checked after it is switched to US
			// English; TimeCheck must not throw, and the streak must still be at day 0.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ko-KR");
			var menu = new GameObject("DailyBonus").AddComponent<DailyRewardsMenu>();
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			Assert.Null(Record.Exception(() => menu.TimeCheck()));
			Assert.Equal(0, menu.GetCurrentDayIntoStreak());
		}
		finally
		{
			// CurrentCulture belongs to the running thread, so it is put back for the tests that
			// follow.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}
}

public class CarDataRuleTests
{
	public CarDataRuleTests()
	{
		PlayerPrefs.UseFile(null);
	}

	[Fact]
	public void UpgradesStopAtTheLastTier()
	{
		var car = CarData.GetDataForID(7);
		Assert.True(car.UpgradeMaxSpeed());
		Assert.True(car.UpgradeMaxSpeed());
		Assert.True(car.UpgradeMaxSpeed());
		// Car 7 takes three max-speed upgrades; the fourth returns false and the position stays at
		// 3, whose percentage is then the one reported.
		Assert.False(car.UpgradeMaxSpeed());
		Assert.Equal(3, car.GetMaxSpeedArrayPos());
		Assert.Equal(car.MaxSpeedPercentages[3], car.GetMaxSpeedPercentage());
	}

	[Fact]
	public void ALockedWheelDoesNotSelectTheCar()
	{
		PlayerData.CarSelected = 0;
		var car = CarData.GetDataForID(7);
		// Wheel 2 is expected to be locked, so choosing car 7 with it leaves CarSelected at 0,
		// while wheel 0 selects the car.
		car.SetAsSelected(2);
		Assert.Equal(0, PlayerData.CarSelected);
		car.SetAsSelected(0);
		Assert.Equal(7, PlayerData.CarSelected);
	}
}

public class IAPPopupRuleTests
{
	static PopupPanel popup;

	public IAPPopupRuleTests()
	{
		// The popup is kept in a static field because each theory case gets a new instance; ??
		// builds it only for the first case, and the later cases reuse it.
		popup = popup ?? MakePopup();
	}

	static PopupPanel MakePopup()
	{
		var go = new GameObject("PopupPanel");
		var p = go.AddComponent<PopupPanel>();
		p.ModalPanelObject = new GameObject("Modal");
		p.Title = p.ModalPanelObject.AddComponent<UnityEngine.UI.Text>();
		p.Description = new GameObject("Description").AddComponent<UnityEngine.UI.Text>();
		p.IconImage = new GameObject("Icon").AddComponent<UnityEngine.UI.Image>();
		p.YesButton = new GameObject("Yes").AddComponent<UnityEngine.UI.Button>();
		p.NoButton = new GameObject("No").AddComponent<UnityEngine.UI.Button>();
		p.OKButton = new GameObject("OK").AddComponent<UnityEngine.UI.Button>();
		// tweenScale is a private instance field of PopupPanel, so it is set by reflection to a
		// TweenScale on the same object.
		typeof(PopupPanel).GetField("tweenScale", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(p, go.AddComponent<TweenScale>());
		return p;
	}

	/// <summary>
	/// With 0 coins, a shortfall of 30,000 expects the 60,000-coin pack at $4.99, and one of
	/// 2,000,000 expects the 1,500,000 pack at $74.99, so the largest pack is offered when none
	/// covers the need; 100 gems against 10 held expects the 150-gem pack.
	/// </summary>
	[Theory]
	[InlineData(30000, 0, 0, 10, "buy 60,000 coins for $4.99")]
	[InlineData(2000000, 0, 0, 10, "buy 1,500,000 coins for $74.99")]
	[InlineData(0, 100, 0, 10, "buy 150 gems for ")]
	public void OffersTheSmallestPackThatCoversTheShortfall(int coinCost, int gemCost, int coins, int gems, string offer)
	{
		PlayerData.CoinsToSpend = coins;
		PlayerData.GemsToSpend = gems;
		IAPPopup.ShowPopup(coinCost, gemCost);
		Assert.Contains(offer, popup.Description.text);
		Assert.Equal("Can't Afford :'(", popup.Title.text);
	}
}

public class PurchaseRuleTests
{
	[Fact]
	public void ACompletedCoinPackAddsToTheBalanceAndCountsTheSale()
	{
		PlayerPrefs.UseFile(null);
		PlayerData.Coins = 5000;
		bool told = false;
		AVInAppUnity.Instance.OnPurchaseSuccess += () => told = true;
		// Called before the request so that RequestPurchase completes within the call; starting
		// from 5,000 coins, pack 0 must raise the balance to 25,000, add one to AmountBought and
		// fire OnPurchaseSuccess.
		AVInAppUnity.Instance.CompletePurchasesForTest();
		var pack = AVAppConstants.InAppPurchases[0];
		int before = pack.AmountBought;
		AVInAppUnity.Instance.RequestPurchase(pack);
		Assert.Equal(25000, PlayerData.Coins);
		Assert.Equal(before + 1, pack.AmountBought);
		Assert.True(told);
	}
}
