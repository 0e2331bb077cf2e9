/*
 * Plays the scenes that Program.Setup registers through Program.Do, as the command line would, and
 * checks which objects show and what progress is saved. The constructor wipes PlayerPrefs and
 * calls NextRun, which clears static state and registers the scenes again. Calling NextRun in the
 * middle of a test acts as a restart that keeps only the preferences. Start loads a scene and runs
 * one frame, and Play feeds commands and returns their console output without the scene printouts.
 * Parallel runs are turned off because every test shares this static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of shared/JOBS.md, played through the scenes that the example builds, as the example drives them.
public class JobTests
{
	public JobTests()
	{
		// Saved progress and settings from earlier tests would otherwise carry over, e.g. into
		// whether Continue is shown.
		PlayerPrefs.DeleteAll();
		NextRun();
	}

	// What a new run of the game starts with: the saved preferences only.
	static void NextRun()
	{
		// Private statics are reset by reflection; after currentLevel is set to -1, CurrentLevel
		// is worked out again from saved access, as the last test shows.
		Reset(typeof(Sounds), "Instance", null);
		Reset(typeof(UISounds), "Instance", null);
		Reset(typeof(LevelsManager), "currentLevel", -1);
		Reset(typeof(Application), "loading", null);
		GameObject.all.Clear();
		Input.axes.Clear();
		Application.quit = false;
		// Levels hold timeScale at 0 until Game.Play, so it is set back to 1 for the next run.
		Time.timeScale = 1;
		Program.Setup();
	}

	/// <summary>
	/// Needs a non-public static field of that name; otherwise GetField returns null and SetValue
	/// throws.
	/// </summary>
	static void Reset(Type type, string field, object value) =>
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

	static string Start(string scene, params string[] commands)
	{
		Application.LoadLevel(scene);
		Application.RunFrame();
		return Play(commands);
	}

	static string Play(params string[] commands)
	{
		var console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (var command in commands)
			Program.Do(command);
		Console.SetOut(console);
		// Lines starting with "[" or two spaces are the scene printout; what remains is messages
		// such as "ad video".
		return string.Join("\n", output.ToString().Split('\n').Where(l => !l.StartsWith("[") && !l.StartsWith("  ")));
	}

	/// <summary>
	/// Single throws if no object has the name or more than one does.
	/// </summary>
	static GameObject Find(string name) => GameObject.all.Single(g => g.name == name);
	static T Find<T>(string name) => Find(name).GetComponent<T>();
	/// <summary>
	/// Returns those of the given names whose GameObject is active, in the order asked.
	/// </summary>
	static string[] Shown(params string[] names) => names.Where(n => Find(n).activeSelf).ToArray();

	[Fact]
	public void MainMenuHidesContinueBeforeNewGameThenNewGameWipesProgressButKeepsSettings()
	{
		Sounds.SoundEnabled = false;
		Sounds.MusicEnabled = false;
		LevelsManager.SetLevelAccess(1, true);
		// Three menu frames show exactly one ad, and Continue stays hidden although level 1 is
		// open.
		var output = Start("MainMenu", "run 3");
		Assert.False(Find("Continue").activeSelf);
		Assert.Equal(1, output.Split('\n').Count(l => l == "ad video"));

		Play("call MainMenu.OnNewGameButton");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Assert.False(LevelsManager.CheckLevelAccess(1));
		Assert.False(LevelsManager.NewGameFlag);
		// After a restart, the sound and music settings written before the new game are still off.
		NextRun();
		Assert.False(Sounds.SoundEnabled);
		Assert.False(Sounds.MusicEnabled);

		Start("MainMenu", "run 1");
		Assert.True(Find("Continue").activeSelf);
		Play("call MainMenu.OnContinueButton");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Start("MainMenu", "run 1");
		Assert.Equal("quit", Play("key Escape").Trim());
		Assert.True(Application.quit);
	}

	[Fact]
	public void SoundButtonsSwapSaveTheSettingAndClickOnlyWhileSoundIsOn()
	{
		Start("MainMenu", "run 1");
		Assert.DoesNotContain("sound", Play("call MainMenu.OnSoundOnButton"));
		Assert.Equal(new[] { "SoundOff" }, Shown("SoundOn", "SoundOff"));

		NextRun();
		Start("MainMenu", "run 1");
		Assert.Equal(new[] { "SoundOff" }, Shown("SoundOn", "SoundOff"));
		Assert.Contains("sound Sounds/click", Play("call MainMenu.OnSoundOffButton"));
		Assert.Equal(new[] { "SoundOn" }, Shown("SoundOn", "SoundOff"));
	}

	[Fact]
	public void MusicButtonsShowTheSavedSettingAndMuteTheMenuMusic()
	{
		Start("MainMenu", "run 1");
		Assert.False(Find<AudioSource>("MainMenu").mute);
		Play("call MainMenu.OnMusicOnButton");
		Assert.True(Find<AudioSource>("MainMenu").mute);

		NextRun();
		Start("MainMenu", "run 1");
		Assert.Equal(new[] { "MusicOff" }, Shown("MusicOn", "MusicOff"));
		Assert.True(Find<AudioSource>("MainMenu").mute);
		Play("call MainMenu.OnMusicOffButton");
		Assert.Equal(new[] { "MusicOn" }, Shown("MusicOn", "MusicOff"));
		Assert.False(Find<AudioSource>("MainMenu").mute);
	}

	[Fact]
	public void LevelSelectShowsEachLevelsStateAndOpensOnlyOpenLevels()
	{
		LevelsManager.SetLevelComplete(0, true);
		LevelsManager.SetLevelAccess(1, true);
		Start("SelectLevel", "run 1");
		// Level 0 is completed, level 1 is open and level 2 is closed; the closed button is
		// disabled and dimmed.
		Assert.Equal(new[] { "complete", "", "closed" }, new[] { 0, 1, 2 }.Select(i => Find<Text>("Text" + i).text));
		Assert.False(Find<Button>("Level2").enabled);
		Assert.True(Find<Button>("Level1").enabled);
		Assert.Equal(0.392f, Find<Image>("Level2").color.r);

		// A closed level is ignored, while an open one goes through Loading.
		Play("call SelectLevel.LoadLevel 2");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Play("call SelectLevel.LoadLevel 1");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(1, LevelsManager.CurrentLevel);

		Start("SelectLevel", "run 1", "key Escape");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingFillsTheBarAndWaitsForTheTapWhenSetToWait()
	{
		Start("Loading", "run 2");
		// After two frames the bar is partly filled and the tap button is still hidden.
		Assert.InRange(Find<Image>("LoadingBar").fillAmount, 0.1f, 0.9f);
		Assert.False(Find("TapButton").activeSelf);
		Play("run 10");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(1, Find<Image>("LoadingBar").fillAmount);
		Assert.True(Find("TapButton").activeSelf);
		Play("call Loading.TapToContinue");
		Assert.Equal("Level00", Application.loadedLevelName);

		Start("Loading");
		Program.Active<Loading>().waitTapIfEnd = false;
		Play("run 5");
		Assert.Equal("Level00", Application.loadedLevelName);
	}

	static readonly string[] Panels = { "GamePanel", "PausePanel", "WinPanel", "LosePanel" };

	[Fact]
	public void LevelStartsFrozenAndEscapePausesAndResumes()
	{
		Start("Level00", "run 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Empty(Shown(Panels));
		Play("call Game.Play");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new[] { "GamePanel" }, Shown(Panels));
		Play("key Escape", "run 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(new[] { "PausePanel" }, Shown(Panels));
		Play("key Escape");
		Assert.Equal(new[] { "GamePanel" }, Shown(Panels));
	}

	[Fact]
	public void AdsWhilePlayingComeAtMostOnceIn40Seconds()
	{
		Start("Level00", "run 1", "call Game.Play");
		// The first ShowAd plays, the second right after it is held back, and so is the third
		// about 1900 frames later; 100 frames on, the fourth plays, so the window ends between
		// those two calls.
		Assert.Equal("ad video\n", Play("call Game.ShowAd", "call Game.ShowAd", "run 1900", "call Game.ShowAd"));
		Assert.Equal("ad video\n", Play("run 100", "call Game.ShowAd"));
	}

	[Fact]
	public void WinOpensTheNextLevelAndTheMenuMovesOnLoseShowsItsPanel()
	{
		Start("Level00", "run 1", "call Game.Play", "call Game.Win");
		Assert.Equal(new[] { "WinPanel" }, Shown(Panels));
		Assert.True(LevelsManager.CheckLevelComplete(0));
		Assert.True(LevelsManager.CheckLevelAccess(1));
		Play("call Game.LoadMenu");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Assert.Equal(1, LevelsManager.CurrentLevel);

		Start("Level01", "run 1", "call Game.Play", "call Game.Lose");
		Assert.Equal(new[] { "LosePanel" }, Shown(Panels));
		Play("call Game.LoadMenu");
		Assert.Equal(1, LevelsManager.CurrentLevel);
		Start("Level01", "call Game.NextLevel");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(2, LevelsManager.CurrentLevel);
		// NextLevel from Level02 goes back to the level list rather than loading a further level.
		Start("Level02", "call Game.NextLevel");
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Start("Level02", "call Game.Restart");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(2, LevelsManager.CurrentLevel);
	}

	[Fact]
	public void TheJoystickSnappedToAnAxisTurnsAndDrivesTheTank()
	{
		// stick 0 1 plus nine frames moves the tank one unit forward; the reverse stick with
		// nineteen frames brings it to z = -1.
		Start("Level00", "run 1", "call Game.Play", "stick 0 1", "run 9");
		var tank = Find("Tank").transform;
		Assert.Equal(1, tank.position.z, 3);
		Play("stick 0 -1", "run 19");
		Assert.Equal(-1, tank.position.z, 3);
		// Snapping drops the 0.1 forward part, so z stays at -1 while ten frames at turnSpeed 60
		// turn the tank 12 degrees.
		Play("stick 1 0.1", "run 9");
		Assert.Equal(-1, tank.position.z, 3);
		Assert.Equal(12, Vector3.Angle(Vector3.forward, tank.forward), 2);
		// A diagonal stick adds 6 more degrees and moves the tank slightly sideways.
		Play("stick 0.5 0.5", "run 9");
		Assert.Equal(18, Vector3.Angle(Vector3.forward, tank.forward), 2);
		Assert.InRange(tank.position.x, 0.1f, 0.2f);
	}

	[Fact]
	public void TheTurretFollowsTheCameraWithinItsCurvesAndTheCrosshairIsRedOnlyOnTheEnemy()
	{
		Start("Level00", "run 1", "call Game.Play", "run 50");
		var turret = Find<Turret>("Tank");
		Assert.Equal(Color.white, Find<Image>("Crosshair").color);
		Play("look 1 0", "run 16", "look 0 0");
		// The turret turns at its own speed, so after the look stops it trails the camera by more
		// than 5 degrees and then catches up.
		Assert.InRange(turret.turretAngle, 1, 18 * 1.2f);
		Assert.True(turret.turretAngle < TankCam.Instance.lookAngle - 5);
		Play("run 50");
		Assert.Equal(TankCam.Instance.lookAngle, turret.turretAngle, 1);
		Assert.Equal(Color.red, Find<Image>("Crosshair").color);
		Play("look 1 0", "run 20", "look 0 0", "run 50");
		Assert.Equal(Color.white, Find<Image>("Crosshair").color);

		Play("look 0 -1", "run 30", "look 0 0", "run 100");
		// Pushed fully down or up, the gun stops at the lower curve's -5 or at the upper curve's
		// value for the current turret angle.
		Assert.Equal(-5, turret.gunAngle, 3);
		Play("look 0 1", "run 50", "look 0 0", "run 100");
		Assert.Equal(turret.maxVerticalAngles.Evaluate(turret.turretAngle), turret.gunAngle, 3);
	}

	[Fact]
	public void CornerMarkersStandAtTheBottomCorners8UnitsBeforeTheCamera()
	{
		Start("Level00", "run 1");
		Assert.Equal("(-6.2, -1.6, 0.0)", Find("CornerLeft").transform.position.ToString());
		Assert.Equal("(6.2, -1.6, 0.0)", Find("CornerRight").transform.position.ToString());
	}

	[Fact]
	public void UITweenPulsesWhileEnabledAndRestoresWhenDisabled()
	{
		Start("Level00");
		var tween = Find<UITween>("AddHealth");
		var image = Find<Image>("AddHealth");
		tween.type = UITween.Type.size;
		// set_Enabled is the property setter, reached through Call with "True" converted to bool.
		Play("call Game.Play", "call UITween.set_Enabled True", "run 10");
		// The expected ratio is 1.25 - 0.22 * 0.5 = 1.14, a width of 91.2 against the 80 base.
		Assert.Equal(1.25f - 0.22f * 0.5f, image.rectTransform.sizeDelta.x / 80, 3);
		Play("call UITween.set_Enabled False");
		Assert.Equal(80, image.rectTransform.sizeDelta.x);

		tween.type = UITween.Type.alpha;
		Play("call UITween.set_Enabled True", "run 10");
		Assert.InRange(image.color.a, 0.1f, 0.9f);
		Play("call UITween.set_Enabled False");
		Assert.Equal(1, image.color.a);
	}

	[Fact]
	public void TimerReadsMinutesAndSeconds()
	{
		var timer = new Timer();
		timer.Add(125.7f);
		Assert.Equal("02 : 05", timer.ToString());
		Assert.Equal("01 : 01", Timer.ToString(61));
		Assert.Equal("01 : 00", Timer.ToString(59.6f));
	}

	[Fact]
	public void ProgressOutlivesARunAndTheCurrentLevelIsTheFirstNotYetOpened()
	{
		Assert.Equal(0, LevelsManager.CurrentLevel);
		LevelsManager.SetLevelAccess(0, true);
		LevelsManager.SetLevelAccess(1, true);
		LevelsManager.SetLevelResult(1, 7);
		LevelsManager.SetLevelTime(1, 12.5f);
		NextRun();
		// With levels 0 and 1 open, the current level is 2, the first not yet opened; a result
		// never saved reads -10.
		Assert.Equal(2, LevelsManager.CurrentLevel);
		Assert.Equal(7, LevelsManager.GetLevelResult(1));
		Assert.Equal(12.5f, LevelsManager.GetLevelTime(1));
		Assert.Equal(-10, LevelsManager.GetLevelResult(2));

		LevelsManager.CurrentLevel = 9;
		// Assignments are clamped: 9 becomes LEVEL_COUNT and -4 becomes 0.
		Assert.Equal(LevelsManager.LEVEL_COUNT, LevelsManager.CurrentLevel);
		LevelsManager.CurrentLevel = -4;
		Assert.Equal(0, LevelsManager.CurrentLevel);
	}
}
