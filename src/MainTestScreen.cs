/// <summary>
/// Main test screen.
/// </summary>
public class MainTestScreen : BaseTestScreen
{
    /// <summary>
    /// Handle user interface layout here instead of OnGUI()
    /// </summary>
    /// <returns>
    /// The screen that the gui manager should switch to after this pass, null keeps it on this screen.
    /// </returns>
    public override BaseTestScreen OnDrawScreen()
    {
        // Each button returns at once, so at most one screen switch happens per pass. The button
        // order here is the on-screen order.
        BaseTestScreen.BeginButtonLayoutArea();

        if (BaseTestScreen.LayoutButton("AdColony"))
        {
            // GetScreen is keyed by type, so every entry needs a class deriving from
            // BaseTestScreen.
            return AVTestSuite.GetScreen<AdColonyTestScreen>();
        }

        if (BaseTestScreen.LayoutButton("Admob"))
        {
            return AVTestSuite.GetScreen<AdmobBannerTestScreen>();
        }

        if (BaseTestScreen.LayoutButton("FacebookAds"))
        {
            return AVTestSuite.GetScreen<FacebookAdsTestScreen>();
        }

        if (BaseTestScreen.LayoutButton("HeyZap"))
        {
            return AVTestSuite.GetScreen<HeyZapTestScreen>();
        }

        if (BaseTestScreen.LayoutButton("HouseAds"))
        {
            return AVTestSuite.GetScreen<HouseAdTestScreen>();
        }

        if (BaseTestScreen.LayoutButton("GameServices"))
        {
            return AVTestSuite.GetScreen<GameServicesTestScreen>();
        }

        if (BaseTestScreen.LayoutButton("IAP'S"))
        {
            return AVTestSuite.GetScreen<IAPTestScreen>();
        }

        if (BaseTestScreen.LayoutButton("Ratings Manager"))
        {
            return AVTestSuite.GetScreen<RatingsManagerTestScreen>();
        }

        if (BaseTestScreen.LayoutButton("Notifications"))
        {
            return AVTestSuite.GetScreen<NotificationsTestScreen>();
        }

        // Reached only when no button was pressed this pass.
        BaseTestScreen.EndButtonLayoutArea();
        return null;
    }

    /// <summary>
    /// Update this screen every frame.
    /// </summary>
    public override void OnUpdate()
    {
    }
}
