/*
 * Shows the end-of-run results screen: on the first display after a game it credits the earned
 * coins, animates six result counters, records the high score, rotates the in-app advert and picks
 * a rate prompt, an AdMob interstitial or a house ad. The counters are CycleUpText objects built
 * lazily by OnStart from the first OnShow and stepped each frame by OnUpdate, so OnShow must run
 * before OnUpdate. The static flags PlayedAGame and CanDoubleCoin are set outside this class and
 * gate the reward block and the double-coins button. DoubleCoins credits the same coin total a
 * second time and replays the counters with doubled targets, while the other buttons open menus,
 * start purchases or open social pages that grant a one-time gem reward.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameOverMenu : MonoBehaviour, MenuInterface
{

	public GameObject MenuPanel;
    /// <summary>
    /// Cleared by DoubleCoins, so the bonus can be claimed once each time it is set to true.
    /// </summary>
    public static bool CanDoubleCoin = false;
	/// <summary>
	/// Consumed by OnShow: it is reset at the top of the reward block, so a later OnShow without a
	/// new game (for example returning from another menu) does not credit coins again.
	/// </summary>
	public static bool PlayedAGame = false;

    public Text ScoreAmount;
    public Text TotalDistanceAmount;
    public Text NearMissAmount;
    public Text HighSpeedAmount;
    public Text OncomingAmount;
    public Text TotalAmount;

    /// <summary>
    /// Counters in display order: score, distance, near miss, high speed, oncoming, total. Stays
    /// null until OnStart runs on the first OnShow.
    /// </summary>
    private CycleUpText[] textToCycleUp;
    private bool started = false;

	[SerializeField]
	private Text totalCoin;
	[SerializeField]
	private Text totalGem;
	[SerializeField]
	private Canvas canvas;
	[SerializeField]
	private RectTransform AdvertHolderTransform;
	[SerializeField]
	private GameObject FacebookButtonObject;
	[SerializeField]
	private GameObject TwitterButtonObject;
	[SerializeField]
	private GameObject[] InAppAdverts;
	[SerializeField]
	private GameObject DoubleCoinsButton;
	[SerializeField]
    private Text car14Price;
	[SerializeField]
	private Text car19Price;
	[SerializeField]
	private Text car21Price;
	/// <summary>
	/// Guards the interstitial setup so it happens only on the first display.
	/// </summary>
	private bool setUpAds = false;

	public GameOverMenu() {
	}

	private void OnStart()
    {
        started = true;
        Debug.Log("START");
        textToCycleUp = new CycleUpText[6];

        // Default stagger of 0.7 s per index and a 0.7 s count each; OnShow's reward block
        // replaces the targets and delays before starting them.
        for (int i = 0; i < textToCycleUp.Length; i++)
        {
            textToCycleUp[i] = new CycleUpText();
            textToCycleUp[i].DelayTime = i * .7f;
            textToCycleUp[i].timeToCycle = .7f;
            textToCycleUp[i].targetNumber = 100;
        }

        textToCycleUp[0].text = ScoreAmount;
        textToCycleUp[1].text = TotalDistanceAmount;
        textToCycleUp[2].text = NearMissAmount;
        textToCycleUp[3].text = HighSpeedAmount;
        textToCycleUp[4].text = OncomingAmount;
        textToCycleUp[5].text = TotalAmount;
    }

	public void OnShow() {
		if(!setUpAds) {
			setUpAds = true;
			AVAdMobManager.Instance.CreateAdMobInterstitials();
		}
		CameraController.Instance.SetCamera (true);
		if (!started) {
			OnStart ();
		}

		if (PlayerData.FacebookLiked) {
			FacebookButtonObject.SetActive(true);
		}

		if (PlayerData.TwitterLiked) {
			TwitterButtonObject.SetActive(true);
		}

		MenuPanel.SetActive(true);

		AVAdMobManager.Instance.ShowBanner();

		// Runs once per finished game, as signalled by PlayedAGame.
		if(PlayedAGame) {
			PlayedAGame = false;

			if(CanDoubleCoin) {
				DoubleCoinsButton.SetActive(true);
			} else {
				DoubleCoinsButton.SetActive(false);
			}

			for(int i = 0; i < InAppAdverts.Length; i++) {
				InAppAdverts[i].SetActive(false);
			}

			// Exactly one advert is shown, chosen round-robin by a persisted counter; with 3
			// adverts and a count of 4 the index is 4 % 3 = 1. The array needs at least one
			// element.
			InAppAdverts[PlayerData.InAppAdsCount % InAppAdverts.Length].SetActive(true);
			PlayerData.InAppAdsCount++;

			// Coins must be calculated before TotalScoreCoin and the per-category values are read
			// below.
			GameManager.Instance.CalculateCoinsFromScores();

			// Coins is kept equal to CoinsToSpend after the credit.
			PlayerData.CoinsToSpend += (int)GameManager.Instance.TotalScoreCoin;
			PlayerData.Coins = PlayerData.CoinsToSpend;


			textToCycleUp[0].targetNumber = (int)GameManager.Instance.TotalScore;
			textToCycleUp[1].targetNumber = GameManager.Instance.DistanceScoreCoinInt;
			textToCycleUp[2].targetNumber = GameManager.Instance.CarPassScoreCoinInt;
			textToCycleUp[3].targetNumber = GameManager.Instance.HightSpeedScoreCoinInt;
			textToCycleUp[4].targetNumber = GameManager.Instance.OncomingScoreCoinInt;
			textToCycleUp[5].targetNumber = GameManager.Instance.TotalScoreCoinInt;

			totalCoin.text = PlayerData.CoinsToSpend.ToString("N0");
			totalGem.text = PlayerData.GemsToSpend.ToString("N0");

			// Only non-zero counters are staggered, so zero values appear at once; targets of 500,
			// 0, 20 get delays 0, 0, 0.7.
			int j = 0;
			for(int i = 0; i < textToCycleUp.Length; i++) {
				if(textToCycleUp[i].targetNumber == 0) {
					textToCycleUp[i].DelayTime = 0;
				} else {
					textToCycleUp[i].DelayTime = j * .7f;
					j++;
				}
				textToCycleUp[i].CycleUpTextStart(true);
			}

			PlayerData.SetHighScore((int)GameManager.Instance.TotalScore, GameManager.Instance.CurrentGameType, GameManager.Instance.TwoLaneMode);


			// On even, non-zero counts the rate prompt is shown once ever (SeenRateMe); after that
			// InterstitialsShown cycles 0 → AdMob, 1 → AdMob, then a house ad that resets it to 0,
			// giving two network interstitials for each house ad.
			if(MenuManager.InterstitalCount % 2 == 0 && MenuManager.InterstitalCount != 0) {

				if(!PlayerData.SeenRateMe) {
					MenuManager.InterstitalCount--;
					PlayerData.SeenRateMe = true;
					AVRateMe.ShowRateMePopup();
				} else if(MenuManager.InterstitialsShown == 0 || MenuManager.InterstitialsShown == 1) {
					AVAdMobManager.Instance.ShowAbMobIntersitial();
					MenuManager.InterstitialsShown++;
				} else {
					MenuManager.Instance.ShowMenu("HouseAd", false);
					MenuManager.InterstitialsShown = 0;
				}
			}

			// Each price is read through the car's InAppLocation index into the purchase table.
			car14Price.text = AVAppConstants.InAppPurchases[CarData.GetDataForID(13).InAppLocation].Price;
			car19Price.text = AVAppConstants.InAppPurchases[CarData.GetDataForID(18).InAppLocation].Price;
			car21Price.text = AVAppConstants.InAppPurchases[CarData.GetDataForID(20).InAppLocation].Price;
			// Dividing by the canvas scale factor converts the banner height to canvas units, e.g.
			// 100 at scale 2 becomes 50, which becomes the advert holder's y position.
			float bannerHeightInCanvasUnits = AVAdMobManager.Instance.GetAdvertHeight() / canvas.scaleFactor;
			AdvertHolderTransform.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeightInCanvasUnits, AdvertHolderTransform.anchoredPosition3D.z);
		}

		// The consent check runs on every display, whether or not a game was just played.
		AVAndroidInterface.Consent.CheckConsent ();
	}

	public void OnHide() {
        AVAdMobManager.Instance.HideBanner();
		MenuPanel.SetActive(false);
	}

	public void GarageOnClick() {
		GameAudioController.StopSFX();
		MenuManager.Instance.PopBackToMenuId("CarColourPicker");
	}


    public void DoubleCoins()
    {
        CanDoubleCoin = false;
        DoubleCoinsButton.SetActive(false);

        // TotalScoreCoin is added a second time, so the run's coins are credited twice in all; the
        // counters show doubled category values while the score target is unchanged.
        PlayerData.CoinsToSpend += (int)GameManager.Instance.TotalScoreCoin;
        PlayerData.Coins = PlayerData.CoinsToSpend;


        textToCycleUp[0].targetNumber = (int)GameManager.Instance.TotalScore;
        textToCycleUp[1].targetNumber = GameManager.Instance.DistanceScoreCoinInt*2;
        textToCycleUp[2].targetNumber = GameManager.Instance.CarPassScoreCoinInt * 2;
        textToCycleUp[3].targetNumber = GameManager.Instance.HightSpeedScoreCoinInt * 2;
        textToCycleUp[4].targetNumber = GameManager.Instance.OncomingScoreCoinInt * 2;
        textToCycleUp[5].targetNumber = GameManager.Instance.TotalScoreCoinInt * 2;

        totalCoin.text = PlayerData.CoinsToSpend.ToString();
        totalGem.text = PlayerData.GemsToSpend.ToString();

        MenuPanel.SetActive(true);


        // Same stagger rule as in OnShow: zero counters start at once, the rest follow 0.7 s
        // apart.
        int j = 0;
        for (int i = 0; i < textToCycleUp.Length; i++)
        {
            if (textToCycleUp[i].targetNumber == 0)
            {
                textToCycleUp[i].DelayTime = 0;
            }
            else
            {
                textToCycleUp[i].DelayTime = j * .7f;
                j++;
            }
            textToCycleUp[i].CycleUpTextStart(false);
        }
    }

	public void CarIAPOnClick(int carId) {
		// carId selects the car data, whose InAppLocation picks the purchase entry.
		AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[CarData.GetDataForID(carId).InAppLocation]);
	}

	public void DoubleCoinsOnClick() {
		// Only starts the rewarded video; DoubleCoins is not called here.
		AVAdMobVideoManager.Instance.ShowVideo("doubleCoinsAndroid");
	}

    public void HomeOnClick()
    {
        // The game is cleared before leaving, unlike the Garage and Play Again buttons.
        GameManager.Instance.ClearGame();
		GameAudioController.StopSFX();
		MenuManager.Instance.PopBackToMenuId("MainMenu");
    }

	public void IAPOnClick() {
		GameAudioController.StopSFX();
		MenuManager.Instance.ShowMenu("IAPSCREEN", true);
	}

	public void PlayAgainOnClick()
	{
		GameAudioController.StopSFX();
		MenuManager.Instance.PopBackToMenuId("CarColourPicker");
	}

	public void OnUpdate() {

        // The banner offset is re-applied every frame, so it follows changes in banner height.
        float bannerHeightInCanvasUnits = AVAdMobManager.Instance.GetAdvertHeight() / canvas.scaleFactor;
		AdvertHolderTransform.anchoredPosition3D = new Vector3(AdvertHolderTransform.anchoredPosition3D.x, bannerHeightInCanvasUnits, AdvertHolderTransform.anchoredPosition3D.z);

		for(int i = 0; i < textToCycleUp.Length; i++) {
			textToCycleUp[i].Update();
		}
	}

	public void LikeFacebookOnClick() {
		Magic.Wand.OpenGmg("https://www.facebook.com/BikeBlast");
		// Gems and the popup are given only on the first click; the popup is skipped if another
		// one is already showing, but the gems are still added.
		if(!PlayerData.FacebookLiked) {
			PlayerData.Gems+=AVAppConstants.FacebookReward;
			if(!PopupPanel.Instance.IsShowing) {
				PopupPanel.Instance.Choice(GameAudioController.Instance.IAPPurchaseSuccess, "FACEBOOK REWARD", "You Earned " + AVAppConstants.FacebookReward + " Gems!", null);
			}
		}
		PlayerData.FacebookLiked = true;
		// Both balance labels are refreshed because the gem total may have changed.
		totalGem.text = PlayerData.GemsToSpend.ToString();
		totalCoin.text = PlayerData.CoinsToSpend.ToString();
	}

	public void LikeTwitterOnClick() {
		Magic.Wand.OpenGmg("https://twitter.com/intent/tweet?hashtags=BMX,TorriRo,BikeBlast&text=I%27m%20playing%20@Bike_Blast%20and%20its%20totally%20rad!%20Download%20it%20and%20join%20in%20the%20fun!%20http://get.bikeblast.example");
		if(!PlayerData.TwitterLiked) {
			PlayerData.Gems+=AVAppConstants.TwitterReward;
			if(!PopupPanel.Instance.IsShowing) {
				PopupPanel.Instance.Choice(GameAudioController.Instance.IAPPurchaseSuccess, "TWITTER REWARD", "You Earned " + AVAppConstants.TwitterReward + " Gems!", null);
			}
		}
		PlayerData.TwitterLiked = true;
		totalGem.text = PlayerData.GemsToSpend.ToString();
		totalCoin.text = PlayerData.CoinsToSpend.ToString();
	
	}

}
