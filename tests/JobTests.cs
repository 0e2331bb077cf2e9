using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
	}

	static void NextRun() => typeof(LevelsManager).GetField("currentLevel", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, -1);

	[Fact]
	public void StartNewGameWipesProgressButKeepsSoundAndMusic()
	{
		Sounds.SoundEnabled = false;
		LevelsManager.SetLevelAccess(1, true);
		LevelsManager.StartNewGame();
		Assert.False(LevelsManager.CheckLevelAccess(1));
		Assert.False(LevelsManager.NewGameFlag);
		Assert.False(Sounds.SoundEnabled);
		Assert.True(Sounds.MusicEnabled);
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
		Assert.Equal(2, LevelsManager.CurrentLevel);
		Assert.Equal(7, LevelsManager.GetLevelResult(1));
		Assert.Equal(12.5f, LevelsManager.GetLevelTime(1));
		Assert.Equal(-10, LevelsManager.GetLevelResult(2));

		LevelsManager.CurrentLevel = 9;
		Assert.Equal(LevelsManager.LEVEL_COUNT, LevelsManager.CurrentLevel);
		LevelsManager.CurrentLevel = -4;
		Assert.Equal(0, LevelsManager.CurrentLevel);
	}
}
