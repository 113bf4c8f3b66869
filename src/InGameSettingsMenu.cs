/*
 * Pause menu shown over a running game: OnShow pauses play and effects audio, syncs the paired
 * on/off toggles and the sensitivity slider with saved settings, and scales the panel in. PopDown
 * reverses the tween and asks the menu manager to hide the menu when it finishes, after which
 * OnHide unpauses and resumes sound. The toggle and slider handlers write straight to PlayerData,
 * the audio manager and the camera effects.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class InGameSettingsMenu : MonoBehaviour, MenuInterface
{

	/// <summary>
	/// True from OnShow until OnHide.
	/// </summary>
	public static bool Paused = false;

	/// <summary>
	/// Stops PopDown from subscribing Hide more than once while the closing tween plays; OnShow
	/// resets it.
	/// </summary>
	private bool popping;

	public GameObject MenuPanel;

	[SerializeField]
	private TweenScale tweenScale;

	[SerializeField]
    private Toggle soundOn;

	[SerializeField]
    private Toggle soundOff;

	[SerializeField]
	private Toggle specialFXOn;

	[SerializeField]
	private Toggle specialFXOff;

	[SerializeField]
	private Toggle blurOn;
	
	[SerializeField]
	private Toggle blurOff;

	[SerializeField]
	private Slider sensitivitySlider;

	[SerializeField]
	private CameraFilterPack_Blizzard blizzard;

	[SerializeField]
	private CameraFilterPack_Blur_Radial_Fast radialBlur;

	[SerializeField]
	private Text versionNumber;

    public void OnShow()
    {
		MenuPanel.SetActive(true);

		Paused = true;
		GameAudioController.PauseSFX();
		if(AudioManager.MusicMuted) {
			soundOn.isOn = false;
			soundOff.isOn = true;
		} else {
			soundOn.isOn = true;
			soundOff.isOn = false;
		}

        if (PlayerData.SpecialFX)
        {
            specialFXOn.isOn = true;
            specialFXOff.isOn = false;
        }
        else
        {
            specialFXOn.isOn = false;
            specialFXOff.isOn = true;
        }
        if (PlayerData.Blur)
        {
            blurOn.isOn = true;
            blurOff.isOn = false;
        }
        else
        {
            blurOn.isOn = false;
            blurOff.isOn = true;
        }

		// The slider holds sensitivity minus 0.5, so a stored 1.2 shows as 0.7; SetSensitivity
		// adds the 0.5 back.
		sensitivitySlider.value = PlayerData.Sensitivity - 0.5f;

		AVAdMobManager.Instance.ShowBanner();

		popping = false;
		tweenScale.Play(true);
		versionNumber.text = "v " + AVRatingsManager.Instance.GetVersion();

    }

	public void PopDown() {
		if(!popping) {
			tweenScale.Play(false);

			// Hide runs when the reversed tween finishes, and OnHide unsubscribes it again before
			// the next open.
			tweenScale.onFinished += Hide;
			popping = true;
        }
	}

	private void Hide(UITweener tween) {
		MenuManager.Instance.HideMenu();
	}
    public void OnHide()
    {
		tweenScale.onFinished -= Hide;
		CameraController.Instance.SetCamera (false);
		MenuPanel.SetActive(false);


		Paused = false;
		GameAudioController.ResumeSFX();

		AVAdMobManager.Instance.HideBanner();

    }



	/// <summary>
	/// Each handler acts only when its toggle turns on, so the event from the toggle switching off
	/// does nothing. Sound on/off mute or unmute both effects and music, while OnShow reads only
	/// the music flag.
	/// </summary>
	public void SounOnOnClick(Toggle toggle) {
		if(toggle.isOn) {
			AudioManager.Manager.MuteSFX(false);
			AudioManager.Manager.MuteMusic(false);
		}
	}

	public void SoundOffOnClick(Toggle toggle) {
		if(toggle.isOn) {
			AudioManager.Manager.MuteSFX(true);
			AudioManager.Manager.MuteMusic(true);
		}
	}

	public void SpecialFXOnOnClick(Toggle toggle) {
		if(toggle.isOn) {
			PlayerData.SpecialFX = true;
			// The blizzard is enabled only in snow areas; turning effects off disables it
			// anywhere.
			if(RoadSpawnManager.Instance.AreaTypeToCheckAgainst == RoadSpawnManager.AreaType.Snow) {
                blizzard.enabled = true;
            }
		}
	}

	public void SpecialFXOffOnClick(Toggle toggle) {
		if(toggle.isOn) {
			PlayerData.SpecialFX = false;
			blizzard.enabled = false;
		}
	}

	public void BlurOnOnClick(Toggle toggle) {
		if(toggle.isOn) {
			PlayerData.Blur = true;
			radialBlur.enabled = true;
			radialBlur.Intensity = 0f;
		}
	}

	public void BlurOffOnClick(Toggle toggle) {
		if(toggle.isOn) {
			PlayerData.Blur = false;
			radialBlur.enabled = false;
		}
	}

	public void SetSensitivity(Slider slider) {
		PlayerData.Sensitivity = slider.value + 0.5f;
	}

	public void PrivacyOnClick() {
		Magic.Wand.OpenGmg("https://www.studio.example/privacy.php");
	}

	public void ContactOnClick() {
	}

	public void UpdateConsentOnClick() {
		AVAndroidInterface.Consent.UpdateConsent ();
	}

	public void CloseOnClick() {
		PopDown();
	}

	public void OnUpdate() {

		// Escape closes the menu the same way as the close button.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			PopDown();
		}
	}
}
