/*
 * Runs the home screen. On the first show after being hidden it starts a new game, turns on the
 * panel and its camera, disables fog, sets weather type 0, checks daily rewards and spawns a
 * preview of the selected car. Coin and gem labels are refreshed on every show. The buttons open
 * other menus through MenuManager, and the start and colour buttons take a separate path while
 * PlayerData.FirstTime is set.
 */
using UnityEngine;
using UnityEngine.UI;

using Magic;

public class MainMenu : MonoBehaviour, MenuInterface {
    [SerializeField]
    private GameManager gameManager;
    public GameObject MenuPanel;

    public Transform CarHolder;
    private GameObject Car;

    public Camera cam;

    [SerializeField]
    private Text coinText;
    [SerializeField]
    private Text gemText;
    [SerializeField]
    private FollowCam followCam;
    [SerializeField]
    private CarColourPickerMenu carSelect;

    [SerializeField]
    private DailyRewardsMenu dailyMenu;

    private bool firstTime = true;
    private bool wasHidden = true;

    public void OnShow() {
        CameraController.Instance.SetCamera(true);
        followCam.IsOnMainMenu = true;
        // wasHidden starts true and OnHide sets it again, so this setup runs only on the first
        // show after the menu was hidden.
        if (wasHidden) {
            gameManager.StartNewGame();

            MenuPanel.SetActive(true);
            cam.gameObject.SetActive(true);
            RenderSettings.fog = false;

            ClimateController.Instance.SetWeatherType(0);
            ClimateController.Instance.SetWeather();

            dailyMenu.TimeCheck();

            Debug.Log("REWARD " + dailyMenu.HasReward());

            // Returning players with a pending reward get the DailyBonus popup, but it is skipped
            // on the player's first run.
            if (!PlayerData.FirstTime && dailyMenu != null && dailyMenu.HasReward()) {
                MenuManager.Instance.ShowMenu("DailyBonus", false);
                firstTime = false;
            }

            PickCar();
        }

        coinText.text = PlayerData.Coins.ToString("N0");
        gemText.text = PlayerData.Gems.ToString("N0");
        wasHidden = false;
    }

    void PickCar() {
        // Any earlier preview car is destroyed first, so repeated setups do not stack cars under
        // CarHolder.
        if (Car != null) {
            Destroy(Car);
        }

        Car = CarLoader.Instance.LoadCarWithWheels(PlayerData.CarSelected, CarData.GetDataForID(PlayerData.CarSelected).GetWheel());
        if (Car != null) {
            Car.transform.parent = CarHolder;
            Car.transform.localScale = Vector3.one;
            Car.transform.localPosition = new Vector3(-0.5f, -0.6f, -3.7f);
            Car.transform.localRotation = Quaternion.Euler(new Vector3(3.6581f, 132.44f, 0.0f));

            //remove colliders
            var boxDelete = Car.GetComponentsInChildren<BoxCollider>();
            foreach (var box in boxDelete) {
                Destroy(box);
            }

            CarLoader.Instance.LoadDecals(Car.GetComponent<PlayerCar>(), -1, -1, -1, -1);
        }
    }

    public void OnHide() {
        followCam.IsOnMainMenu = false;
        wasHidden = true;
        MenuPanel.SetActive(false);
        cam.gameObject.SetActive(false);
    }

    public void StartGameOnClick() {
        // On the first run, both this and CarColourOnClick clear FirstTime, advance the car picker
        // and start a game directly instead of opening another menu.
        if (PlayerData.FirstTime) {
            PlayerData.FirstTime = false;
            carSelect.NextOnClick();
            gameManager.StartNewGame();
        }
        else {
            // Otherwise the running game is cleared before the mode selection menu opens.
            gameManager.ClearGame();
            MenuManager.Instance.ShowMenu("ModeSelect", true);
        }
    }

    public void CarColourOnClick() {
        if (PlayerData.FirstTime) {
            PlayerData.FirstTime = false;
            carSelect.NextOnClick();
            gameManager.StartNewGame();
        }
        else {
            gameManager.ClearGame();
            MenuManager.Instance.ShowMenu("CarColourPicker", true);
        }
    }

    public void SettingsOnClick() {
        MenuManager.Instance.ShowMenu("HomeSettings", false);
    }

    public void IAPOnClick() {
        MenuManager.Instance.ShowMenu("IAPSCREEN", true);
    }

    public void RewardsOnClick() { 
        MenuManager.Instance.ShowMenu("RewardsScreen", false);
    }

    public void MoreGamesOnClick() {
        AVHouseAdInterface.OpenMoreGamesPage();
    }

    /// <summary>
    /// Loads the selected car the same way PickCar does, but leaves it unparented and unpositioned,
    /// with its colliders kept.
    /// </summary>
    void LoadCar() {
        Car = CarLoader.Instance.LoadCarWithWheels(PlayerData.CarSelected, CarData.GetDataForID(PlayerData.CarSelected).GetWheel());
    }

    public void OnUpdate() {
        // Escape on the main menu quits the application instead of going back.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
