using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// Walks a panel's whole tree, inactive objects included: translates its labels and hides what
/// this release drops.
/// </summary>
public static class Tools
{
	// The English labels of the pause and game-over panels, with their Chinese.
	static Dictionary<string, string> chinese = new Dictionary<string, string> {
		{ "Paused", "暂停" }, { "Resume", "继续" }, { "Restart", "重新开始" }, { "Home", "主菜单" },
		{ "Sound", "声音" }, { "Vibration", "振动" }, { "Graphics", "画质" },
		{ "Game Over", "游戏结束" }, { "Keep Playing?", "继续游戏?" }, { "Skip This Level", "跳过本关" }
	};

	// The objects that TranslateAndHide hides too.
	static string[] dropped = { "SkipThisLevel", "keepPlayingPanel" };

	public static void RecursiveAllText(Transform parent)
	{
		foreach (Transform child in parent) {
			Text text = child.GetComponent<Text> ();
			if (text != null && chinese.ContainsKey (text.text)) {
				text.text = chinese [text.text];
			}
			RecursiveAllText (child);
		}
	}

	public static void RecursiveAllObjs(Transform parent)
	{
		foreach (Transform child in parent) {
			if (System.Array.IndexOf (dropped, child.name) >= 0) {
				child.gameObject.SetActive (false);
			}
			RecursiveAllObjs (child);
		}
	}
}
