using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One purchasable paint option; ColorId is the key ColorManager searches on.
/// </summary>
public class ColorData : MonoBehaviour
{
    #region Nested Types

    public enum SaveType
    {
        Unsecure,
        BasicScramble
    }

    #endregion

    #region Fields

    private SaveType m_SaveType;
    public int PosOnBar;
    public int ColorId;
    public int CoinPrice;
    public int GemPrice;
    public Text PriceText;

    #endregion

    #region Methods

    /// <summary>
    /// The coin price, adjusted by your car's price multiplier.
    /// </summary>
    public int GetCoinPrice(int carId)
    {  
        // Scales by the car's multiplier and rounds down to a multiple of 50; for example 120
        // coins at multiplier 1.5 gives 180, then 3 times 50, so 150. Anything under 50 after
        // scaling becomes 0.
        return (int)((CoinPrice * CarData.GetDataForID(carId).PriceMultiplier) / 50f) * 50;

    }

    /// <summary>
    /// The gem price, adjusted by your car's price multiplier.
    /// </summary>
    public int GetGemPrice(int carId)
    {
        return (int) ((GemPrice*CarData.GetDataForID(carId).PriceMultiplier)/50f) *50;
    }

    /// <summary>
    /// Sets up the button prices based on your current Car ID.
    /// </summary>
    public void SetPriceText(int carId)
    {
        if (PriceText != null)
        {
            // Shows the coin price only, without thousands separators, unlike the decal button
            // text.
            PriceText.text = GetCoinPrice(carId).ToString();
        }
    }

    #endregion
}
