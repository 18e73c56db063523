using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;
/// <summary>
/// Holds the rules of the level (time limit, practice mode) and its message panel.
/// </summary>
public class levelController : MonoBehaviour
{
	[Space(3)][Header("Level Rules")]
	public bool isTimeLimited;
	public bool isPractiseMode;

	[Space(3)][Header("Message Panel")]
	public GameObject messagePanel;

	public void showMessage(string message)
	{
		messagePanel.SetActive (true);
		messagePanel.transform.Find ("messagePanelImage/Text").GetComponent<Text> ().text = message;
	}

	// Brings the player back to full health where it fell.
	public void regeneratePlayer()
	{
		GameObject.FindGameObjectWithTag ("Player").GetComponent<vThirdPersonController> ().currentHealth = 100f;
	}
}
