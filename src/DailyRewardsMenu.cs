/*
 * Runs a five-slot daily reward streak. It counts the calendar days the player has kept returning,
 * shows a collect button or a collected mark for each unlocked slot, and pays coins and gems when
 * a slot is collected. Awake loads the dates and day counter from PlayerPrefs. A day-change check
 * then advances the counter, and a streak check clears everything if the days elapsed outrun it.
 * Collected flags live in PlayerData under a per-slot key.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

public class DailyRewardsMenu : MonoBehaviour, MenuInterface {

    public GameObject MenuPanel;

    /// <summary>
    /// Slot count. The reward arrays and the three serialized object arrays are indexed by slot, so
    /// each needs at least this many entries.
    /// </summary>
    int numberOfRewardDays = 5;

    [SerializeField]
    private GameObject[] collectButtonObjects;

    private int[] rewardCoins = { 0, 1000, 2000, 2000, 3000 };

    private int[] rewardGems = { 1, 1, 1, 2, 2 };

    [SerializeField]
    private GameObject[] collectedObject;

    [SerializeField]
    private Text[] timeLefts;

    /// <summary>
    /// Days elapsed since the streak start date, as found by CheckForStreakReset.
    /// </summary>
    private int daysSinceStarting = 0;

    /// <summary>
    /// Calendar days counted by SetCollect since the streak began, persisted under CurrentDay.
    /// </summary>
    private int currentDay;

    private DateTime dateOfMostRecentTaskComplete;

    private DateTime dateOfStartingTaskStreak;

    private DateTime timeOfLastCheck;

    /// <summary>
    /// Date the last slot was last re-armed, compared only by day of month in HasReward.
    /// </summary>
    private DateTime dateOfLastMaxCheck;

    private bool popping = false;

    [SerializeField]
    private TweenScale tweenScale;

    public static DailyRewardsMenu Instance;

    /// <summary>
    /// True while the menu is open, so HasReward reports false; Hide clears it.
    /// </summary>
    private bool seen;

    void Start() {
        Instance = this;
    }

    public void OnShow() {

        seen = true;

        MenuPanel.SetActive(true);

        tweenScale.Play(true);
        popping = false;

        // Re-checks for a day change before drawing, so a menu opened after midnight shows the
        // newly unlocked slot.
        CheckForCollectReset();

        // Hides every slot first, so slots past GetDaysCompleted stay fully hidden.
        for (int i = 0; i < collectButtonObjects.Length; i++) {
            collectButtonObjects[i].SetActive(false);
            collectedObject[i].SetActive(false);
        }
        for (int i = 0; i < numberOfRewardDays && i <= GetDaysCompleted(); i++) {
            if (!PlayerData.GetBoolSecure("rewardDaysCollected" + i, false)) {
                collectButtonObjects[i].SetActive(true);
                collectedObject[i].SetActive(false);
            }
            else {
                collectButtonObjects[i].SetActive(false);
                collectedObject[i].SetActive(true);
            }
        }
        SetTimeRemainingText();
        Save();
    }

    public void Collect(int pos) {

        collectButtonObjects[pos].SetActive(false);
        collectedObject[pos].SetActive(true);
        PlayerData.SetBoolSecure("rewardDaysCollected" + pos, true);
        // For example, pos 1 adds 1 gem and 1000 coins.
        PlayerData.Gems += rewardGems[pos];
        PlayerData.Coins += rewardCoins[pos];

        GameAudioController.PlaySound(GameAudioController.Instance.IAPPurchaseSuccess);

        Save();
    }

    public bool HasReward() {
        bool rewardExists = false;

        for (int i = 0; i < numberOfRewardDays && i <= GetDaysCompleted(); i++) {
            // After the streak reaches the last slot, that slot's flag is cleared once per
            // calendar day, so it can be collected again each day.
            if (i == numberOfRewardDays - 1) {
                if (dateOfLastMaxCheck.Day != System.DateTime.Today.Day) {
                    PlayerData.SetBoolSecure("rewardDaysCollected" + i, false);
                    dateOfLastMaxCheck = System.DateTime.Today;
                    PlayerPrefs.SetString("dateOfLastMaxCheck", dateOfLastMaxCheck.ToString(CultureInfo.InvariantCulture));
                }
            }

            if (!PlayerData.GetBoolSecure("rewardDaysCollected" + i, false)) {
                collectButtonObjects[i].SetActive(true);
                collectedObject[i].SetActive(false);
                rewardExists = true;
            }
            else {
                collectButtonObjects[i].SetActive(false);
                collectedObject[i].SetActive(true);
            }
        }
        Debug.Log("REWARDS " + rewardExists);
        // Reports a reward only when some unlocked slot is uncollected and the menu is not already
        // open.
        return rewardExists && !seen;
    }

    public void PopDown() {
        if (!popping) {
            tweenScale.Play(false);
            // Hide unsubscribes itself; the popping flag stops repeated close requests from
            // subscribing it twice until OnShow clears the flag.
            tweenScale.onFinished += Hide;
            popping = true;
        }
    }

    public void CloseButtonOnClick() {
        PopDown();
    }

    void Hide(UITweener tween) {
        tweenScale.onFinished -= Hide;

        MenuManager.Instance.HideMenu();

        seen = false;
    }

    public void OnUpdate() {
        SetTimeRemainingText();

        if (Input.GetKeyDown(KeyCode.Escape)) {
            PopDown();
        }
    }

    public void OnHide() {
        MenuPanel.SetActive(false);
    }

    void Awake() {
        // Runs before Start, so the streak state is loaded and settled before Instance is
        // published.
        TimeCheck();
    }

    public void TimeCheck() {
        Debug.Log("CHECKY");
        timeOfLastCheck = System.DateTime.Now;
        if (PlayerPrefs.HasKey("TimeOfLastCheck")) {
            timeOfLastCheck = DateTime.Parse(PlayerPrefs.GetString("TimeOfLastCheck"), CultureInfo.InvariantCulture);
        }

        if (PlayerPrefs.HasKey("dateOfLastMaxCheck")) {
            dateOfLastMaxCheck = DateTime.Parse(PlayerPrefs.GetString("dateOfLastMaxCheck"), CultureInfo.InvariantCulture);
        }
        else {
            dateOfLastMaxCheck = System.DateTime.Today;
            PlayerPrefs.SetString("dateOfLastMaxCheck", System.DateTime.Today.ToString(CultureInfo.InvariantCulture));
        }

        currentDay = PlayerPrefs.GetInt("CurrentDay", 0);

        dateOfStartingTaskStreak = System.DateTime.Now;

        if (PlayerPrefs.HasKey("StartingDate")) {
            dateOfStartingTaskStreak = DateTime.Parse(PlayerPrefs.GetString("StartingDate"), CultureInfo.InvariantCulture);
        }

        // Counts the day change before the streak check. Otherwise days elapsed would exceed
        // currentDay on a new day and wipe the streak.
        CheckForCollectReset();
        CheckForStreakReset();

        Save();
    }

    private float m_PreviousSecond = float.NaN;

    private void SetTimeRemainingText() {
        TimeSpan dif = DateTime.Today - DateTime.Now;
        // Rebuilds the texts only when the seconds part differs from the value stored on the
        // previous pass, once per second rather than every frame.
        if (dif.Seconds != m_PreviousSecond) {
            for (int i = 0; i < timeLefts.Length; i++) {
                // Counts down to midnight that many days past today. For example, with 2 days
                // completed, slot 3 at 22:30:05 gets midnight tonight minus now, shown as
                // 01:29:55.
                TimeSpan timeLeft = DateTime.Today.AddDays(i - GetDaysCompleted()) - DateTime.Now;
                m_PreviousSecond = timeLeft.Seconds;
                int hours = timeLeft.Days * 24 + timeLeft.Hours;
                string hourText = ((hours.ToString().Length == 1) ? "0" : string.Empty) + hours;
                string minuteText = ((timeLeft.Minutes.ToString().Length == 1) ? "0" : string.Empty) + timeLeft.Minutes;
                string secondText = ((timeLeft.Seconds.ToString().Length == 1) ? "0" : string.Empty) + timeLeft.Seconds;
                timeLefts[i].text = hourText + ":" + minuteText + ":" + secondText;
            }
        }
    }

    public int GetCurrentDayIntoStreak() {
        return daysSinceStarting;
    }

    public int GetDaysCompleted() {
        // Caps at the last slot index; for example, currentDay 7 gives 4.
        return currentDay < numberOfRewardDays ? currentDay : numberOfRewardDays - 1;
    }

    public void CheckForStreakReset() {

        bool found = false;

        // Walks back day by day, up to 364 days, for a date whose day and month match the streak
        // start. The offset found is the number of days elapsed.
        for (int i = 0; i < 365; i++) {
            DateTime day = DateTime.Now.Subtract(TimeSpan.FromDays(i));

            if (day.Date.Day == dateOfStartingTaskStreak.Date.Day) {
                if (day.Date.Month == dateOfStartingTaskStreak.Date.Month) {
                    daysSinceStarting = i;
                    found = true;
                    break;
                }
            }
        }

        // If no match is found, or more days elapsed than were counted, the streak restarts today
        // with all flags cleared. The recursive call then finds offset 0 and stops.
        if (!found) {
            currentDay = 0;
            dateOfStartingTaskStreak = System.DateTime.Now;
            ResetDay();
            CheckForStreakReset();
        }
        if (daysSinceStarting > currentDay) {
            currentDay = 0;
            dateOfStartingTaskStreak = System.DateTime.Now;
            ResetDay();
            CheckForStreakReset();
        }
    }

    public void CheckForCollectReset() {
        // Checks again only once more than 10 seconds have passed since the last check.
        if ((System.DateTime.Now - timeOfLastCheck).TotalSeconds > 10 || (System.DateTime.Now - timeOfLastCheck).TotalSeconds == 0) {

            // A new calendar day since the last check advances the day counter, then re-validates
            // the streak.
            if (System.DateTime.Now.Date.Day != timeOfLastCheck.Date.Day || System.DateTime.Now.Date.Month != timeOfLastCheck.Date.Month) {
                SetCollect();
                CheckForStreakReset();
            }

            timeOfLastCheck = System.DateTime.Now;
        }
    }

    public void SetCollect() {
        currentDay++;
        PlayerPrefs.SetInt("CurrentDay", currentDay);
    }

    public void ResetDay() {
        for (int i = 0; i < numberOfRewardDays; i++) {
            PlayerData.SetBoolSecure("rewardDaysCollected" + i, false);
        }
        Save();
    }

    public void Save() {

        PlayerPrefs.SetInt("CurrentDay", currentDay);
        // Invariant culture keeps the stored strings parseable by TimeCheck regardless of device
        // locale.
        PlayerPrefs.SetString("TimeOfLastCheck", timeOfLastCheck.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("StartingDate", dateOfStartingTaskStreak.ToString(CultureInfo.InvariantCulture));
    }
}
