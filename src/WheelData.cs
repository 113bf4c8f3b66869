/*
 * Holds one wheel's shop data and prices it per car. Each base price is scaled by the car's
 * PriceMultiplier and rounded down to a multiple of 50. SetPriceText writes the coin price to
 * PriceText when it is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelData : MonoBehaviour {
	public enum SaveType
	{
		Unsecure,
		BasicScramble
	}
	private SaveType m_SaveType;

    // Zero is left, 5 is rightmost visible
    public int PosOnBar;
	public string Name;
    public string Description;
    public string UnlockKey; // for IAPS
    public int WheelId;
    public int CoinPrice;
    public int GemPrice;
    public Text PriceText;

    /// <summary>
    /// Normero de monedas: ((precio_wheel * moltiplicador_coche)/50)*50.
    /// </summary>
    public int GetCoinPrice(int carId)
	{
		// CoinPrice 1000 with multiplier 1.27 gives 1270 / 50 = 25.4, truncated to 25, so the
		// price is 1250. Any product below 50 becomes 0.
		return (int)(CoinPrice * CarData.GetDataForID(carId).PriceMultiplier / 50f) * 50;
	}

    public int GetGemPrice(int carId)
    {
        return (int)(GemPrice * CarData.GetDataForID(carId).PriceMultiplier / 50f) * 50;
    }

    public void SetPriceText(int carId)
    {
        if (PriceText != null)
        {
			PriceText.text = GetCoinPrice(carId).ToString();

        }
    }
}
