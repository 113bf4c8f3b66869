/*
 * Shows a lane-mode selection panel, and showing it switches the camera with SetCamera(false).
 */
using UnityEngine;

public class LaneSelect : MonoBehaviour, MenuInterface {

    public GameObject MenuPanel;

    public void OnShow() {
        CameraController.Instance.SetCamera(false);
        MenuPanel.SetActive(true);
    }

    public void OnHide() {
        MenuPanel.SetActive(false);
    }

    /// <summary>
    /// Both lane buttons do the same thing, hiding this menu and opening InGameUI, so the chosen
    /// mode is not stored here.
    /// </summary>
    public void TwoLaneModeOnClick() {
        MenuManager.Instance.HideMenu();
        MenuManager.Instance.ShowMenu("InGameUI", true);
    }

    public void OneLaneModeOnClick() {
        MenuManager.Instance.HideMenu();
        MenuManager.Instance.ShowMenu("InGameUI", true);
    }

    public void OnUpdate() {
    }
}
