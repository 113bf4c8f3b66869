using UnityEngine;

/// <summary>
/// Runs one race. Each frame it updates the spawners, car and gates for the current mode, keeps the
/// score, and converts scores to coins at the end.
/// </summary>
public class GameManager : MonoBehaviour 
{
    /// <summary>
    /// Check if player is in car selection scene
    /// </summary>
    public bool fromMainMenu;

	#region Singleton

	public static GameManager Instance;

	#endregion
	
    public enum GameType
    {
		Standard,
		TimeAttack,
		TimeTrial

    }

	[HideInInspector]
	public int BoughtResurrectionsThisRun = 0;

    [HideInInspector]
    public GameType CurrentGameType;

    // Set to true if you have two lane mode
    [HideInInspector]
    public bool TwoLaneMode;

    // (Most) scores 
    public float CarPassScore = 0f;
    public float HighSpeedScore = 0f;
    public float OncomingScore = 0f;
    public float DistanceScore = 0f;

    // All scores are first floats to make divisions, and any other things with floats easier
	private float m_CarPassScoreCoin = 0f;
	private float m_HighSpeedScoreCoin = 0f;
	private float m_OncomingScoreCoin = 0f;
	private float m_DistanceScoreCoin = 0f;
	private float m_TotalScoreCoin = 0f;

    // Those scores are integers, since you can't actually appear with a few decimals
	public int CarPassScoreCoinInt = 0;
	public int HightSpeedScoreCoinInt = 0;
	public int OncomingScoreCoinInt = 0;
	public int DistanceScoreCoinInt = 0;
	public int TotalScoreCoinInt = 0;

    // Quick accessors to make your life easier!
    public float CarPassScoreCoin
    {
		get { return m_CarPassScoreCoin; }
		set 
		{
			m_CarPassScoreCoin = value;
			// The int copy truncates toward zero, so 12.9 becomes 12.
			CarPassScoreCoinInt = (int)m_CarPassScoreCoin;
		}
    }

    public float HighSpeedScoreCoin
    {
		get { return m_HighSpeedScoreCoin; }
		set 
		{
			m_HighSpeedScoreCoin = value;
			HightSpeedScoreCoinInt = (int)m_HighSpeedScoreCoin;
		}
    }
    public float OncomingScoreCoin
    {
		get { return m_OncomingScoreCoin; }
		set 
		{
			m_OncomingScoreCoin = value;
			OncomingScoreCoinInt = (int)m_OncomingScoreCoin;
		}
    }
    public float DistanceScoreCoin
    {
		get { return m_DistanceScoreCoin; }
		set 
		{
			m_DistanceScoreCoin = value;
			DistanceScoreCoinInt = (int)m_DistanceScoreCoin;
		}
    }
    public float TotalScoreCoin
    {
		get { return m_TotalScoreCoin; }
		set 
		{
			m_TotalScoreCoin = value;
			TotalScoreCoinInt = (int)m_TotalScoreCoin;
		}
    }

    // Scores multipliers to go from scores to coins (you multiply by these to go from score to coins)
    private float carPassScoreCoinMultiplier = 0.1f;
    private float highSpeedScoreCoinMultiplier = 2.0f;
    private float oncomingScoreCoinMultiplier = 0.2f;
    private float distanceScoreCoinMutltiplier = 122f; // (122 * 'DistanceTravelled') = ~50 coins/km

    private float oncomingScorePerSecond = 10f;
    private float highSpeedScorePerSecond = 2.5f;
    private float DistanceScoreMultiplier = 0.1f;

    [SerializeField]
    private AICarSpawner CarSpawner;
    [SerializeField]
    private RoadSpawnManager RoadSpawner;
    [SerializeField]
    private PlayerCarController PlayerCar;
    [SerializeField]
    private ClimateController ClimateControl;
    [SerializeField]
    private InGameUI inGameUI;
    [SerializeField]
    private GateController gateController;

    /// <summary>
    /// Set to true when the timer runs out
    /// </summary>
    private bool timeUp;

    private bool inGame = false;

    /// <summary>
    /// Public so other scripts can use it / check how much distance has been travelled
    /// </summary>
    [HideInInspector]
    public float DistanceTravelled = 0.0f;

    // Same as the the "Scores", but dont include how far you are travelling
    private float currentScore = 0.0f;
    public float TotalScore;

    [SerializeField]
    private TutorialPopup tutorialPop;

    // Use this for initialization
    void Start()
    {

        // Instance is set here in Start, so any script that reads GameManager.Instance earlier
        // gets null.
        Instance = this;

        if (PlayerCar != null)
        { // car got destroyed (crashed)
            // Every crash reported by the car comes through this handler. Subscribing a second
            // time would run CrashCar twice per crash.
            PlayerCar.CrashCar += CrashCar;
        }

        // All scores to 0f:
		CarPassScore = 0f;
		OncomingScore = 0f;
		HighSpeedScore = 0f;
		DistanceScore = 0f;

		CarPassScoreCoin = 0f;
		HighSpeedScoreCoin = 0f;
		OncomingScoreCoin = 0f;
		DistanceScoreCoin = 0f;
		TotalScoreCoin = 0f;

    }

    public void PassCar(int score, Vector3 carPos)
    {
        currentScore += score;
        inGameUI.CarPassed(score, carPos);
        CarPassScore += score;
    }

    public void Oncoming(int distance)
    {
        // Oncoming and HighSpeed add rate × deltaTime on every frame they are called, so a second
        // of oncoming driving gives 10 points at any frame rate. distance only goes to the UI.
        currentScore += oncomingScorePerSecond * Time.deltaTime;

        inGameUI.Oncoming(distance);
        OncomingScore += oncomingScorePerSecond * Time.deltaTime;
    }

    public void HighSpeed(int distance)
    {
        inGameUI.HighSpeed(distance);
        currentScore += highSpeedScorePerSecond * Time.deltaTime;
        HighSpeedScore += highSpeedScorePerSecond * Time.deltaTime;
    }

    public void StartNewGame()
    {
        // fromMainMenu makes the race run behind the main menu. AI cars are not updated, gates and
        // the timer are hidden, and Update always uses standard mode.
        if (MenuManager.Instance.isShowinMenu("MainMenu"))
        {
            fromMainMenu = true;
        }
        else
        {
            fromMainMenu = false;
        }

        // Play song
		GameAudioController.PlayMainMusic();

        // Start tutorial :
        tutorialPop.Start();

        // Other stuff that should be set before the game starts, such as if invinsibility is enabled, lane count, etc

        BoughtResurrectionsThisRun = 0;
        timeUp = false;
        inGameUI.Reset();
        DistanceTravelled = 0;
        inGame = true;

        PlayerCar.Reset();
        RoadSpawner.ClearAndReset();
        ClimateControl.SetWeather();
        CarSpawner.Reset();

        // Scores go to 0f for every game :

        // Score are the points that you earn while you pass cars
        currentScore = 0.0f;

        // Some of the scores are 0 (just starting)
        CarPassScore = 0f;
        OncomingScore = 0f;
        HighSpeedScore = 0f;
        DistanceScore = 0f;

        if (!fromMainMenu)
        {
            if (CurrentGameType == GameType.TimeAttack) {
                // TimeAttack spawns gates and starts at 30 s. TimeTrial starts at 60 s with the
                // gate hidden and gate spawning off, so no time is gained in that mode.
                gateController.OnStart();
            }
            else if (CurrentGameType == GameType.TimeTrial) {
                gateController.OnStart(false);
                gateController.HideGate();
            }else {
                gateController.HideGate(); // hide for drift mode
                inGameUI.HideTimerText();
            }
        }
        else
        {
            gateController.HideGate(); // hide for drift mode
            inGameUI.HideTimerText();
        }

        // Reset all the tutorial things :
        tutorialPop.HideAllShowing();

    }

    public void ClearGame()
    {
        RoadSpawner.Clear();
        CarSpawner.Clear();
        PlayerCar.Clear();
        inGame = false;
        // inGame false stops every per-mode update. The per-category scores and DistanceTravelled
        // are left as they are.
        currentScore = 0.0f;

    }

    /// <summary>
    /// Gives you more time - doesnt crash your car, just gives you more time.
    /// </summary>
    public void Ressurect()
    {

        // In timed modes, clearing timeUp lets UpdateTimer end the run again. ForceAddTime sets
        // the time to 30 s rather than adding 30. Standard mode only moves the car and revives
        // cars.
        if (CurrentGameType == GameType.TimeAttack)
        {

            // make you able to crash again
            timeUp = false;

            // add 30 seconds
            gateController.ForceAddTime();

            // move your car to a free lane
            PlayerCar.ResetCar();

            // remove all spawned cars, and reviving onces that werent spawned
            CarSpawner.ReviveCars();
        }
        else if (CurrentGameType == GameType.TimeTrial)
        {

            // make you able to crash again
            timeUp = false;

            // add 30 seconds
            gateController.ForceAddTime();

            // move your car to a free lane
            PlayerCar.ResetCar();

            // remove all spawned cars, and reviving onces that werent spawned
            CarSpawner.ReviveCars();

        }
        else if (CurrentGameType == GameType.Standard)
        {

            // move your car to a free lane
            PlayerCar.ResetCar();

            // remove all spawned cars, and reviving onces that werent spawned
            CarSpawner.ReviveCars();
        }
    }

    /// <summary>
    /// Shortcut for when timer is up and you can't spawn anymore cars, just force crash yourself
    /// 
    /// Can change to not spawn cars if spawner has already spawned enough though
    /// </summary>
    public void ForceCrashCar()
    {
        CarSpawner.CrashCar();
        // This marks the car as crashed without showing CrashPopup.
        PlayerCar.CarCrashed = true;
    }

    /// <summary>
    /// Called when the player crashes, from a delegate in PlayerCarController, ResetAfterCrash()
    /// Not meant to be called anywhere else
    /// </summary>
    public void CrashCar()
    {
        if (CurrentGameType == GameType.TimeAttack)
        {
            // In timed modes, a crash while time remains only resets the car and changes the
            // weather. The run ends only once timeUp is set, and CarCrashed keeps the popup from
            // showing twice.
            if (timeUp && !PlayerCar.CarCrashed)
            {
                Debug.Log("CRASH EM");
                CarSpawner.CrashCar();
                MenuManager.Instance.ShowMenu("CrashPopup", false);

                PlayerCar.CarCrashed = true;

            }
            else
            {
                PlayerCar.ResetCar();
                ClimateControl.SetWeather();
            }
        }
        else if (CurrentGameType == GameType.TimeTrial)
        {
            if (timeUp && !PlayerCar.CarCrashed)
            {
                Debug.Log("CRASH EM");
                CarSpawner.CrashCar();
                MenuManager.Instance.ShowMenu("CrashPopup", false);

                PlayerCar.CarCrashed = true;

            }
            else
            {
                PlayerCar.ResetCar();
                ClimateControl.SetWeather();
            }
        }
        else if (CurrentGameType == GameType.Standard)
        {

            // In Standard mode every crash ends the run.
            CarSpawner.CrashCar();
            MenuManager.Instance.ShowMenu("CrashPopup", false);
            
        }
    }

    // Change UI speed
    public void UpdateSpeed(float speed)
    {
        inGameUI.SetSpeedoText(speed);
    }

    // Keep track of time left 
    public void UpdateTimer()
    {
        float timeLeft = gateController.GetTimeRemaining();
        inGameUI.SetTimerText(timeLeft);

        // timeUp makes this fire once until Ressurect clears it. Running out of time ends the run
        // through the same path as a crash.
        if (timeLeft <= 0 && !timeUp)
        {
            timeUp = true;
            CrashCar();
        }
    }

    void Update()
    {
        if (!fromMainMenu)
        { // dont update following scripts if player is in car selection

            switch (CurrentGameType)
            {
                case GameType.Standard:
                    UpdateStandardMode();
                    break;

                case GameType.TimeAttack:
                    UpdateTimeAttackMode();
                    break;

                case GameType.TimeTrial:
                    UpdateTimeTrialMode();
                    break;
            }
        }
        else
        {
            UpdateStandardMode();
        }

        // DistanceScore is zeroed every frame, so TotalScore equals currentScore. Distance only
        // counts toward coins, through DistanceTravelled.
        DistanceScore = 0f;
    
        // TotalScore+DistanceScore = your final score, which you can see in the car audit UI menu:
		TotalScore = currentScore + DistanceScore;

        // N0 rounds to a whole number with a culture group separator, so 1234.6 shows as 1,235 in
        // English cultures.
        inGameUI.ScoreText.text = TotalScore.ToString("N0");

        // Shows tutorial if you're approaching the car tilt speed
        if (PlayerCar != null)
        {
            tutorialPop.OnUpdate(PlayerCar.currentCarSpeed);
        }


	}

    public void ForceLaneChange()
    {
        CarSpawner.ForceLaneChange();
    }

    /// <summary>
    /// Calculates your score in coins based on the multipliers at the beginning of this script 
    /// </summary>
    public void CalculateCoinsFromScores()
    {
        // Carpass score + multiplier
        CarPassScoreCoin = CarPassScore * carPassScoreCoinMultiplier * PlayerData.CoinMultiplier;

        // Oncoming score + multiplier
        OncomingScoreCoin = OncomingScore * oncomingScoreCoinMultiplier * PlayerData.CoinMultiplier;

        // Highspeed score + multiplier
        HighSpeedScoreCoin = HighSpeedScore * highSpeedScoreCoinMultiplier * PlayerData.CoinMultiplier;

        // Distance score + multiplier
        DistanceScoreCoin = DistanceTravelled * distanceScoreCoinMutltiplier * PlayerData.CoinMultiplier;

        // Total score = sum of all the ints/truncated 
        TotalScoreCoin = (int)CarPassScoreCoin + (int)OncomingScoreCoin + (int)HighSpeedScoreCoin + (int)DistanceScoreCoin;
    }

    private void UpdateStandardMode()
    {
        if (inGame)
        {
            if (!fromMainMenu)
            {
                CarSpawner.OnUpdate();
            }
            PlayerCar.OnUpdate();
            RoadSpawner.OnUpdate();

            inGameUI.SetDistanceText();
        }
    }

    private void UpdateTimeAttackMode()
    {
        if (inGame)
        {
            if (!fromMainMenu)
            {
                CarSpawner.OnUpdate();
            }
            PlayerCar.OnUpdate();
            RoadSpawner.OnUpdate();

            inGameUI.SetDistanceText();
            // The car body's z decides gate passing. TimeTrial passes false, so there the gate
            // controller only counts down.
            gateController.OnUpdate(PlayerCar.CarToControl.CarBody.position.z);
            UpdateTimer();
        }
    }

    private void UpdateTimeTrialMode()
    {
        if (inGame)
        {
            if (!fromMainMenu)
            {
                CarSpawner.OnUpdate();
            }
            PlayerCar.OnUpdate();
            RoadSpawner.OnUpdate();

            inGameUI.SetDistanceText();
            gateController.OnUpdate(PlayerCar.CarToControl.CarBody.position.z, false);
            UpdateTimer();
        }
    }
}
