/*
 * Keeps two lists of AssetData entries, one for player cars and one for wheels, and hands them out
 * by position to callers such as CarLoader. Awake builds both lists once, giving each entry a path
 * string from CarResourcePaths or WheelResourcePaths, with each entry's list index equal to its
 * CarPos or WheelPos value. ClearCars and ClearWheels unload every entry of one list so that a
 * caller can then load a single entry. CarResourcePaths holds the 25 car path constants and the
 * enum that maps each to its index.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarResourceManager : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Index i holds the entry for the car whose CarPos value is i; only Initialize adds to it,
    /// once.
    /// </summary>
    private List<AssetData> m_CarAssetData;
    /// <summary>
    /// Assigned at the start of every Initialize call, even when the lists already exist.
    /// </summary>
    public static CarResourceManager Instance;

    /// <summary>
    /// Built in the same Initialize call as the car list, straight after it.
    /// </summary>
    private List<AssetData> m_WheelAssetData;

    #endregion

    #region Methods

    /// <summary>
    /// Running Initialize in Awake makes Instance and both lists ready before the Start methods of
    /// scene objects run.
    /// </summary>
    private void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Calls Unload on every car entry, then Resources.UnloadUnusedAssets so Unity can free assets
    /// no longer referenced; that call runs asynchronously and its AsyncOperation is not kept.
    /// </summary>
    public void ClearCars()
    {
        for (int i = 0; i < m_CarAssetData.Count; i++)
        {
            m_CarAssetData[i].Unload();
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Unloads every wheel entry but, unlike ClearCars, does not ask Unity to free unused assets
    /// afterwards.
    /// </summary>
    public void ClearWheels()
    {
        for (int i = 0; i < m_WheelAssetData.Count; i++)
        {
            m_WheelAssetData[i].Unload();
        }
    }

    /// <summary>
    /// Sets Instance, then builds both lists unless the car list already exists; the early return
    /// stops a second call from replacing entries that may already hold loaded data.
    /// </summary>
    private void Initialize()
    {
        Instance = this;

        if (m_CarAssetData != null)
        {
            return;
        }

        // Each Insert index must lie between 0 and the current Count, or List.Insert throws
        // ArgumentOutOfRangeException. Because CarPos runs from 0 to 24 and the inserts come in
        // that order, each one lands at the end: after Car1 at 0 the Count is 1, so Car2 goes to
        // index 1, and so on.
        m_CarAssetData = new List<AssetData>();
        // One local is reused for every entry, but each assignment creates a new AssetData, so
        // items already in the list are not affected.
        AssetData myCarData = new AssetData
        {
            Path = CarResourcePaths.Car1Path
        };

        // Example: Car1Path goes to index 0, so GetCar(0) returns the entry whose Path is
        // Cars/PlayerCars/Car1.
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car1, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car2Path
        };

        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car2, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car3Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car3, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car4Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car4, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car5Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car5, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car6Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car6, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car7Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car7, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car8Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car8, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car9Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car9, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car10Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car10, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car11Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car11, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car12Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car12, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car13Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car13, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car14Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car14, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car15Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car15, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car16Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car16, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car17Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car17, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car18Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car18, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car19Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car19, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car20Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car20, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car21Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car21, myCarData);

        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car22Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car22, myCarData);
        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car23Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car23, myCarData);
        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car24Path
        };
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car24, myCarData);
        myCarData = new AssetData
        {
            Path = CarResourcePaths.Car25Path
        };
        // After this insert the car list holds 25 entries at indexes 0 to 24, and GetCar returns
        // null for any position from 25 up.
        m_CarAssetData.Insert((int) CarResourcePaths.CarPos.Car25, myCarData);

        // Wheel ids index the wheel list through WheelPos, in the same ascending order as the cars.
        m_WheelAssetData = new List<AssetData>();

        // The wheel inserts follow the same Count rule as the cars: each WheelPos value must not
        // exceed the number of wheels already added, or Insert throws.
        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel1Path
        };

        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel1, myCarData);

        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel2Path
        };

        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel2, myCarData);

        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel3Path
        };

        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel3, myCarData);

        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel4Path
        };

        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel4, myCarData);

        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel5Path
        };

        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel5, myCarData);

        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel6Path
        };

        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel6, myCarData);

        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel7Path
        };

        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel7, myCarData);

        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel8Path
        };

        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel8, myCarData);

        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel9Path
        };

        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel9, myCarData);

        myCarData = new AssetData
        {
            Path = WheelResourcePaths.Wheel10Path
        };

        // With ten inserts the wheel list ends with ten entries.
        m_WheelAssetData.Insert((int) WheelResourcePaths.WheelPos.Wheel10, myCarData);
    }

    /// <summary>
    /// Returns the entry at pos, or null when pos is at or past the end, for example GetCar(25)
    /// with 25 cars. A negative pos passes the Count check, and the indexer then throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public AssetData GetCar(int pos)
    {
        if (m_CarAssetData.Count > pos)
        {
            return m_CarAssetData[pos];
        }

        return null;
    }

    /// <summary>
    /// Same bounds rule as GetCar, applied to the wheel list: GetWheel(10) returns null and a
    /// negative id throws.
    /// </summary>
    public AssetData GetWheel(int pos)
    {
        if (m_WheelAssetData.Count > pos)
        {
            return m_WheelAssetData[pos];
        }

        return null;
    }

    #endregion
}

/// <summary>
/// Holds only the car path constants and the CarPos enum that maps each car to its list index.
/// </summary>
public class CarResourcePaths
{
    #region Enums

    /// <summary>
    /// Values start at 0 and rise by one, which the Insert order in Initialize depends on; CarN
    /// maps to N - 1.
    /// </summary>
    public enum CarPos
    {

        Car1 = 0,
        Car2 = 1,
        Car3 = 2,
        Car4 = 3,
        Car5 = 4,

        Car6 = 5,
        Car7 = 6,
        Car8 = 7,
        Car9 = 8,
        Car10 = 9,
        Car11 = 10,
        Car12 = 11,
        Car13 = 12,
        Car14 = 13,
        Car15 = 14,
        Car16 = 15,
        Car17 = 16,
        Car18 = 17,
        Car19 = 18,
        Car20 = 19,
        Car21 = 20,
        Car22 = 21,
        Car23 = 22,
        Car24 = 23,
        Car25 = 24,
    }

    #endregion


    #region Fields

    /// <summary>
    /// Read into AssetData.Path by Initialize; Car1Path pairs with CarPos.Car1 there.
    /// </summary>
    public const string Car1Path = "Cars/PlayerCars/Car1";
    public const string Car2Path = "Cars/PlayerCars/Car2";
    public const string Car3Path = "Cars/PlayerCars/Car3";
    public const string Car4Path = "Cars/PlayerCars/Car4";
    public const string Car5Path = "Cars/PlayerCars/Car5";
    public const string Car6Path = "Cars/PlayerCars/Car6";
    public const string Car7Path = "Cars/PlayerCars/Car7";
    public const string Car8Path = "Cars/PlayerCars/Car8";
    public const string Car9Path = "Cars/PlayerCars/Car9";
    public const string Car10Path = "Cars/PlayerCars/Car10";
    public const string Car11Path = "Cars/PlayerCars/Car11";
    public const string Car12Path = "Cars/PlayerCars/Car12";
    public const string Car13Path = "Cars/PlayerCars/Car13";
    public const string Car14Path = "Cars/PlayerCars/Car14";
    public const string Car15Path = "Cars/PlayerCars/Car15";
    public const string Car16Path = "Cars/PlayerCars/Car16";
    public const string Car17Path = "Cars/PlayerCars/Car17";
    public const string Car18Path = "Cars/PlayerCars/Car18";
    public const string Car19Path = "Cars/PlayerCars/Car19";
    public const string Car20Path = "Cars/PlayerCars/Car20";
    public const string Car21Path = "Cars/PlayerCars/Car21";
    public const string Car22Path = "Cars/PlayerCars/Car22";
    public const string Car23Path = "Cars/PlayerCars/Car23";
    public const string Car24Path = "Cars/PlayerCars/Car24";
    public const string Car25Path = "Cars/PlayerCars/Car25";

    #endregion
}
