/*
 * Caches the sound and music flags from PlayerPrefs in a lazily created single instance. Each
 * setter writes 1 or -1 to PlayerPrefs and updates the cache.
 */
using UnityEngine;

public class Sounds
{
	private static Sounds Instance;
	private bool soundEnabled, musicEnabled;

	public Sounds()
	{
		soundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) > 0;
		musicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1) > 0;
	}

	public static bool SoundEnabled
	{
		get
		{
			// Each accessor creates the instance on first use, so the first read loads the stored
			// values, which default to enabled.
			if (Instance == null)
				Instance = new Sounds();
			return Instance.soundEnabled;
		}
		set
		{
			if (Instance == null)
				Instance = new Sounds();

			PlayerPrefs.SetInt("SoundEnabled", value ? 1 : -1);

			Instance.soundEnabled = value;
		}
	}

	public static bool MusicEnabled
	{
		get
		{
			if (Instance == null)
				Instance = new Sounds();
			return Instance.musicEnabled;
		}
		set
		{
			if (Instance == null)
				Instance = new Sounds();

			PlayerPrefs.SetInt("MusicEnabled", value ? 1 : -1);
            
			Instance.musicEnabled = value;
		}
	}
}
