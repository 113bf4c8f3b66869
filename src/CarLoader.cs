/*
 * Instantiates car and wheel prefabs from CarResourceManager entries, fits a wheel copy under each
 * of a car's wheel parents, and sets sprites on a car's decal objects using DecalManager and
 * RuntimeDecalMaker. When the requested car or wheel entry is not loaded, every entry of that kind
 * is unloaded before it is loaded. LoadCarWithWheels runs LoadCar first because attaching wheels
 * reads the CarObject field that LoadCar sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The purpose of this class is to load objects from resources.
/// </summary>
public class CarLoader : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Holds only the most recent car instance; earlier instances are neither tracked nor destroyed
    /// here.
    /// </summary>
    private GameObject CarObject;
    public static CarLoader Instance;
    private int currentCar;

    private GameObject WheelObject;
    #endregion

    #region Methods

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Each call returns a new instance. If the entry is not loaded, ClearCars runs first, so
    /// asking for car 7 after car 3 unloads car 3's entry before car 7's is loaded.
    /// </summary>
    public GameObject LoadCar(int carId)
    {
        currentCar = carId;

        if (CarResourceManager.Instance.GetCar(carId).IsLoaded())
        {
            CarObject = Instantiate(CarResourceManager.Instance.GetCar(carId).ObjectData);
        }
        else
        {
            CarResourceManager.Instance.ClearCars();
            CarResourceManager.Instance.GetCar(carId).Load();
            CarObject = Instantiate(CarResourceManager.Instance.GetCar(carId).ObjectData);
        }

        return CarObject;
    }

    /// <summary>
    /// Same flow as LoadCar but over the wheel list, and ClearWheels does not call
    /// Resources.UnloadUnusedAssets.
    /// </summary>
    public GameObject LoadWheels(int wheelId)
    {
        if (CarResourceManager.Instance.GetWheel(wheelId).IsLoaded())
        {
            WheelObject = Instantiate(CarResourceManager.Instance.GetWheel(wheelId).ObjectData);
        }
        else
        {
            CarResourceManager.Instance.ClearWheels();
            CarResourceManager.Instance.GetWheel(wheelId).Load();
            WheelObject = Instantiate(CarResourceManager.Instance.GetWheel(wheelId).ObjectData);
        }

        return WheelObject;
    }

    /// <summary>
    /// Creates a separate wheel instance for each entry in car.WheelParents and stores its
    /// transform in car.Wheels at the same index, so Wheels needs at least as many slots. A null
    /// car does nothing.
    /// </summary>
    public void LoadAndAttachWheels(PlayerCar car, int wheelId)
    {
        if (car == null)
        {
            return;
        }

        for (int i = 0; i < car.WheelParents.Length; i++)
        {
            GameObject obj = LoadWheels(wheelId);

            if (obj != null)
            {
                // Old children are destroyed so repeated calls replace wheels rather than stacking
                // them; Destroy takes effect at the end of the frame, not immediately.
                foreach (Transform child in car.WheelParents[i].transform)
                {
                    Destroy(child.gameObject);
                }

                obj.transform.parent = car.WheelParents[i];
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
            }

            car.Wheels[i] = obj.transform;
        }
    }

    public void LoadDecals(PlayerCar car, int roofDecal, int bonnetDecal, int leftSideDecal, int rightSideDecal)
    {
        LoadRoofDecal(car, roofDecal);
    }

    /// <summary>
    /// Load the roof decal.
    /// </summary>
    public void LoadRoofDecal(PlayerCar car, int decalId)
    {
        // A -1 id, or a missing car or DecalManager, skips the sprite; if the car exists its roof
        // decal is then hidden.
        if (decalId != -1 && car != null && DecalManager.Instance != null)
        {
            // The sprite is reassigned only when the decal is hidden or shows a different sprite;
            // BuildDecal and GetBounds run in both cases.
            if (car.RoofDecalParent.gameObject.activeInHierarchy == false ||
            car.RoofDecalParent.sprite != DecalManager.Instance.GetDataForID(decalId).DecalSprite)
            {
                car.RoofDecalParent.sprite = DecalManager.Instance.GetDataForID(decalId).DecalSprite;
            }

            car.RoofDecalParent.gameObject.SetActive(true);
            RuntimeDecalMaker.Instance.BuildDecal(car.RoofDecalParent);
            car.RoofDecalParent.GetBounds();
        }
        else if (car != null)
        {
            car.RoofDecalParent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For any id other than -1 the sprite is always assigned, and BuildDecal runs before the
    /// object is activated.
    /// </summary>
    public void LoadBonnetDecal(PlayerCar car, int decalId)
    {
        if (decalId != -1)
        {
            car.BonnetDecal.sprite = DecalManager.Instance.GetDataForID(decalId).DecalSprite;
            RuntimeDecalMaker.Instance.BuildDecal(car.BonnetDecal);
            car.BonnetDecal.gameObject.SetActive(true);
        }
        else
        {
            car.BonnetDecal.gameObject.SetActive(false);
        }
    }

    public void LoadLeftDecal(PlayerCar car, int decalId)
    {
        if (decalId != -1)
        {
            car.LeftDecal.sprite = DecalManager.Instance.GetDataForID(decalId).DecalSprite;
            RuntimeDecalMaker.Instance.BuildDecal(car.LeftDecal);
            car.LeftDecal.gameObject.SetActive(true);
        }
        else
        {
            car.LeftDecal.gameObject.SetActive(false);
        }
    }

    public void LoadRightDecal(PlayerCar car, int decalId)
    {
        if (decalId != -1)
        {
            car.RightDecal.sprite = DecalManager.Instance.GetDataForID(decalId).DecalSprite;
            RuntimeDecalMaker.Instance.BuildDecal(car.RightDecal);
            car.RightDecal.gameObject.SetActive(true);
        }
        else
        {
            car.RightDecal.gameObject.SetActive(false);
        }
    }

    public GameObject LoadCarWithWheels(int carId, int wheelId)
    {
        // Load the car with all dependencies -- wheels etc.
        LoadCar(carId);
        // If the car prefab has no PlayerCar component, GetComponent gives null and
        // LoadAndAttachWheels adds no wheels.
        LoadAndAttachWheels(CarObject.GetComponent<PlayerCar>(), wheelId);

        return CarObject;
    }
    #endregion
}
