using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One purchasable decal; DecalID is the lookup key and DecalSprite the artwork applied to the car.
/// </summary>
public class DecalData : MonoBehaviour
{
    #region Types

    public enum SaveType
    {
        Unsecure,
        BasicScramble
    }

    #endregion

    #region Fields

    private SaveType m_SaveType;
    public int PosOnBar;
    public int CoinPrice;
    public int GemPrice;
    public string Name;
    public string Description;
    public string UnlockKey;
    public int DecalID;
    public Sprite DecalSprite;
    public Text PriceText;

    #endregion

    #region Methods

    /// <summary>
    /// The coin price, adjusted by your car's price multiplier.
    /// </summary>
    public int GetCoinPrice(int carId)
    {
        // Same rounding as paint prices: scaled by the car's multiplier, then floored to a
        // multiple of 50, so values below 50 become 0.
        return (int)((CoinPrice * CarData.GetDataForID(carId).PriceMultiplier) / 50f) * 50;
    }

    /// <summary>
    /// The gem price, adjusted by your car's price multiplier.
    /// </summary>
    public int GetGemPrice(int carId)
    {
        return (int)((GemPrice * CarData.GetDataForID(carId).PriceMultiplier) / 50f) * 50;
    }

    /// <summary>
    /// Sets up the button prices based on your current Car ID.
    /// </summary>
    public void SetPriceText(int carId)
    {
        if (PriceText != null)
        {
            // The "N0" format adds group separators with no decimals, so 1500 shows as 1,500 in
            // cultures that use commas.
            PriceText.text = GetCoinPrice(carId).ToString("N0");
        }
    }

    #endregion
}
