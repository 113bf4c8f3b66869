using UnityEngine;

/// <summary>
/// Ratings manager test screen.
/// </summary>
public class RatingsManagerTestScreen : BaseTestScreen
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
        BaseTestScreen.LayoutLabel("Ratings Manager");

        if (BaseTestScreen.LayoutButton("Main Menu"))
        {
            return AVTestSuite.GetScreen<MainTestScreen>();
        }

        // No state is kept between presses, so every press repeats the call to the manager.
        if (BaseTestScreen.LayoutButton("Open To Rate"))
        {
            AVRatingsManager.Instance.OpenStoreToRate();
        }

        if (BaseTestScreen.LayoutButton("Open Email"))
        {
            // Fixed recipient, subject and body. The button only checks that the mail hand-off
            // opens.
            AVRatingsManager.Instance.OpenEmail("tester@example.com", "The shared code email button works", "it really does");
        }

        if (BaseTestScreen.LayoutButton("Share"))
        {
            // Fixed title and text. It checks only that the share hand-off opens.
            AVRatingsManager.Instance.Share("Wow look i can share", "this is what I can share");
        }

        BaseTestScreen.EndButtonLayoutArea();

        return null;
    }
}
