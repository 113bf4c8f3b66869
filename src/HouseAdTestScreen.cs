/*
 * A hand-driven test screen for the house-ad manager. Init subscribes to the manager's ads-fetched
 * event and asks it to fetch ad data from the server. Once that event fires, Show builds a quad
 * carrying an AVAdRenderer for the Interstitial slot, Hide deactivates the quad, and Main Menu
 * destroys it. Show does nothing until AdsFetched has run.
 */
using System;
using UnityEngine;

/// <summary>
/// House ad test screen.
/// </summary>
public class HouseAdTestScreen : BaseTestScreen
{
    /// <summary>
    /// The quad is created on the first Show and reused after that; leaving through Main Menu
    /// destroys it, so Unity's null check treats it as null and the next Show builds a new one.
    /// </summary>
    private GameObject houseAd;
    private bool setUp;
    /// <summary>
    /// Set only by the AdsFetched callback, and it gates both branches of Show.
    /// </summary>
    private bool adsFetched;
    private string lastResult = "not setup";

    /// <summary>
    /// Handle user interface layout here instead of OnGUI()
    /// </summary>
    /// <returns>
    /// The screen that the gui manager should switch to after this pass, null keeps it on this screen.
    /// </returns>
    public override BaseTestScreen OnDrawScreen()
    {
        BaseTestScreen.BeginButtonLayoutArea();
        BaseTestScreen.LayoutLabel("HOUSE ADS");

        if (BaseTestScreen.LayoutButton("Main Menu"))
        {
            if (this.houseAd != null)
            {
                // DestroyImmediate removes the quad at once, before this method returns the main
                // screen.
                UnityEngine.Object.DestroyImmediate(this.houseAd);
            }

            return AVTestSuite.GetScreen<MainTestScreen>();
        }

        if (!this.setUp)
        {
            if (BaseTestScreen.LayoutButton("Init Adverts"))
            {
                // The handler is subscribed before the fetch starts, so a fetch that finishes
                // quickly still reaches AdsFetched.
                AVHouseAdManager.Instance.OnAdsFetched += this.AdsFetched;
                AVHouseAdManager.Instance.GetXMLFromServer(true);
                this.setUp = true;
            }
        }
        else
        {
            if (BaseTestScreen.LayoutButton("Show Advert"))
            {
                if (this.houseAd == null && this.adsFetched)
                {
                    this.houseAd = GameObject.CreatePrimitive(PrimitiveType.Quad);
                    this.houseAd.renderer.material.shader = Shader.Find("tk2d/BlendVertexColor");
                    this.houseAd.transform.localScale = new Vector3(4f, 4f, 1f);
                    this.houseAd.transform.localPosition = new Vector3(0f, -3f, 0f);
                    // The object is kept inactive while AVAdRenderer is added and slotName is set.
                    // Unity delays Awake and OnEnable until it is activated, so the renderer
                    // already sees its slot when they run.
                    this.houseAd.SetActive(false);

                    AVAdRenderer render = this.houseAd.gameObject.AddComponent<AVAdRenderer>();
                    render.slotName = "Interstitial";

                    this.houseAd.SetActive(true);

                }
                else if (this.adsFetched)
                {
                    // Shows the existing quad again after a Hide, without building a new one.
                    this.houseAd.SetActive(true);
                }
            }
            
            if (BaseTestScreen.LayoutButton("Hide Advert"))
            {
                if (this.houseAd != null)
                {
                    this.houseAd.SetActive(false);
                }
            }
        }

        BaseTestScreen.LayoutLabel(lastResult);
        BaseTestScreen.EndButtonLayoutArea();

        return null;
    }

    private void AdsFetched()
    {
        this.lastResult = "Ads Fetched";
        this.adsFetched = true;
    }
}
