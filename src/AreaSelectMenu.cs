/*
 * A Unity menu for picking a road area (country, desert, city, winter) and a time of day. It shows
 * which combinations are locked and sells unlocks for coins and gems. Each TimeOfDay entry keeps
 * per-area flags and prices, indexed by the integer value of RoadSpawner.AreaTypeToCheckAgainst.
 * The area handlers set that area, swap backgrounds and effects, then rerun CheckTimeOfDays. The
 * time handlers store weatherType as an index into TimeOfDays and pass it to ClimateController
 * only when unlocked. OnShow and OnUpdate keep padlocks, currency text and the banner holder
 * current.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AreaSelectMenu : MonoBehaviour, MenuInterface
{
    public GameObject MenuPanel;
    public RoadSpawnManager RoadSpawner;
    public GameObject CountryBack;
    public GameObject DesertBack;
    public GameObject CityBack;
    public GameObject WinterBack;
    public GameObject DayBack;
    public GameObject SunsetBack;
    public GameObject NightBack;

    // Season Objects
    [SerializeField] private GameObject SnowParticles;
    [SerializeField] private CameraFilterPack_Blizzard blizzard;

    // Time of day objects:
    [SerializeField] private CameraFilterPack_Blur_Bloom bloomEffect;
    [SerializeField] private Text coinText;
    [SerializeField] private Text gemText;
    /// <summary>
    /// Index into TimeOfDays: 0 for day, 1 for afternoon, 2 for night, as set by the time handlers.
    /// It starts at 0 and is read by CheckTimeOfDays and PurchaseArea together with the current
    /// area.
    /// </summary>
    private int weatherType;

    [SerializeField] private Canvas canvas;

    [SerializeField] RectTransform AdvertHolderTransform;

    [SerializeField] private GameObject desertPadlock;
    [SerializeField] private GameObject cityPadlock;
    [SerializeField] private GameObject winterPadlock;

    /// <summary>
    /// One entry per time of day. AlwaysUnlocked, GemPrices and CoinPrices are indexed by area
    /// number, so each must be longer than the highest area value cast from AreaTypeToCheckAgainst.
    /// </summary>
    [System.Serializable]
    public class TimeOfDay
    {
        public GameObject Padlock;

        public int ID;

        public bool[] AlwaysUnlocked;
        public int[] GemPrices;
        public int[] CoinPrices;
        public GameObject BuyButton;
        public Text BuyButtonText;

        /// <summary>
        /// Unlock keys join this prefix, the entry ID, a space and the area number; for example ID
        /// 2 and area 1 give "AreaUnlock2 1".
        /// </summary>
        private string idString = "AreaUnlock";

        /// <summary>
        /// Gives the same answer as IsUnlocked but also shows or hides this entry's padlock and buy
        /// button. The button label shows only the coin price, even though a purchase also charges
        /// GemPrices.
        /// </summary>
        public bool CheckUnlocked(int area)
        {            
            bool unlocked = AlwaysUnlocked[area] || PlayerData.GetBoolSecure(idString + ID + " " + area);

            if (!unlocked)
            {
                BuyButton.SetActive(true);
                BuyButtonText.text = CoinPrices[area].ToString();
                Padlock.SetActive(true);
            }
            else
            {
                BuyButton.SetActive(false);
                Padlock.SetActive(false);
            }

            return unlocked;
        }

        public bool IsUnlocked(int area)
        {
            return AlwaysUnlocked[area] || PlayerData.GetBoolSecure(idString + ID + " " + area);
        }

        /// <summary>
        /// Only records and displays the unlock; the caller must already have taken the payment.
        /// </summary>
        public void SetUnlocked(int area)
        {
            PlayerData.SetBoolSecure(idString + ID + " " + area, true);
            Padlock.SetActive(false);
            BuyButton.SetActive(false);
        }
    }

    public TimeOfDay[] TimeOfDays;

    /// <summary>
    /// Starts the menu on the country area by day, matching the initial weatherType of 0. It also
    /// subscribes to the purchase event so the balances refresh after an in-app purchase.
    /// </summary>
    public void Start()
    {
        CountryBack.SetActive(true);
        DesertBack.SetActive(false);
        CityBack.SetActive(false);
        WinterBack.SetActive(false);

        DayBack.SetActive(true);
        SunsetBack.SetActive(false);
        NightBack.SetActive(false);

        // "N0" adds group separators with no decimals, so 12345 shows as 12,345 under an English
        // culture.
        coinText.text = PlayerData.Coins.ToString("N0");
        gemText.text = PlayerData.Gems.ToString("N0");

        AVInAppUnity.Instance.OnPurchaseSuccess += PurchaseSuccess;
    }

    void PurchaseSuccess()
    {
        coinText.text = PlayerData.Coins.ToString("N0");
        gemText.text = PlayerData.Gems.ToString("N0");
    }

    public void OnShow()
    {
        // Runs before the currency and time-of-day refresh so the area padlocks are current when
        // the panel appears.
        CheckAllAreaUnlock();

        CameraController.Instance.SetCamera(false);
        MenuPanel.SetActive(true);

        coinText.text = PlayerData.Coins.ToString("N0");
        gemText.text = PlayerData.Gems.ToString("N0");

        CheckTimeOfDays();
        AVAdMobManager.Instance.ShowBanner();
        // The ad height is divided by the canvas scale factor to turn it into canvas units; a
        // height of 100 at scale 2 places the holder at y 50.
        float advPos = AVAdMobManager.Instance.GetAdvertHeight() / canvas.scaleFactor;
        AdvertHolderTransform.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, advPos, AdvertHolderTransform.anchoredPosition3D.z);
    }

    private void CheckTimeOfDays()
    {
        for (int i = 0; i < TimeOfDays.Length; i++)
        {
            // Casts the current area to the index used by each entry's arrays.
            TimeOfDays[i].CheckUnlocked((int)RoadSpawner.AreaTypeToCheckAgainst);
        }
        // Refreshes the selected time of day again after the loop over every entry. Each entry
        // drives its own padlock and buy button, so only the selected one's state is re-applied.
        // The weather takes the selected time only where it is unlocked for the area, else day.
        ClimateController.Instance.SetWeatherType(TimeOfDays[weatherType].CheckUnlocked((int)RoadSpawner.AreaTypeToCheckAgainst) ? weatherType : 0);
    }

    public void CheckAllAreaUnlock()
    {
        CheckAreaUnlocked(1, desertPadlock);
        CheckAreaUnlocked(2, cityPadlock);
        CheckAreaUnlocked(3, winterPadlock);
    }

    /// <summary>
    /// An area counts as unlocked when any time of day has it unlocked. The padlock is hidden at
    /// the first match and shown only if no entry matches.
    /// </summary>
    private bool CheckAreaUnlocked(int area, GameObject padlock)
    {
        for (int i = 0; i < TimeOfDays.Length; i++)
        {
            if (TimeOfDays[i].IsUnlocked(area))
            {
                padlock.SetActive(false);
                return true;
            }
        }

        padlock.SetActive(true);
        return false;
    }

    public void OnHide()
    {
        AVAdMobManager.Instance.HideBanner();
        MenuPanel.SetActive(false);
    }

    public void DesertOnClick()
    {
        RoadSpawner.AreaTypeToCheckAgainst = RoadSpawnManager.AreaType.Desert;
        DesertBack.SetActive(true);
        CountryBack.SetActive(false);
        CityBack.SetActive(false);
        WinterBack.SetActive(false);
        SnowParticles.SetActive(false);
        blizzard.enabled = false;

        // In the desert, bloom is on only by day, the same rule DayOnClick applies from the other
        // direction.
        if (weatherType == 0)
        {
            if (bloomEffect != null) bloomEffect.enabled = true;
        }
        else
        {
            if (bloomEffect != null) bloomEffect.enabled = false;
        }

        CheckTimeOfDays();
    }

    public void CityOnClick()
    {
        RoadSpawner.AreaTypeToCheckAgainst = RoadSpawnManager.AreaType.City;
        CityBack.SetActive(true);
        CountryBack.SetActive(false);
        DesertBack.SetActive(false);
        WinterBack.SetActive(false);
        SnowParticles.SetActive(false);
        blizzard.enabled = false;

        if (bloomEffect != null) bloomEffect.enabled = false;
        CheckTimeOfDays();
    }

    public void CountryOnClick()
    {
        RoadSpawner.AreaTypeToCheckAgainst = RoadSpawnManager.AreaType.Grass;
        CountryBack.SetActive(true);
        DesertBack.SetActive(false);
        CityBack.SetActive(false);
        WinterBack.SetActive(false);
        SnowParticles.SetActive(false);
        blizzard.enabled = false;

        if (bloomEffect != null) bloomEffect.enabled = false;
        CheckTimeOfDays();
    }

    public void WinterOnClick()
    {
        RoadSpawner.AreaTypeToCheckAgainst = RoadSpawnManager.AreaType.Snow;
        CountryBack.SetActive(false);
        DesertBack.SetActive(false);
        CityBack.SetActive(false);
        WinterBack.SetActive(true);
        SnowParticles.SetActive(true);

        // Snow particles always show in winter, but the blizzard camera filter depends on the
        // SpecialFX setting.
        if (PlayerData.SpecialFX)
            blizzard.enabled = true;
        else
            blizzard.enabled = false;

        if (bloomEffect != null) bloomEffect.enabled = false;
        CheckTimeOfDays();
    }

    public void DayOnClick()
    {
        weatherType = 0;
        DayBack.SetActive(true);
        SunsetBack.SetActive(false);
        NightBack.SetActive(false);

        // If day is locked for this area, the climate is left unchanged and CheckUnlocked shows
        // the buy button instead.
        if(TimeOfDays[weatherType].CheckUnlocked((int)RoadSpawner.AreaTypeToCheckAgainst))
        {
            ClimateController.Instance.SetWeatherType(0);
        }

        // Bloom belongs only to the desert by day; every other area or time turns it off.
        if (RoadSpawner.AreaTypeToCheckAgainst == RoadSpawnManager.AreaType.Desert)
        {
            if (bloomEffect != null) bloomEffect.enabled = true;
        }
        else
        {
            if (bloomEffect != null) bloomEffect.enabled = false;
        }
    }

    public void AfternoonOnClick()
    {
        weatherType = 1;
        SunsetBack.SetActive(true);
        DayBack.SetActive(false);
        NightBack.SetActive(false);

        // Same gating as the day handler: the sunset weather applies only once it is unlocked for
        // the current area.
        if (TimeOfDays[weatherType].CheckUnlocked((int)RoadSpawner.AreaTypeToCheckAgainst))
        {
            ClimateController.Instance.SetWeatherType(1);
        }

        if (bloomEffect != null) bloomEffect.enabled = false;
    }

    public void NightOnClick()
    {
        weatherType = 2;
        NightBack.SetActive(true);
        DayBack.SetActive(false);
        SunsetBack.SetActive(false);

        if (TimeOfDays[weatherType].CheckUnlocked((int)RoadSpawner.AreaTypeToCheckAgainst))
        {
            ClimateController.Instance.SetWeatherType(2);
        }

        if (bloomEffect != null) bloomEffect.enabled = false;
    }

    public void BackOnClick()
    {
        MenuManager.Instance.HideMenu();
    }

    /// <summary>
    /// Opens the colour picker menu before refreshing the time-of-day state.
    /// </summary>
    public void PlayOnClick()
    {
        MenuManager.Instance.ShowMenu("CarColourPicker", true);
        // The garage shows itself by day; the race then runs at the time chosen here.
        CheckTimeOfDays();
    }

    public void IAPOnClick()
    {
        MenuManager.Instance.ShowMenu("IAPSCREEN", true);
    }

    /// <summary>
    /// Repeats OnShow's banner placement on every update, so the holder follows the reported advert
    /// height. It also treats Escape as the back button.
    /// </summary>
    public void OnUpdate()
    {
        float advPos = AVAdMobManager.Instance.GetAdvertHeight() / canvas.scaleFactor;
        AdvertHolderTransform.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, advPos, AdvertHolderTransform.anchoredPosition3D.z);

        if (Input.GetKeyDown(KeyCode.Escape))
            BackOnClick();
    }
    
    /// <summary>
    /// Buys the currently selected time of day for the currently selected area. For example, with
    /// weatherType 2 and area index 1 it charges TimeOfDays[2].CoinPrices[1] and GemPrices[1], then
    /// stores the unlock and applies the night weather.
    /// </summary>
    public void PurchaseArea()
    {
        if(CanAffordAndUnlock(TimeOfDays[weatherType].CoinPrices[(int)RoadSpawner.AreaTypeToCheckAgainst], TimeOfDays[weatherType].GemPrices[(int)RoadSpawner.AreaTypeToCheckAgainst]))
        {
            TimeOfDays[weatherType].SetUnlocked((int)RoadSpawner.AreaTypeToCheckAgainst);
            ClimateController.Instance.SetWeatherType(weatherType);
        }
    }


    /// <summary>
    /// Both balances must cover their costs, and then both are deducted together. Otherwise nothing
    /// is deducted and the popup is shown with both amounts.
    /// </summary>
    public bool CanAffordAndUnlock(int goldCost, int gemCost)
    {
        if (PlayerData.Coins >= goldCost && PlayerData.Gems >= gemCost)
        {
            PlayerData.Coins -= goldCost;
            PlayerData.Gems -= gemCost;

            coinText.text = PlayerData.Coins.ToString();
            gemText.text = PlayerData.Gems.ToString();

            GameAudioController.PlaySound(GameAudioController.Instance.CarPurchase);
            return true;
        }
        else
        {
            IAPPopup.ShowPopup(goldCost, gemCost, true);
            return false;
        }     
    }
}
