/*
 * Keeps level progress in PlayerPrefs under keys made of a prefix plus a three-digit level number,
 * such as "LevelEnabled002". True is stored as 1 and false as -1, so a missing key read with the
 * default -1 counts as false. The current level is cached in a static field.
 */
using UnityEngine;

public class LevelsManager
{
	public const int LEVEL_COUNT = 3;
	private static bool[] openedLevels;
	private static int currentLevel = -1;
	public static int CurrentLevel
	{
		get
		{
			// On the first read, picks the first level whose enabled flag is missing or negative.
			// If every level is enabled, the value stays -1 and the scan runs again on the next
			// read.
			if (currentLevel < 0)
			{
				for (int i = 0; i < LEVEL_COUNT; i++)
				{
					if (PlayerPrefs.GetInt("LevelEnabled" + i.ToString("D3"), -1) < 0)
					{
						currentLevel = i;
						break;
					}
				}
			}
			return currentLevel;
		}
		set
		{
			// Clamps the value to 0..LEVEL_COUNT, so 5 becomes 3.
			currentLevel = Mathf.Clamp(value, 0, LEVEL_COUNT);
		}
	}

	public static bool NewGameFlag
	{
		get
		{
			return PlayerPrefs.GetInt("NewGame", 1) > 0;
		}
	}

	public static bool CheckLevelAccess(int level)
	{
		return PlayerPrefs.GetInt("LevelEnabled" + level.ToString("D3"), -1) > 0;
	}

	public static void SetLevelAccess(int level, bool value)
	{
		PlayerPrefs.SetInt("LevelEnabled" + level.ToString("D3"), value ? 1 : -1);
	}

	public static bool CheckLevelComplete(int level)
	{
		return PlayerPrefs.GetInt("LevelComplete" + level.ToString("D3"), -1) > 0;
	}

	public static void SetLevelComplete(int level, bool value)
	{
		PlayerPrefs.SetInt("LevelComplete" + level.ToString("D3"), value ? 1 : -1);
	}

	public static int GetLevelResult(int level)
	{
		return PlayerPrefs.GetInt("LevelResult" + level.ToString("D3"), -10);
	}

	public static void SetLevelResult(int level, int value)
	{
		PlayerPrefs.SetInt("LevelResult" + level.ToString("D3"), value);
	}

	public static float GetLevelTime(int level)
	{
		return PlayerPrefs.GetFloat("LevelTime" + level.ToString("D3"), -10);
	}

	public static void SetLevelTime(int level, float value)
	{
		PlayerPrefs.SetFloat("LevelTime" + level.ToString("D3"), value);
	}

	public static void StartNewGame()
	{
        bool soundEnabled = Sounds.SoundEnabled;
        bool musicEnabled = Sounds.MusicEnabled;
        // The sound and music flags are read before DeleteAll and written back afterwards, so a
        // new game keeps the audio settings.
        PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("NewGame", -1);
        
        Sounds.SoundEnabled = soundEnabled;
        Sounds.MusicEnabled = musicEnabled;
	}
}
