/*
 * Shows a store screen with the player's coin and gem balances and sends purchase requests for
 * fixed entries of AVAppConstants.InAppPurchases. Start subscribes InAppPurchased to the
 * purchase-success event and fills the price labels from indices 0 to 8. The button handlers use
 * indices 0 to 9, so the order of that array must match both the labels and the handlers. OnShow,
 * OnUpdate and the success callback each re-read the balances from PlayerData.
 */
using UnityEngine;
using UnityEngine.UI;



public class InappMenu : MonoBehaviour, MenuInterface {

    public GameObject MenuPanel;

    [SerializeField]
    private Text coinText;
    [SerializeField]
    private Text gemText;
    [SerializeField]
    private Text coin1Price;
    [SerializeField]
    private Text coin2Price;
    [SerializeField]
    private Text coin3Price;
    [SerializeField]
    private Text coin4Price;
    [SerializeField]
    private Text coin5Price;
    [SerializeField]
    private Text gem1Price;
    [SerializeField]
    private Text gem2Price;
    [SerializeField]
    private Text gem3Price;
    [SerializeField]
    private Text doubleCoinPrice;
    [SerializeField]
    private Text resourcePackPrice;

    private void Start() {
        // After a successful purchase this handler rewrites both balance labels, so the new totals
        // show without reopening the menu.
        AVInAppUnity.Instance.OnPurchaseSuccess += InAppPurchased;

        // The indices are fixed: 0 to 4 feed the coin labels, 5 to 7 the gem labels and 8 the
        // double-coins label, so the list needs at least nine entries or Start throws.
        coin1Price.text = AVAppConstants.InAppPurchases[0].Price;
        coin2Price.text = AVAppConstants.InAppPurchases[1].Price;
        coin3Price.text = AVAppConstants.InAppPurchases[2].Price;
        coin4Price.text = AVAppConstants.InAppPurchases[3].Price;
        coin5Price.text = AVAppConstants.InAppPurchases[4].Price;
        gem1Price.text = AVAppConstants.InAppPurchases[5].Price;
        gem2Price.text = AVAppConstants.InAppPurchases[6].Price;
        gem3Price.text = AVAppConstants.InAppPurchases[7].Price;
        doubleCoinPrice.text = AVAppConstants.InAppPurchases[8].Price;
        // The resource pack label gets fixed text rather than a price, but its button still
        // requests index 9 through PurchaseResourcePack.
        resourcePackPrice.text = "info";
    }

    public void OnShow() {
        CameraController.Instance.SetCamera(false);
        MenuPanel.SetActive(true);
        // N0 adds group separators and no decimals, so 12345 shows as 12,345 under an English
        // culture.
        coinText.text = PlayerData.Coins.ToString("N0");
        gemText.text = PlayerData.Gems.ToString("N0");
    }

    public void OnHide() {
        MenuPanel.SetActive(false);
    }

    public void BackOnClick() {
        MenuManager.Instance.HideMenu();
    }

    public void RestoreOnClick() {
        AVInAppUnity.Instance.RestorePurchases();
    }
    public void ResourcePackOnClick() {
        MenuManager.Instance.ShowMenu("ResourcePackPopup", false);
    }

    public void InAppPurchased() {
        coinText.text = PlayerData.Coins.ToString("N0");
        gemText.text = PlayerData.Gems.ToString("N0");
    }

    public void PurchaseCoins1() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[0]);
    }

    public void PurchaseCoins2() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[1]);
    }

    public void PurchaseCoins3() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[2]);
    }

    public void PurchaseCoins4() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[3]);
    }

    public void PurchaseCoins5() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[4]);
    }

    public void PurchaseGems1() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[5]);
    }

    public void PurchaseGems2() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[6]);
    }

    public void PurchaseGems3() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[7]);
    }

    public void PurchaseDoubeCoins() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[8]);
    }

    public void PurchaseResourcePack() {
        AVInAppUnity.Instance.RequestPurchase(AVAppConstants.InAppPurchases[9]);
    }

    /// <summary>
    /// Escape acts like the back button, and the balances are refreshed on every call so changes
    /// made elsewhere appear while the store is open.
    /// </summary>
    public void OnUpdate() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            BackOnClick();
        }

        coinText.text = PlayerData.Coins.ToString("N0");
        gemText.text = PlayerData.Gems.ToString("N0");
    }
}
