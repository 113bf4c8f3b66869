/*
 * Defines a fixed catalogue of cars as static CarData instances, each of which adds itself to the
 * shared CarDataList when it is constructed, so the list holds every declared car in declaration
 * order. Each car carries its prices and its per-level stat tables. The player's progress is kept
 * outside the object: upgrade levels and unlock flags go through PlayerData's secure int calls
 * keyed by UnlockKey, and cosmetic choices go to PlayerPrefs keyed by CarId. The getters for
 * wheel, decals and colour id cache the stored value in a private field, with -1 meaning not yet
 * loaded. Static lookups search CarDataList by id or name, and the ForId helpers chain such a
 * lookup with an instance stat getter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// Instances are created through the static fields below, but any other new CarData() is also
/// registered in CarDataList and becomes visible to every lookup.
/// </summary>
public class CarData {
    
    /// <summary>
    /// Filled by the constructor rather than by an initializer, and null until the first car below
    /// is built. Static field initializers run in textual order, so cars are appended in the order
    /// they are declared (CarEight first, CarTwo last), not by PosOnBar or CarId. Every lookup
    /// returns the first match in this order.
    /// </summary>
    public static List<CarData> CarDataList;
    /// <summary>
    /// Ranges from 1 to 25 across the declared cars, and in each of them it equals CarId + 1.
    /// </summary>
    public int PosOnBar;
    /// <summary>
    /// Coin cost. Cars sold for gems or in-app leave it at 0, and GetPriceForType then returns that
    /// 0 for them.
    /// </summary>
    public int CoinPrice;
    /// <summary>
    /// Set only on CarSeventeen (300) and CarTwentyfour (700).
    /// </summary>
    public int GemPrice;
    /// <summary>
    /// Set on CarEighteen, CarNineteen, CarTwentyone and CarFourteen, which are also the only cars
    /// that give an InAppLocation; on every other car that value stays 0.
    /// </summary>
    public bool IsInapp;
    /// <summary>
    /// Only CarEighteen sets this.
    /// </summary>
    public bool FromResourcePack;
    public int InAppLocation;
    
    /// <summary>
    /// Defaults to 1 when a car leaves it out; the declared cars use values from 1 to 2.
    /// </summary>
    public float PriceMultiplier = 1f;
    /// <summary>
    /// The fallback that GetColor returns when no colour has been saved for this car. It stays
    /// black unless the car sets its own.
    /// </summary>
    public Color StartColor = Color.black;

    /// <summary>
    /// Stat tables indexed by the player's stored upgrade level for that stat, with level 0 as the
    /// first entry. A table's length sets how many upgrades its Upgrade method allows (Length - 1),
    /// and its last entry is the top value.
    /// </summary>
    public float[] MaxSpeedPercentages;
    public float[] MaxAccellerationPercentages;
    public float[] MaxBrakingPercentages;
    public float[] MaxHandlingPercentages;
    /// <summary>
    /// Every declared car starts this table at 0, so level 0 yields a NOS time of 0.
    /// </summary>
    public float[] MaxNOSTimes;
    
    /// <summary>
    /// Upgrade costs. In every car declared here, each price array holds one entry fewer than its
    /// stat table, one entry per upgrade step. PowerPrices lines up with MaxSpeedPercentages, which
    /// GetMaxPossibleUpgradePowerPercentage also reads, and there is no price array for
    /// acceleration.
    /// </summary>
    public int[] PowerPrices;
    public int[] BrakingPrices;
    public int[] HandlingPrices;
    public int[] NOSTimePrices;
    
    public string Name;
    public string Description;
    /// <summary>
    /// Prefix for every secure PlayerData key of this car: the unlock flags checked by IsUnlocked
    /// and the upgrade-level counters MaxSpeed, MaxAccelleration, MaxNOSTime, MaxBraking and
    /// MaxHandling. Changing it makes the car read different keys, so previously stored progress is
    /// no longer found.
    /// </summary>
    public string UnlockKey;
    public string ResourcePath;

    /// <summary>
    /// Identity used by the lookups, by selection and by the PlayerPrefs cosmetic keys. CarOne
    /// never sets it, so its id is 0.
    /// </summary>
    public int CarId;
    
    /// <summary>
    /// Cached selections. -1 means not yet read from PlayerPrefs; each getter loads its value on
    /// first call, and each setter writes both the cache and PlayerPrefs.
    /// </summary>
    private int _CarRoofDecalSelected = -1;
    private int _CarBonnetDecalSelected = -1;
    private int _CarWheelSelected = -1;
    private int _CarColorSelected = -1;

    public GameObject GameObjectData;
    
    /// <summary>
    /// PlayerPrefs key prefixes, with CarId appended as text; for example CarWheelSave + 7 gives
    /// "CarWheelSelected7".
    /// </summary>
    const string CarRoofSave = "CarRoofDecalSelected";
    const string CarBonnetSave = "CarBonnetDecalSelected";
    const string CarWheelSave = "CarWheelSelected";
    const string CarColorIdSave = "CarColorSelectedId";
    /// <summary>
    /// Key prefix for the colour value itself, which is stored via PlayerData.SaveColour.
    /// CarColorIdSave, by contrast, holds the chosen colour's index.
    /// </summary>
    const string CarColorSave = "CarColorSelected";
    /// <summary>
    /// Caps shared by all cars and returned unchanged by the GetMaxPossible methods; only the power
    /// cap is public.
    /// </summary>
    public const float MaxPossiblePower = 2.5f;
    const float MaxPossibleHandling = 0.5f;
    const float MaxPossibleBraking = 1f;
    const float MaxPossibleNOS = 5f;
    const float MaxPossibleAccelleration = 0.5f;

    /// <summary>
    /// Registers each new instance in CarDataList, creating the list on first use. For each static
    /// car this body runs before its object initializer, so CarId and the other fields are still
    /// defaults at that moment. Because the list stores the reference, lookups see the final values
    /// once the initializer finishes.
    /// </summary>
    public CarData() {
        if( CarDataList == null ) {
            CarDataList = new List<CarData>();
        }
        // Contains compares references here, since CarData does not override Equals.
        if( !CarDataList.Contains( this ) ) {
            CarDataList.Add( this );
        }
    }

    /// <summary>
    /// Declaration order fixes each car's position in CarDataList; PosOnBar and CarId carry the
    /// numbering.
    /// </summary>
    static public CarData CarEight = new CarData(){
        StartColor = new Color(0.90234375f, 0.1484375f, 0.14453125f),
        CoinPrice = 40000,
        Name = "Car Eight",
        PosOnBar = 8,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedEight",
        CarId = 7,
        PriceMultiplier = 1.1f,
        MaxSpeedPercentages = new float[]{0.62f, 0.67f, 0.72f, 0.77f},
        MaxAccellerationPercentages = new float[]{0.62f, 0.67f, 0.72f, 0.77f},
        MaxHandlingPercentages = new float[]{0.36f, 0.41f, 0.46f, 0.51f},
        MaxBrakingPercentages = new float[]{0.51f, 0.56f, 0.61f, 0.66f},
        MaxNOSTimes = new float[]{0, 3f, 4f, 5f},
        PowerPrices = new int[]{1000, 2000, 3000},
        HandlingPrices = new int[]{1000, 2000, 3000},
        BrakingPrices = new int[]{1000, 2000, 3000},
        NOSTimePrices = new int[]{1000, 2000, 3000},
    };

    /// <summary>
    /// Sold in-app only, with no CoinPrice or GemPrice. Its speed and acceleration tables have
    /// three entries, so two upgrades are allowed, priced by the two PowerPrices.
    /// </summary>
    static public CarData CarEighteen = new CarData(){
        StartColor = new Color(0.99609375f, 0.99609375f, 0.203125f),
        IsInapp = true, FromResourcePack = true, InAppLocation = 9,
        Name = "Car Eighteen",
        PosOnBar = 18,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedEighteen",
        CarId = 17,
        PriceMultiplier = 1.3f,
        MaxSpeedPercentages = new float[]{0.88f, 0.93f, 0.98f},
        MaxAccellerationPercentages = new float[]{0.88f, 0.93f, 0.98f},
        MaxHandlingPercentages = new float[]{0.75f, 0.8f, 0.85f, 0.9f},
        MaxBrakingPercentages = new float[]{0.64f, 0.69f, 0.74f, 0.79f},
        MaxNOSTimes = new float[]{0, 3f, 4f, 5f},
        PowerPrices = new int[]{3000, 4000},
        HandlingPrices = new int[]{3000, 4000, 5000},
        BrakingPrices = new int[]{3000, 4000, 5000},
        NOSTimePrices = new int[]{3000, 4000, 5000},
    };

    static public CarData CarEleven = new CarData(){
        StartColor = new Color(0.99609375f, 0.99609375f, 0.99609375f),
        CoinPrice = 100000,
        Name = "Car Eleven",
        PosOnBar = 11,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedEleven",
        CarId = 10,
        PriceMultiplier = 1.1f,
        MaxSpeedPercentages = new float[]{0.67f, 0.72f, 0.77f, 0.82f},
        MaxAccellerationPercentages = new float[]{0.67f, 0.72f, 0.77f, 0.82f},
        MaxHandlingPercentages = new float[]{0.40f, 0.45f, 0.50f, 0.55f},
        MaxBrakingPercentages = new float[]{0.54f, 0.59f, 0.64f, 0.69f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{1000, 2000, 3000},
        HandlingPrices = new int[]{1000, 2000, 3000},
        BrakingPrices = new int[]{1000, 2000, 3000},
        NOSTimePrices = new int[]{1000, 2000, 3000},
    };

    static public CarData CarFifteen = new CarData(){
        StartColor = new Color(0.92578125f, 0.375f, 0.23046875f),
        CoinPrice = 195000,
        Name = "Car Fifteen",
        PosOnBar = 15,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedFifteen",
        CarId = 14,
        PriceMultiplier = 1.2f,
        MaxSpeedPercentages = new float[]{0.84f, 0.89f, 0.94f, 0.99f},
        MaxAccellerationPercentages = new float[]{0.84f, 0.89f, 0.94f, 0.99f},
        MaxHandlingPercentages = new float[]{0.54f, 0.59f, 0.64f, 0.69f},
        MaxBrakingPercentages = new float[]{0.62f, 0.67f, 0.72f, 0.77f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{2000, 3000, 4000},
        HandlingPrices = new int[]{2000, 3000, 4000},
        BrakingPrices = new int[]{2000, 3000, 4000},
        NOSTimePrices = new int[]{2000, 3000, 4000},
    };

    static public CarData CarFive = new CarData(){
        StartColor = new Color(0.1640625f, 0.69921875f, 0.99609375f),
        CoinPrice = 10000,
        Name = "Car Five",
        PosOnBar = 5,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedFive",
        CarId = 4,
        PriceMultiplier = 1f,
        MaxSpeedPercentages = new float[]{0.51f, 0.56f, 0.61f, 0.66f},
        MaxAccellerationPercentages = new float[]{0.51f, 0.56f, 0.61f, 0.66f},
        MaxHandlingPercentages = new float[]{0.33f, 0.38f, 0.43f, 0.48f},
        MaxBrakingPercentages = new float[]{0.45f, 0.50f, 0.55f, 0.60f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{500, 1000, 2000},
        HandlingPrices = new int[]{500, 1000, 2000},
        BrakingPrices = new int[]{500, 1000, 2000},
        NOSTimePrices = new int[]{500, 1000, 2000},
    };

    static public CarData CarFour = new CarData(){
        StartColor = new Color(0.99609375f, 0.4921875f, 0.71484375f),
        CoinPrice = 6000,
        Name = "Car Four",
        PosOnBar = 4,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedFour",
        CarId = 3,
        PriceMultiplier = 1f,
        MaxSpeedPercentages = new float[]{0.53f, 0.58f, 0.63f, 0.68f},
        MaxAccellerationPercentages = new float[]{0.53f, 0.58f, 0.63f, 0.68f},
        MaxHandlingPercentages = new float[]{0.32f, 0.37f, 0.42f, 0.47f},
        MaxBrakingPercentages = new float[]{0.46f, 0.51f, 0.56f, 0.61f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{500, 1000, 2000},
        HandlingPrices = new int[]{500, 1000, 2000},
        BrakingPrices = new int[]{500, 1000, 2000},
        NOSTimePrices = new int[]{500, 1000, 2000},
    };

    /// <summary>
    /// Carries both a CoinPrice and the in-app flag with InAppLocation 10. The other in-app cars
    /// have no CoinPrice.
    /// </summary>
    static public CarData CarFourteen = new CarData(){
        StartColor = new Color(0.99609375f, 0.15625f, 0.1328125f),
        CoinPrice = 170000,
        Name = "Car Fourteen",
        PosOnBar = 14,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedFourteen",
        CarId = 13,
        PriceMultiplier = 1.2f,
        MaxSpeedPercentages = new float[]{0.77f, 0.82f, 0.87f, 0.92f},
        MaxAccellerationPercentages = new float[]{0.77f, 0.82f, 0.87f, 0.92f},
        MaxHandlingPercentages = new float[]{0.50f, 0.55f, 0.60f, 0.65f},
        MaxBrakingPercentages = new float[]{0.58f, 0.63f, 0.68f, 0.73f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{2000, 3000, 4000},
        HandlingPrices = new int[]{2000, 3000, 4000},
        BrakingPrices = new int[]{2000, 3000, 4000},
        NOSTimePrices = new int[]{2000, 3000, 4000},
        IsInapp = true, InAppLocation = 10
    };

    static public CarData CarNine = new CarData(){
        StartColor = new Color(0.8125f, 0.48828125f, 0.19921875f),
        CoinPrice = 55000,
        Name = "Car Nine",
        PosOnBar = 9,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedNine",
        CarId = 8,
        PriceMultiplier = 1.1f,
        MaxSpeedPercentages = new float[]{0.64f, 0.69f, 0.74f, 0.79f},
        MaxAccellerationPercentages = new float[]{0.64f, 0.69f, 0.74f, 0.79f},
        MaxHandlingPercentages = new float[]{0.40f, 0.45f, 0.50f, 0.55f},
        MaxBrakingPercentages = new float[]{0.52f, 0.57f, 0.62f, 0.67f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{1000, 2000, 3000},
        HandlingPrices = new int[]{1000, 2000, 3000},
        BrakingPrices = new int[]{1000, 2000, 3000},
        NOSTimePrices = new int[]{1000, 2000, 3000},
    };

    /// <summary>
    /// The speed table has two entries: level 0 gives 0.91, one upgrade reaches 0.96, and after
    /// that UpgradeMaxSpeed returns false. PowerPrices holds the single matching cost.
    /// </summary>
    static public CarData CarNineteen = new CarData(){
        StartColor = new Color(0.234375f, 0.7578125f, 0.0078125f),
        IsInapp = true, InAppLocation = 11,
        Name = "Car Nineteen",
        PosOnBar = 19,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedNineteen",
        CarId = 18,
        PriceMultiplier = 1.3f,
        MaxSpeedPercentages = new float[]{0.91f, 0.96f},
        MaxAccellerationPercentages = new float[]{0.91f, 0.96f},
        MaxHandlingPercentages = new float[]{0.78f, 0.83f, 0.88f, 0.93f},
        MaxBrakingPercentages = new float[]{0.65f, 0.70f, 0.75f, 0.80f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{3000},
        HandlingPrices = new int[]{3000, 4000, 5000},
        BrakingPrices = new int[]{3000, 4000, 5000},
        NOSTimePrices = new int[]{3000, 4000, 5000},
    };

    /// <summary>
    /// Sets no CarId, so its id is 0, and its UnlockKey has no number suffix.
    /// </summary>
    static public CarData CarOne = new CarData(){
        StartColor = new Color(0.9375f, 0.125f, 0.125f),
        CoinPrice = 350000,
        Name = "Car One",
        PosOnBar = 1,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlocked",
        PriceMultiplier = 1f,
        MaxSpeedPercentages = new float[]{0.46f, 0.51f, 0.56f, 0.61f},
        MaxAccellerationPercentages = new float[]{0.46f, 0.51f, 0.56f, 0.61f},
        MaxHandlingPercentages = new float[]{0.35f, 0.40f, 0.45f, 0.50f},
        MaxBrakingPercentages = new float[]{0.43f, 0.48f, 0.53f, 0.58f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{500, 1000, 2000},
        HandlingPrices = new int[]{500, 1000, 2000},
        BrakingPrices = new int[]{500, 1000, 2000},
        NOSTimePrices = new int[]{500, 1000, 2000},
    };

    static public CarData CarSeven = new CarData(){
        StartColor = new Color(0.19140625f, 0.359375f, 0.6796875f),
        CoinPrice = 30000,
        Name = "Car Seven",
        PosOnBar = 7,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedSeven",
        CarId = 6,
        PriceMultiplier = 1.1f,
        MaxSpeedPercentages = new float[]{0.62f, 0.67f, 0.72f, 0.77f},
        MaxAccellerationPercentages = new float[]{0.62f, 0.67f, 0.72f, 0.77f},
        MaxHandlingPercentages = new float[]{0.34f, 0.39f, 0.44f, 0.49f},
        MaxBrakingPercentages = new float[]{0.51f, 0.56f, 0.61f, 0.66f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{1000, 2000, 3000},
        HandlingPrices = new int[]{1000, 2000, 3000},
        BrakingPrices = new int[]{1000, 2000, 3000},
        NOSTimePrices = new int[]{1000, 2000, 3000},
    };

    /// <summary>
    /// Priced in gems only, so CoinPrice stays 0.
    /// </summary>
    static public CarData CarSeventeen = new CarData(){
        StartColor = new Color(0.44921875f, 0.16015625f, 0.73828125f),
        GemPrice = 300,
        Name = "Car Seventeen",
        PosOnBar = 17,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedSeventeen",
        CarId = 16,
        PriceMultiplier = 1.2f,
        MaxSpeedPercentages = new float[]{0.81f, 0.86f, 0.91f, 0.96f},
        MaxAccellerationPercentages = new float[]{0.81f, 0.86f, 0.91f, 0.96f},
        MaxHandlingPercentages = new float[]{0.59f, 0.64f, 0.69f, 0.74f},
        MaxBrakingPercentages = new float[]{0.60f, 0.65f, 0.70f, 0.75f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{2000, 3000, 4000},
        HandlingPrices = new int[]{2000, 3000, 4000},
        BrakingPrices = new int[]{2000, 3000, 4000},
        NOSTimePrices = new int[]{2000, 3000, 4000},
    };

    static public CarData CarSix = new CarData(){
        StartColor = new Color(0.0625f, 0.5390625f, 0.12109375f),
        CoinPrice = 18000,
        Name = "Car Six",
        PosOnBar = 6,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedSix",
        CarId = 5,
        PriceMultiplier = 1f,
        MaxSpeedPercentages = new float[]{0.51f, 0.56f, 0.61f, 0.66f},
        MaxAccellerationPercentages = new float[]{0.51f, 0.56f, 0.61f, 0.66f},
        MaxHandlingPercentages = new float[]{0.41f, 0.46f, 0.51f, 0.56f},
        MaxBrakingPercentages = new float[]{0.45f, 0.50f, 0.55f, 0.60f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{500, 1000, 2000},
        HandlingPrices = new int[]{500, 1000, 2000},
        BrakingPrices = new int[]{500, 1000, 2000},
        NOSTimePrices = new int[]{500, 1000, 2000},
    };

    static public CarData CarSixteen = new CarData(){
        StartColor = new Color(0.6953125f, 0.69140625f, 0.69140625f),
        CoinPrice = 250000,
        Name = "Car Sixteen",
        PosOnBar = 16,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedSixteen",
        CarId = 15,
        PriceMultiplier = 1.2f,
        MaxSpeedPercentages = new float[]{0.84f, 0.89f, 0.94f, 0.99f},
        MaxAccellerationPercentages = new float[]{0.84f, 0.89f, 0.94f, 0.99f},
        MaxHandlingPercentages = new float[]{0.54f, 0.59f, 0.64f, 0.69f},
        MaxBrakingPercentages = new float[]{0.62f, 0.67f, 0.72f, 0.77f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{2000, 3000, 4000},
        HandlingPrices = new int[]{2000, 3000, 4000},
        BrakingPrices = new int[]{2000, 3000, 4000},
        NOSTimePrices = new int[]{2000, 3000, 4000},
    };

    static public CarData CarTen = new CarData(){
        StartColor = new Color(0.51171875f, 0.48046875f, 0.44921875f),
        CoinPrice = 75000,
        Name = "Car Ten",
        PosOnBar = 10,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedTen",
        CarId = 9,
        PriceMultiplier = 1.1f,
        MaxSpeedPercentages = new float[]{0.66f, 0.71f, 0.76f, 0.81f},
        MaxAccellerationPercentages = new float[]{0.66f, 0.71f, 0.76f, 0.81f},
        MaxHandlingPercentages = new float[]{0.42f, 0.47f, 0.52f, 0.57f},
        MaxBrakingPercentages = new float[]{0.53f, 0.58f, 0.63f, 0.68f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{1000, 2000, 3000},
        HandlingPrices = new int[]{1000, 2000, 3000},
        BrakingPrices = new int[]{1000, 2000, 3000},
        NOSTimePrices = new int[]{1000, 2000, 3000},
    };

    static public CarData CarThirteen = new CarData(){
        StartColor = new Color(0.671875f, 0.99609375f, 0.99609375f),
        CoinPrice = 150000,
        Name = "Car Thirteen",
        PosOnBar = 13,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedThirteen",
        CarId = 12,
        PriceMultiplier = 1.2f,
        MaxSpeedPercentages = new float[]{0.72f, 0.77f, 0.82f, 0.87f},
        MaxAccellerationPercentages = new float[]{0.72f, 0.77f, 0.82f, 0.87f},
        MaxHandlingPercentages = new float[]{0.55f, 0.6f, 0.65f, 0.70f},
        MaxBrakingPercentages = new float[]{0.56f, 0.61f, 0.66f, 0.71f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{2000, 3000, 4000},
        HandlingPrices = new int[]{2000, 3000, 4000},
        BrakingPrices = new int[]{2000, 3000, 4000},
        NOSTimePrices = new int[]{2000, 3000, 4000},
    };

    static public CarData CarThree = new CarData(){
        StartColor = new Color(0.640625f, 0.14453125f, 0.1328125f),
        CoinPrice = 3500,
        Name = "Car Three",
        PosOnBar = 3,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedThree",
        CarId = 2,
        PriceMultiplier = 2f,
        MaxSpeedPercentages = new float[]{0.52f, 0.57f, 0.62f, 0.67f},
        MaxAccellerationPercentages = new float[]{0.52f, 0.57f, 0.62f, 0.67f},
        MaxHandlingPercentages = new float[]{0.46f, 0.51f, 0.56f, 0.61f},
        MaxBrakingPercentages = new float[]{0.46f, 0.51f, 0.56f, 0.61f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{500, 1000, 2000},
        HandlingPrices = new int[]{500, 1000, 2000},
        BrakingPrices = new int[]{500, 1000, 2000},
        NOSTimePrices = new int[]{500, 1000, 2000},
    };

    static public CarData CarTwelve = new CarData(){
        StartColor = new Color(0.99609375f, 0.99609375f, 0.203125f),
        CoinPrice = 120000,
        Name = "Car Twelve",
        PosOnBar = 12,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedTwelve",
        CarId = 11,
        PriceMultiplier = 1.1f,
        MaxSpeedPercentages = new float[]{0.68f, 0.73f, 0.78f, 0.83f},
        MaxAccellerationPercentages = new float[]{0.68f, 0.73f, 0.78f, 0.83f},
        MaxHandlingPercentages = new float[]{0.44f, 0.49f, 0.54f, 0.59f},
        MaxBrakingPercentages = new float[]{0.54f, 0.59f, 0.64f, 0.69f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{1000, 2000, 3000},
        HandlingPrices = new int[]{1000, 2000, 3000},
        BrakingPrices = new int[]{1000, 2000, 3000},
        NOSTimePrices = new int[]{1000, 2000, 3000},
    };

    static public CarData CarTwenty = new CarData(){
        StartColor = new Color(0.99609375f, 0.15625f, 0.1328125f),
        CoinPrice = 440000,
        Name = "Car Twenty",
        PosOnBar = 20,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedTwenty",
        CarId = 19,
        PriceMultiplier = 1.3f,
        MaxSpeedPercentages = new float[]{0.93f, 0.98f},
        MaxAccellerationPercentages = new float[]{0.93f, 0.98f},
        MaxHandlingPercentages = new float[]{0.82f, 0.87f, 0.92f, 0.97f},
        MaxBrakingPercentages = new float[]{0.66f, 0.71f, 0.76f, 0.81f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{3000},
        HandlingPrices = new int[]{3000, 4000, 5000},
        BrakingPrices = new int[]{3000, 4000, 5000},
        NOSTimePrices = new int[]{3000, 4000, 5000},
    };

    /// <summary>
    /// Handling has a single entry and HandlingPrices is empty, so handling stays at 0.97.
    /// UpgradeMaxHandling tests 0 &lt; 1 - 1, which is false, so it never raises the level.
    /// </summary>
    static public CarData CarTwentythree = new CarData(){
        StartColor = new Color(0.16015625f, 0.140625f, 0.08984375f),
        CoinPrice = 560000,
        Name = "Car Twentythree",
        PosOnBar = 23,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedTwentythree",
        CarId = 22,
        PriceMultiplier = 1.4f,
        MaxSpeedPercentages = new float[]{0.91f, 0.96f},
        MaxAccellerationPercentages = new float[]{0.91f, 0.96f},
        MaxHandlingPercentages = new float[]{0.97f},
        MaxBrakingPercentages = new float[]{0.65f, 0.70f, 0.75f, 0.80f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{5000},
        HandlingPrices = new int[]{},
        BrakingPrices = new int[]{5000, 6000, 7000},
        NOSTimePrices = new int[]{5000, 6000, 7000},
    };

    static public CarData CarTwentytwo = new CarData(){
        StartColor = new Color(0.73046875f, 0.23828125f, 0.078125f),
        CoinPrice = 480000,
        Name = "Car Twentytwo",
        PosOnBar = 22,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedTwentytwo",
        CarId = 21,
        PriceMultiplier = 1.3f,
        MaxSpeedPercentages = new float[]{0.85f, 0.90f, 0.95f},
        MaxAccellerationPercentages = new float[]{0.85f, 0.90f, 0.95f},
        MaxHandlingPercentages = new float[]{0.78f, 0.83f, 0.88f, 0.93f},
        MaxBrakingPercentages = new float[]{0.62f, 0.67f, 0.72f, 0.77f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{3000, 4000},
        HandlingPrices = new int[]{3000, 4000, 5000},
        BrakingPrices = new int[]{3000, 4000, 5000},
        NOSTimePrices = new int[]{3000, 4000, 5000},
    };

    /// <summary>
    /// Its speed, acceleration and handling tables all end at 1f.
    /// </summary>
    static public CarData CarTwentyfive = new CarData(){
        StartColor = new Color(0.2890625f, 0f, 0.55859375f),
        CoinPrice = 1000000,
        Name = "Car Twentyfive",
        PosOnBar = 25,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedTwentyfive",
        CarId = 24,
        PriceMultiplier = 1.4f,
        MaxSpeedPercentages = new float[]{0.95f, 1f},
        MaxAccellerationPercentages = new float[]{0.95f, 1f},
        MaxHandlingPercentages = new float[]{0.95f, 1f},
        MaxBrakingPercentages = new float[]{0.70f, 0.75f, 0.80f, 0.85f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{5000},
        HandlingPrices = new int[]{5000},
        BrakingPrices = new int[]{5000, 6000, 7000},
        NOSTimePrices = new int[]{5000, 6000, 7000},
    };

    static public CarData CarTwentyfour = new CarData(){
        StartColor = new Color(0.125f, 0.33984375f, 0.703125f),
        GemPrice = 700,
        Name = "Car Twentyfour",
        PosOnBar = 24,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedTwentyfour",
        CarId = 23,
        PriceMultiplier = 1.4f,
        MaxSpeedPercentages = new float[]{0.91f, 0.96f},
        MaxAccellerationPercentages = new float[]{0.91f, 0.96f},
        MaxHandlingPercentages = new float[]{0.95f, 1f},
        MaxBrakingPercentages = new float[]{0.65f, 0.70f, 0.75f, 0.80f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{5000},
        HandlingPrices = new int[]{5000},
        BrakingPrices = new int[]{5000, 6000, 7000},
        NOSTimePrices = new int[]{5000, 6000, 7000},
    };

    static public CarData CarTwentyone = new CarData(){
        StartColor = new Color(0.671875f, 0.99609375f, 0.99609375f),
        IsInapp = true, InAppLocation = 12,
        Name = "Car Twentyone",
        PosOnBar = 21,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedTwentyone",
        CarId = 20,
        PriceMultiplier = 1.3f,
        MaxSpeedPercentages = new float[]{0.94f, 0.99f},
        MaxAccellerationPercentages = new float[]{0.94f, 0.99f},
        MaxHandlingPercentages = new float[]{0.9f, 0.95f, 1f},
        MaxBrakingPercentages = new float[]{0.67f, 0.72f, 0.77f, 0.82f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{3000},
        HandlingPrices = new int[]{3000, 4000},
        BrakingPrices = new int[]{3000, 4000, 5000},
        NOSTimePrices = new int[]{3000, 4000, 5000},
    };

    static public CarData CarTwo = new CarData(){
        StartColor = new Color(0.99609375f, 0.984375f, 0.26953125f),
        CoinPrice = 2000,
        Name = "Car Two",
        PosOnBar = 2,
        Description = "Its a Car",
        UnlockKey = "SkinCarUnlockedTwo",
        CarId = 1,
        PriceMultiplier = 1.5f,
        MaxSpeedPercentages = new float[]{0.5f, 0.55f, 0.6f, 0.65f},
        MaxAccellerationPercentages = new float[]{0.5f, 0.55f, 0.6f, 0.65f},
        MaxHandlingPercentages = new float[]{0.42f, 0.47f, 0.52f, 0.57f},
        MaxBrakingPercentages = new float[]{0.43f, 0.48f, 0.53f, 0.58f},
        MaxNOSTimes = new float[]{0f, 3f, 4f, 5f},
        PowerPrices = new int[]{500, 1000, 2000},
        HandlingPrices = new int[]{500, 1000, 2000},
        BrakingPrices = new int[]{500, 1000, 2000},
        NOSTimePrices = new int[]{500, 1000, 2000},
    };

    /// <summary>
    /// Checks a per-wheel unlock flag for this car. The key is UnlockKey followed by the wheel
    /// number; for example, CarTwo with wheel 3 reads "SkinCarUnlockedTwo3". The flag counts only
    /// when the stored value is exactly 1, and wheel 0 returns true without reading anything.
    /// </summary>
    public bool IsUnlocked( int wheel ) {
        string postFix = wheel.ToString();
        // Wheel 0 maps to the bare UnlockKey, but the early return below means that key is never
        // read here.
        if( wheel == 0 ) postFix = string.Empty;
        string unlockKey = UnlockKey + postFix;
        if (wheel == 0) return true;
        return PlayerData.GetIntSecure( unlockKey ) == 1;
    }

    /// <summary>
    /// Writes the choice to PlayerPrefs under CarWheelSelected plus CarId and refreshes the cache,
    /// so a later GetWheel returns it without reading PlayerPrefs.
    /// </summary>
    public void SetWheel( int id ) { 
        PlayerPrefs.SetInt( CarWheelSave + CarId, id );
        _CarWheelSelected = id; 
    }

    public int GetWheel() {
        // Reads only while the cache is still -1; when nothing is saved, the wheel defaults to 0.
        if( _CarWheelSelected == -1 ) {
            _CarWheelSelected = PlayerPrefs.GetInt( CarWheelSave + CarId, 0 );   
        }
        return _CarWheelSelected; 
    }

    public void SetRoofDecal( int id ) {
        PlayerPrefs.SetInt( CarRoofSave + CarId, id );
        _CarRoofDecalSelected = id;
    }

    public int GetRoofDecal() {
        // Here -1 is both the not-loaded marker and the default when no decal is saved. So while
        // no decal is chosen, or -1 was saved, every call reads PlayerPrefs again.
        if( _CarRoofDecalSelected == -1 ) {
            _CarRoofDecalSelected = PlayerPrefs.GetInt( CarRoofSave + CarId, -1 );   
        }
        
        return _CarRoofDecalSelected; 
    }

    public void SetBonnetDecal( int id ) {
        PlayerPrefs.SetInt( CarBonnetSave + CarId, id );
        _CarBonnetDecalSelected = id;
    }

    public int GetBonnetDecal() {
        // Same rule as the roof decal: a -1 from PlayerPrefs leaves the cache empty, so the read
        // repeats on the next call.
        if( _CarBonnetDecalSelected == -1 ) {
            _CarBonnetDecalSelected = PlayerPrefs.GetInt( CarBonnetSave + CarId, -1 );   
        }
        
        return _CarBonnetDecalSelected; 
    }

    /// <summary>
    /// Saves the index and the colour under separate keys. Only the index is cached; GetColor reads
    /// the stored colour each time.
    /// </summary>
    public void SetColor( int id, Color col ) {
        PlayerPrefs.SetInt( CarColorIdSave + CarId, id );
        _CarColorSelected = id;
        PlayerData.SaveColour( CarColorSave + CarId, col );
    }

    public int GetColorId() {
        // Falls back to index 0 when nothing is saved.
        if( _CarColorSelected == -1 ) {
            _CarColorSelected = PlayerPrefs.GetInt( CarColorIdSave + CarId, 0 );   
        }
        return _CarColorSelected;
    }

    /// <summary>
    /// This getter is not cached and reads the saved colour on every call. When nothing is saved,
    /// it falls back to this car's own StartColor.
    /// </summary>
    public Color GetColor() {
        return PlayerData.GetColor( CarColorSave + CarId, StartColor );
    }

    public Color GetStartColor() {
        return StartColor;
    }

    /// <summary>
    /// Returns the stored power level, which indexes MaxSpeedPercentages; 0 if none is saved.
    /// </summary>
    public int GetMaxSpeedArrayPos() {
        return PlayerData.GetIntSecure( UnlockKey + "MaxSpeed", 0 );
    }

    public float GetMaxSpeedPercentage() {
       // Looks up the value for the stored level. The level must stay below the table's length: a
       // saved level beyond it, for example after a table is shortened, throws
       // IndexOutOfRangeException.
       return MaxSpeedPercentages[PlayerData.GetIntSecure( UnlockKey + "MaxSpeed", 0 )];
    }

    public float GetMaxPossiblePower() {
        // Returns the same constant for every car and ignores this car's tables.
        return MaxPossiblePower;
    }

    public float GetMaxPossibleUpgradePowerPercentage() {
        // The value reached after all upgrades; for example, 0.77 for CarEight.
        return MaxSpeedPercentages[MaxSpeedPercentages.Length - 1];
    }

    /// <summary>
    /// Raises the power level by one while it is below the last index and reports whether it did.
    /// For CarEight, with four entries, the level goes 0, 1, 2, 3, and then the method returns
    /// false. No price is checked or deducted here.
    /// </summary>
    public bool UpgradeMaxSpeed() {
        if (PlayerData.GetIntSecure( UnlockKey + "MaxSpeed", 0 ) < MaxSpeedPercentages.Length - 1) {
            // Reads the level again before adding one, rather than reusing the value from the
            // check above.
            PlayerData.SetIntSecure( UnlockKey + "MaxSpeed", PlayerData.GetIntSecure( UnlockKey + "MaxSpeed", 0 ) + 1);
            return true;
        }
        return false;
    }

    public float GetMaxAccellerationPercentage() {
        // Acceleration has its own level key, so it is upgraded independently of speed, even
        // though in every declared car both tables hold the same numbers.
        return MaxAccellerationPercentages[PlayerData.GetIntSecure( UnlockKey + "MaxAccelleration", 0 )];
    }

    public float GetMaxPossibleAccelleration() {
        return MaxPossibleAccelleration;
    }

    /// <summary>
    /// Same rule as UpgradeMaxSpeed, applied to the MaxAccelleration level: it increments only
    /// while level &lt; Length - 1.
    /// </summary>
    public bool UpgradeMaxAccellertaion() {
        if (PlayerData.GetIntSecure( UnlockKey + "MaxAccelleration", 0 ) < MaxAccellerationPercentages.Length - 1) {
            PlayerData.SetIntSecure( UnlockKey + "MaxAccelleration", PlayerData.GetIntSecure( UnlockKey + "MaxAccelleration", 0 ) + 1 );
            return true;
        }
        return false;
    }

    public float GetMaxNOSTime() {
        // At level 0, every declared car returns 0 here.
        return MaxNOSTimes[PlayerData.GetIntSecure( UnlockKey + "MaxNOSTime", 0 )];
    }

    public float GetMaxPossibleNOSTime() {
        return MaxPossibleNOS;
    }

    public float GetMaxPossibleUpgradeNOSTime() {
        return MaxNOSTimes[MaxNOSTimes.Length - 1];
    }

    public int GetMaxNOSArrayPos() {
        return PlayerData.GetIntSecure( UnlockKey + "MaxNOSTime", 0 );
    }

    /// <summary>
    /// Every declared car has four NOS entries, so three upgrades take the value from 0 to 3, 4 and
    /// finally 5.
    /// </summary>
    public bool UpgradeMaxNOSTime() {
        if (PlayerData.GetIntSecure( UnlockKey + "MaxNOSTime", 0 ) < MaxNOSTimes.Length - 1) {
            PlayerData.SetIntSecure( UnlockKey + "MaxNOSTime", PlayerData.GetIntSecure( UnlockKey + "MaxNOSTime", 0 ) + 1 );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Indexes MaxBrakingPercentages with the level stored under UnlockKey + "MaxBraking".
    /// </summary>
    public float GetMaxBreakingPercentage() {
        return MaxBrakingPercentages[PlayerData.GetIntSecure( UnlockKey + "MaxBraking", 0 )];
    }

    public float GetMaxPossibleBreaking() {
        return MaxPossibleBraking;
    }

    public float GetMaxPossibleUpgradeBreakingPercentage() {
        return MaxBrakingPercentages[MaxBrakingPercentages.Length - 1];
    }

    public int GetMaxBrakingArrayPos() {
        return PlayerData.GetIntSecure( UnlockKey + "MaxBraking", 0 );
    }

    /// <summary>
    /// Every declared car has four braking entries, so braking always allows three upgrades.
    /// </summary>
    public bool UpgradeMaxBraking() {
        if (PlayerData.GetIntSecure( UnlockKey + "MaxBraking", 0 ) < MaxBrakingPercentages.Length - 1) {
            PlayerData.SetIntSecure( UnlockKey + "MaxBraking", PlayerData.GetIntSecure( UnlockKey + "MaxBraking", 0 ) + 1);
            return true;
        }
        return false;
    }

    public float GetMaxHandlingPercentage() {
        // Indexes MaxHandlingPercentages with the level stored under UnlockKey + "MaxHandling".
        return MaxHandlingPercentages[PlayerData.GetIntSecure( UnlockKey + "MaxHandling", 0 )];
    }

    public float GetMaxPossibleHandling() {
        return MaxPossibleHandling;
    }

    public float GetMaxPossibleUpgradeHandlingPercentage() {
        return MaxHandlingPercentages[MaxHandlingPercentages.Length - 1];
    }

    public int GetMaxHandlingArrayPos() {
        return PlayerData.GetIntSecure( UnlockKey + "MaxHandling", 0 );
    }

    /// <summary>
    /// The number of allowed upgrades varies by car: three for most, two for CarTwentyone, one for
    /// CarTwentyfive and CarTwentyfour, and none for CarTwentythree.
    /// </summary>
    public bool UpgradeMaxHandling() {
        if (PlayerData.GetIntSecure( UnlockKey + "MaxHandling", 0 ) < MaxHandlingPercentages.Length - 1) {
            PlayerData.SetIntSecure( UnlockKey + "MaxHandling", PlayerData.GetIntSecure( UnlockKey + "MaxHandling", 0 ) + 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the globally selected car id equals this car's CarId.
    /// </summary>
    public bool IsEquipped() { return PlayerData.CarSelected == CarId; }

    /// <summary>
    /// Marks this car unlocked and selects it in one step. Unlike SetAsSelected, it does not call
    /// PlayerData.SaveAll.
    /// </summary>
    public void UnlockAndSelect() { 
        PlayerData.SetCarUnlocked( CarId ); 
        PlayerData.CarSelected = CarId;
    }

    /// <summary>
    /// Unlocks the car whose id is passed in, which need not be this car.
    /// </summary>
    public void Unlock(int carId) {
        PlayerData.SetCarUnlocked( carId );
    }

    /// <summary>
    /// Selects this car and saves only when IsUnlocked(wheel) passes. A wheel of 0 always passes,
    /// so the gate only applies to nonzero values.
    /// </summary>
    public void SetAsSelected(int wheel) {
        if( IsUnlocked(wheel) ) { 
            PlayerData.CarSelected = CarId;
            PlayerData.SaveAll();
        }
    }

    /// <summary>
    /// The id must belong to a registered car. For any other id GetDataForID returns null, and the
    /// call on that null throws NullReferenceException; the same holds for the four helpers below.
    /// </summary>
    static public float GetMaxSpeedPercentageForId(int id) { 
        return GetDataForID(id).GetMaxSpeedPercentage();
    }

    static public float GetMaxBrakingPercentageForId(int id) { 
        return GetDataForID(id).GetMaxBreakingPercentage();
    }

    static public float GetMaxAccellerationPercentageForId(int id) { 
        return GetDataForID(id).GetMaxAccellerationPercentage();
    }

    static public float GetMaxNOSTimeForId(int id) { 
        return GetDataForID(id).GetMaxNOSTime();
    }

    static public float GetMaxHandlingPercentageForId(int id) { 
        return GetDataForID(id).GetMaxHandlingPercentage();
    }

    /// <summary>
    /// The same linear search as GetDataForID, except that an unknown id throws instead of
    /// returning null.
    /// </summary>
    static public CarData GetDataForType( int type ) {
        foreach (CarData data in CarData.CarDataList) {
            if( data.CarId == type ) {
                return data;
            }
        }
        throw new Exception("AGCharacterData.GetDataForType Exception: " + type);
    }

    /// <summary>
    /// Linear search in registration order; returns the first car with this id, or null if none has
    /// it.
    /// </summary>
    static public CarData GetDataForID( int ID ) {
        foreach (CarData data in CarData.CarDataList) {
            if(data.CarId == ID) {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Compares the display Name with ordinal, case-sensitive string equality; returns null when no
    /// car matches.
    /// </summary>
    static public CarData GetDataForName( string name ) {
        foreach (CarData data in CarData.CarDataList) {
            if(data.Name == name) {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the car's CoinPrice, or -1 for an unknown id. Gem-only and in-app-only cars return 0
    /// because they never set CoinPrice; for example, CarSeventeen gives 0 although it costs 300
    /// gems.
    /// </summary>
    static public int GetPriceForType( int type ) {
        foreach (CarData data in CarData.CarDataList) {
            if( data.CarId == type ) {
                return data.CoinPrice;
            }
        }
        return -1;
    }

    /// <summary>
    /// Kept per instance and not saved anywhere by this class. It starts at 1 and lasts only as
    /// long as the object.
    /// </summary>
    float paintBrightness = 1f;
    public void SetPaintBrightness( float brightness ) {
        paintBrightness = brightness;
    }
    public float GetPaintBrightness() {
        return paintBrightness;
    }

    /// <summary>
    /// Builds a new array holding only the eight cars with PosOnBar 1 to 8, in that order; the
    /// other cars are left out. Each call returns a fresh array, so reordering it does not affect
    /// CarDataList.
    /// </summary>
    static public CarData[] GetOrderedCars() {
        List<CarData> retVal = new List<CarData>();
        retVal.Add(CarOne);
        retVal.Add(CarTwo);
        retVal.Add(CarThree);
        retVal.Add(CarFour);
        retVal.Add(CarFive);
        retVal.Add(CarSix);
        retVal.Add(CarSeven);
        retVal.Add(CarEight);
        return retVal.ToArray();
    }
}
