// The game scene, as Unity's scene file would hold it: one object per manager and screen, the
// references wired, placeholder art, and the prefabs the code loads registered with Resources.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

static class GameScene
{
	/// <summary>The values Unity's inspector holds, in one place.</summary>
	static class Inspector
	{
		/// <summary>
		/// These counts size every garage list, and Items and Rows run an index from 0 to count - 1
		/// into the matching price arrays below. Each array must therefore be at least this long,
		/// or the index throws; WheelCoins and WheelGems have 10 entries for Wheels = 10, the
		/// colour arrays 8 and the decal arrays 6.
		/// </summary>
		public const int Cars = 25, Wheels = 10, Colours = 8, Decals = 6;
		/// <summary>
		/// Indexed by wheel id, which is 0-based while the wheel's object name is 1-based. For
		/// example, id 8 (named Wheel9) costs 0 coins and 50 gems.
		/// </summary>
		public static readonly int[] WheelCoins = { 0, 300, 600, 1000, 2000, 4000, 8000, 15000, 0, 0 };
		public static readonly int[] WheelGems = { 0, 0, 0, 0, 0, 0, 0, 0, 50, 100 };
		public static readonly int[] ColourCoins = { 0, 0, 0, 200, 400, 600, 800, 500 };
		public static readonly int[] ColourGems = { 0, 0, 0, 0, 0, 0, 0, 0 };
		public static readonly int[] DecalCoins = { 250, 500, 1000, 2000, 4000, 0 };
		public static readonly int[] DecalGems = { 0, 0, 0, 0, 0, 50 };
		/// <summary>
		/// One tint per colour circle, by index. Garage gives the last index (Colours - 1 = 7) a
		/// Rainbow object instead of a padlock.
		/// </summary>
		public static readonly Color[] Swatches = { Color.black, Color.white, Color.red, Color.blue, Color.green, Color.yellow, Color.cyan, Color.white };
		// Time-of-day unlocks per area (Grass, Desert, City, Snow): day, afternoon, night.
		public static readonly bool[][] AlwaysUnlocked = { new[] { true, true, true, true }, new[] { true, false, false, false }, new[] { false, false, false, false } };
		/// <summary>
		/// Rows are time of day and columns are area, read as [time][area]. For example,
		/// AreaCoins[1][2] is 10000 coins for the City in the afternoon. Menus hands row i to the
		/// TimeOfDay with ID i.
		/// </summary>
		public static readonly int[][] AreaCoins = { new[] { 0, 0, 0, 0 }, new[] { 0, 5000, 10000, 15000 }, new[] { 20, 10000, 20000, 30000 } };
		public static readonly int[][] AreaGems = { new[] { 0, 0, 0, 0 }, new[] { 0, 1, 2, 3 }, new[] { 1, 2, 4, 6 } };
		/// <summary>
		/// Copied onto each of the player car prefabs in Prefabs.
		/// </summary>
		public const float CarMinSpeed = 0.5f, CarStartSpeed = 0.6f, CarDecelleration = 0.05f;
		// Distance is z over this (units per mile at 60 units a second for 100 mph); near misses score above 60 mph.
		public const float UnitsPerMile = 2160f, NearMissMinSpeed = 0.6f, ComboResetSeconds = 3f;
		public const int NearMissScore = 50;
		/// <summary>
		/// The same range is used for both same-way and oncoming traffic on both traffic prefabs.
		/// </summary>
		public const float AiMinSpeed = 0.35f, AiMaxSpeed = 0.6f;
		public const int RoadPiecesAhead = 6;
		/// <summary>
		/// RoadSpacing is the gap between consecutive road pieces. A piece whose position falls
		/// this far behind the car is despawned.
		/// </summary>
		public const float RoadSpacing = 100f, RoadDespawnBehind = -150f;
		public const float LoaderSeconds = 2f;
		/// <summary>
		/// Spawn windows in distance ahead of the car. Oncoming traffic starts further out (200 to
		/// 300) than same-way traffic (60 to 120).
		/// </summary>
		public const int SpawnAheadMin = 60, SpawnAheadMax = 120, OncomingAheadMin = 200, OncomingAheadMax = 300;
		/// <summary>
		/// Field-of-view angles: the normal view, the view at high speed and the view while
		/// boosting. The view widens from 60 to 75 to 80.
		/// </summary>
		public const float NosFillSeconds = 5f, FieldOfView = 60f, HighSpeedFieldOfView = 75f, BoostFieldOfView = 80f;
	}

	/// <summary>
	/// Prefabs sets these, and Build (the gate controller) and Garage (the plinth) read them later,
	/// so Prefabs has to run first.
	/// </summary>
	static GameObject gate, plinth;

	public static void Build()
	{
		EngineLoop.BeginLoad();
		// Must come before anything that loads from Resources. The traffic types at the
		// AICarSpawner line are loaded from the Traffic paths registered inside Prefabs.
		Prefabs();

		var camGo = Obj("FollowCamera");
		camGo.tag = "MainCamera";
		var cam = camGo.AddComponent<Camera>();
		var follow = camGo.AddComponent<FollowCamForCar>();
		follow.camera = cam;
		// Set names the member as a string, so each name here has to match a member of
		// FollowCamForCar exactly. A renamed field breaks only when this line runs.
		Set(follow, "PositionFromTarget", new Vector3(0, 2.5f, -6.4f));
		Set(follow, "PositionFromTargetHighSpeed", new Vector3(0, 2.8f, -7.5f));
		Set(follow, "PositionFromTargetMainMenu", new Vector3(0, -0.5f, 1.5f));
		Set(follow, "RotationFromTarget", new Vector3(12, 0, 0));
		var radialBlur = camGo.AddComponent<CameraFilterPack_Blur_Radial_Fast>();
		camGo.AddComponent<CameraFilterPack_TV_BrokenGlass>();
		// The blizzard and bloom filters are added disabled, while the radial blur, broken glass
		// and edge detect filters start enabled.
		camGo.AddComponent<CameraFilterPack_Blizzard>().enabled = false;
		camGo.AddComponent<CameraFilterPack_Blur_Bloom>().enabled = false;
		camGo.AddComponent<EdgeDetectEffect>();
		// CameraArray holds only the follow camera. The dash camera lives on its own object and is
		// passed in separately by member name.
		var camControl = Add<CameraController>("CameraController");
		camControl.CameraArray = new[] { camGo };
		Set(camControl, "DashCam", Add<Camera>("DashCam"));

		var music = Obj("MusicCamera");
		music.AddComponent<Camera>();
		music.AddComponent<AudioSource>().loop = true;
		var audio = Add<GameAudioController>("GameAudioController");
		audio.MusicCamera = music.GetComponent<Camera>();
		// Two named crash clips and one bump clip, each one second long.
		audio.CarCrash = new[] { new AudioClip { name = "Crash1", length = 1f }, new AudioClip { name = "Crash2", length = 1f } };
		audio.CarBump = new[] { new AudioClip { name = "Bump1", length = 1f } };
		var audioManager = Add<AudioManager>("AudioManager");
		audioManager.gameObject.AddComponent<AudioSource>();
		Set(audioManager, "AudioCam", music.GetComponent<Camera>());

		Add<CarResourceManager>("CarResourceManager");
		Add<AreaResourceManager>("AreaResourceManager");
		Add<CarLoader>("CarLoader");
		DataLists();

		var game = Add<GameManager>("GameManager");
		var roads = Add<RoadSpawnManager>("RoadSpawnManager");
		roads.MaxRoadSpawn = Inspector.RoadPiecesAhead;
		roads.PoolSize = 3;
		roads.SpacingBetweenPieces = Inspector.RoadSpacing;
		roads.DistanceBehindCarDespawn = Inspector.RoadDespawnBehind;
		var spawner = Add<AICarSpawner>("AICarSpawner");
		// Each traffic prefab registered in Prefabs already carries an AICar, so GetComponent
		// returns that component.
		spawner.AICarTypes = new[] { Resources.Load<GameObject>("Traffic/Sedan").GetComponent<AICar>(), Resources.Load<GameObject>("Traffic/Truck").GetComponent<AICar>() };
		Set(spawner, "MaxSpawnDistance", Inspector.SpawnAheadMax);
		Set(spawner, "MinSpawnDistance", Inspector.SpawnAheadMin);
		Set(spawner, "MaxSpawnDistanceOncoming", Inspector.OncomingAheadMax);
		Set(spawner, "MinSpawnDistanceOncoming", Inspector.OncomingAheadMin);

		var player = Add<PlayerCarController>("PlayerCarController");
		player.camControl = camControl;
		Set(player, "cam", cam);
		Set(player, "radialBlur", radialBlur);
		Set(player, "timeTillNOSFull", Inspector.NosFillSeconds);
		Set(player, "BoostFieldOfView", Inspector.BoostFieldOfView);
		Set(player, "HighSpeedFieldOfView", Inspector.HighSpeedFieldOfView);
		Set(player, "StartFieldOfView", Inspector.FieldOfView);
		// Distance is z divided by 2160. At 100 mph a mile takes 36 seconds, and 36 seconds at 60
		// units a second is 2160 units. So a car at z = 4320 has gone 2 miles.
		Set(player, "distanceTravelledMod", Inspector.UnitsPerMile);
		Set(player, "minSpeedForNearMiss", Inspector.NearMissMinSpeed);
		Set(player, "scorePerNearMiss", Inspector.NearMissScore);
		Set(player, "timeTillMultiplierReset", Inspector.ComboResetSeconds);
		// Both skid mark emitters are separate root objects rather than children of a car.
		player.SkidMarksLeft = Add<Trails.TrailEmitter>("SkidMarksLeft");
		player.SkidMarksRight = Add<Trails.TrailEmitter>("SkidMarksRight");

		var climate = Add<ClimateController>("ClimateController");
		var sun = Add<Light>("Sun");
		var weathers = new Weather[3];
		string[] times = { "Day", "Afternoon", "Night" };
		// One Weather per time of day, in the same Day, Afternoon, Night order as the area menu's
		// TimeOfDay IDs. Index 0 has sun 1 and index 1 has sun 0.6. Index 2 gets sun 0.1, is
		// flagged nightTime and is the only one with SunOn false.
		for (int i = 0; i < 3; i++)
		{
			// Each Weather is a child of the climate object, so it is not a root in the Fill pass
			// below.
			weathers[i] = Add<Weather>(times[i] + "Weather", climate.transform);
			Set(weathers[i], "nightTime", i == 2);
			Set(weathers[i], "sunIntensity", i == 2 ? 0.1f : i == 1 ? 0.6f : 1f);
			Set(weathers[i], "followCam", cam);
			weathers[i].roadSpawnMan = roads;
			weathers[i].SunOn = i != 2;
		}
		Set(climate, "weathers", weathers);
		Set(climate, "sun", sun);

		var gates = Add<GateController>("GateController");
		gates.Gate = gate;

		// Menus builds the two settings screens that the GameObject.Find calls at the end of Build
		// look up by name, so it has to run before them.
		InGame(game, player);
		Menus(game, roads);
		Popups();

		var loader = Add<FakeLoader>("LoadingOverlay");
		Set(loader, "timeToShowFor", Inspector.LoaderSeconds);

		// The scene list is copied first, so the loop walks a fixed snapshot. Only objects without
		// a parent are passed to Fill.
		foreach (var go in new List<GameObject>(EngineLoop.SceneObjects())) if (go.transform.parent == null) Fill(go);
		// MenuManager is created after the pass over root objects, so it is filled on its own on
		// the next line.
		var menus = Add<MenuManager>("MenuManager");
		Fill(menus.gameObject);
		// GameObject.Find matches by name. These lookups depend on the names passed to Settings in
		// Menus, and a renamed screen gives null here and throws on GetComponent.
		menus.InGameSettings = GameObject.Find("InGameSettings").GetComponent<InGameSettingsMenu>();
		menus.HomeSettings = GameObject.Find("HomeSettings").GetComponent<InGameSettingsMenu>();
		EngineLoop.EndLoad();
	}

	/// <summary>Cars, wheels, traffic, road tiles, the gate and the plinth: blank art with the parts the code reads.</summary>
	static void Prefabs()
	{
		// Car numbers are 1-based, so the prefabs are registered as Cars/PlayerCars/Car1 up to
		// Car25.
		for (int i = 1; i <= Inspector.Cars; i++)
		{
			var car = Obj("Car" + i);
			var body = Obj("Body", car.transform);
			var pc = car.AddComponent<PlayerCar>();
			var box = car.AddComponent<BoxCollider>();
			box.size = new Vector3(1.8f, 1.4f, 4.4f);
			// The collider is a trigger sized to the car body, and a Rigidbody is added alongside
			// it.
			box.isTrigger = true;
			car.AddComponent<Rigidbody>();
			pc.CarBody = car.transform;
			pc.CarBodyForRotation = body.transform;
			pc.CarBodyForLean = Obj("Lean", body.transform).transform;
			// The wheel mounts come in front-left, front-right, rear-left, rear-right order.
			// Wheels gets four empty slots, which Program's Print reports as "none" until a wheel
			// is put in.
			pc.WheelParents = new Transform[4];
			string[] corners = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };
			for (int w = 0; w < 4; w++) pc.WheelParents[w] = Obj(corners[w], body.transform).transform;
			pc.Wheels = new Transform[4];
			pc.NOSParticles = new[] { Add<ParticleSystem>("NOSLeft", body.transform), Add<ParticleSystem>("NOSRight", body.transform) };
			// Each car gets its own material instance, so repainting one car leaves the others
			// unchanged.
			pc.PaintMat = new Material(Shader.Find("Car Paint")) { name = "Car" + i + " Paint" };
			pc.MinSpeed = Inspector.CarMinSpeed;
			pc.StartSpeed = Inspector.CarStartSpeed;
			pc.Decelleration = Inspector.CarDecelleration;
			pc.MaxSpinAngle = 10;
			pc.MaxHorizontalLeanAngle = 5;
			pc.MaxVerticalLeanAngle = 3;
			pc.MaxSteeringAngle = 30;
			// The six optional parts start inactive and are assigned by member name, so each
			// string must match a PlayerCar member.
			foreach (var part in new[] { "Lights", "LightsIllumination", "BreakLightsOn", "LeftIndicator", "RightIndicator", "GlassShatter" })
			{
				Set(pc, part, Obj(part, body.transform, false));
			}
			// Fill runs before Register, so the object stored under the path is the filled one.
			Fill(car);
			Resources.Register("Cars/PlayerCars/Car" + i, car);
		}
		for (int i = 1; i <= Inspector.Wheels; i++) Resources.Register("Cars/Tests/Wheels/Wheel" + i, Obj("Wheel" + i));

		string[] traffic = { "Sedan", "Truck" };
		for (int i = 0; i < traffic.Length; i++)
		{
			var car = Obj(traffic[i]);
			var ai = car.AddComponent<AICar>();
			car.AddComponent<CarController>().CarToControl = ai;
			var box = car.AddComponent<BoxCollider>();
			// Index 0 (Sedan) gets the smaller box and is the only traffic car that
			// CanBeSmashedOffRoad. The Truck's box is longer and taller.
			box.size = i == 0 ? new Vector3(2, 1.4f, 4.4f) : new Vector3(2.1f, 2.6f, 8f);
			box.isTrigger = true;
			car.AddComponent<Rigidbody>();
			ai.CarBody = car.transform;
			ai.CarBodyForRotation = Obj("Body", car.transform).transform;
			// Traffic cars have no wheel transforms, so the array is empty rather than null.
			ai.Wheels = new Transform[0];
			ai.PaintMat = new Material(Shader.Find("Car Paint")) { name = traffic[i] + " Paint" };
			ai.OncomingMinSpeed = Inspector.AiMinSpeed;
			ai.OncomingMaxSpeed = Inspector.AiMaxSpeed;
			ai.SameWayMinSpeed = Inspector.AiMinSpeed;
			ai.SameWayMaxSpeed = Inspector.AiMaxSpeed;
			ai.CanChangeLane = true;
			ai.LaneChangeChance = 30;
			ai.Handling = 0.3f;
			ai.MaxSpinAngle = 10;
			ai.CanBeSmashedOffRoad = i == 0;
			Fill(car);
			Resources.Register("Traffic/" + traffic[i], car);
		}

		// Builds one set of road tiles per area from that area's resource path list.
		foreach (var area in new[] { AreaResourcePaths.GrassArea, AreaResourcePaths.DesertArea, AreaResourcePaths.CityArea, AreaResourcePaths.SnowArea })
		{
			var pieces = new RoadPiece[area.Length];
			for (int i = 0; i < area.Length; i++)
			{
				// The tile is named after the text following the last '/'. For example,
				// "Area/Tile3" gives "Tile3", and a path with no '/' is used whole because
				// LastIndexOf returns -1.
				var tile = Obj(area[i].Substring(area[i].LastIndexOf('/') + 1));
				pieces[i] = tile.AddComponent<RoadPiece>();
				pieces[i].RoadObject = tile;
				// Ids are 1-based strings: "1", "2", and so on.
				pieces[i].id = (i + 1).ToString();
			}
			// A second pass is needed because the successor pieces[i + 1] must already exist. It
			// chains the tiles in a ring: with three pieces, 0 leads to 1, 1 to 2, and 2 back to
			// 0.
			for (int i = 0; i < area.Length; i++)
			{
				pieces[i].RoadCanSpawnNext = new[] { pieces[(i + 1) % area.Length] };
				Resources.Register(area[i], pieces[i].gameObject);
			}
		}

		gate = Obj("Gate");
		gate.AddComponent<BoxCollider>().size = new Vector3(16, 6, 1);
		// The gate and plinth are not registered under a path. They are marked with MarkAsset and
		// reached through the static fields.
		EngineLoop.MarkAsset(gate);
		plinth = Obj("Plinth");
		EngineLoop.MarkAsset(plinth);
	}

	/// <summary>The garage's wheel, colour and decal price lists.</summary>
	static void DataLists()
	{
		var wheels = Add<WheelManager>("WheelManager");
		// Wheel ids run from 0, but names and display names are 1-based: id 0 is "Wheel1" / "Wheel
		// 1". Colours and decals use the same 0-based index for both names and ids.
		wheels.WheelDataList = Items<WheelData>(wheels, Inspector.Wheels, i => "Wheel" + (i + 1), (d, i) =>
		{
			d.WheelId = i;
			d.Name = "Wheel " + (i + 1);
			d.CoinPrice = Inspector.WheelCoins[i];
			d.GemPrice = Inspector.WheelGems[i];
		});
		var colours = Add<ColorManager>("ColorManager");
		colours.ColorDataList = Items<ColorData>(colours, Inspector.Colours, i => "Colour" + i, (d, i) =>
		{
			d.ColorId = i;
			d.CoinPrice = Inspector.ColourCoins[i];
			d.GemPrice = Inspector.ColourGems[i];
		});
		var decals = Add<DecalManager>("DecalManager");
		decals.DecalDataList = Items<DecalData>(decals, Inspector.Decals, i => "Decal" + i, (d, i) =>
		{
			d.DecalID = i;
			d.Name = "Decal " + i;
			d.CoinPrice = Inspector.DecalCoins[i];
			d.GemPrice = Inspector.DecalGems[i];
			// Each decal gets its own named Sprite.
			d.DecalSprite = new Sprite { name = "Decal" + i };
		});
	}

	/// <summary>count children of owner, each with a T set by set(item, i).</summary>
	static T[] Items<T>(Component owner, int count, System.Func<int, string> name, System.Action<T, int> set) where T : Component
	{
		// Items become children of owner. Each item is configured by set before the next one is
		// created, and a count of 0 returns an empty array.
		var items = new T[count];
		for (int i = 0; i < count; i++)
		{
			items[i] = Add<T>(name(i), owner.transform);
			set(items[i], i);
		}
		return items;
	}

	/// <summary>The in-game screen: its own object is its panel, with the pedals, NOS, hints and score texts.</summary>
	static void InGame(GameManager game, PlayerCarController player)
	{
		// The false argument, used throughout for hidden parts, makes the in-game screen start
		// inactive. It then serves as its own Panel.
		var ui = Add<InGameUI>("InGameUI", null, false);
		ui.Panel = ui.gameObject;
		var t = ui.transform;
		Buttons(t, ui, "PauseOnClick", "HomeOnClick");
		Buttons(t, player, "Accelerate", "AccelerateUp", "Break", "BreakUp");
		// The horn button runs the player's Horn handler and also GameManager.ForceLaneChange.
		Wire(Button(t, player, "Horn"), game, "ForceLaneChange");
		// Wire returns the button it wired, so the NOS button is both hooked to ActivateNOS and
		// stored in the player's nosButton member.
		Set(player, "nosButton", Wire(Add<Button>("nosButton", t), player, "ActivateNOS"));
		Set(player, "nosImage", Add<Image>("nosImage", t));
		ui.multiplierController = Add<MultiplierTextController>("MultiplierText", t);
		ui.multiplierController.multiplierText = new MultiplierTextController.MultiplierText[5];
		// Five near-miss text slots, each inactive, each with its text's rect as the element to
		// animate.
		for (int i = 0; i < 5; i++)
		{
			var m = ui.multiplierController.multiplierText[i] = new MultiplierTextController.MultiplierText();
			m.text = Add<Text>("NearMiss" + i, t, false);
			m.UI_Element = m.text.rectTransform;
		}
		ui.multiplierController.CanvasToEdit = Add<Canvas>("Canvas", t);
		// The gem and timer pop-ups have the same text-plus-image shape. The member name picks
		// both object names: gemText gives GemUp*, timerText gives TimeUp*.
		foreach (var field in new[] { "gemText", "timerText" })
		{
			var shown = new MultiplierTextController.ImageText();
			shown.text = Add<Text>(field == "gemText" ? "GemUpText" : "TimeUpText", t, false);
			shown.UI_Element = shown.text.rectTransform;
			shown.GemImage = Add<Image>(field == "gemText" ? "GemUpImage" : "TimeUpImage", t, false);
			Set(ui.multiplierController, field, shown);
		}
		ui.multiplierController.oncomingText = new MultiplierTextController.OncomingText();
		ui.multiplierController.oncomingText.TextPanel = Add<RectTransform>("OncomingPanel", t);
		ui.multiplierController.oncomingText.text = Add<Text>("OncomingText", ui.multiplierController.oncomingText.TextPanel, false);
		ui.multiplierController.highSpeedText = new MultiplierTextController.HighSpeedText();
		ui.multiplierController.highSpeedText.TextPanel = Add<RectTransform>("HighSpeedPanel", t);
		ui.multiplierController.highSpeedText.text = Add<Text>("HighSpeedText", ui.multiplierController.highSpeedText.TextPanel, false);
		var tutorial = Add<TutorialPopup>("Tutorials", t);
		string[] hints = { "One", "Two", "Three", "Four", "Five" };
		// Each hint object starts inactive and has one button. Hint Five's button calls
		// HideTutorualFive; the others call HideTutorial plus their word.
		foreach (var h in hints)
		{
			var hint = Obj("Tutorial" + h, tutorial.transform, false);
			Set(tutorial, "Tutorial" + h, hint);
			Button(hint.transform, tutorial, h == "Five" ? "HideTutorualFive" : "HideTutorial" + h);
		}
		Set(game, "tutorialPop", tutorial);
		Fill(ui.gameObject);
	}

	static void Menus(GameManager game, RoadSpawnManager roads)
	{
		var main = Add<MainMenu>("MainMenu");
		// The main menu sits at x 200, apart from the garage stand at x -200.
		main.transform.position = new Vector3(200, 0, 0);
		main.MenuPanel = Obj("MenuPanel", main.transform, false);
		Buttons(main.MenuPanel.transform, main, "StartGameOnClick", "CarColourOnClick", "SettingsOnClick", "IAPOnClick", "RewardsOnClick", "MoreGamesOnClick");

		var modes = Add<ModeSelect>("ModeSelect");
		modes.MenuPanel = Obj("MenuPanel", modes.transform, false);
		Buttons(modes.MenuPanel.transform, modes, "StandardOnClick", "TimeAttackOnClick", "TimeTrialOnClick", "OneLaneModeOnClick", "TwoLaneModeOnClick", "NextOnClick", "BackOnClick", "IAPOnClick");

		var areas = Add<AreaSelectMenu>("AreaSelect");
		areas.MenuPanel = Obj("MenuPanel", areas.transform, false);
		areas.RoadSpawner = roads;
		Set(areas, "SnowParticles", Obj("SnowParticles", areas.transform, false));
		Buttons(areas.MenuPanel.transform, areas, "CountryOnClick", "DesertOnClick", "CityOnClick", "WinterOnClick", "DayOnClick", "AfternoonOnClick", "NightOnClick", "PlayOnClick", "BackOnClick", "IAPOnClick");
		// Three time-of-day entries with ID equal to their index. The Inspector rows are assigned,
		// not copied, so the menu and Inspector share the same arrays.
		areas.TimeOfDays = new AreaSelectMenu.TimeOfDay[3];
		string[] times = { "Day", "Afternoon", "Night" };
		for (int i = 0; i < 3; i++)
		{
			var tod = areas.TimeOfDays[i] = new AreaSelectMenu.TimeOfDay();
			tod.ID = i;
			tod.AlwaysUnlocked = Inspector.AlwaysUnlocked[i];
			tod.CoinPrices = Inspector.AreaCoins[i];
			tod.GemPrices = Inspector.AreaGems[i];
			tod.Padlock = Obj(times[i] + "Padlock", areas.MenuPanel.transform);
			// Every buy button is wired to the same PurchaseArea handler and then renamed after
			// its time of day.
			tod.BuyButton = Button(areas.MenuPanel.transform, areas, "PurchaseArea").gameObject;
			tod.BuyButton.name = times[i] + "BuyButton";
			tod.BuyButtonText = Add<Text>(times[i] + "Price", tod.BuyButton.transform);
		}

		// The garage needs the GameManager so its Next button can start a new game.
		Garage(roads, game);

		var crash = Add<CrashPopup>("CrashPopup");
		crash.MenuPanel = Obj("MenuPanel", crash.transform, false);
		var saveMe = Button(crash.MenuPanel.transform, crash, "ButtonSaveMeOnClick");
		Set(crash, "gemButtonRectTrans", saveMe.transform);
		Set(crash, "videoButton", Button(crash.MenuPanel.transform, crash, "ButtonVideoOnClick").gameObject);
		Buttons(crash.MenuPanel.transform, crash, "SpeedUp", "SlowDown");

		var over = Add<GameOverMenu>("GameOver");
		over.MenuPanel = Obj("MenuPanel", over.transform, false);
		var p = over.MenuPanel.transform;
		Buttons(p, over, "HomeOnClick", "GarageOnClick", "PlayAgainOnClick", "IAPOnClick");
		Set(over, "FacebookButtonObject", Button(p, over, "LikeFacebookOnClick").gameObject);
		Set(over, "TwitterButtonObject", Button(p, over, "LikeTwitterOnClick").gameObject);
		Set(over, "DoubleCoinsButton", Button(p, over, "DoubleCoinsOnClick").gameObject);
		var adverts = new GameObject[3];
		// Each of the three adverts passes its own number from offerCars to CarIAPOnClick.
		int[] offerCars = { 13, 18, 20 };
		for (int i = 0; i < 3; i++)
		{
			adverts[i] = Obj("InAppAdvert" + (i + 1), p);
			Button(adverts[i].transform, over, "CarIAPOnClick", offerCars[i]);
		}
		Set(over, "InAppAdverts", adverts);

		// The two settings screens are built identically and differ only in name. Build finds them
		// by these exact names.
		Settings("InGameSettings");
		Settings("HomeSettings");

		var shop = Add<InappMenu>("IAPSCREEN");
		shop.MenuPanel = Obj("MenuPanel", shop.transform, false);
		Buttons(shop.MenuPanel.transform, shop, "BackOnClick", "RestoreOnClick", "ResourcePackOnClick", "PurchaseCoins1", "PurchaseCoins2", "PurchaseCoins3",
			"PurchaseCoins4", "PurchaseCoins5", "PurchaseGems1", "PurchaseGems2", "PurchaseGems3", "PurchaseDoubeCoins", "PurchaseResourcePack");

		var daily = Add<DailyRewardsMenu>("DailyBonus");
		daily.MenuPanel = Obj("MenuPanel", daily.transform, false);
		// The three arrays line up by day index. Day i (0 to 4) has a Collect button that passes
		// i, an inactive Collected marker and a TimeLeft text.
		var collect = new GameObject[5];
		var collected = new GameObject[5];
		var timeLefts = new Text[5];
		for (int i = 0; i < 5; i++)
		{
			var day = Obj("Day" + (i + 1), daily.MenuPanel.transform);
			collect[i] = Button(day.transform, daily, "Collect", i).gameObject;
			collected[i] = Obj("Collected", day.transform, false);
			timeLefts[i] = Add<Text>("TimeLeft", day.transform);
		}
		Set(daily, "collectButtonObjects", collect);
		Set(daily, "collectedObject", collected);
		Set(daily, "timeLefts", timeLefts);
		Button(daily.MenuPanel.transform, daily, "CloseButtonOnClick");

		var rewards = Add<RewardsPopup>("RewardsScreen");
		rewards.MenuPanel = Obj("MenuPanel", rewards.transform, false);
		Buttons(rewards.MenuPanel.transform, rewards, "CloseOnClick", "LikeFacebookOnClick", "LikeTwitterOnClick");
		Set(rewards, "WatchVideoButton", Button(rewards.MenuPanel.transform, rewards, "VideoOnClick").gameObject);

		var houseAd = Add<HouseAds>("HouseAd");
		houseAd.MenuPanel = Obj("MenuPanel", houseAd.transform, false);
		// The advert renderer holds a Button and a RawImage on one object, and the RawImage is
		// stored as its image.
		var renderer = Add<AVAdRenderer>("AdRenderer", houseAd.MenuPanel.transform);
		renderer.gameObject.AddComponent<Button>();
		renderer.image = renderer.gameObject.AddComponent<RawImage>();
		renderer.slotName = "Interstitial";
		Set(houseAd, "adRenderer", renderer);
		Buttons(houseAd.MenuPanel.transform, houseAd, "PopDown");

		var pack = Add<ResourcePackPopup>("ResourcePackPopup");
		pack.MenuPanel = Obj("MenuPanel", pack.transform, false);
		Buttons(pack.MenuPanel.transform, pack, "BuyOnClick", "CloseOnClick");
	}

	static void Settings(string name)
	{
		var settings = Add<InGameSettingsMenu>(name);
		settings.MenuPanel = Obj("MenuPanel", settings.transform, false);
		var p = settings.MenuPanel.transform;
		// handlers holds each pair's On handler followed by its Off handler, so pair i uses
		// handlers[2 * i] and handlers[2 * i + 1]. For example, i = 1 wires specialFXOn to
		// SpecialFXOnOnClick and specialFXOff to SpecialFXOffOnClick. The On toggle of each group
		// starts on.
		string[] pairs = { "sound", "specialFX", "blur" };
		string[] handlers = { "SounOnOnClick", "SoundOffOnClick", "SpecialFXOnOnClick", "SpecialFXOffOnClick", "BlurOnOnClick", "BlurOffOnClick" };
		for (int i = 0; i < 3; i++)
		{
			var group = Add<ToggleGroup>(pairs[i] + "Group", p);
			var on = Toggle(group.transform, pairs[i] + "On", group, true);
			var off = Toggle(group.transform, pairs[i] + "Off", group, false);
			Set(settings, pairs[i] + "On", Wire(on, settings, handlers[2 * i], on));
			Set(settings, pairs[i] + "Off", Wire(off, settings, handlers[2 * i + 1], off));
		}
		var slider = Add<Slider>("sensitivitySlider", p);
		slider.maxValue = 2f;
		// The slider itself is passed as the handler's argument, and its top is 2.
		Set(settings, "sensitivitySlider", Wire(slider, settings, "SetSensitivity", slider));
		Buttons(p, settings, "CloseOnClick", "PrivacyOnClick", "ContactOnClick", "UpdateConsentOnClick");
	}

	/// <summary>The garage: the car on its stand, the tabs, and the swatches, wheels and decals with their prices.</summary>
	static void Garage(RoadSpawnManager roads, GameManager game)
	{
		var menu = Add<CarColourPickerMenu>("CarColourPicker");
		menu.Panel = Obj("Panel", menu.transform, false);
		var p = menu.Panel.transform;
		menu.RoadSpawner = roads;
		Buttons(p, menu, "BackOnClick", "FreeCoinOnClick", "IAPOnClick");
		var next = Button(p, menu, "NextOnClick");
		// Next runs the menu's NextOnClick and also GameManager.StartNewGame.
		next.onClick.AddPersistentListener(game.StartNewGame);
		menu.CycleLeftButton = Button(p, menu, "CycleLeft");
		menu.CycleRightButton = Button(p, menu, "CycleRight");
		var tabs = Add<ToggleGroup>("Tabs", p);
		string[] tabNames = { "Colours", "Wheels", "Decals", "Upgrades" };
		string[] tabFields = { "carColour", "carWheel", "carDecal", "carUpgrade" };
		string[] menuFields = { "colourMenu", "wheelMenu", "decalMenu", "upgradesMenu" };
		var menus = new Transform[4];
		// Four tabs in one group. Only the first tab starts on and only its menu object starts
		// active; tab i calls its name plus "OnClick", such as ColoursOnClick.
		for (int i = 0; i < 4; i++)
		{
			var tab = Toggle(tabs.transform, tabNames[i] + "Tab", tabs, i == 0);
			Set(menu, tabFields[i], Wire(tab, menu, tabNames[i] + "OnClick"));
			var m = Obj(menuFields[i], p, i == 0);
			Set(menu, menuFields[i], m);
			menus[i] = m.transform;
		}

		var stand = Obj("GarageStand", p);
		// The stand sits at x -200 with DragRotate and a collider, which Program's drag command
		// finds through its DragRotate component.
		stand.transform.position = new Vector3(-200, 0, 0);
		stand.AddComponent<DragRotate>();
		stand.AddComponent<BoxCollider>().size = new Vector3(6, 3, 6);
		var pick = Add<CarColourPickCars>("CarColourPickCars", p);
		menu.carColourManager = pick;
		Set(pick, "CarHolder", Obj("CarHolder", stand.transform).transform);
		Set(pick, "plynth", plinth);
		Set(pick, "carPurchaseButton", Wire(Add<Button>("carPurchaseButton", p), pick, "UnlockCar").gameObject);
		Set(pick, "carPurchaseText", Add<Text>("carPurchaseText", p));
		// The same Text object is stored on both the menu and the car picker, so both update one
		// balance display.
		foreach (var balance in new[] { "coinText", "gemText" })
		{
			var text = Add<Text>(balance, p);
			Set(menu, balance, text);
			Set(pick, balance, text);
		}
		Set(pick, "colorPurchaseButton", Wire(Add<Button>("colorPurchaseButton", menus[0]), pick, "PurchaseColor").gameObject);
		Set(pick, "wheelPurchaseButton", Wire(Add<Button>("wheelPurchaseButton", menus[1]), pick, "PurchaseWheel").gameObject);
		Set(pick, "decalPurchaseButton", Wire(Add<Button>("decalPurchaseButton", menus[2]), pick, "PurchaseRoofDecal").gameObject);
		Set(pick, "coloroPurchaseText", Add<Text>("colourPrice", menus[0]));
		Set(pick, "wheelPurchaseText", Add<Text>("wheelPrice", menus[1]));
		Set(pick, "decalPurchaseText", Add<Text>("decalPrice", menus[2]));

		var palette = Obj("ColourPallete", menus[0], false);
		var picker = palette.AddComponent<ColorPicker>();
		picker.raw = Add<RawImage>("Palette", palette.transform);
		picker.raw.rectTransform.sizeDelta = new Vector2(256, 256);
		// A 64 by 64 gradient shown at 256 by 256. Pixel (x, y) has red x/63, green y/63 and blue
		// 1 - x/63, so (0, 0) is pure blue and (63, 63) is yellow.
		var texture = new Texture2D(64, 64) { name = "Palette" };
		for (int x = 0; x < 64; x++)
		{
			for (int y = 0; y < 64; y++) texture.SetPixel(x, y, new Color(x / 63f, y / 63f, 1f - x / 63f));
		}
		picker.raw.texture = texture;
		picker.canvas = Add<Canvas>("Canvas", palette.transform);
		Set(pick, "ColourPallete", palette);
		Set(pick, "colorPick", picker);
		Button(palette.transform, picker, "ChangeColour");
		Button(palette.transform, pick, "SaveColour");
		// Colours - 1 = 7 is the index of the last swatch, the one given the Rainbow object.
		Button(palette.transform, pick, "PurchaseColorCustom", Inspector.Colours - 1);

		// Colour circles are named Swatch0 to Swatch7. The last one holds the Rainbow object as
		// RainbowCircle, and all the others hold a padlock.
		Rows(pick, "colourCircles", Add<ToggleGroup>("Swatches", menus[0]), Inspector.Colours, i => "Swatch" + i, "PickColour", "CircleToggle", (circle, toggle, i) =>
		{
			Set(circle, "CircleId", i);
			var sprite = Add<Image>("Colour", toggle.transform);
			sprite.color = Inspector.Swatches[i];
			Set(circle, "CircleSprite", sprite);
			Set(circle, i == Inspector.Colours - 1 ? "RainbowCircle" : "Padlock", Obj(i == Inspector.Colours - 1 ? "Rainbow" : "Padlock", toggle.transform));
		});
		Rows(pick, "wheelButtons", Add<ToggleGroup>("WheelButtons", menus[1]), Inspector.Wheels, i => "Wheel" + (i + 1), "PickWheels", "WheelToggle",
			(button, toggle, i) => Set(button, "Padlock", Obj("Padlock", toggle.transform)));
		var decalGroup = Add<ToggleGroup>("DecalButtons", menus[2]);
		// allowSwitchOff lets every decal toggle be off at once, so no decal can be selected. The
		// colour and wheel groups keep the default.
		decalGroup.allowSwitchOff = true;
		Rows(pick, "decals", decalGroup, Inspector.Decals, i => "Decal" + i, "PickRoofDecal", "DecalToggle", (button, toggle, i) =>
		{
			Set(button, "Padlock", Obj("Padlock", toggle.transform));
			Set(button, "CoinPrice", Inspector.DecalCoins[i]);
			Set(button, "GemPrice", Inspector.DecalGems[i]);
		});

		var upgrades = Add<CarUpgrades>("CarUpgrades", menus[3]);
		Set(menu, "carUpgrades", upgrades);
		Set(upgrades, "carPick", pick);
		Buttons(upgrades.transform, upgrades, "PowerUpOnClick", "HandlingUpOnClick", "BrakeUpOnClick", "NitroUpOnClick");
	}

	/// <summary>One toggle per row in a group, each wired to handler(i), and the garage's array field of rows holding them.</summary>
	static void Rows(CarColourPickCars pick, string field, ToggleGroup group, int count, System.Func<int, string> name, string handler, string toggleField,
		System.Action<object, Toggle, int> fill)
	{
		// The row type is the element type of the named private array field on CarColourPickCars.
		// A missing field makes GetField return null and throws, and a field that is not an array
		// leaves the element type null.
		var rowType = typeof(CarColourPickCars).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).FieldType.GetElementType();
		var rows = System.Array.CreateInstance(rowType, count);
		for (int i = 0; i < count; i++)
		{
			// Every toggle starts off and passes its own index i to the handler.
			var toggle = Wire(Toggle(group.transform, name(i), group, false), pick, handler, i);
			// The row type must have a parameterless constructor for Activator to build it.
			var row = System.Activator.CreateInstance(rowType);
			Set(row, toggleField, toggle);
			fill(row, toggle, i);
			rows.SetValue(row, i);
		}
		Set(pick, field, rows);
	}

	/// <summary>The two popups, on active objects so FindObjectOfType finds them.</summary>
	static void Popups()
	{
		// Both popup types get the same layout: an inactive modal panel, a scale tween, and Yes,
		// No and OK buttons that each carry a click sound.
		foreach (var type in new[] { typeof(PopupPanel), typeof(PopupPanelScaleCanvas) })
		{
			var popup = Obj(type.Name);
			var c = popup.AddComponent(type);
			var modal = Obj("ModalPanel", popup.transform, false);
			Set(c, "ModalPanelObject", modal);
			Set(c, "tweenScale", Add<TweenScale>("Tween", popup.transform));
			foreach (var b in new[] { "YesButton", "NoButton", "OKButton" })
			{
				var button = Add<Button>(b, modal.transform);
				button.gameObject.AddComponent<ButtonClickSound>();
				Set(c, b, button);
			}
		}
	}
}
