/*
 * Holds the app's build-wide settings: share and video rewards, the choice of interstitial
 * network, per-platform keys and IDs for the ad, analytics and store services, and the in-app
 * product table. Other code reads all of it through static members. The const members are fixed at
 * compile time, while the plain static fields, such as the ad zone arrays, the Google Play IDs and
 * InAppPurchases, can be reassigned while the game runs. Each InAppPurchases entry pairs a
 * product's store IDs with an OnBought callback. That callback logs the purchase to Google
 * Analytics and then changes PlayerData, and most entries save it afterwards.
 */
using UnityEngine;

/// <summary>
/// A plain class with only static and const members, so callers never need an instance of it.
/// </summary>
public class AVAppConstants
{
    // Facebook Sharing Reward
    public const int FacebookReward = 2;
    /// <summary>
    /// The reward for a Twitter share, the same value as FacebookReward; the code that grants it
    /// decides which currency it is paid in.
    /// </summary>
    public const int TwitterReward = 2;
    /// <summary>
    /// VideGemReward is a further reward of 2, and as with the two above, its unit is set by the
    /// code that grants it.
    /// </summary>
    public const int VideGemReward = 2;

    /// <summary>
    /// Type of interstitial for advertising.
    /// </summary>
    public const int ADMOB = 0;
    /// <summary>
    /// MO_PUB is the only other interstitial choice; the per-platform network settings, such as
    /// iOSAddNetwork, must hold one of these two values.
    /// </summary>
    public const int MO_PUB = 1;

    /// <summary>
    /// AdColony zone IDs for Android builds. They are static arrays rather than consts, so their
    /// contents can be replaced at runtime.
    /// </summary>
    public static string[] AndroidAdColonyZones = new string[] {"YOUR_ANDROID_ADCOLONY_ZONE"};
    public static string[] AmazonAdColonyZones = new string[] {"YOUR_AMAZON_ADCOLONY_ZONE"};
    /// <summary>
    /// iOS lists three AdColony zones, while Android and Amazon list one each, so code that reads
    /// these arrays must not assume a fixed length.
    /// </summary>
    public static string[] iOSAdColonyZones = new string[] {"YOUR_IOS_ADCOLONY_ZONE_1", "YOUR_IOS_ADCOLONY_ZONE_2", "YOUR_IOS_ADCOLONY_ZONE_3"};

    /// <summary>
    /// The base address of the app's PHP backend; it is const, so changing it needs a rebuild.
    /// </summary>
    public const string AppPHPBackendURL = "https://bb.torriro.example/api";

    /// <summary>
    /// The preferred picture size, 64. It is a static field rather than a const, so code can change
    /// it at runtime.
    /// </summary>
    public static int PreferredPicSize = 64;

    // FACEBOOK
    public const string FacebookAppID = "YOUR_FACEBOOK_APP_ID";

    public const string FacebookPageId = "";

    // APP STORE
    public static string BITLY_LINK = "http://torriro.example/a/redirect/Bike_Blast";
    /// <summary>
    /// The app name used in referrals, kept separate from the store package names below.
    /// </summary>
    public const string appReferralName = "Traffic Racing";

    /// <summary>
    /// The Google Play app ID and, below it, the leaderboard ID; both are static fields, so they
    /// can be set at runtime.
    /// </summary>
    public static string AndroidGooglePlayId = "YOUR_GOOGLE_PLAY_APP_ID";
    
    public static string AndroidLeaderboardId = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// The product table. The IAP test screen loops over it to draw one purchase button and one
    /// label per entry, so the order here is the order on screen. Every entry uses the same product
    /// ID for all four stores. Consumable entries grant goods each time OnBought runs, while
    /// Managed entries unlock cars or the resource bundle. Each analytics event is tagged with
    /// MenuManager.InAppFrom.
    /// </summary>
    public static AVInAppID[] InAppPurchases = new AVInAppID[]
    {
        new AVInAppID()
        {
            Name = "Coin Pack 1",
            AndroidID = "trafficcoin1",
            iOSID = "trafficcoin1",
            WindowsPhoneID = "trafficcoin1",
            AmazonID = "trafficcoin1",
            Display = "20,000 Coins",
            isConsumable = true,
            Price = "$1.99",
            OnBought = () =>
                {
                    // The event is logged first, and then the currency is granted and saved.
                    GoogleAnalytics.Instance.LogEvent("IAP", "trafficcoin1", MenuManager.InAppFrom);
                    // The amount added must match the Display text "20,000 Coins", so change both
                    // together. Coin packs give more per dollar as they grow: 20,000 for $1.99 is
                    // about 10,050 coins per dollar, while 1,500,000 for $74.99 is about 20,003.
                    PlayerData.Coins += 20000;
                    // SaveAll comes right after the change, so the new balance is stored along
                    // with the rest of the player data.
                    PlayerData.SaveAll();
                }
        },

        new AVInAppID()
        {
            Name = "Coin Pack 2",
            AndroidID = "trafficcoin2",
            iOSID = "trafficcoin2",
            WindowsPhoneID = "trafficcoin2",
            AmazonID = "trafficcoin2",
            Display = "60,000 Coins",
            isConsumable = true,
            Price = "$4.99",
            OnBought = () =>
                {
                    GoogleAnalytics.Instance.LogEvent("IAP", "trafficcoin2", MenuManager.InAppFrom);
                    PlayerData.Coins += 60000;
                    PlayerData.SaveAll();
                }
        },

        new AVInAppID()
        {
            Name = "Coin Pack 3",
            AndroidID = "trafficcoin3",
            iOSID = "trafficcoin3",
            WindowsPhoneID = "trafficcoin3",
            AmazonID = "trafficcoin3",
            Display = "200,000 Coins",
            isConsumable = true,
            Price = "$14.99",
            OnBought = () =>
                {
                    GoogleAnalytics.Instance.LogEvent("IAP", "trafficcoin3", MenuManager.InAppFrom);
                    PlayerData.Coins += 200000;
                    PlayerData.SaveAll();
                }
        },

        new AVInAppID()
        {
            Name = "Coin Pack 4",
            AndroidID = "trafficcoin4",
            iOSID = "trafficcoin4",
            WindowsPhoneID = "trafficcoin4",
            AmazonID = "trafficcoin4",
            Display = "500,000 Coins",
            isConsumable = true,
            Price = "$34.99",
            OnBought = () =>
                {
                    GoogleAnalytics.Instance.LogEvent("IAP", "trafficcoin4", MenuManager.InAppFrom);
                    PlayerData.Coins += 500000;
                    PlayerData.SaveAll();
                }
        },

        new AVInAppID()
        {
            Name = "Coin Pack 5",
            AndroidID = "trafficcoin5",
            iOSID = "trafficcoin5",
            WindowsPhoneID = "trafficcoin5",
            AmazonID = "trafficcoin5",
            Display = "1,500,000 Coins",
            isConsumable = true,
            Price = "$74.99",
            OnBought = () =>
                {
                    GoogleAnalytics.Instance.LogEvent("IAP", "trafficcoin5", MenuManager.InAppFrom);
                    PlayerData.Coins += 1500000;
                    PlayerData.SaveAll();
                }
        },

        new AVInAppID()
        {
            Name = "Gem Pack 1",
            AndroidID = "trafficgem1",
            iOSID = "trafficgem1",
            WindowsPhoneID = "trafficgem1",
            AmazonID = "trafficgem1",
            Display = "25 Gems",
            isConsumable = true,
            Price = "$3.99",
            OnBought = () =>
                {
                    GoogleAnalytics.Instance.LogEvent("IAP", "trafficgem1", MenuManager.InAppFrom);
                    // Gem packs follow the same pattern: 25 gems for $3.99 is about 6.3 gems per
                    // dollar, while 700 for $49.99 is about 14.
                    PlayerData.Gems += 25;
                    PlayerData.SaveAll();
                }
        },

        new AVInAppID()
        {
            Name = "Gem Pack 2",
            AndroidID = "trafficgem2",
            iOSID = "trafficgem2",
            WindowsPhoneID = "trafficgem2",
            AmazonID = "trafficgem2",
            Display = "150 Gems",
            isConsumable = true,
            Price = "$14.99",
            OnBought = () =>
                {
                    GoogleAnalytics.Instance.LogEvent("IAP", "trafficgem2", MenuManager.InAppFrom);
                    PlayerData.Gems += 150;
                    PlayerData.SaveAll();
                }
        },

        new AVInAppID()
        {
            Name = "Gem Pack 3",
            AndroidID = "trafficgem3",
            iOSID = "trafficgem3",
            WindowsPhoneID = "trafficgem3",
            AmazonID = "trafficgem3",
            Display = "700 Gems",
            isConsumable = true,
            Price = "$49.99",
            OnBought = () =>
                {
                    GoogleAnalytics.Instance.LogEvent("IAP", "trafficgem3", MenuManager.InAppFrom);
                    PlayerData.Gems += 700;
                    PlayerData.SaveAll();
                }
        },

        new AVInAppID()
        {
            Name = "Double Coins",
            AndroidID = "trafficdoublecoins",
            iOSID = "trafficdoublecoins",
            WindowsPhoneID = "trafficdoublecoins",
            AmazonID = "trafficdoublecoins",
            Display = "Double Coins",
            isConsumable = true,
            Price = "$4.99",
            OnBought = () =>
                {
                    GoogleAnalytics.Instance.LogEvent("IAP", "Double Coins", MenuManager.InAppFrom);
                    // This assigns 2 rather than multiplying, so buying it again still leaves the
                    // multiplier at 2.
                    PlayerData.CoinMultiplier = 2;
                }
        },

        new AVInAppID()
            {
                Name = "Resource Pack",
                AndroidID = "trrafficresourcepack",
                iOSID = "trrafficresourcepack",
                WindowsPhoneID = "trrafficresourcepack",
                AmazonID = "trrafficresourcepack",
                Display = "Resource Pack",
                Managed = true,
                Price = "$19.99",
                OnBought = () =>
                    {
                        // The bundle grants 250,000 coins and 150 gems and unlocks a car, all in
                        // one callback with a single SaveAll at the end.
                        GoogleAnalytics.Instance.LogEvent("IAP", "Resource Pack", MenuManager.InAppFrom);
                        PlayerData.Coins += 250000;
                        PlayerData.Gems += 150;
                        // The number passed is the key PlayerData uses for the car.
                        PlayerData.SetCarUnlocked(17);
                        PlayerData.SaveAll();
                    }
            },

        new AVInAppID()
            {
                Name = "Car #14",
                AndroidID = "trafficcar14",
                iOSID = "trafficcar14",
                WindowsPhoneID = "trafficcar14",
                AmazonID = "trafficcar14",
                Display = "Car #14",
                Managed = true,
                Price = "$10.99",
                OnBought = () =>
                    {
                        GoogleAnalytics.Instance.LogEvent("IAP", "trafficcar14", MenuManager.InAppFrom);
                        // The product shown as Car #14 passes 13, so the number in Display is not
                        // the key that SetCarUnlocked receives.
                        PlayerData.SetCarUnlocked(13);
                        PlayerData.SaveAll();
                    }
            },

        new AVInAppID()
            {
                Name = "Car #18 ",
                AndroidID = "trafficcar18",
                iOSID = "trafficcar18",
                WindowsPhoneID = "trafficcar18",
                AmazonID = "trafficcar18",
                Display = "Car #18",
                Managed = true,
                Price = "$21.99",
                OnBought = () =>
                    {
                        GoogleAnalytics.Instance.LogEvent("IAP", "trafficcar18", MenuManager.InAppFrom);
                        PlayerData.SetCarUnlocked(18);
                        PlayerData.SaveAll();
                    }
            },

        new AVInAppID()
            {
                Name = "Car #21",
                AndroidID = "trafficcar21",
                iOSID = "trafficcar21",
                WindowsPhoneID = "trafficcar21",
                AmazonID = "trafficcar21",
                Display = "Car #21",
                Managed = true,
                Price = "$25.99",
                OnBought = () =>
                    {
                        GoogleAnalytics.Instance.LogEvent("IAP", "trafficcar21", MenuManager.InAppFrom);
                        PlayerData.SetCarUnlocked(20);
                        PlayerData.SaveAll();
                    }
            }
    };

    public const string iOSUnityAdZoneKey = "";

    /// <summary>
    /// The iOS app ID and the keys for HeyZap and for the AdMob banner and interstitial units.
    /// </summary>
    public const string iOSAppId = "YOUR_IOS_APP_ID";
    public const string iOSHeyZapKey = "YOUR_IOS_HEYZAP_KEY";
    public const string iOSAdMobKey = "YOUR_IOS_ADMOB_BANNER_UNIT_ID";
    public const string iOSAdMobInterstitialKey = "YOUR_IOS_ADMOB_INTERSTITIAL_UNIT_ID";


    /// <summary>
    /// The link used for iOS house ads; each platform has its own link below.
    /// </summary>
    public const string iOSHouseAdLink = "https://torriro.example/a/ad/83.xml/true";

    public const string iOSGoogleAnalyticsId = "YOUR_IOS_GOOGLE_ANALYTICS_ID";

    /// <summary>
    /// Picks the interstitial network on iOS: ADMOB (0) is chosen here, and MO_PUB (1) is the
    /// alternative.
    /// </summary>
    public const int iOSAddNetwork = ADMOB;

    /// <summary>
    /// iOS and Android share this package name, while Amazon uses its own name further down.
    /// </summary>
    public const string IOSPackageName = "com.torriro.trafficracing";

    public const string iOSAdColonyAppKey = "YOUR_IOS_ADCOLONY_APP_ID";

    public const string iOSUnityAdsKey = "YOUR_IOS_UNITY_ADS_GAME_ID";

    public const string iOSAdMobVideoKey = "YOUR_IOS_ADMOB_VIDEO_UNIT_ID";

    /// <summary>
    /// Unity Ads placement names for the iOS revive, free coins, free gems and double coins
    /// rewards.
    /// </summary>
    public const string iOSUnityAdsRevive = "extraLifeiOs";
    public const string iOSUnityAdsFreeCoins = "freeCoinsiOs";
    public const string iOSUnityAdsFreeGems = "freeGemsiOs";
    public const string iOSUnityAdsDoubleCoins = "doubleCoinsAndroid";

    public const string iOSFacebookAdID = "";

    public const string AndroidPackageName = "com.torriro.trafficracing";
    public const string AndroidHeyZapAppKey = "YOUR_ANDROID_HEYZAP_KEY";
    /// <summary>
    /// This is AndroidPackageName with a trailing slash; callers pick whichever form they need.
    /// </summary>
    public const string AndroidPackageId = "com.torriro.trafficracing/";
    public const string AndroidAdMobKey = "YOUR_ANDROID_ADMOB_BANNER_UNIT_ID";
    public const string AndroidAdMobInterstitialKey = "YOUR_ANDROID_ADMOB_INTERSTITIAL_UNIT_ID";
    /// <summary>
    /// The AdMob video unit for Android, alongside its banner and interstitial units.
    /// </summary>
    public const string AndroidAdMobVideoKey = "YOUR_ANDROID_ADMOB_VIDEO_UNIT_ID";

    public const string AndroidHouseAdLink = "http://torriro.example/a/ad/82.xml/true";

    public const string AndroidGoogleAnalyticsId = "YOUR_ANDROID_GOOGLE_ANALYTICS_ID";

    public const string AndroidAdColonyAppKey = "YOUR_ANDROID_ADCOLONY_APP_ID";

    public const string AndroidUnityAdsKey = "YOUR_ANDROID_UNITY_ADS_GAME_ID";
    /// <summary>
    /// Unity Ads placement names for the Android rewards, in the same four roles as the iOS set.
    /// </summary>
    public const string AndroidUnityAdsRevive = "extraLifeAndroid";
    public const string AndroidUnityAdsFreeCoins = "freeCoinsAndroid";
    public const string AndroidUnityAdsFreeGems = "freeGemsAndroid";
    public const string AndroidUnityAdsDoubleCoins = "doubleCoinsAndroid";

    public const string AndroidFacebookAdID = "";
    public const string AndroidUnityAdZoneKey = "";

    /// <summary>
    /// Amazon builds have their own AdMob banner and interstitial units, house-ad link, analytics
    /// ID and package name.
    /// </summary>
    public const string AmazonAdMobKey = "YOUR_AMAZON_ADMOB_BANNER_UNIT_ID";
    public const string AmazonAdMobInterstitialKey = "YOUR_AMAZON_ADMOB_INTERSTITIAL_UNIT_ID";
    public const string AmazonAdColonyAppKey = "";

    public const string AmazonHouseAdLink = "http://torriro.example/a/ad/22";

    public const string AmazonGoogleAnalyticsId = "YOUR_AMAZON_GOOGLE_ANALYTICS_ID";

    /// <summary>
    /// The Amazon package name differs from the iOS and Android ones.
    /// </summary>
    public const string AmazonPackageName = "com.torriro.trafficracingamazon";

    public const string WindowsHouseAdLink = "http://torriro.example/a/ad/48";

    public const string WP8HouseAdLink = "http://torriro.example/a/ad/48";
    /// <summary>
    /// The Windows Phone 8 store link and ad unit settings, used with the WP8 house-ad link above.
    /// </summary>
    public const string WP8StoreLink = "https://www.microsoft.com/store/apps/YOUR_STORE_APP_ID";
    public const string WP8AdUnitKey = "YOUR_WP8_AD_UNIT_ID";
    public const string WP8AdAppId = "YOUR_WP8_AD_APP_ID";

    public const string WP8AdMobInterstitialKey = "YOUR_WP8_ADMOB_INTERSTITIAL_UNIT_ID";

    // WEB
    public const string WebAdLink = "http://torriro.example/a/ad/31";

    // FLAGS
    public const bool CompileForAmazonAppStore = false;
    
    /// <summary>
    /// Android Key for inapp purhcases
    /// </summary>
    public const string AndroidIapEncodedKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
}
