/*
 * Persists player progress, settings and unlocks in Unity PlayerPrefs through static properties.
 * Values are kept in three ways: under plain keys; as bools under keys passed through
 * AVUtility.ScrambleStringFlip; and as ints written twice, once under the transformed key and once
 * as a transformed string under the plain key, with a read accepted only when the two agree. Some
 * properties cache the value in a static field, using -1 or a load flag to mean not read yet. Most
 * setters do not flush, so values reach disk only through SaveAll, a setter that calls Save, or
 * Unity's own save on quit.
 */
using UnityEngine;

public class PlayerData
{
    const string SAVED_NUMBER_OF_RUNS = "SAVEDNUMBEROFRUNS";

    public static int SavedNumberOfRuns
    {
        get
        {
            return PlayerPrefs.GetInt(SAVED_NUMBER_OF_RUNS, 0);
        }
        set
        {
            PlayerPrefs.SetInt(SAVED_NUMBER_OF_RUNS, value);
        }
    }

    #region Music Options
    /// <summary>
    /// This default and the sound default below are returned by the Music and Sound getters when
    /// nothing is stored.
    /// </summary>
    private const float DefaultMusicLevel = 1.0f;
    #endregion

    #region Sound FX Options
    private const float DefaultSoundLevel = 1.0f;
    #endregion

    #region Wheel Variables

    /// <summary>
    /// Seven ascending prices; nothing in this class reads them.
    /// </summary>
    public static int[] WheelPrices = new int[] { 1000, 2000, 4000, 10000, 25000, 50000, 75000 };

    /// <summary>
    /// LoadedTutorial records that compTut already holds the stored value, so CompletedTutorial
    /// reads PlayerPrefs at most once.
    /// </summary>
    static bool LoadedTutorial = false;
    static bool compTut = false;
    #endregion

    public static void SaveAll()
    {
        PlayerPrefs.Save();
    }

    #region helper

    /// <summary>
    /// A missing key reads as 0, and any stored int other than 1 also gives false.
    /// </summary>
    public static bool GetBoolSecure(string val)
    {
        if (PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(val)) == 1)
            return true;
        else
            return false;
    }

    public static bool GetBoolSecure(string val, bool defaultVal)
    {
        if (PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(val), defaultVal ? 1 : 0) == 1)
            return true;
        else
            return false;
    }

    public static void SetBoolSecure(string val, bool flag)
    {
        PlayerPrefs.SetInt(AVUtility.ScrambleStringFlip(val), flag ? 1 : 0);
    }

    /// <summary>
    /// Worked example: SetIntSecure("Coins", 50) stores 50 under the transformed key and the
    /// transformed "50" under "Coins". Here the int is read back, transformed again and compared
    /// with that string. A match returns the int. A mismatch returns 0, as when only one of the two
    /// copies was written.
    /// </summary>
    public static int GetIntSecure(string val)
    {
        int secured = PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(val));
        if (AVUtility.ScrambleStringFlip(secured.ToString()) == PlayerPrefs.GetString(val))
        {
            return secured;            
        }

        return 0;
    }

    /// <summary>
    /// This is the same check as above, but it returns defaultValue on a mismatch instead of 0.
    /// </summary>
    public static int GetIntSecure(string val, int defaultValue)
    {
        int secured = PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(val));
        if (AVUtility.ScrambleStringFlip(secured.ToString()) == PlayerPrefs.GetString(val))
        {
            return secured;
        }

        return defaultValue;
    }

    /// <summary>
    /// Both writes are needed. If either copy is missing or differs, the Get methods fall back to
    /// their default.
    /// </summary>
    public static void SetIntSecure(string val, int num)
    {
        PlayerPrefs.SetInt(AVUtility.ScrambleStringFlip(val), num);
        PlayerPrefs.SetString(val, AVUtility.ScrambleStringFlip(num.ToString()));
    }

    #endregion

    #region General

    public static bool CompletedTutorial
    {
        get{
            // The first get loads the stored flag, defaulting to false. The setter updates both
            // PlayerPrefs and the cache, so later gets skip PlayerPrefs.
            if (!LoadedTutorial)
            {
                LoadedTutorial = true;
                compTut = GetBoolSecure("CompTut", false);
            }
            return compTut;
        }
		set
        {
            SetBoolSecure("CompTut", value);
            compTut = value;
        }
    }

    public static int InAppAdsCount
    {
        get
        {
            return GetIntSecure("InAppAds", 0);
        }
        set
        {
            SetIntSecure("InAppAds", value);
        }
    }

    /// <summary>
    /// When the key is absent this reads true, so a fresh install counts as a first time.
    /// </summary>
    public static bool FirstTime
    {
        get{ 
            return GetBoolSecure("FirstTime", true);
        }
		set
        {
            SetBoolSecure("FirstTime", value);
        }
    }

    public static bool SeenRateMe
    {
        get
        {
            return GetBoolSecure("Rated", false);
        }
        set
        {
            SetBoolSecure("Rated", value);
        }
    }

    public static bool Blur
    {
        get
        {
            return GetBoolSecure("BLUR", false);
        }
        set
        {
            SetBoolSecure("BLUR", value);
        }
    }

    public static bool SpecialFX
    {
        get
        {
            return GetBoolSecure("SpecialFX", false);
        }
        set
        {
            SetBoolSecure("SpecialFX", value);
        }
    }

    public static bool FacebookLiked
    {
        get
        {
            return true;
        }
        set
        {
            SetBoolSecure("FacebookLiked", value);
        }
    }

    public static bool TwitterLiked
    {
        get
        {
            return true;
        }
        set
        {
            SetBoolSecure("TwitterLiked", value);
        }
    }

    public static bool GemVideoWatched
    {
        get
        {
            return GetBoolSecure("GemVideoWatched", false);
        }
        set
        {
            SetBoolSecure("GemVideoWatched", value);
        }
    }

    /// <summary>
    /// -1 means not loaded. The first get reads the stored multiplier, defaulting to 1, and later
    /// gets use the cache.
    /// </summary>
    private static int _coinMult = -1;

    public static int CoinMultiplier
    {
        get
        {
            if (_coinMult < 0)
            {
                _coinMult = GetIntSecure("CoinMult", 1);
            }

            return _coinMult;
        }
        set
        {
            _coinMult = value;
            SetIntSecure("CoinMult", value);
        }
    }

    /// <summary>
    /// This uses a plain key, separate from the SAVEDNUMBEROFRUNS key behind SavedNumberOfRuns.
    /// </summary>
    public static int RunsDone
    {
        get
        {
            return PlayerPrefs.GetInt("RunsDone", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RunsDone", value);
        }
    }

    /// <summary>
    /// This setter, and the CarEquipped and WheelsEquipped setters, flush to disk immediately.
    /// </summary>
    public static int NumTimesPlayed
    {
        get
        {
            return PlayerPrefs.GetInt("TimesPlayed", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TimesPlayed", value);
            PlayerPrefs.Save();
        }
    }

    public static int CarEquipped
    {
        get
        {
            return PlayerPrefs.GetInt("CarEquipped", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CarEquipped", value);
            PlayerPrefs.Save();
        }
    }

    #endregion

    #region Wheel
    
    public static int WheelsEquipped
    {
        get
        {
            return PlayerPrefs.GetInt("WheelEquipped", 0);
        }
        set
        {
            PlayerPrefs.SetInt("WheelEquipped", value);
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region Options

    public static float Music
    {
        get
        {
            return PlayerPrefs.GetFloat("Music", DefaultMusicLevel);
        }
        set
        {
            PlayerPrefs.SetFloat("Music", value);
        }
    }

    public static float Sound
    {
        get
        {
            return PlayerPrefs.GetFloat("Sound", DefaultSoundLevel);
        }
        set
        {
            PlayerPrefs.SetFloat("Sound", value);
        }
    }

    /// <summary>
    /// No default is passed, so a missing key reads as 0.
    /// </summary>
    public static int Tutorial
    {
        get
        {
            return PlayerPrefs.GetInt("Tutorial");
        }
        set
        {
            PlayerPrefs.SetInt("Tutorial", value);
        }
    }

    #endregion

    #region Values

    /// <summary>
    /// These mirrors are refreshed by every get or set of Coins and Gems. Assigning them directly
    /// persists nothing.
    /// </summary>
    public static int CoinsToSpend = 0;

    public static int GemsToSpend = 0;
    /// <summary>
    /// Unlike the cached properties, each get reads PlayerPrefs again.
    /// </summary>
    public static int Coins
    {
        get
        {
            CoinsToSpend = GetIntSecure("Coins", 0);
            return CoinsToSpend;
        }
        set
        {
            CoinsToSpend = value;
            SetIntSecure("Coins", value);
        }
    }

    public static int Gems
    {
        get
        {
            // A new player, or one whose two stored copies disagree, gets 10.
            GemsToSpend = GetIntSecure("GemValue", 10);

            return GemsToSpend;
        }
        set
        {
            GemsToSpend = value;
            SetIntSecure("GemValue", value);
        }
    }

    private static int _CarSelected = -1;
    public static int CarSelected {
        get {
            // -1 marks the cache as unloaded; a missing key loads as 0. The decal properties below
            // use the same pattern.
            if (_CarSelected == -1)
            {
                _CarSelected = PlayerPrefs.GetInt("CarSelected");
            }
            return _CarSelected;
        }
		set {
            PlayerPrefs.SetInt("CarSelected", value);
            _CarSelected = value;
        }
	}

    private static int _CarBonnetDecalSelected = -1;
    public static int CarBonnetDecalSelected
    {
        get
        {
            if (_CarBonnetDecalSelected == -1)
            {
                _CarBonnetDecalSelected = PlayerPrefs.GetInt("CarBonnetDecalSelected");
            }
            return _CarBonnetDecalSelected;
        }
        set
        {
            PlayerPrefs.SetInt("CarBonnetDecalSelected", value);
            _CarBonnetDecalSelected = value;
        }
    }

    private static float _Sensitivity = -1;
    public static float Sensitivity
    {
        get
        {
            // This is an exact float comparison against -1. The first read defaults to 1.0.
            if (_Sensitivity == -1)
            {
                _Sensitivity = PlayerPrefs.GetFloat("Sensitivity", 1.0f);
            }
            return _Sensitivity;
        }
        set
        {
            PlayerPrefs.SetFloat("Sensitivity", value);
            _Sensitivity = value;
        }
    }

    private static int _CarLeftDoorDecalSelected = -1;
    public static int CarLeftDoorDecalSelected {
        get {
            if (_CarLeftDoorDecalSelected == -1)
            {
                _CarLeftDoorDecalSelected = PlayerPrefs.GetInt("CarLeftDoorDecalSelected");
            }
            return _CarLeftDoorDecalSelected;
        }
		set {
            PlayerPrefs.SetInt("CarLeftDoorDecalSelected", value);
            _CarLeftDoorDecalSelected = value;
		}
	}

    private static int _CarRightDoorDecalSelected = -1;
    public static int CarRightDoorDecalSelected {
        get {
            if (_CarRightDoorDecalSelected == -1)
            {
                _CarRightDoorDecalSelected = PlayerPrefs.GetInt("CarRightDoorDecalSelected");
            }
            return _CarRightDoorDecalSelected;
        }
		set {
            PlayerPrefs.SetInt("CarRightDoorDecalSelected", value);
            _CarRightDoorDecalSelected = value;
		}
	}

    public static bool PlayedBefore
    {
        get
        {
            return GetBoolSecure("FirstPlay", false);
        }
        set
        {
            SetBoolSecure("FirstPlay", value);
            PlayerPrefs.Save();
        }
    }

    #endregion

    #region Saved

    public static bool SetHighScore(int score, GameManager.GameType type, bool twoLaneMode)
    {
        // The key joins the game type name with "True" or "False" for the lane mode. Only a
        // strictly higher score is stored and flushed; an equal score returns false.
        if (GetIntSecure("HighScore" + type.ToString() + twoLaneMode.ToString(), 0) < score)
        {
            SetIntSecure("HighScore" + type.ToString() + twoLaneMode.ToString(), score);
            PlayerPrefs.Save();
            return true;
        }
        return false;
    }

    public static int GetHighScore(GameManager.GameType type, bool twoLaneMode)
    {
        return GetIntSecure("HighScore" + type.ToString() + twoLaneMode.ToString(), 0);
    }

    public static void SetColorUnlocked(int colorId, int carId)
    {
        // The key places color id before car id, for example "color 3 5" for colorId 3 and carId
        // 5.
        string id = colorId + " " + carId;

        PlayerPrefs.SetInt("color " + id, 1);
    }

    public static bool GetColorUnlocked(int colorId, int carId)
    {

        string id = colorId + " " + carId;

        // Color ids 0, 1 and 2 count as unlocked for every car, whatever is stored.
        if (colorId == 0 || colorId == 1 || colorId == 2)
            return true;

        return (PlayerPrefs.GetInt("color " + id, 0) == 1);
    }

    public static void SetDecalUnlocked(string id)
    {
        // The decal id string goes into the key as given, after "decal ".
        PlayerPrefs.SetInt("decal " + id, 1);
    }

    public static bool GetDecalUnlocked(string id)
    {
        return (PlayerPrefs.GetInt("decal " + id, 0) == 1);
    }

    public static void SetWheelUnlocked(int wheelId, int carId)
    {
        string id = wheelId + " " + carId;

        PlayerPrefs.SetInt("wheel " + id, 1);
    }

    public static bool GetWheelUnlocked(int wheelId, int carId)
    {
        // Wheel 0 is unlocked for every car without a stored key.
        if (wheelId == 0)
            return true;

        string id = wheelId + " " + carId;

        return (PlayerPrefs.GetInt("wheel " + id, 0) == 1);
    }

    public static void SetCarUnlocked(int id)
    {
        // No car id is unlocked by default; each one needs this key set to 1.
        PlayerPrefs.SetInt("car " + id, 1);
    }

    public static bool GetCarUnlocked(int id)
    {
        return (PlayerPrefs.GetInt("car " + id, 0) == 1);
    }

    #endregion
    
    /// <summary>
    /// Each channel is stored as a float under the name with ".r", ".g", ".b" or ".a" appended,
    /// without flushing.
    /// </summary>
    public static void SaveColour(string name, Color colour)
    {//Saves a colour for later
        PlayerPrefs.SetFloat(name + ".r", colour.r);
        PlayerPrefs.SetFloat(name + ".g", colour.g);
        PlayerPrefs.SetFloat(name + ".b", colour.b);
        PlayerPrefs.SetFloat(name + ".a", colour.a);
    }

    public static Color GetColor(string name, Color defaultColour)
    {
        // Each channel falls back to the default on its own, so a partly saved colour mixes stored
        // and default channels.
        return new Color { r = PlayerPrefs.GetFloat(name + ".r", defaultColour.r), g = PlayerPrefs.GetFloat(name + ".g", defaultColour.g), b = PlayerPrefs.GetFloat(name + ".b", defaultColour.b), a = PlayerPrefs.GetFloat(name + ".a", defaultColour.a) };
    }

}
