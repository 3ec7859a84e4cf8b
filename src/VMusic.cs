/*
 * Music player that keeps one instance across scene loads and plays a looping music source and an
 * ambient source. It stores music volume and mute in PlayerPrefs and applies them to the
 * MusicVolume mixer parameter in decibels. The music source can change clips by fading out, fading
 * in or cross-fading, and DelayMusicPlaying dips the music for a given time. Static members reach
 * the object through instance, so they need its Awake to have run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using DG.Tweening;


public class VMusic : MonoBehaviour {

	public static void DelayMusicPlaying(float delayTime)
	{
		instance.StartCoroutine (instance.WaitForDelay (delayTime));
	}

	/// <summary>
	/// Fades to silence over 0.5 s, waits delayTime in scaled time, then fades back over 0.5 s. The
	/// wait starts with the fade-out, so with delayTime 2 the music is back at full level after 2.5
	/// s.
	/// </summary>
	IEnumerator WaitForDelay(float delayTime)
	{
		musicAudioSource.DOFade (0, 0.5f);
		yield return new WaitForSeconds (delayTime);
		musicAudioSource.DOFade (1, 0.5f);
	}

	void FadeOut(float fadeOutTime)
	{
		if (!musicAudioSource.isPlaying) 
		{
			return;
		}

		// Stop runs only after the fade has finished.
		musicAudioSource.DOFade(0, fadeOutTime).OnComplete(() =>
		{
			musicAudioSource.Stop();
		});
	}

	void FadeIn(float fadeInTime, AudioClip clip)
	{
		musicAudioSource.clip = clip;
		musicAudioSource.volume = 0;
		musicAudioSource.Play();
		musicAudioSource.DOFade(1, fadeInTime);
	}

	void CrossFade(float crossFadeTime, AudioClip clip)
	{
		// The new source copies the current mixer group so both pass through the same volume
		// parameter. When the fade-out completes, the old source is stopped and destroyed and the
		// new one replaces it in musicAudioSource.
		AudioSource fadeedInAudioSource = gameObject.AddComponent<AudioSource>();

		fadeedInAudioSource.playOnAwake = false;
		fadeedInAudioSource.loop = true;
		fadeedInAudioSource.clip = clip;
		fadeedInAudioSource.volume = 0;
		fadeedInAudioSource.outputAudioMixerGroup = musicAudioSource.outputAudioMixerGroup;
		fadeedInAudioSource.Play();

		fadeedInAudioSource.DOFade(1, crossFadeTime);

		musicAudioSource.DOFade (0, crossFadeTime).OnComplete (() => 
		{
			AudioSource temp = musicAudioSource;
			temp.Stop();
			musicAudioSource = fadeedInAudioSource;
			Destroy(temp);
			// fade out complete
		});
	}

	public static float volume
	{
		get
		{
			// Defaults to 0.5 until a value is stored.
			return PlayerPrefs.GetFloat(VOLUME_PREFS_KEY,0.5f);
		}
		set
		{
			// Sound Volume
			instance.MasterMixer.SetFloat(MUSIC_VOLUME_MIXER_PARAMETER, LinearTodB(value));
			PlayerPrefs.SetFloat(VOLUME_PREFS_KEY, value);
		}
	}
	public static bool mute
	{
		get
		{
			// 1 means muted, and a missing key reads as 0, so music starts unmuted.
			return PlayerPrefs.GetInt(MUTE_PREFS_KEY) == 1 ? true : false;
		}
		set
		{
			// Sound Mute
			instance.MasterMixer.SetFloat(MUSIC_VOLUME_MIXER_PARAMETER, value ? LinearTodB(0) : LinearTodB(volume));
			PlayerPrefs.SetInt(MUTE_PREFS_KEY, value ? 1 : 0);
		}
	}

	enum Scene
	{
		Menu,
		Level,
		Kopay,
		Game
	}

	private static float LinearTodB(float linear)
	{
		// Converts linear gain to decibels: 1 gives 0 dB, 0.5 about -6.02 dB and 0.1 gives -20 dB.
		return 20.0f * Mathf.Log10(linear);
	}

	// --------------------------------------------USUAL-STUFF---------------------------------------------------

	private const string MUSIC_VOLUME_MIXER_PARAMETER = "MusicVolume";
	private const string MUTE_PREFS_KEY = "musicmute";
	private const string VOLUME_PREFS_KEY = "musicvolume";

	public AudioMixer MasterMixer;

	public AudioClip DiggingTheme;
	public AudioClip PuzzleTheme;

	public AudioSource musicAudioSource;
	public AudioSource ambientAudioSource;

	// singleton
	public static VMusic instance;

	void Awake ()
	{
		// The first instance is kept. Later ones destroy their whole GameObject, so loading a
		// scene that holds another copy leaves the earlier music playing.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	// --------------------------------------------MAIN-STUFF---------------------------------------------------

	// Use this for initialization
	void Start () 
	{
		// The self-assignments push the stored values through the setters into the mixer. Mute
		// goes second so a stored mute overrides the volume.
		volume = volume;
		mute = mute;

		ambientAudioSource.Play ();
		musicAudioSource.loop = true;
		musicAudioSource.Play ();
	}

}
