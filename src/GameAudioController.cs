/*
 * Static audio facade: sound effects are forwarded to AudioManager.Manager, while music and
 * ambience play on the AudioSource of MusicCamera, reached through the static Instance.
 */
using UnityEngine;

public class GameAudioController : MonoBehaviour {
	
	public AudioClip[] CarCrash;

	public AudioClip[] CarBump;

	public AudioClip Horn;

	public AudioClip CarEngine;

	public Camera MusicCamera;

	public AudioLowPassFilter AudioFilter;

	public static GameAudioController Instance;

	public AudioClip ButtonSelect;

	public AudioClip CarPurchase;

	public AudioClip GarageArrowClick;
	
	public AudioClip IAPPurchaseSuccess;
	
	public AudioClip IAPPurchaseError;

	public AudioClip UpgradeEngine;

	public AudioClip UpgradePaintDecal;

	public AudioClip TallyUp;

	public AudioClip TallyFinished;

	public AudioClip MainMusic;

	public AudioClip AmbientNoise;

	private void Start() {
		Instance = this;
	}

	public static void MuteForVideo() {
		AudioManager.Manager.PauseSoundForVideo();
	}
	
	public static void ResumeFromVideo() {
		AudioManager.Manager.RestoreSound();
	}
	
	public static void PauseSFX() {
		AudioManager.Manager.PauseAll();
	}
	
	public static void ResumeSFX() {
		AudioManager.Manager.ResumeAll();
	}
	
	public static void StopSFX() {
		AudioManager.Manager.StopAll();
	}
	
	private void Awake()
	{
		// Instance is set in Awake, which runs before Start, so other scripts can use the static
		// methods from their own Start.
		Instance = this;
	}
	
	private void Update() 
	{
		
	}
	
	public void ResetSounds() 
	{
		
	}
	
	public static void PlaySound(AudioClip clip) {
		AudioManager.Manager.PlaySound(clip);
	}

	public static void PlaySoundLooping(AudioClip clip) {
		AudioManager.Manager.PlaySoundLooping(clip);
	}
	
	public static void PlaySound(AudioClip[] clips) {
		// The integer Random.Range excludes its max, so any clip index from 0 to Length - 1 can be
		// picked.
		AudioManager.Manager.PlaySound(clips[Random.Range(0,clips.Length)]);
	}

	public static void LoopSoundWithPitch(AudioClip clip, float pitch) {
		AudioManager.Manager.LoopSoundWithPitch(clip, pitch);
	}

	public static void StopSound(AudioClip clip) {
		AudioManager.Manager.StopSound(clip);
	}

	public static void PlayMainMusic() {
		// Playback restarts only when another clip is loaded or playback has stopped, so repeated
		// calls do not restart the music.
		if(Instance.MusicCamera.audio.clip != Instance.MainMusic) {
			Instance.MusicCamera.audio.clip = Instance.MainMusic;
			Instance.MusicCamera.audio.Play();
		}
		else {
			if(!Instance.MusicCamera.audio.isPlaying) {
				Instance.MusicCamera.audio.Play();
			}
		}
	}
	
	public static void FilterMusic(bool enabled) {
		if(Instance.AudioFilter != null) {
			Instance.AudioFilter.enabled = enabled;
		}
	}

	public static void PlayAmbientStreet() {
		// This always restarts, even when the ambient clip is already playing.
		Instance.MusicCamera.audio.clip = Instance.AmbientNoise;
		Instance.MusicCamera.audio.Play();
	}

	public static void PauseMusic() {
		// Mutes rather than stops, so the playback position keeps advancing.
		Instance.MusicCamera.audio.mute = true;
	}
	
	public static void ResumeMusic() {
		Instance.MusicCamera.audio.mute = false;
	}

	public static void SetVolume(float vol) {
		// While music is muted in AudioManager, volume changes are ignored.
		if(!AudioManager.MusicMuted)
		Instance.MusicCamera.audio.volume = vol;
	}
}
