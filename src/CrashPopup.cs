/*
 * Shows the popup after a crash or a time-out, offering a paid revive while a bar drains toward
 * the game-over screen. OnShow resets the countdown, sets the revive price and chooses between the
 * crash text and the out-of-time text. Each OnUpdate call drains the bar unless another popup, a
 * video, or the short pause after a popup holds it back. Buying a revive starts a coroutine that
 * waits for enough gems, then charges them and resurrects the player. OnHide stops any such wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class CrashPopup : MonoBehaviour, MenuInterface
{
    private bool waitingOnVideo = false;
    const float TIME_BEFORE_CLOSE = 4.0f;
    public GameObject MenuPanel;
    float barTime;
    [SerializeField]
    private Image CrashBar;
    [SerializeField]
    private GameManager GameMan;
    bool m_Showing = false;
    [SerializeField]
    private Text GemCost;
    [SerializeField]
    GameObject videoButton;
    [SerializeField]
    GameObject crashText;
    [SerializeField]
    GameObject outtaTimeText;
    [SerializeField]
    private RectTransform gemButtonRectTrans;
    float barFill = 1;
    int speedUp = 1;
    int resurrectionCost = 1;
    private Vector3 originalGemButtonPos = new Vector3(-215,-95,2);
    private bool videoShowing = false;
    private float waitTime = 0;
    void Start()
    {
        AVAdMobVideoManager.Instance.NoVideoAvailable += NoVideoAvailable;
        AVAdMobVideoManager.Instance.OnVideoDismissed += NoVideoAvailable;
        AVAdMobVideoManager.Instance.OnVideoShown += VideoAvailable;
        videoShowing = false;
        waitingOnVideo = false;
    }
    public void NoVideoAvailable()
    {
        videoShowing = false;
        waitingOnVideo = false;
    }
    public void VideoAvailable()
    {
        barFill = 1;
        waitingOnVideo = false;
        videoShowing = false;
    }
    public void OnShow()
    {
        waitingOnVideo = false;
        videoShowing = false;
        MenuPanel.SetActive(true);
        barFill = 1;
        CrashBar.fillAmount = 1;
        speedUp = 1;
        barTime = 0;
        m_Showing = true;
        resurrectionCost = 1;
        // The price doubles with each revive bought this run: with 0 bought it costs 1 gem, with 1
        // it costs 2, and with 3 it costs 8.
        for (int i = 0; i < GameMan.BoughtResurrectionsThisRun; i++)
        {
            resurrectionCost *= 2;
        }
        GemCost.text = resurrectionCost.ToString();
        if (GameManager.Instance.CurrentGameType == GameManager.GameType.Standard)
        {
            crashText.SetActive(true);
            outtaTimeText.SetActive(false);
        }
        else
        {
            crashText.SetActive(false);
            outtaTimeText.SetActive(true);
        }
        // After the first bought revive, the video button is hidden and the gem button is moved to
        // x = 0 on the same row.
        if (GameMan.BoughtResurrectionsThisRun > 0)
        {
            videoButton.SetActive(false);
            gemButtonRectTrans.anchoredPosition3D = new Vector3(0, originalGemButtonPos.y, originalGemButtonPos.z);
        }
        else
        {
            videoButton.SetActive(true);
            gemButtonRectTrans.anchoredPosition3D = originalGemButtonPos;
            videoButton.SetActive(false);
        }
    }
    public void OnHide()
    {
        MenuPanel.SetActive(false);
        m_Showing = false;
        StopAllCoroutines();

    }
    public void SpeedUp()
    {
        speedUp = 3;
    }
    public void SlowDown()
    {
        speedUp = 1;
    }
    public void OnUpdate()
    {
        if (!PopupPanel.Instance.IsShowing && !waitingOnVideo && !videoShowing && waitTime <= 0 && m_Showing)
        {
            CrashBar.fillAmount = barFill;
            // Mathf.Lerp clamps its factor, so barFill reaches exactly 0 once barTime passes
            // TIME_BEFORE_CLOSE. At speedUp 3 that takes about 1.33 seconds instead of 4. The bar
            // image is set before this update, so it shows the previous frame's value.
            barFill = Mathf.Lerp(1, 0, barTime / TIME_BEFORE_CLOSE);

            barTime += Time.deltaTime * speedUp;


            if (barFill == 0)
            {
                barFill = 1;
                GameOverMenu.CanDoubleCoin = true;
                GameOverMenu.PlayedAGame = true;
                MenuManager.InterstitalCount++;
                MenuManager.Instance.HideMenu();
                MenuManager.Instance.ShowMenu("GameOver", true);
            }
        }
        // Holding waitTime at 2 while another popup is open means the countdown resumes only 2
        // seconds after that popup closes.
        if (PopupPanel.Instance.IsShowing)
            waitTime = 2;
        waitTime -= Time.deltaTime;
        if (waitTime < 0)
            waitTime = 0;
    }
    public void ButtonSaveMeOnClick()
    {
        // When the player is short of gems, the purchase popup opens. In either case, the
        // coroutine below waits for the balance.
        if (resurrectionCost > PlayerData.GemsToSpend)
        {
            IAPPopup.ShowPopup(0, resurrectionCost, false);
        }
        StartCoroutine(WaitOnGemsPurchased());
    }
    public void ButtonVideoOnClick()
    {
    }
    public void VideoReviveSuccess()
    {
        FreeRevive();
    }
    IEnumerator WaitOnGemsPurchased()
    {
        while (resurrectionCost > PlayerData.GemsToSpend)
        {
            // Checks once a frame, and gives up if the popup was hidden in the meantime.
            if (!m_Showing)
                yield break;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.5f);
        if (m_Showing)
        {
            PlayerData.Gems -= resurrectionCost;
            // m_Showing is cleared first, so if several clicks started coroutines, only the first
            // to get here charges and resurrects.
            m_Showing = false;
            GameMan.BoughtResurrectionsThisRun++;
            MenuManager.Instance.HideMenu();
            GameMan.Ressurect();
        }
    }
    IEnumerator ResumeBar()
    {
        yield return new WaitForSeconds(TIME_BEFORE_CLOSE);
        yield return new WaitForEndOfFrame();
        waitingOnVideo = false;
    }
    void FreeRevive()
    {

        // Uses the same guard as the gem path, but without any charge.
        if (m_Showing)
        {
            m_Showing = false;
            GameMan.BoughtResurrectionsThisRun++;
            MenuManager.Instance.HideMenu();
            GameMan.Ressurect();
        }
    }

    private void VideoWatched(string zone)
    {

    }
}
