using System.IO;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static shooterGameController;

// The engine stand-in keeps static state: the tests run one at a time, each from a fresh start.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelTests
{
	static shooterGameController c { get { return Host.controller; } }

	static void Run (params string[] commands)
	{
		foreach (string command in commands) {
			Host.Command (command);
		}
	}

	static Text Label (GameObject panel, string path)
	{
		return panel.transform.Find (path).GetComponent<Text> ();
	}

	static int Pref (string key)
	{
		return PlayerPrefs.GetInt (key);
	}

	[Fact]
	public void StartAppliesSavedSettings ()
	{
		Host.Begin ("3", "graphicsValue=1", "swordSelected=2", "Sound=1");
		Assert.Equal (GameState.isGamePlay, c.currentState);
		Assert.Equal (1, QualitySettings.GetQualityLevel ());
		Assert.False (c.postProcessing.enabled);
		Assert.True (c.tod_Camera.enabled && c.skyDorm.activeSelf);
		Assert.True (c.swords [2].activeSelf && c.swordSelected == c.swords [2]);
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal ("backgroundMusic", c.musicSource.clip.name);
		Assert.Equal ("点击按钮锁定目标", Label (c.transform.parent.gameObject, "UI/HUD/Hint/Text").text);
		Assert.False (c.gameOverPanel.transform.Find ("GameOverInnerPanel/SkipThisLevel").gameObject.activeSelf);
		Assert.Equal (c.player.transform, c.CamObj.transform.parent);
	}

	[Fact]
	public void ResumeAndHomeKeepTheSavedGraphicsLevel ()
	{
		Host.Begin ("3", "graphicsValue=2");
		Run ("pauseGame", "pauseMenu 2");
		Assert.Equal (GameState.isGamePlay, c.currentState);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (c.pausePanel.activeSelf);
		Assert.True (c.postProcessing.enabled && c.tod_Camera.enabled && c.skyDorm.activeSelf);
		Run ("pauseGame", "pauseMenu 0", "wait 1");
		Assert.True (Host.ended);
		Assert.Equal (2, Pref ("graphicsValue"));
	}

	[Fact]
	public void NoConnectionNoticeHidesAfterTwoSeconds ()
	{
		Host.Begin ("3", "offline");
		Run ("LevelClear", "levelClearMenu 3", "wait 1.5");
		Assert.True (c.NoInternetConnection.activeSelf);
		Run ("wait 0.6");
		Assert.False (c.NoInternetConnection.activeSelf);
		Assert.Equal (1000, Pref ("cash"));
	}

	[Fact]
	public void LevelClearRewardAddsCashAndGivesTheSword ()
	{
		Host.Begin ("3", "reward", "cash=200");
		Run ("LevelClear");
		Assert.True (c.levelClearRewardPanel.activeSelf);
		Run ("levelClearRewardFunction 1");
		Assert.Equal (1700, Pref ("cash"));
		Assert.Equal (1, Pref ("swordBought1"));
		Run ("wait 1");
		Assert.Equal (4, Application.loadedLevel);
		Assert.True (c.swords [1].activeSelf);
	}

	[Fact]
	public void ReviveByAdResumesPlay ()
	{
		Host.Begin ("3");
		Run ("die", "wait 2.1", "CallRegenerationAd");
		Assert.Equal (100f, c.player.GetComponent<vThirdPersonController> ().currentHealth);
		Assert.False (c.gameOverPanel.activeSelf || Host.level.messagePanel.activeSelf);
		Assert.Equal ("backgroundMusic", c.musicSource.clip.name);
		Run ("pauseGame");
		Assert.Equal (GameState.isPause, c.currentState);
		Run ("offline", "CallRegenerationAd");
		Assert.True (c.noInternet.activeSelf);
	}

	[Fact]
	public void ReviveKeepsTheTimerOfATimedLevel ()
	{
		Host.Begin ("3", "timed");
		Run ("die", "wait 2.1", "CallRegenerationAd");
		Assert.True (c.objectsToBeDisabled [1].activeSelf);
	}
}
