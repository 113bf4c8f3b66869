/*
 * Shows and sells stat upgrades (power, handling, braking and nitro) for one car. SetBars fills
 * each stat's current and possible bars from the car's CarData, and SetBarsAndPrices adds the
 * price of the next level, or MAX. Each upgrade click first checks that the car carPick points at
 * is unlocked and not at its top level. It then charges through carPick.CanAffordAndUnlock, logs
 * the purchase, plays a sound, raises the stat in CarData and redraws the bars and prices. Buying
 * reads carPick.carId, while SetBarsAndPrices takes the car id as an argument.
 */
using UnityEngine;
using UnityEngine.UI;
public class CarUpgrades : MonoBehaviour
{
    [SerializeField]
    private Image powerFill;
    [SerializeField]
    private Image handlingFill;
    [SerializeField]
    private Image brakeFill;
    [SerializeField]
    private Image nitroFill;
    [SerializeField]
    private Image powerPossibleFill;
    [SerializeField]
    private Image handlingPossibleFill;
    [SerializeField]
    private Image brakePossibleFill;
    [SerializeField]
    private Image nitroPossibleFill;
    [SerializeField]
    private CarColourPickCars carPick;
    [SerializeField]
    private Text PowerPrice;
    [SerializeField]
    private Text HandlingPrice;
    [SerializeField]
    private Text BrakePrice;
    [SerializeField]
    private Text NOSPrice;
    /// <summary>
    /// The price shown for a stat is the entry at the current level position, and the last position
    /// in the level array has no price. With MaxSpeedPercentages of length 5, position 3 shows
    /// PowerPrices[3], while position 4 gives 4 + 1 &gt;= 5 and shows MAX.
    /// </summary>
    public void SetBarsAndPrices(int id)
    {
        SetBars(id);
        //If they have upgraded max
        if (CarData.GetDataForID(id).GetMaxSpeedArrayPos() + 1 >= CarData.GetDataForID(id).MaxSpeedPercentages.Length)
            PowerPrice.text = "MAX";
        else
            PowerPrice.text = CarData.GetDataForID(id).PowerPrices[CarData.GetDataForID(id).GetMaxSpeedArrayPos()].ToString();
        //If they have upgraded max
        if (CarData.GetDataForID(id).GetMaxHandlingArrayPos() + 1 >= CarData.GetDataForID(id).MaxHandlingPercentages.Length)
            HandlingPrice.text = "MAX";
        else
            HandlingPrice.text = CarData.GetDataForID(id).HandlingPrices[CarData.GetDataForID(id).GetMaxHandlingArrayPos()].ToString();
        if (CarData.GetDataForID(id).GetMaxBrakingArrayPos() + 1 >= CarData.GetDataForID(id).MaxBrakingPercentages.Length)
            BrakePrice.text = "MAX";
        else
            BrakePrice.text = CarData.GetDataForID(id).BrakingPrices[CarData.GetDataForID(id).GetMaxBrakingArrayPos()].ToString();
        if (CarData.GetDataForID(id).GetMaxNOSArrayPos() + 1 >= CarData.GetDataForID(id).MaxNOSTimes.Length)
            NOSPrice.text = "MAX";
        else
            NOSPrice.text = CarData.GetDataForID(id).NOSTimePrices[CarData.GetDataForID(id).GetMaxNOSArrayPos()].ToString();
    }
    public void PowerUpOnClick()
    {
        if (PlayerData.GetCarUnlocked(carPick.carId))
        {
            // Uses the same top-level test as SetBarsAndPrices, so a MAX label and a refused click
            // always agree.
            if (CarData.GetDataForID(carPick.carId).GetMaxSpeedArrayPos() + 1 < CarData.GetDataForID(carPick.carId).MaxSpeedPercentages.Length)
            {
                int cost = CarData.GetDataForID(carPick.carId).PowerPrices[CarData.GetDataForID(carPick.carId).GetMaxSpeedArrayPos()];
                int coinsToSpend = 0;
                int gemsToSpend = 0;
                // The sign of the price picks the currency. A price of 0 or more is passed as
                // coins, and a value below 0 is passed unchanged as the gem amount.
                if (cost >= 0)
                    coinsToSpend = cost;
                else
                    gemsToSpend = cost;
                // Nothing changes in CarData unless CanAffordAndUnlock returns true.
                if (carPick.CanAffordAndUnlock(coinsToSpend, gemsToSpend))
                {
                    // The level in the event label is read before the upgrade, so it is the
                    // current position plus one, the level being bought.
                    GoogleAnalytics.Instance.LogEvent("Purchase", "Upgrade", carPick.carId.ToString() + " Power " + (CarData.GetDataForID(carPick.carId).GetMaxSpeedArrayPos() + 1), 0);
                    GameAudioController.PlaySound(GameAudioController.Instance.UpgradeEngine);
                    // A power upgrade raises both max speed and acceleration.
                    CarData.GetDataForID(carPick.carId).UpgradeMaxSpeed();
                    CarData.GetDataForID(carPick.carId).UpgradeMaxAccellertaion();
                    // Redraws from CarData so the bar and the next price show the new level.
                    SetBarsAndPrices(carPick.carId);
                }
            }
        }
    }
    public void BrakeUpOnClick()
    {
        if (PlayerData.GetCarUnlocked(carPick.carId))
        {
            if (CarData.GetDataForID(carPick.carId).GetMaxBrakingArrayPos() + 1 < CarData.GetDataForID(carPick.carId).MaxBrakingPercentages.Length)
            {
                int cost = CarData.GetDataForID(carPick.carId).BrakingPrices[CarData.GetDataForID(carPick.carId).GetMaxBrakingArrayPos()];
                int coinsToSpend = 0;
                int gemsToSpend = 0;
                if (cost >= 0)
                    coinsToSpend = cost;
                else
                    gemsToSpend = cost;
                if (carPick.CanAffordAndUnlock(coinsToSpend, gemsToSpend))
                {
                    GoogleAnalytics.Instance.LogEvent("Purchase", "Upgrade", carPick.carId.ToString() + " Brake " + (CarData.GetDataForID(carPick.carId).GetMaxBrakingArrayPos() + 1), 0);
                    GameAudioController.PlaySound(GameAudioController.Instance.UpgradeEngine);
                    CarData.GetDataForID(carPick.carId).UpgradeMaxBraking();
                    SetBarsAndPrices(carPick.carId);
                }
            }
        }
    }
    public void HandlingUpOnClick()
    {
        if (PlayerData.GetCarUnlocked(carPick.carId))
        {
            if (CarData.GetDataForID(carPick.carId).GetMaxHandlingArrayPos() + 1 < CarData.GetDataForID(carPick.carId).MaxHandlingPercentages.Length)
            {
                int cost = CarData.GetDataForID(carPick.carId).HandlingPrices[CarData.GetDataForID(carPick.carId).GetMaxHandlingArrayPos()];
                int coinsToSpend = 0;
                int gemsToSpend = 0;
                if (cost >= 0)
                    coinsToSpend = cost;
                else
                    gemsToSpend = cost;
                if (carPick.CanAffordAndUnlock(coinsToSpend, gemsToSpend))
                {
                    GoogleAnalytics.Instance.LogEvent("Purchase", "Upgrade", carPick.carId.ToString() + " Handling " + (CarData.GetDataForID(carPick.carId).GetMaxHandlingArrayPos() + 1), 0);
                    GameAudioController.PlaySound(GameAudioController.Instance.UpgradeEngine);
                    CarData.GetDataForID(carPick.carId).UpgradeMaxHandling();
                    SetBarsAndPrices(carPick.carId);
                }
            }
        }
    }
    public void NitroUpOnClick()
    {
        if (PlayerData.GetCarUnlocked(carPick.carId))
        {
            if (CarData.GetDataForID(carPick.carId).GetMaxNOSArrayPos() + 1 < CarData.GetDataForID(carPick.carId).MaxNOSTimes.Length)
            {
                int cost = CarData.GetDataForID(carPick.carId).NOSTimePrices[CarData.GetDataForID(carPick.carId).GetMaxNOSArrayPos()];
                int coinsToSpend = 0;
                int gemsToSpend = 0;
                if (cost >= 0)
                    coinsToSpend = cost;
                else
                    gemsToSpend = cost;
                if (carPick.CanAffordAndUnlock(coinsToSpend, gemsToSpend))
                {
                    GoogleAnalytics.Instance.LogEvent("Purchase", "Upgrade", carPick.carId.ToString() + " Nitro " + (CarData.GetDataForID(carPick.carId).GetMaxNOSArrayPos() + 1), 0);
                    GameAudioController.PlaySound(GameAudioController.Instance.UpgradeEngine);
                    CarData.GetDataForID(carPick.carId).UpgradeMaxNOSTime();
                    SetBarsAndPrices(carPick.carId);
                }
            }
        }
    }
    public void SetBars(int carId)
    {
        // The power, handling and brake bars come straight from CarData getters, while the nitro
        // bar is worked out below from the level position.
        powerFill.fillAmount = CarData.GetDataForID(carId).GetMaxSpeedPercentage();
        powerPossibleFill.fillAmount = CarData.GetDataForID(carId).GetMaxPossibleUpgradePowerPercentage();
        handlingFill.fillAmount = CarData.GetDataForID(carId).GetMaxHandlingPercentage();
        handlingPossibleFill.fillAmount = CarData.GetDataForID(carId).GetMaxPossibleUpgradeHandlingPercentage();
        brakeFill.fillAmount = CarData.GetDataForID(carId).GetMaxBreakingPercentage();
        brakePossibleFill.fillAmount = CarData.GetDataForID(carId).GetMaxPossibleUpgradeBreakingPercentage();
        // Nitro fill is the level position divided by the last index, so position 2 of 5 entries
        // gives 2 / 4 = 0.5. Position 0 is set straight to 0, which also keeps a one-entry array
        // from dividing 0 by 0.
        if (CarData.GetDataForID(carId).GetMaxNOSArrayPos() != 0)
            nitroFill.fillAmount = (float)CarData.GetDataForID(carId).GetMaxNOSArrayPos() / (float)(CarData.GetDataForID(carId).MaxNOSTimes.Length - 1);
        else
            nitroFill.fillAmount = 0;
        nitroPossibleFill.fillAmount = CarData.GetDataForID(carId).GetMaxPossibleNOSTime();
    }
}
