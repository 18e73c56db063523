/*
 * Drives whole levels through the host. Each test calls Host.Begin with a scene number, flags and
 * saved values, sends the same command lines a player would type, and checks controller fields,
 * objects' active flags, saved values and engine statics. Engine and host state are static, so
 * Begin resets everything, and some tests call it again partway through for a second case. Waits
 * count frames at 60 a second, so paired waits can bracket a timed step, such as 1.9 and 2.1
 * seconds around a two-second delay. A load takes 60 frames, so "wait 1" after a load command
 * lands on the new scene.
 */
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
	/// <summary>
	/// Read afresh on each use, so after a load it is the newly built controller; tests keep the
	/// old one in a local to compare.
	/// </summary>
	static shooterGameController c { get { return Host.controller; } }

	/// <summary>
	/// Each command also runs its own frames: one, or those of a wait.
	/// </summary>
	static void Run (params string[] commands)
	{
		foreach (string command in commands) {
			Host.Command (command);
		}
	}

	static Text Label (GameObject panel, string path)
	{
		// Find searches inactive children too, so labels on hidden panels can be read.
		return panel.transform.Find (path).GetComponent<Text> ();
	}

	static int Pref (string key)
	{
		// Keys that were never set read as 0.
		return PlayerPrefs.GetInt (key);
	}

	/// <summary>
	/// graphicsValue 1 expects quality 1 with post-processing off and the sky on; swordSelected 2
	/// expects the third sword to be active and selected.
	/// </summary>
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
		// Expects the hint's English text to have been replaced by its Chinese one.
		Assert.Equal ("点击按钮锁定目标", Label (c.transform.parent.gameObject, "UI/HUD/Hint/Text").text);
		Assert.False (c.gameOverPanel.transform.Find ("GameOverInnerPanel/SkipThisLevel").gameObject.activeSelf);
		// Expects the camera object to be moved under the player at start.
		Assert.Equal (c.player.transform, c.CamObj.transform.parent);
	}

	[Fact]
	public void PauseShowsSavedChoicesAndStopsTime ()
	{
		// Sound is unset and so reads 0, which shows index 1 of soundOnOff; vibrate 1 shows index
		// 0 of vibrationControl.
		Host.Begin ("3", "vibrate=1", "graphicsValue=1");
		Run ("pauseGame");
		Assert.Equal (GameState.isPause, c.currentState);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (c.pausePanel.activeSelf && c.soundOnOff [1].activeSelf && c.vibrationControl [0].activeSelf);
		Assert.False (c.soundOnOff [0].activeSelf || c.vibrationControl [1].activeSelf);
		Assert.DoesNotContain (c.objectsToBeDisabled, o => o.activeSelf);
		Assert.False (c.joyStickButton.GetComponent<Image> ().enabled);
		// The saved graphics level 1 appears on the slider as 0.5.
		Assert.Equal (0.5f, c.graphicControlSlider.value);
		Assert.Equal ("暂停", Label (c.pausePanel, "Image/PauseInnerPanel/Title").text);
		Assert.Equal (1, Pref ("adss_pause"));
	}

	[Fact]
	public void ResumeAndHomeKeepTheSavedGraphicsLevel ()
	{
		Host.Begin ("3", "graphicsValue=2");
		// pauseMenu 2 is Resume. Home is 0, and its load to scene 0 ends the run after 60 frames.
		Run ("pauseGame", "pauseMenu 2");
		Assert.Equal (GameState.isGamePlay, c.currentState);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (c.pausePanel.activeSelf);
		Assert.True (c.postProcessing.enabled && c.tod_Camera.enabled && c.skyDorm.activeSelf);
		Run ("pauseGame", "pauseMenu 0", "wait 1");
		Assert.True (Host.ended);
		// Home leaves the saved graphics level as it was.
		Assert.Equal (2, Pref ("graphicsValue"));
	}

	[Fact]
	public void SliderThresholdsOnResumeAndHome ()
	{
		// Pairs each slider value with the level it must give. 0.3 still gives 0 and 0.7 still
		// gives 1, so both boundaries belong to the lower level.
		foreach ((string value, int level) in new[] { ("0.3", 0), ("0.31", 1), ("0.7", 1), ("0.71", 2) }) {
			Host.Begin ("3");
			Run ("pauseGame", "slider " + value, "pauseMenu 2");
			Assert.Equal (level, QualitySettings.GetQualityLevel ());
			Assert.Equal (level == 2, c.postProcessing.enabled);
			Assert.Equal (level > 0, c.skyDorm.activeSelf);
			// 9 is a value no slider gives, so the check after Home proves Home wrote the level
			// from the slider.
			PlayerPrefs.SetInt ("graphicsValue", 9);
			Run ("pauseGame", "slider " + value, "pauseMenu 0");
			Assert.Equal (level, Pref ("graphicsValue"));
		}
	}

	[Fact]
	public void PauseMenuTogglesAndRestart ()
	{
		Host.Begin ("3", "timed");
		// Options 3 and 5 switch sound and vibration on, 4 and 6 switch them off, and 1 restarts
		// the level.
		Run ("pauseGame", "pauseMenu 3", "pauseMenu 5");
		Assert.Equal (1f, AudioListener.volume);
		Assert.True (Pref ("Sound") == 1 && Pref ("vibrate") == 1 && c.soundOnOff [0].activeSelf && c.vibrationControl [0].activeSelf);
		Run ("pauseMenu 4", "pauseMenu 6", "pauseMenu 2");
		Assert.Equal (0f, AudioListener.volume);
		Assert.True (Pref ("Sound") == 0 && Pref ("vibrate") == 0 && c.soundOnOff [1].activeSelf && c.vibrationControl [1].activeSelf);
		// Resume brings the timer back in a timed level.
		Assert.True (c.objectsToBeDisabled [1].activeSelf);
		shooterGameController before = c;
		Run ("pauseGame", "pauseMenu 1");
		// One frame after Restart the old player already tests false, before the load ends 60
		// frames later.
		Assert.False (before.player);
		Run ("wait 1");
		Assert.NotSame (before, c);
		Assert.Equal (3, Application.loadedLevel);
		Assert.Equal (GameState.isGamePlay, c.currentState);
	}

	[Fact]
	public void LevelClearPaysAndStopsTime ()
	{
		// Level clear adds 1000, so cash 100 shows 1100; levelsCleared 3 on scene 3 becomes 4.
		Host.Begin ("3", "cash=100", "levelsCleared=3");
		Run ("LevelClear");
		Assert.Equal (GameState.isLevelClear, c.currentState);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (c.levelClearPanel.activeSelf);
		// FindObjectOfType looks only at active objects, so the HUD manager is expected to be off
		// or gone.
		Assert.Null (Object.FindObjectOfType<bl_HudManager> ());
		Assert.Equal ("levelClearMusic", c.musicSource.clip.name);
		Assert.Equal ("1100", c.levelClearScoreText.text);
		Assert.Equal (4, Pref ("levelsCleared"));
		Assert.Equal (1, Pref ("adss_clear"));
	}

	[Fact]
	public void ProgressAndAdFlagRules ()
	{
		// 4 on scene 3 and 5 on scene 8 must stay as they are after a clear and the skip ad. This
		// differs from 3 on scene 3, which SkipLevelByAd raises to 4.
		Host.Begin ("3", "levelsCleared=4");
		Run ("LevelClear", "CallSkipLevelAd");
		Assert.Equal (4, Pref ("levelsCleared"));
		Host.Begin ("8", "levelsCleared=5");
		Run ("LevelClear", "CallSkipLevelAd");
		Assert.Equal (5, Pref ("levelsCleared"));
		Host.Begin ("3");
		// With remove-ads bought, pause, clear and game over must write no adss_ key.
		PlayerPrefs.SetInt ("removeAdsPurchased", 1);
		Run ("pauseGame", "pauseMenu 2", "LevelClear", "gameOver");
		Assert.DoesNotContain (PlayerPrefs.values.Keys, key => key.StartsWith ("adss_"));
	}

	[Fact]
	public void LevelClearMenuRewardAdAndLoads ()
	{
		Host.Begin ("3", "cash=100");
		// Cash 100, plus 1000 for the clear, plus 300 from the reward ad of option 3, gives 1400.
		Run ("LevelClear", "levelClearMenu 3");
		Assert.Equal (1400, Pref ("cash"));
		Assert.True (c.CashIncreasedEffect.activeSelf);
		// Option 2 loads the next scene, 4; option 4 then loads scene 1.
		Run ("levelClearMenu 2", "wait 1");
		Assert.Equal (4, Application.loadedLevel);
		Run ("LevelClear", "levelClearMenu 4", "wait 1");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void NoConnectionNoticeHidesAfterTwoSeconds ()
	{
		Host.Begin ("3", "offline");
		// LevelClear sets the time scale to 0, so scaled time stands still. The notice must still
		// be on after 1.5 s of frames and off by 2.1 s. Offline, the 300 reward is not paid, so
		// cash is just the clear's 1000.
		Run ("LevelClear", "levelClearMenu 3", "wait 1.5");
		Assert.True (c.NoInternetConnection.activeSelf);
		Run ("wait 0.6");
		Assert.False (c.NoInternetConnection.activeSelf);
		Assert.Equal (1000, Pref ("cash"));
	}

	[Fact]
	public void LevelClearRewardAddsCashAndGivesTheSword ()
	{
		// Cash 200, plus 1000 for the clear, plus 500 from reward choice 1, gives 1700. Sword 1 is
		// bought and shown on the next scene.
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
	public void DeathEndsInGameOverUnlessPractising ()
	{
		Host.Begin ("3");
		Run ("die");
		Assert.Equal ("任务失败!", Label (Host.level.messagePanel, "messagePanelImage/Text").text);
		// After 114 frames play is still running; 12 more frames, 2.1 s in all, must reach game
		// over.
		Run ("wait 1.9");
		Assert.Equal (GameState.isGamePlay, c.currentState);
		Run ("wait 0.2");
		Assert.Equal (GameState.isGameOver, c.currentState);
		Host.Begin ("3", "practise");
		// In practice mode, death must be followed by full health and no panel within 3 s.
		Run ("die", "wait 3");
		Assert.Equal (100f, c.player.GetComponent<vThirdPersonController> ().currentHealth);
		Assert.False (c.gameOverPanel.activeSelf || Host.level.messagePanel.activeSelf);
	}

	[Fact]
	public void GameOverPanelAndMenu ()
	{
		Host.Begin ("3", "cash=50");
		Transform skip = c.gameOverPanel.transform.Find ("GameOverInnerPanel/SkipThisLevel");
		// Switched on first so the test proves that gameOver hides it.
		skip.gameObject.SetActive (true);
		Run ("gameOver");
		Assert.True (c.gameOverPanel.activeSelf);
		Assert.False (skip.gameObject.activeSelf);
		Assert.Equal ("游戏结束", Label (c.gameOverPanel, "GameOverInnerPanel/Title").text);
		Assert.Equal ("gameOverMusic", c.musicSource.clip.name);
		Assert.Null (Object.FindObjectOfType<bl_HudManager> ());
		// The game-over score shows the saved cash unchanged, 50.
		Assert.Equal ("50", c.gameOverScoreText.text);
		Assert.DoesNotContain (c.objectsToBeDisabled, o => o.activeSelf);
		Assert.Equal (1, Pref ("adss_gameover"));
		shooterGameController before = c;
		// gameOverMenu 1 restarts the level; gameOverMenu 0 goes home and ends the run.
		Run ("gameOverMenu 1", "wait 1");
		Assert.NotSame (before, c);
		Run ("gameOverMenu 0", "wait 1");
		Assert.True (Host.ended);
	}

	[Fact]
	public void ReviveByAdResumesPlay ()
	{
		Host.Begin ("3");
		// 2.1 s gets past game over; the revive ad must then bring back health, music and
		// controls.
		Run ("die", "wait 2.1", "CallRegenerationAd");
		Assert.Equal (100f, c.player.GetComponent<vThirdPersonController> ().currentHealth);
		Assert.False (c.gameOverPanel.activeSelf || Host.level.messagePanel.activeSelf);
		Assert.Equal ("backgroundMusic", c.musicSource.clip.name);
		Assert.True (c.joyStickButton.GetComponent<Image> ().enabled);
		Run ("pauseGame");
		Assert.Equal (GameState.isPause, c.currentState);
		// Offline, the revive ad shows the no-internet notice instead.
		Run ("offline", "CallRegenerationAd");
		Assert.True (c.noInternet.activeSelf);
	}

	[Fact]
	public void ReviveKeepsTheTimerOfATimedLevel ()
	{
		Host.Begin ("3", "timed");
		Run ("die", "wait 2.1", "CallRegenerationAd");
		// In a timed level, the timer stays on after the revive.
		Assert.True (c.objectsToBeDisabled [1].activeSelf);
	}

	[Fact]
	public void SkipLevelByAd ()
	{
		Host.Begin ("3", "offline", "levelsCleared=3");
		// Offline, the skip ad shows the notice. Online, it raises levelsCleared from 3 to 4 and
		// loads scene 4 after 60 frames.
		Run ("CallSkipLevelAd");
		Assert.True (c.noInternet.activeSelf);
		Assert.False (shooterGameController.InternetStatus ());
		Run ("online", "CallSkipLevelAd", "wait 1");
		Assert.Equal (4, Pref ("levelsCleared"));
		Assert.Equal (4, Application.loadedLevel);
	}

	[Fact]
	public void LoadingBarFollowsItsSchedule ()
	{
		Host.Begin ("3");
		Run ("levelClearMenu 1");
		Assert.True (c.loadingPanel.activeSelf);
		Run ("wait 0.5");
		// 31 frames after the load starts (one from the command and 30 from the wait), the bar
		// must read 0.155 to three decimals.
		Assert.Equal (0.155f, c.toFillImage.fillAmount, 3);
	}

	[Fact]
	public void VibratesOnlyWhenSwitchedOn ()
	{
		Host.Begin ("3");
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter ();
		System.Console.SetOut (output);
		// Starting from vibrate 0: the first vibrateFunc does nothing, vibrateManager switches
		// vibration on, the second vibrateFunc vibrates, and the last switch turns it off. That
		// gives exactly one line, with 0 saved.
		Run ("vibrateFunc", "vibrateManager", "vibrateFunc", "vibrateManager");
		System.Console.SetOut (console);
		// Splitting on the phrase gives one piece more than the number of times it occurs.
		Assert.Equal (1, output.ToString ().Split ("the device vibrates").Length - 1);
		Assert.Equal (0, Pref ("vibrate"));
	}

	[Fact]
	public void StoryModeMessageTurnsChinese ()
	{
		Host.Begin ("10");
		// The whole rest of the line reaches showMessage as one argument.
		Run ("showMessage Story Mode Is Unlocked");
		Assert.Equal ("故事模式已解锁", Label (Host.level.messagePanel, "messagePanelImage/Text").text);
	}
}
