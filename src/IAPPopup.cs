/*
 * Builds a "can't afford" popup that offers the smallest coin or gem pack covering the player's
 * shortfall, and starts that purchase if the player accepts. ShowPopup stores the chosen purchase
 * index in the static iapSelected, which the IAP callback reads later, so the most recent popup's
 * choice is the one bought.
 */
using UnityEngine.UI;
using UnityEngine;

public class IAPPopup
{
    /// <summary>
    /// Each row pairs an index into AVAppConstants.InAppPurchases with the amount the pack grants.
    /// </summary>
    private static int[,] IapCoins = { {0, 20000}, {1, 60000}, {2, 200000}, {3, 500000}, {4, 1500000} };
    private static int[,] IapGems = { {5, 25}, {6, 150}, {7, 700} };
    private static int iapSelected = 0;
    /// <summary>
    /// These must match the row counts of the tables above.
    /// </summary>
    private static int gemArrayLength = 3, coinArrayLength = 5;

    public static void ShowPopup(int goldCost, int gemCost, bool fromScaleCanvas = false)
    {
        int shortfall = goldCost - PlayerData.CoinsToSpend;
        string msg = "You need " + shortfall + " more coins to buy this,\nwould you like to buy xxx IAP for $xxx?";
        int idToBuy = 0;
        int amountToBuy = 0;

        // The currency with the larger cost decides which shortfall the offer covers.
        if (gemCost > goldCost)
        {
            shortfall = gemCost - PlayerData.GemsToSpend;
            // Takes the first pack that exceeds the shortfall, or the largest if none does; a
            // 200-gem shortfall skips 25 and 150 and takes 700 (purchase 7). Setting i past the
            // end stops the loop.
            for (int i = 0; i < gemArrayLength; i++)
            {
                if (IapGems[i, 1] > shortfall)
                {
                    Debug.Log("GEMS " + IapGems[i, 1]);
                    idToBuy = IapGems[i, 0];
                    amountToBuy = IapGems[i, 1];
                    i = IapGems.Length;
                } else if(i == gemArrayLength-1) {
                    idToBuy = IapGems[i, 0];
                    amountToBuy = IapGems[i, 1];
                    i = IapGems.Length;
                }
            }
            msg = "You need " + shortfall + " more gems to buy this,\nwould you like to buy " + amountToBuy + " gems for " + AVAppConstants.InAppPurchases[idToBuy].Price;
        }
        else
        {
            // Same rule for coins: a 45,000 shortfall skips 20,000 and takes 60,000 (purchase 1),
            // and a zero or negative shortfall takes the first pack.
            for (int i = 0; i < coinArrayLength; i++)
            {
                if (IapCoins[i, 1] > shortfall)
                {
                    Debug.Log("COINS " + IapCoins[i, 1]);
                    idToBuy = IapCoins[i, 0];
                    amountToBuy = IapCoins[i, 1];
                    i = IapCoins.Length;
                }
                else if (i == coinArrayLength - 1)
                {
                    idToBuy = IapCoins[i, 0];
                    amountToBuy = IapCoins[i, 1];
                    i = IapCoins.Length;
                }

            }
            msg = "You need " + shortfall.ToString("N0") + " more coins to buy this,\nwould you like to buy " + amountToBuy.ToString("N0") + " coins for " + AVAppConstants.InAppPurchases[idToBuy].Price;
        }

        iapSelected = idToBuy;

        if (fromScaleCanvas)
        {
            PopupPanelScaleCanvas.Instance.Choice("Can't Afford :'(", msg, IAP);
        }
        else
        {
            PopupPanel.Instance.Choice("Can't Afford :'(", msg, IAP);
        }
    }

    private static void IAP()
    {
        Debug.Log("MAKE AN IAP");

		AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[iapSelected]);

    }
}
