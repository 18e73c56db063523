using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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

	[Fact]
	public void StartAppliesSavedSettings ()
	{
		Host.Begin ("3", "graphicsValue=1", "swordSelected=2", "Sound=1");
		Assert.Equal (shooterGameController.GameState.isGamePlay, c.currentState);
		Assert.Equal (1, QualitySettings.GetQualityLevel ());
		Assert.False (c.postProcessing.enabled);
		Assert.True (c.tod_Camera.enabled && c.skyDorm.activeSelf);
		Assert.True (c.swords [2].activeSelf && c.swordSelected == c.swords [2]);
		Assert.False (c.swords [0].activeSelf);
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal ("backgroundMusic", c.musicSource.clip.name);
		Assert.Equal ("点击按钮锁定目标", Label (c.transform.parent.gameObject, "UI/HUD/Hint/Text").text);
		Assert.False (c.gameOverPanel.transform.Find ("GameOverInnerPanel/SkipThisLevel").gameObject.activeSelf);
		Assert.Equal (c.player.transform, c.CamObj.transform.parent);
	}
}
