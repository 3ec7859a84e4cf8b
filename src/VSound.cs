/*
 * Sound effects loaded from Resources/sound. Each VSound owns an AudioSource on its own GameObject
 * and registers itself by clip and by clip name, so New and Play reuse an existing object. Mute
 * and volume live in PlayerPrefs and are pushed to every registered source when set. Playing runs
 * a coroutine that counts active plays in a shared total and refuses an overlapping play once that
 * total reaches 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Audio;

public class VSound : MonoBehaviour 
{
	private AudioSource source;

	/// <summary>
	/// The number of plays, across all sounds, still within their clip length.
	/// </summary>
	static int voices = 0;

	/// <summary>
	/// This sound's share of voices, given back if it is destroyed while playing.
	/// </summary>
	int playing = 0;

	static Dictionary<AudioClip, VSound> clips = new Dictionary<AudioClip, VSound>();

	static Dictionary<string, VSound> clipsName = new Dictionary<string, VSound>();

	public static void PlayWithMusicMute(VSound vSound)
	{
		// Dips the music for this clip's length, routes the sound to the "WinVerify" mixer group,
		// then plays it once and destroys it.
		VMusic.DelayMusicPlaying (vSound.Lenght);
		vSound.GetComponent<AudioSource> ().outputAudioMixerGroup = AudioGroup ("WinVerify");
		vSound.StartCoroutine (vSound.PlayAndKillSelf ());
	}

	IEnumerator PlayAndKillSelf()
	{
		DontDestroyOnLoad (gameObject);
		source.Play ();
		yield return new WaitForSeconds (Lenght);
		Destroy (gameObject);
	}

	//------------------------------------------------USUAL-STUFF------------------------------------------------------

	private const string ResourcesSoundPath = "sound";

	private const string PrefsNameMute = "soundmute";

	private const string PrefsNameVolume = "soundvolume";


	public static void Tap()
	{
		Play (TapClipName);
	}


	public static bool Mute
	{
		get
		{
			// A missing key reads as 0, so effects start unmuted.
			return PlayerPrefs.GetInt (PrefsNameMute) == 1 ? true : false;
		}

		set
		{
			foreach(KeyValuePair<AudioClip, VSound> kvp in clips)
			{
				kvp.Value.source.mute = value;
			}

			PlayerPrefs.SetInt (PrefsNameMute, value ? 1 : 0);
		}
	} 

	public static float Volume
	{
		get
		{
			// Defaults to full volume.
			return PlayerPrefs.GetFloat (PrefsNameVolume, 1);
		}

		set
		{
			foreach(KeyValuePair<AudioClip, VSound> kvp in clips)
			{
				kvp.Value.source.volume = value;
			}

			PlayerPrefs.SetFloat (PrefsNameVolume, value);
		}
	} 

	const string TapClipName = "click";

	//Регистрирует случайные звуки
	public static VSound[] NewRandom(string clipName)
	{
		AudioClip clip;
		List<VSound> vsounds = new List<VSound>();
		// Loads clipName1, clipName2 and so on until the first gap, then the unnumbered clipName.
		// With files hit1, hit2, hit4 and hit, the result holds hit1, hit2 and hit, and hit4 is
		// skipped.
		int i = 1;

		// пробегаемся по объектам name1, name2, name3...
		do
		{
			clip = Resources.Load<AudioClip> (ResourcesSoundPath + "/" +  clipName + i);

			if(clip != null)
			{
				vsounds.Add (VSound.New (clip));
				i++;
			}
			else
			{
				break;
			}

		} while (clip != null);

		//Добавляем звук без номера
		clip = Resources.Load<AudioClip> (ResourcesSoundPath + "/" + clipName);

		if(clip != null)
		{
			vsounds.Add (VSound.New (clip));
		}

		return vsounds.ToArray();
	}

	public static void PlayRandom(VSound[] vsounds)
	{
		// Picks uniformly among all entries.
		var rand = Random.Range (0, vsounds.Length);

		vsounds [rand].play ();
	}



	public static VSound New(string clipName)
	{
		AudioClip clip = Resources.Load<AudioClip> (ResourcesSoundPath + "/" + clipName);

		return New (clip);
	}

	public static VSound New(AudioClip clip)
	{
		// A clip that is already registered returns its existing VSound, so each clip gets at most
		// one object.
		if (clips.ContainsKey (clip)) 
		{
			return clips [clip];
		}

		GameObject go = new GameObject();
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.playOnAwake = false;
		go.name = clip.name;
		// AddComponent runs Awake at once on this active object. Awake registers the sound in both
		// dictionaries and applies volume, mute and mixer group, which is why the AudioSource and
		// its clip are set up first.
		return go.AddComponent<VSound>();
	
	}

	private static AudioMixerGroup AudioGroup(string groupName)
	{
		if (VMusic.instance == null) 
		{
			return null;
		}
		// Takes the first matching group. It needs the VMusic singleton for the mixer; without it
		// the source gets no group.
		return VMusic.instance.MasterMixer.FindMatchingGroups (groupName)[0];
	}

	void Awake ()
	{
		source = GetComponent<AudioSource> ();

		clips.Add (source.clip, GetComponent<VSound>()); 

		source.volume = Volume;
		source.mute = Mute;

		Lenght = source.clip.length;

		// Clip names must be unique as well as clips, because Dictionary.Add throws on a duplicate
		// key.
		clipsName.Add (source.clip.name, this);

		source.outputAudioMixerGroup = AudioGroup ("SfxVerify");
	}

	void OnDestroy()
	{
		clips.Remove (source.clip);
		clipsName.Remove (source.clip.name);
		// Gives back any voices this sound still held, because its coroutines stop with the
		// object.
		voices -= playing;
	}

	public static void Play (string clipName)
	{
		if (clipsName.ContainsKey (clipName)) 
		{
			clipsName[clipName].play();
		} else 
		{
			// An unknown name is loaded from Resources/sound on first use.
			VSound vsound = VSound.New(clipName);
			vsound.play();
		}
	}

	public Coroutine play()
	{
		return StartCoroutine (PlayRoutine ());
	}

	public void stop()
	{
		source.Stop ();
	}

	public float Lenght = 0;

	IEnumerator PlayRoutine()
	{
		// While the source is already playing, an extra copy is layered with PlayOneShot if fewer
		// than 10 voices are in use; otherwise the request is dropped. An idle source starts with
		// Play.
		if (source.isPlaying) 
		{
			if (voices < 10) 
			{
				source.PlayOneShot (source.clip);
				voices++;
				playing++;
			} 
			else 
			{
				yield break;
			}
		} 
		else 
		{
			source.Play ();
			voices++;
			playing++;
		}

		// The voice is held for the clip's length in scaled time and then released.
		yield return new WaitForSeconds(source.clip.length);

		voices--;
		playing--;
	}

}
