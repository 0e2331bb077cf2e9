/*
 * Runs one level's state machine. Update sets Time.timeScale from the current GameState: 0 for
 * None and Pause, 1 for Action and Game, and winAndLoseTimeScale for Win and Lose. Update also
 * turns Escape into the next state and shows only the GUI panel that belongs to that state. Play,
 * Pause, Win and Lose just change state and leave the time and panel work to the next Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Game : MonoBehaviour
{
	public enum GameState : int
	{
		None, Action, Game, Pause, Win, Lose
	} 

	/// <summary>
	/// Seconds since the last ad was shown. While _adSimple is true, Update counts this up to 40
	/// seconds and then lets ShowAd run again. It uses scaled time, so the count stands still while
	/// the game is paused.
	/// </summary>
	private float _adTime;
	private bool _adSimple;

	public static Game Instance;
	public GameState state;
	public GameObject gameGUI;
	public GameObject pauseGUI;
	public GameObject winGUI;
	public GameObject loseGUI;
	public Button shootButton;
	public float winAndLoseTimeScale = 1f;
	public Image playerHealthBar;
	public Image aim;
	public Button addHealthButton;
	public UITween addHealthButtonTweener;
	public AudioSource audioSource;
	
	void Awake ()
	{
		Instance = this;
		state = GameState.None;
		// The scene name carries the level number after five characters. For example, "Level01"
		// gives Substring(5) = "01", which is level 1, the same name format Loading builds.
		LevelsManager.CurrentLevel = int.Parse(Application.loadedLevelName.Substring(5));
	}
	
	void Update ()
	{
		if (_adSimple)
		{
			if (_adTime < 40)
			{
				_adTime += Time.deltaTime;
			}
			else
			{
				_adTime = 0f;
				_adSimple = false;
			}
		}
		
		switch (state)
		{
			case GameState.None:
				// These thresholds stop timeScale being rewritten every frame once it is already
				// at its target.
				if (Time.timeScale > 0.00001f)
					Time.timeScale = 0f;
				break;
			case GameState.Action:
				if (Time.timeScale < 0.99999f)
					Time.timeScale = 1f;
				break;
			case GameState.Game:
				if (Time.timeScale < 0.99999f)
					Time.timeScale = 1f;
				if (Input.GetKeyDown(KeyCode.Escape))
					Pause();
				break;
			case GameState.Pause:
				if (Time.timeScale > 0.00001f)
					Time.timeScale = 0f;
				if (Input.GetKeyDown(KeyCode.Escape))
					Play();
				break;
			case GameState.Win:
				Time.timeScale = winAndLoseTimeScale;
				if (Input.GetKeyDown(KeyCode.Escape))
					LoadMenu();
				break;
			case GameState.Lose:
				Time.timeScale = winAndLoseTimeScale;
				if (Input.GetKeyDown(KeyCode.Escape))
					LoadMenu();
				break;
		}

		ShowGUI();
	}

	void FixedUpdate()
	{
		switch (state)
		{
			case GameState.Game:
			{
				
			}
			break;
		}
	}

	void ShowGUI()
	{
		ShowSomeGUI(GameState.Game, gameGUI);
		ShowSomeGUI(GameState.Pause, pauseGUI);
		ShowSomeGUI(GameState.Win, winGUI);
		ShowSomeGUI(GameState.Lose, loseGUI);
	}

	/// <summary>
	/// The panel is toggled only when its active flag disagrees with the state, so SetActive is not
	/// called every frame.
	/// </summary>
	void ShowSomeGUI(GameState _state, GameObject _gui)
	{
		if (state == _state && !_gui.activeSelf)
		{
			_gui.SetActive(true);
		}
		else if (state != _state && _gui.activeSelf)
		{
			_gui.SetActive(false);
		}
	}
	
	public void Win ()
	{
		LevelsManager.SetLevelComplete(LevelsManager.CurrentLevel, true);
		if (LevelsManager.CurrentLevel + 1 < LevelsManager.LEVEL_COUNT)
		{
			LevelsManager.SetLevelAccess(LevelsManager.CurrentLevel + 1, true);
		}
		
		state = GameState.Win;
	}

	public void Lose ()
	{
		if (state != GameState.Lose)
		{
			state = GameState.Lose;
		}
	}

	public void Play()
	{
		UISounds.PlayClick();
		state = GameState.Game;
	}
	public void Pause()
	{
		UISounds.PlayClick();
		state = GameState.Pause;
		// On average, half of the pauses try to show an ad.
		if (Random.Range(0f, 1f) > 0.5f)
			ShowAd();
	}

	public void Restart()
	{
		UISounds.PlayClick();
		Application.LoadLevel("Loading");
	}

	public void LoadMenu()
	{
		UISounds.PlayClick();
		if (state == GameState.Win)
		{
			LevelsManager.CurrentLevel++;
		}
		
		Application.LoadLevel("SelectLevel");
	}
	
	public void NextLevel()
	{
		UISounds.PlayClick();
		if (LevelsManager.CurrentLevel + 1 < LevelsManager.LEVEL_COUNT)
		{
			LevelsManager.CurrentLevel++;
			Application.LoadLevel("Loading");
		}
		else
			Application.LoadLevel("SelectLevel");
	}

	public void ShowAd()
	{
		// Check if UnityAds ready before calling Show method:
		if (!_adSimple && Advertisement.IsReady("video"))
		{
			Advertisement.Show("video");
			_adSimple = true;
		}
	}
}
