/*
 * Plays game sound through three kinds of AudioSource on one object: a general source for
 * one-shots, a second for pitch-shifted sounds, and a pool of ten created at Start for looping or
 * overlapping clips. Mute flags are static, persisted through PlayerData, and applied by zeroing
 * or restoring volumes, with music on AudioCam's source. A parallel bool array records which pool
 * sources this class paused, so the resume calls restart only those. Start also subscribes to the
 * ad manager so sound goes silent during a video.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour 
{
    /// <summary>
    /// Calls closer together than this many seconds raise the pitch; a longer gap resets it.
    /// </summary>
    private const float TIME_BEFORE_PITCH_RESET = 0.8f;
    private const string MUSIC_MUTED = "MusicMuted";
    private const string SOUND_MUTED = "SoundMuted";
    private const int InitialPitch = 1;
	public static AudioManager Manager;
	private AudioSource m_AudioSource;
	private AudioSource m_PitchAudioSource;
	private AudioSource[] m_AudioSourcePool;
	/// <summary>
	/// Parallel to m_AudioSourcePool: true for sources paused by PauseSound or PauseAll, which the
	/// free-slot search skips so a paused clip is not overwritten.
	/// </summary>
	private bool[] m_AudioPaused;
    private bool m_PitchAudioSourcePaused;
    private float timeSinceLastPitchIncrease;
	[HideInInspector]
	public static bool SFXMuted;
	[HideInInspector]
	public static bool MusicMuted;
	[HideInInspector]
	public static float Volume = 1f;
    [SerializeField]
    private Camera AudioCam;

    float maxMusicVolume = 0.7f;

	private int MAX_AUDIO_SOURCES = 10;
	// Use this for initialization
	void Awake()
	{
		Manager = this;
	}

	void Start () {
        MusicMuted = PlayerData.GetBoolSecure(MUSIC_MUTED, false);
        SFXMuted = PlayerData.GetBoolSecure(SOUND_MUTED, false);

		// Both indices are read before the pool is added, so they refer to AudioSources already on
		// the object; a second one must exist or this throws.
		m_AudioSource = GetComponents<AudioSource>()[0];
		m_PitchAudioSource = GetComponents<AudioSource>()[1];
		m_AudioSourcePool = new AudioSource[MAX_AUDIO_SOURCES];
		m_AudioPaused = new bool[MAX_AUDIO_SOURCES];
		for(int i = 0; i < MAX_AUDIO_SOURCES; i++)
		{
			
			m_AudioSourcePool[i] = gameObject.AddComponent<AudioSource>();
			// The pool starts silent; MuteSFX below raises it to 1 unless effects are muted.
			m_AudioSourcePool[i].volume = 0;
			m_AudioPaused[i] = false;
		}
        MuteMusic(MusicMuted);
        MuteSFX(SFXMuted);
		GameAudioController.PlayMainMusic();

        AVAdMobVideoManager.Instance.OnVideoShown += PauseSoundForVideo;
        AVAdMobVideoManager.Instance.OnVideoDismissed += RestoreSound;
	}

	public void MuteSFX(bool muted)
	{
		if(muted)
		{
			for(int i = 0; i < m_AudioSourcePool.Length; i++)
			{
				m_AudioSourcePool[i].volume = 0;
			}
			m_AudioSource.volume = 0;
			m_PitchAudioSource.volume = 0;
			SFXMuted = true;
			
            PlayerData.SetBoolSecure(SOUND_MUTED,SFXMuted);
		}
		else
		{
			UnMuteSFX();
		}
	}
	
	
	public void MuteMusic(bool muted)
	{
		if(muted)
		{
            // Muting sets the flag and persists it; RestoreSound goes back through this path to
            // reapply the saved state.
            AudioCam.audio.volume = 0;
			MusicMuted = true;
            PlayerData.SetBoolSecure(MUSIC_MUTED,MusicMuted);
		}
		else
		{
			UnMuteMusic();
		}
	}

    /// <summary>
    /// Zeroes every volume without touching the mute flags or saved prefs, so RestoreSound can
    /// reapply them afterwards.
    /// </summary>
    public void PauseSoundForVideo()
    {
        Debug.Log("PAUSE FOR VIDEO");
        for(int i = 0; i < m_AudioSourcePool.Length; i++)
        {
            m_AudioSourcePool[i].volume = 0;
        }
        AudioCam.audio.volume = 0;
        m_AudioSource.volume = 0;
        m_PitchAudioSource.volume = 0;
    }

    public void RestoreSound()
    {
        Debug.Log("RESUME FOR VIDEO");
        MuteMusic(MusicMuted);
        MuteSFX(SFXMuted);
    }

	
	public void UnMuteSFX()
	{
		for(int i = 0; i < m_AudioSourcePool.Length; i++)
		{
			m_AudioSourcePool[i].volume = 1;
		}
		m_AudioSource.volume = 1;
		m_PitchAudioSource.volume = 1;
		SFXMuted = false;
        PlayerData.SetBoolSecure(SOUND_MUTED, SFXMuted);
	}
	
	public void UnMuteMusic()
	{
		// Unmuted music plays at 0.7, not full volume.
		AudioCam.audio.volume = maxMusicVolume;
		MusicMuted = false;
        PlayerData.SetBoolSecure(MUSIC_MUTED, MusicMuted);
	}


	public void PlaySoundLooping(AudioClip clip)
	{
		if(clip != null)
		{
			bool clipExists = false;
			
			for(int i = 0; i < m_AudioSourcePool.Length; i++)
			{
				// A source already holding this clip is reused even if it was paused, and its
				// paused flag is cleared.
				if(m_AudioSourcePool[i].clip == clip)
				{
					clipExists = true;
					m_AudioSourcePool[i].loop = true;
					m_AudioSourcePool[i].Play();
					m_AudioPaused[i] = false;
					i = m_AudioSourcePool.Length;
				}
			}
		
			if(!clipExists)
			{
				// Otherwise the first source that is empty or idle and not paused takes the clip;
				// if all ten are busy or paused, the clip does not play.
				for(int i = 0; i < m_AudioSourcePool.Length; i++)
				{
					if(m_AudioSourcePool[i].clip == null || !m_AudioSourcePool[i].isPlaying)
					{
						if(!m_AudioPaused[i])
						{
							m_AudioSourcePool[i].clip = clip;
							m_AudioSourcePool[i].loop = true;
							m_AudioSourcePool[i].Play();
							m_AudioPaused[i] = false;
							i = m_AudioSourcePool.Length;
						}
					}
				}
			}
			// This resets the one-shot source's pitch, not the pool source just started.
			m_AudioSource.pitch = InitialPitch;
		}
		else
		{
			Debug.Log("AudioManager: PlaySound() - * AudioClip == null *");
		}
	}

	public void PlaySound(AudioClip clip)
	{
		if(clip != null)
		{
			for(int i = 0; i < m_AudioSourcePool.Length; i++)
			{
				if(m_AudioSourcePool[i].clip == null || !m_AudioSourcePool[i].isPlaying)
				{
					if(!m_AudioPaused[i])
					{
						m_AudioSourcePool[i].clip = clip;
						m_AudioSourcePool[i].Play();
						m_AudioPaused[i] = false;
						i = m_AudioSourcePool.Length;
					}
				}
			}
			m_AudioSource.pitch = InitialPitch;
		}
		else
		{
		}
	}
	
	public void PauseSound(AudioClip clip)
	{
		if(clip != null)
		{
			for(int i = 0; i < m_AudioSourcePool.Length; i++)
			{
				// Pauses every playing pool source except those holding the given clip, marking
				// each one as paused.
				if(m_AudioSourcePool[i].clip != null && m_AudioSourcePool[i].clip != clip)
				{
					if(m_AudioSourcePool[i].isPlaying)
					{
						m_AudioSourcePool[i].Pause();
						m_AudioPaused[i] = true;
					}
				}
			}
		}
		else
		{
			Debug.Log("AudioManager: PlaySound() - * AudioClip == null *");
		}
	}
	
	public void PauseAll()
	{
		for(int i = 0; i < m_AudioSourcePool.Length; i++)
		{
			if(m_AudioSourcePool[i].isPlaying)
			{
                m_AudioSourcePool[i].Pause();
                m_AudioPaused[i] = true;
			}
		}

        if (m_PitchAudioSource.isPlaying)
        {
            m_PitchAudioSource.Pause();
            m_PitchAudioSourcePaused = true;
        }
	}
	
	public void ResumeAll()
	{
		for(int i = 0; i < m_AudioSourcePool.Length; i++)
		{
			// Only sources this class paused are restarted; sources that were stopped or finished
			// stay silent.
			if(m_AudioPaused[i])
			{
                Debug.Log("RESUME");
                m_AudioSourcePool[i].Play();
                m_AudioPaused[i] = false;
			}
		}

        if (m_PitchAudioSourcePaused)
        {
            Debug.Log("RESUME2 ");
            m_PitchAudioSource.Play();
            m_PitchAudioSourcePaused = false;
        }
	}
	
	public void ResumeSound(AudioClip clip)
	{
		for(int i = 0; i < m_AudioSourcePool.Length; i++)
		{
			if(m_AudioSourcePool[i].clip == clip)
			{
				if(m_AudioPaused[i])
				{
					m_AudioSourcePool[i].Play();
					m_AudioPaused[i] = false;
				}
			}
		}
	}
	
	public void StopSound(AudioClip clip)
	{
		if(clip != null)
		{
			for(int i = 0; i < m_AudioSourcePool.Length; i++)
			{
				// Every pool source holding the clip is stopped, plus the pitch source if it holds
				// the same clip.
				if(m_AudioSourcePool[i].clip != null && m_AudioSourcePool[i].clip == clip)
				{
					m_AudioSourcePool[i].Stop();
					m_AudioSourcePool[i].loop = false;
					m_AudioPaused[i] = false;
				}
			}
			
			if(m_PitchAudioSource.clip != null && m_PitchAudioSource.clip == clip)
			{
				m_PitchAudioSource.Stop();
				m_PitchAudioSource.loop = false;
				m_PitchAudioSourcePaused = false;
			}
		}
	}
	
	public void StopAll()
	{
		for(int i = 0; i < m_AudioSourcePool.Length; i++)
		{
			m_AudioSourcePool[i].Stop();
			m_AudioSourcePool[i].loop = false;
			m_AudioPaused[i] = false;
		}
		m_PitchAudioSource.Stop();
		m_PitchAudioSource.loop = false;
		m_PitchAudioSourcePaused = false;
        // After every source is stopped, GameAudioController's ResetSounds is also called.
        GameAudioController.Instance.ResetSounds();
	}
	
	public void PlaySoundOneShot(AudioClip clip)
	{
		if(clip != null)
		{
			m_AudioSource.pitch = InitialPitch;
			m_AudioSource.PlayOneShot(clip, Volume);
		}
		else
		{
			Debug.Log("AudioManager: PlaySound() - * AudioClip == null *");
		}
	}

    /// <summary>
    /// Maps step i to a pitch ratio: 2^((i-49)/12) * 440/27.5, which is 2^((i-49)/12) * 16. For i =
    /// 1 that is 2^-4 * 16 = 1, and each further step adds a semitone; i = 2 gives about 1.059.
    /// </summary>
    public float GetSoundTone(int i)
    {
        return Mathf.Pow(2, (i - MAX_TONES) / 12f) * FREQ_A4 / FREQ_A0;
    }

    public int pitchCount = 1;
    public void PlaySoundWithIncreasingPitch(AudioClip clip)
    {
		if(clip != null)
		{
			//We check how long we have been waiting since last tap
            if ((Time.time - timeSinceLastPitchIncrease) > TIME_BEFORE_PITCH_RESET)
			{
				m_PitchAudioSource.pitch = InitialPitch;
                pitchCount = 1;
			}
			else
			{
                // With the cap at 15, the highest pitch is GetSoundTone(15) = 2^(14/12), about
                // 2.24.
                if (pitchCount < 15)
                {
                    pitchCount++;
                }

				m_PitchAudioSource.pitch = GetSoundTone(pitchCount);
			}
			
			// The first call after a long gap plays at pitch 1, because the reset above runs
			// before this.
			m_PitchAudioSource.PlayOneShot(clip, Volume);
			timeSinceLastPitchIncrease = Time.time;			
		}
		else
		{
		}
    }

    public void LoopSoundWithPitch(AudioClip clip,float pitch)
    {
        m_PitchAudioSource.pitch = pitch;
        if (clip != null)
        {

            // With the same clip, the source restarts only if stopped, so repeated calls leave a
            // playing loop undisturbed; a different clip replaces the current one and starts it.
            if (m_PitchAudioSource.clip == clip)
            {
				if(!m_PitchAudioSource.isPlaying)
				{
					m_PitchAudioSource.loop = true;
					m_PitchAudioSource.Play();

				}
            }
            else
            {
                m_PitchAudioSource.clip = clip;
				m_PitchAudioSource.loop = true;
                m_PitchAudioSource.Play();
            }
        }
    }

    private const float FREQ_A0 = 27.5f; // [Hz]
    private const float FREQ_A4 = 440.0f; // [Hz]
    	
    // MAX TONES
    private const int MAX_TONES = 49;
}
