/*
 * Drives the garage screen where the player browses cars, switches between colour, wheel, decal
 * and upgrade submenus, and moves on to a run. OnShow switches to the garage camera, turns off fog
 * and weather, refreshes the coin and gem labels, resets the pickers, loads upgrade bars for the
 * selected car and shows a banner ad. OnHide hides the panel, the camera and the banner. Each
 * OnUpdate call keeps the ad-holder panels raised to the banner's height and treats Escape as the
 * back action. Cycling cars and successful in-app purchases each refresh what the screen shows.
 */
using UnityEngine;
using UnityEngine.UI;
public class CarColourPickerMenu : MonoBehaviour, MenuInterface
{
    [SerializeField]
    private Canvas canvas;
    public GameObject Panel;
    public Camera cam;
    public CarColourPickCars carColourManager;
    public Button CycleLeftButton;
    public Button CycleRightButton;
    [SerializeField]
    private RectTransform AdvertHolderTransform;
    [SerializeField]
    private RectTransform AdvertHolderTransformColor;
    [SerializeField]
    private RectTransform AdvertHolderTransformDecal;
    [SerializeField]
    private RectTransform AdvertHolderTransformWheel;
    public GameObject UpgradesActive;
    public GameObject UpgradesInactive;
    public GameObject WheelsActive;
    public GameObject WheelsInactive;
    public GameObject ColoursActive;
    public GameObject ColoursInactive;
    public GameObject DecalsActive;
    public GameObject DecalsInactive;
    public RoadSpawnManager RoadSpawner;
    [SerializeField]
    private Toggle carColour;
    [SerializeField]
    private Toggle carWheel;
    [SerializeField]
    private Toggle carDecal;
    [SerializeField]
    private Toggle carUpgrade;
    [SerializeField]
    private GameObject colourMenu;
    [SerializeField]
    private GameObject upgradesMenu;
    [SerializeField]
    private GameObject wheelMenu;
    [SerializeField]
    private GameObject decalMenu;
    [SerializeField]
    private Text coinText;
    [SerializeField]
    private Text gemText;
    [SerializeField]
    private CarUpgrades carUpgrades;
    /// <summary>
    /// Starts true so the first OnShow does the full setup. OnShow clears it and OnHide sets it
    /// again, so a second OnShow with no OnHide in between does nothing.
    /// </summary>
    private bool hasBeenHidden = true;
    private void Start()
    {
        // The coin and gem labels are refreshed whenever a purchase succeeds, even while this
        // screen is not shown.
        AVInAppUnity.Instance.OnPurchaseSuccess += InAppPurchased;
    }
    private void InAppPurchased()
    {
        coinText.text = PlayerData.Coins.ToString("N0");
        gemText.text = PlayerData.Gems.ToString("N0");
    }
    public void OnShow()
    {
        if (hasBeenHidden)
        {
            CameraController.Instance.SetCamera(false);
            Panel.SetActive(true);
            cam.gameObject.SetActive(true);
            CycleRightButton.interactable = true;
            CycleLeftButton.interactable = true;
            RenderSettings.fog = false;
            ClimateController.Instance.SetWeatherType(0);
            ClimateController.Instance.SetWeather();
            coinText.text = PlayerData.Coins.ToString("N0");
            gemText.text = PlayerData.Gems.ToString("N0");
            carColourManager.ResetPickers();
            // Bars and prices start from the player's selected car. The cycle buttons later switch
            // them to carColourManager.carId.
            carUpgrades.SetBarsAndPrices(PlayerData.CarSelected);
            AVAdMobManager.Instance.ShowBanner();
            hasBeenHidden = false;
            // Dividing by the canvas scale factor puts the banner height in the canvas's own
            // units. For example, a height of 100 at a scale factor of 2 gives 50.
            float bannerHeight = AVAdMobManager.Instance.GetAdvertHeight() / canvas.scaleFactor;
            // Each holder is raised to the banner height. The wheel, decal and colour holders take
            // their x and z from AdvertHolderTransform rather than from themselves.
            AdvertHolderTransform.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeight, AdvertHolderTransform.anchoredPosition3D.z);
            AdvertHolderTransformWheel.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeight, AdvertHolderTransform.anchoredPosition3D.z);
            AdvertHolderTransformDecal.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeight, AdvertHolderTransform.anchoredPosition3D.z);
            AdvertHolderTransformColor.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeight, AdvertHolderTransform.anchoredPosition3D.z);
        }
    }
    private void UpdateGemCoin()
    {
        coinText.text = PlayerData.Coins.ToString("N0");
        gemText.text = PlayerData.Gems.ToString("N0");
    }
    public void OnHide()
    {
        hasBeenHidden = true;
        AVAdMobManager.Instance.HideBanner();
        Panel.SetActive(false);
        cam.gameObject.SetActive(false);
    }
    public void BackOnClick()
    {
        MenuManager.Instance.HideMenu();
    }
    public void FreeCoinOnClick()
    {
        AVAdMobVideoManager.Instance.ShowVideo("freeCoinsAndroid");
    }
    public void NextOnClick()
    {
        // CheckArea runs before the in-game menu is shown.
        RoadSpawner.CheckArea();
        MenuManager.Instance.ShowMenu("InGameUI", true);
    }
    public void CycleRight()
    {
        GameAudioController.PlaySound(GameAudioController.Instance.GarageArrowClick);
        // The bars are refreshed after the cycle call, so they read carColourManager.carId as it
        // stands once the move is done.
        carColourManager.CycleRight();
        carUpgrades.SetBarsAndPrices(carColourManager.carId);
    }
    public void CycleLeft()
    {
        GameAudioController.PlaySound(GameAudioController.Instance.GarageArrowClick);
        carColourManager.CycleLeft();
        carUpgrades.SetBarsAndPrices(carColourManager.carId);
    }
    public void UpgradesOnClick()
    {
        // Acting only when the toggle is on ignores the call made as it turns off. When it is on,
        // the upgrades submenu is left as the only one of the four active, and the three handlers
        // below follow the same pattern for their own submenus.
        if (carUpgrade.isOn)
        {
            colourMenu.SetActive(false);
            wheelMenu.SetActive(false);
            decalMenu.SetActive(false);
            upgradesMenu.SetActive(true);
        }
    }
    public void WheelsOnClick()
    {
        if (carWheel.isOn)
        {
            colourMenu.SetActive(false);
            wheelMenu.SetActive(true);
            decalMenu.SetActive(false);
            upgradesMenu.SetActive(false);
        }
    }
    public void ColoursOnClick()
    {
        if (carColour.isOn)
        {
            colourMenu.SetActive(true);
            wheelMenu.SetActive(false);
            decalMenu.SetActive(false);
            upgradesMenu.SetActive(false);
        }
    }
    public void DecalsOnClick()
    {
        if (carDecal.isOn)
        {
            colourMenu.SetActive(false);
            wheelMenu.SetActive(false);
            decalMenu.SetActive(true);
            upgradesMenu.SetActive(false);
        }
    }
    public void IAPOnClick()
    {
        MenuManager.Instance.ShowMenu("IAPSCREEN", true);
    }
    public void OnUpdate()
    {
        // Repeats the placement done in OnShow on every call, so the holders follow a banner whose
        // height changes after the screen opens.
        float bannerHeight = AVAdMobManager.Instance.GetAdvertHeight() / canvas.scaleFactor;
        AdvertHolderTransform.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeight, AdvertHolderTransform.anchoredPosition3D.z);
        AdvertHolderTransformWheel.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeight, AdvertHolderTransform.anchoredPosition3D.z);
        AdvertHolderTransformDecal.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeight, AdvertHolderTransform.anchoredPosition3D.z);
        AdvertHolderTransformColor.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeight, AdvertHolderTransform.anchoredPosition3D.z);
        // Escape does the same as the back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackOnClick();
        }
    }
}
