/*
 * Runs the countdown timer and a checkpoint gate for the timed modes, reusing one gate object
 * created in Start, so Start must run before OnStart or HideGate. OnStart sets the starting time
 * (60 seconds for TimeTrial, 30 otherwise) and, unless spawnGate is false, places the first gate.
 * OnUpdate is called each frame with the car's z. It counts the timer down, except while paused,
 * and when gates are enabled it detects the car passing the gate, adds time and sometimes a gem,
 * then moves the gate further ahead. GetTimeRemaining exposes the clamped timer.
 */
using UnityEngine;

public class GateController : MonoBehaviour
{
    public GameObject Gate;
    private int gatesPerDiamond = 10;

    private float distanceInfrontGateSpawn = 1500.0f;
    private float distanceFurtherPerSpawn = 250.0f;
    private float distanceBehindCarDespawn = 20.0f;

    private GameObject currentGate;
    private bool passed = false;
    private float gateSpawnCount = 0;
    private float gateZ;

    private float initialTimeTimeAttack = 30.0f;
    private float initialTimeTimeTrial = 60.0f;

    private float timeLeft;
    private float timePerGate = 30.0f;

    [SerializeField]
    private InGameUI inGameUI;

    void Start()
    {
        currentGate = Instantiate(Gate);
        currentGate.SetActive(false);
    }

    public void OnStart(bool spawnGate = true)
    {
        if (spawnGate)
        {
            passed = false;
            gateSpawnCount = 0.0f;
            SpawnGate(0.0f);
        }
        if (GameManager.Instance.CurrentGameType == GameManager.GameType.TimeTrial)
        {            
            timeLeft = initialTimeTimeTrial;
        }
        else
        {            
            timeLeft = initialTimeTimeAttack;
        }
    }

    public void HideGate()
    {
        currentGate.SetActive(false);
    }

    private void SpawnGate(float carZ)
    {
        currentGate.SetActive(true);
        // The gate's z is the car's z plus 1500, plus 250 for each gate already spawned, minus 20.
        // First gate: 0 + 1500 + 0 - 20 = 1480. Second gate, with the car at 1501: 1501 + 1500 +
        // 250 - 20 = 3231.
        currentGate.transform.position = new Vector3(currentGate.transform.position.x,
            currentGate.transform.position.y,
            (carZ + distanceInfrontGateSpawn + (distanceFurtherPerSpawn * gateSpawnCount)) - distanceBehindCarDespawn);

        gateSpawnCount++;

        gateZ = currentGate.transform.position.z;
        passed = false;
    }

    private void UpTime()
    {
        timeLeft += timePerGate;
        inGameUI.TimeUp(timePerGate);
    }

    public void OnUpdate(float carZ, bool spawnGates = true)
    {
        if (!InGameSettingsMenu.Paused)
        {
            timeLeft -= Time.deltaTime;
        }

        if (timeLeft < 0)
            timeLeft = 0;

        if (spawnGates)
        {
            if (carZ > gateZ && !passed)
            { // player passed gate 
                passed = true;
                UpTime();

                // gateSpawnCount is the number of the gate just passed, so every tenth gate (10,
                // 20, …) also gives one gem.
                if (gateSpawnCount % gatesPerDiamond == 0)
                {
                    PlayerData.Gems++;
                    inGameUI.GemUp(1);
                }
            }

            // The gate is moved only once the car is 20 units beyond it, after the pass check
            // above.
            if (carZ > (gateZ + distanceBehindCarDespawn))
            { // spawn next gate
                SpawnGate(carZ);
            }
        }
    }

    public float GetTimeRemaining()
    {
        return timeLeft;
    }

    public void ForceAddTime()
    {
        // This replaces whatever time remains with timePerGate instead of adding to it.
        timeLeft = timePerGate;
    }
}
