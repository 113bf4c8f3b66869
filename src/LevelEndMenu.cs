/*
 * Shows the end-of-level panel: showing it calls SetCamera(true) and hiding it calls
 * SetCamera(false), and reset hides this menu before starting a new game.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelEndMenu : MonoBehaviour, MenuInterface  {

    public GameObject Panel;

    void Start() {
    }

    public void OnShow() {
        CameraController.Instance.SetCamera(true);
        Panel.SetActive(true);
    }

    public void OnHide() {
        CameraController.Instance.SetCamera(false);
        Panel.SetActive(false);
    }

    public void ResetGameOnClick() {
        MenuManager.Instance.HideMenu();
        GameManager.Instance.StartNewGame();
    }

    public void OnUpdate() {
    }
}
