/*
 * Keeps one persistent music player across scenes: the first instance survives scene loads and
 * later copies destroy themselves. After firstPlayDelay seconds it loads the clip and credit text
 * from Resources, then MusicOnOff applies the music setting to the AudioSource on the same object.
 */
using UnityEngine;

public class MyMusic : MonoBehaviour {

	public static MyMusic instance;
	public AudioClip music;
	public string musicInfo;


	/// <summary>
	/// With no instance, Mute reports true and setting it does nothing.
	/// </summary>
	public static bool Mute {
		get {
			if (instance == null)
				return true;
			// --
			AudioSource musicSource = instance.GetComponent<AudioSource>();
			return musicSource && musicSource.mute;
		}
		set	{
			if (instance == null)
				return;
			// --
			AudioSource musicSource = instance.GetComponent<AudioSource>();
			if (musicSource) {
				musicSource.mute = value;
			}
		}
	}

	public float firstPlayDelay = 3;

	public static string GetCCInfo ()
	{
		return instance.musicInfo;
	}

	void Awake() {
		if (!instance) {
            instance = this;
            DontDestroyOnLoad(gameObject);
			Invoke ("FirstPlay", firstPlayDelay);
        } else {
            Destroy(gameObject);
        }
	}



	void FirstPlay() {
		music = Resources.Load<AudioClip>("Music/Music");
		if (!music) {
			Debug.LogError ("Music not found");
		}
        TextAsset cc = Resources.Load<TextAsset>("Music/CCInfo");
        if (cc)
        {
			musicInfo = cc.text;
		} else {
			musicInfo = string.Empty;
			Debug.LogError ("Music info not found");
		}
		MusicOnOff ();
	}

	public static void MusicOnOff() {
		AudioSource musicSource = instance.GetComponent<AudioSource>();
		musicSource.clip = instance.music;
		// When music is enabled but already playing, this falls to Stop, so a repeated call stops
		// it.
		if (AppSettings.MusicOn && ! musicSource.isPlaying) {
			musicSource.Play ();
		} else {
			musicSource.Stop ();
		}
	}
}
