using UnityEngine;

/// <summary>
/// GameServices test screen.
/// </summary>
public class GameServicesTestScreen : BaseTestScreen
{
    private bool setUp;
    /// <summary>
    /// Kept only in this screen instance. Increase Score changes this label and nothing else shown
    /// here.
    /// </summary>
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
        BaseTestScreen.LayoutLabel("GAME SERVICES");

        if (BaseTestScreen.LayoutButton("Main Menu"))
        {
            return AVTestSuite.GetScreen<MainTestScreen>();
        }

        // Sign-in state is asked of the service on every GUI pass rather than cached. The buttons
        // switch on the first pass after the service reports a change, with no local flag to keep
        // in sync.
        if (!AVGameServices.Instance.IsSignedIn())
        {
            if (BaseTestScreen.LayoutButton("Sign In"))
            {
                AVGameServices.Instance.SignIn();
            }
        }
        else
        {
            if (BaseTestScreen.LayoutButton("Sign Out"))
            {
                AVGameServices.Instance.SignOut();
            }

            if (BaseTestScreen.LayoutButton("Show Leaderboards"))
            {
                AVGameServices.Instance.ShowLeaderboards();
            }

            if (BaseTestScreen.LayoutButton("Show Achievements"))
            {
                AVGameServices.Instance.ShowAchievements();
            }

            BaseTestScreen.LayoutLabel("Current score:" + this.currentScore);

            if (BaseTestScreen.LayoutButton("Increase Score"))
            {
                // A local counter for the label. It is not passed to the game service on this
                // screen.
                currentScore++;
            }

            if (BaseTestScreen.LayoutButton("Unlock Achievement"))
            {
            }
        }
        
        BaseTestScreen.EndButtonLayoutArea();

        return null;
    }
}
