using UnityEngine;

/// <summary>
/// IAP test screen.
/// </summary>
public class IAPTestScreen : BaseTestScreen
{
    private bool setUp;
    private int currentScore = 0;

    /// <summary>
    /// Handle user interface layout here instead of OnGUI()
    /// </summary>
    /// <returns>
    /// The screen that the gui manager should switch to after this pass, null keeps it on this screen.
    /// </returns>
    public override BaseTestScreen OnDrawScreen()
    {
        BaseTestScreen.BeginButtonLayoutArea();
        BaseTestScreen.LayoutLabel("IAP'S");

        if (BaseTestScreen.LayoutButton("Main Menu"))
        {
            return AVTestSuite.GetScreen<MainTestScreen>();
        }

        // These three calls go straight to the purchase manager. This screen grants nothing
        // itself; each item's OnBought holds the reward.
        if (BaseTestScreen.LayoutButton("Request Prices"))
        {
            AVInAppUnity.Instance.RequestPurchasePrices();
        }

        if (BaseTestScreen.LayoutButton("Restore Purchases"))
        {
            AVInAppUnity.Instance.RestorePurchases();
        }

        // Both loops walk the shared InAppPurchases array, so its order sets the button and label
        // order.
        for (int i = 0; i < AVAppConstants.InAppPurchases.Length; i++)
        {
            AVInAppID inApp = AVAppConstants.InAppPurchases[i];

            if (BaseTestScreen.LayoutButton("Purchase " + inApp.Display))
            {
                AVInAppUnity.Instance.RequestPurchase(inApp);
            }
        }

        for (int i = 0; i < AVAppConstants.InAppPurchases.Length; i++)
        {
            AVInAppID inApp = AVAppConstants.InAppPurchases[i];
            // Price and AmountBought are read again on every pass, so values changed elsewhere
            // show on the next repaint.
            BaseTestScreen.LayoutLabel(string.Empty + inApp.Display + ", Price " + inApp.Price + " , amount:" + inApp.AmountBought);
        }
        
        BaseTestScreen.EndButtonLayoutArea();

        return null;
    }
}
