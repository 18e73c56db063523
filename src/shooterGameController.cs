/*
 * Runs one level's game flow in a Unity scene. It keeps a GameState and moves between play, pause,
 * level clear, game over and loading, driven by UI button calls and the player's death event.
 * Sound, vibration, graphics quality, the selected sword, cash and cleared levels are stored in
 * PlayerPrefs: Start reads them, and the menu and reward handlers write them back. Pause, clear
 * and game over each hide the HUD objects and show a panel. The menu methods take an int action
 * code that resumes play, changes a setting, or starts an async scene load whose progress bar is
 * driven by showProgress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.ImageEffects;
using CinemaDirector;
using UnityEngine.PostProcessing;
using System.Collections.Generic;
using Invector.CharacterController;
public class shooterGameController : MonoBehaviour
{
	/// <summary>
	/// pauseGame and LevelClear act only when the state is isGamePlay, so a second call while
	/// paused or cleared does nothing.
	/// </summary>
	public enum GameState
	{
		isGamePlay,
		isPause,
		isLevelClear,
		isGameOver,
		isLoading
	}
	[HideInInspector]public GameState currentState;
	[Space(3)][Header("Player")]
	public GameObject player;
	
	[Space(3)][Header("Swords")]
	public GameObject[] swords;
	public GameObject swordSelected;
	
	[Space(3)][Header("UI Panels")]
	public GameObject pausePanel;
	public GameObject levelClearPanel;
	public GameObject gameOverPanel;
	public GameObject loadingPanel;

	[Space(3)][Header("UI Texts")]
	public Text pausePanelScoreText;
	public Text pausePanelLevelNumberText;
	public Text levelClearScoreText;
	public Text gameOverScoreText;
	public GameObject NoInternetConnection;
	public GameObject CashIncreasedEffect;
	
	[Space(3)][Header("Pause Panel Objects")]
	public GameObject[] soundOnOff;
	public GameObject[] vibrationControl;
	public Slider graphicControlSlider;
	/// <summary>
	/// pauseGame seeds this from the saved quality level and graphicsControlFunction updates it
	/// from the slider. pauseMenu cases 0 and 2 turn it back into a quality level.
	/// </summary>
	float graphicControlSliderValue;

	[Space(3)][Header("Sound Clips")]
	public AudioSource musicSource;
	public AudioClip backgroundMusic;
	public AudioClip pauseMusic;
	public AudioClip gameOverMusic;
	public AudioClip levelClearMusic;

	[Space(3)][Header("UI Buttons")]
	public GameObject joyStickButton;
	
	[Space(3)][Header("Objects To Be Disable At Change GameState")]
	public GameObject[] objectsToBeDisabled;

	[Space(3)][Header("Loading Screen Objects")]
	public Image toFillImage;
	
	[Space(3)][Header("Minimap")]
	public GameObject minimap;

	[Space(3)][Header("Cutscene")]
	public bool isCutscenToPlayAtStart;
	public Cutscene[] startCutscene;


	[Space(3)][Header("Evironment To Load")]
	public bool isLoad;
	public string environmentToLoad;
	public int environmentToLoadIndex;
	[Space(3)][Header("Ui Related")]
	public GameObject FadeOBJ;
	public GameObject bloomCam;

	[Header("Level Clear Reward")]
	public bool isLevelClearReward;
	public GameObject levelClearRewardPanel;

	[Header("Graphic Quality Objects")]
	public PostProcessingBehaviour postProcessing;
	public TOD_Camera tod_Camera;
	public GameObject skyDorm;
	public GameObject AvatarTop;
	public GameObject AvatarBottom;

	vThirdPersonController playerController;
	levelController levelControllerManager;
	GameObject inventory;
	/// <summary>
	/// Each load branch sets this before it starts showProgress, which polls it.
	/// </summary>
	AsyncOperation loadingProgress;
	/// <summary>
	/// This is the percentage shown by the loading bar, from 0 to 100. It is never reset, so a
	/// later load starts from where the last one stopped.
	/// </summary>
	float counter;
	public GameObject CamObj;
	void Awake()
	{
		Debug.Log (" level loaded index = "+Application.loadedLevel);

		// Loads the environment scene on top of this one instead of replacing it.
		if (isLoad) {
			Application.LoadLevelAdditive (environmentToLoad);
            
		}
		FadeOBJ.SetActive (true);

		// With no player assigned, the player is found by tag and the camera object is parented to
		// it, so CamObj must be set in that case.
		if (player == null)
        {
			
			player = GameObject.FindGameObjectWithTag ("Player");
			CamObj.transform.parent = player.transform;

		}

	}

	void Start()
	{
		// TranslateAndHide searches under transform.parent, so this controller needs a parent that
		// holds the UI hierarchy.
		TranslateAndHide ();
		currentState = GameState.isGamePlay;

		Time.timeScale = 1.0f;

		playerController = player.GetComponent<vThirdPersonController>();
		// Routes the controller's death event to playerIsDead.
		playerController.onDead.AddListener(playerIsDead);

		levelControllerManager = FindObjectOfType<levelController> ();

		// In scene index 10 the message text starts empty; Update later rewrites the unlock
		// message there.
		if (Application.loadedLevel == 10) {
			levelControllerManager.messagePanel.transform.Find ("messagePanelImage/Text").GetComponent<Text> ().text = "";
		}


		inventory = GameObject.FindGameObjectWithTag ("Inventory");

		if (isCutscenToPlayAtStart) {
			Debug.Log ("111111111111 startCutscene  play  "+ startCutscene [0].transform.name);
			startCutscene [0].Play ();
		} 

		if (backgroundMusic != null) {
			musicSource.clip = backgroundMusic;
			musicSource.Play ();
			musicSource.loop = true;
		}

		// Only a stored 1 turns sound on. A missing key reads as 0, so sound starts muted.
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.volume = 1f;
		}else{
			AudioListener.volume = 0f;
		}

		// A value of 0 gives the lowest quality with the sky and effects off, and 1 keeps the sky
		// but not post-processing. Any other value gives level 2 with everything on.
		if (PlayerPrefs.GetInt ("graphicsValue") == 0) {
			QualitySettings.SetQualityLevel (0);
			postProcessing.enabled = false;
			tod_Camera.enabled = false;
			skyDorm.SetActive (false);
		}else if (PlayerPrefs.GetInt ("graphicsValue") == 1) {
			QualitySettings.SetQualityLevel (1);
			postProcessing.enabled = false;
			tod_Camera.enabled = true;
			skyDorm.SetActive (true);
		}else {
			QualitySettings.SetQualityLevel (2);
			postProcessing.enabled = true;
			tod_Camera.enabled = true;
			skyDorm.SetActive (true);
		}

		// The saved index picks the array entry directly, so it must be below swords.Length. A
		// missing key selects swords[0].
		swords[PlayerPrefs.GetInt("swordSelected")].SetActive(true);
		swordSelected = swords[PlayerPrefs.GetInt("swordSelected")].gameObject;
		player.SetActive (true);
		
		if (adsManager == null) {
			adsManager = FindObjectOfType<AdsManager> ();
		}
	}
	void Effect()
	{
		levelClearScoreText.text = PlayerPrefs.GetInt("cash").ToString();
	}
	public void pauseGame()
	{   
		// The ad flag is stored before the state check, so it is set even when the game is not in
		// play.
		if (InternetStatus () && PlayerPrefs.GetInt ("removeAdsPurchased") != 1) {
			PlayerPrefs.SetInt ("adss_pause", 1);
		}
		if (currentState == GameState.isGamePlay) 
		{
			currentState = GameState.isPause;

			pausePanel.SetActive (true);
            
			Tools.RecursiveAllText (pausePanel.transform);

			foreach (GameObject obj in objectsToBeDisabled) {
				obj.SetActive (false);
			}

			joyStickButton.GetComponent<Image> ().enabled = false;
			if (PlayerPrefs.GetInt ("Sound") == 1) {
				soundOnOff [0].SetActive (true);
				soundOnOff [1].SetActive (false);
			} else {
				soundOnOff [0].SetActive (false);
				soundOnOff [1].SetActive (true);
			}
			if (PlayerPrefs.GetInt ("vibrate") == 1) {
				vibrationControl [0].SetActive (true);
				vibrationControl [1].SetActive (false);
			} else {
				vibrationControl [0].SetActive (false);
				vibrationControl [1].SetActive (true);
			}

			// Maps the saved level onto 0, 0.5 or 1, each inside one band of pauseMenu's 0.3/0.7
			// thresholds. For example, level 1 becomes 0.5, which is above 0.3 but not 0.7, so it
			// maps back to level 1.
			if (PlayerPrefs.GetInt ("graphicsValue") == 0) {
				graphicControlSlider.value = 0f;
			} else if (PlayerPrefs.GetInt ("graphicsValue") == 1) {
				graphicControlSlider.value = 0.5f;
			} else {
				graphicControlSlider.value = 1f;
			}
			graphicControlSliderValue = graphicControlSlider.value;

			// A time scale of 0 freezes physics and scaled waits until resume sets it back to 1.
			Time.timeScale = 0.0f;
		}
	}
	/// <summary>
	/// The action codes are: 0 loads scene 0 and saves quality, 1 reloads this scene, 2 resumes, 3
	/// and 4 turn sound on and off, and 5 and 6 turn vibration on and off. Any other value does
	/// nothing.
	/// </summary>
	public void pauseMenu(int action)
	{
		switch(action)
		{ 
		case 0:
			currentState = GameState.isLoading;
			loadingProgress = Application.LoadLevelAsync (0);

			StartCoroutine (showProgress ());

			// Uses the slider value that pauseGame set or that graphicsControlFunction took from
			// the player. The thresholds map the slider as: above 0.7 is level 2, above 0.3 is
			// level 1, anything else is level 0.
			if (graphicControlSliderValue > 0.7f) {
				QualitySettings.SetQualityLevel (2);
				PlayerPrefs.SetInt ("graphicsValue", 2);
			} else if (graphicControlSliderValue > 0.3f) {
				QualitySettings.SetQualityLevel (1);
				PlayerPrefs.SetInt ("graphicsValue", 1);
			} else {
				QualitySettings.SetQualityLevel (0);
				PlayerPrefs.SetInt ("graphicsValue", 0);
			}
			break;

		case 1:
			currentState = GameState.isLoading;
			loadingPanel.SetActive (true);
			// The player and inventory are destroyed before the same scene is reloaded.
			Destroy (player);
			Destroy (inventory);
			loadingProgress = Application.LoadLevelAsync (Application.loadedLevel);

			StartCoroutine (showProgress ());
			break;
		case 2:
			currentState = GameState.isGamePlay;
			Time.timeScale = 1.0f;
			pausePanel.SetActive (false);
			foreach (GameObject obj in objectsToBeDisabled) {
				obj.SetActive (true);
			}

			if (!levelControllerManager.isTimeLimited) {
				objectsToBeDisabled [1].SetActive (false);
			}

			joyStickButton.GetComponent<Image> ().enabled = true;

			// Uses the same bands as case 0 but also switches the sky, post-processing and sky
			// camera as Start does. For example, 0.5 gives level 1 with the sky on and
			// post-processing off.
			if (graphicControlSliderValue > 0.7f) {
				QualitySettings.SetQualityLevel (2);
				PlayerPrefs.SetInt ("graphicsValue", 2);
				skyDorm.SetActive (true);
				postProcessing.enabled = true;
				tod_Camera.enabled = true;
			} else if (graphicControlSliderValue > 0.3f) {
				QualitySettings.SetQualityLevel (1);
				PlayerPrefs.SetInt ("graphicsValue", 1);
				skyDorm.SetActive (true);
				postProcessing.enabled = false;
				tod_Camera.enabled = true;
			} else {
				QualitySettings.SetQualityLevel (0);
				PlayerPrefs.SetInt ("graphicsValue", 0);
				skyDorm.SetActive (false);
				postProcessing.enabled = false;
				tod_Camera.enabled = false;
			}

			break;
		case 3:
			PlayerPrefs.SetInt ("Sound", 1);
			AudioListener.volume = 1;
			soundOnOff [0].SetActive (true);
			soundOnOff [1].SetActive (false);
			break;
		case 4:
			PlayerPrefs.SetInt ("Sound", 0);
			AudioListener.volume = 0;
			soundOnOff [0].SetActive (false);
			soundOnOff [1].SetActive (true);
			break;
		case 5:
			PlayerPrefs.SetInt ("vibrate", 1);
			vibrationControl [0].SetActive (true);
			vibrationControl [1].SetActive (false);
			break;
		case 6:
			PlayerPrefs.SetInt ("vibrate", 0);
			vibrationControl [0].SetActive (false);
			vibrationControl [1].SetActive (true);
			break;
		}
	}
	public void graphicsControlFunction()
	{
		graphicControlSliderValue = graphicControlSlider.value;
	}

	public void LevelClear()
	{
		if (InternetStatus () && PlayerPrefs.GetInt ("removeAdsPurchased") != 1) {
			PlayerPrefs.SetInt ("adss_clear", 1);
		}
		// The reward panel is shown before the state check, so a repeated call still shows it.
		if (isLevelClearReward && levelClearRewardPanel != null) {
			levelClearRewardPanel.SetActive (true);
		}
		if (currentState == GameState.isGamePlay) 
		{   
			currentState = GameState.isLevelClear;

			levelClearPanel.SetActive (true);

			if (FindObjectOfType<bl_HudManager> () != null) {
				FindObjectOfType<bl_HudManager> ().gameObject.SetActive (false);
			}

			if (levelClearMusic != null) 
			{
				musicSource.clip = levelClearMusic;
				musicSource.Play ();
				musicSource.loop = true;
			}

			// Adds 1000 cash once per clear, since the state guard above blocks repeats.
			PlayerPrefs.SetInt("cash",PlayerPrefs.GetInt("cash") + 1000);

			levelClearScoreText.text = PlayerPrefs.GetInt("cash").ToString();


			// Adds 1 to levelsCleared only when it is below this scene index plus 1 and the index
			// is below 8. For example, in scene 3 with levelsCleared 3, 4 > 3 so it becomes 4;
			// replaying scene 3 afterwards gives 4 > 4, which is false.
			if (Application.loadedLevel+1 > PlayerPrefs.GetInt ("levelsCleared")) {

				if (Application.loadedLevel < 8) {
					PlayerPrefs.SetInt ("levelsCleared", PlayerPrefs.GetInt ("levelsCleared") + 1);
					Debug.Log ("Level Cleared:" + PlayerPrefs.GetInt ("levelsCleared"));
				}

			}
			foreach (GameObject obj in objectsToBeDisabled) {
				obj.SetActive (false);
			}

			joyStickButton.GetComponent<Image> ().enabled = false;

			Time.timeScale = 0.0f;
		}
	}

	/// <summary>
	/// The action codes are: 0 loads scene 0, 1 reloads this scene, 2 loads the next build index, 3
	/// requests reward 0 or shows the no-connection notice, and 4 loads scene 1.
	/// </summary>
	public void levelClearMenu(int action)
	{
		switch(action)
		{ 
		case 0:
			currentState = GameState.isLoading;
			loadingProgress = Application.LoadLevelAsync (0);

			StartCoroutine (showProgress ());
			break;
		case 1:
			currentState = GameState.isLoading;
			loadingPanel.SetActive (true);
			Destroy (player);
			Destroy (inventory);
			loadingProgress = Application.LoadLevelAsync (Application.loadedLevel);

			StartCoroutine (showProgress ());
			break;
		case 2:
			currentState = GameState.isLoading;
			loadingPanel.SetActive (true);
			Destroy (player);
			Destroy (inventory);
			loadingProgress = Application.LoadLevelAsync (Application.loadedLevel+1);

			StartCoroutine (showProgress ());

			break;
		case 3:
			if (InternetStatus()) {
				adsManager.callReward (0);
			}
			else {
				NoInternetConnection.SetActive (true);
				// Hides the no-connection notice after 2 seconds of real time through Off, as the
				// clear has stopped scaled time.
				StartCoroutine (Off ());
			}
			break;
		case 4:
			currentState = GameState.isLoading;
			loadingPanel.SetActive (true);
			Destroy (player);
			Destroy (inventory);
			loadingProgress = Application.LoadLevelAsync (1);
			StartCoroutine (showProgress ());
			break;
		}
	}
	/// <summary>
	/// Waits in real time, so it still finishes while the time scale is 0.
	/// </summary>
	IEnumerator Off(){
		yield return new WaitForSecondsRealtime (2);
		NoInternetConnection.SetActive (false);
	}

	/// <summary>
	/// A rewardValue of 0 grants nothing. Any other value marks that sword bought and selects it,
	/// so the next Start activates swords[rewardValue]. Both paths then load the next level.
	/// </summary>
	public void levelClearRewardFunction(int rewardValue)
	{
		if (rewardValue != 0) {
			PlayerPrefs.SetInt ("swordBought" + rewardValue, 1);
			PlayerPrefs.SetInt ("swordSelected", rewardValue);
			// Adds 500 to the saved cash, as the other rewards add to it.
			PlayerPrefs.SetInt ("cash",PlayerPrefs.GetInt ("cash") + 500);
			levelClearScoreText.text = PlayerPrefs.GetInt ("cash").ToString ();
		}
		levelClearRewardPanel.SetActive (false);
		levelClearMenu (2);
	}

	/// <summary>
	/// Unlike pause and clear, this has no state guard and leaves the time scale unchanged.
	/// </summary>
	public void gameOver()
	{  
		if (InternetStatus() && PlayerPrefs.GetInt ("removeAdsPurchased") != 1) {
			PlayerPrefs.SetInt ("adss_gameover", 1);
		}
		currentState = GameState.isGameOver;

		gameOverPanel.SetActive (true);

		Tools.RecursiveAllObjs (gameOverPanel.transform);
		Tools.RecursiveAllText (gameOverPanel.transform);

		if (gameOverMusic != null)
		{
			musicSource.clip = gameOverMusic;
			musicSource.Play ();
			musicSource.loop = true;
		}

		if (FindObjectOfType<bl_HudManager> () != null) {
			FindObjectOfType<bl_HudManager> ().gameObject.SetActive (false);
		}

		gameOverScoreText.text = PlayerPrefs.GetInt("cash").ToString();

		foreach (GameObject obj in objectsToBeDisabled) {
			obj.SetActive (false);
		}

		joyStickButton.GetComponent<Image> ().enabled = false;
	}

	/// <summary>
	/// Action 0 loads scene 0 and action 1 reloads this scene; other values are ignored.
	/// </summary>
	public void gameOverMenu(int action)
	{
		if (action == 0) 
		{
			currentState = GameState.isLoading;
			loadingProgress = Application.LoadLevelAsync (0);

			StartCoroutine (showProgress ());
		}
		else if (action == 1) {
			currentState = GameState.isLoading;
			loadingPanel.SetActive (true);
			Destroy (player);
			Destroy (inventory);
			loadingProgress = Application.LoadLevelAsync (Application.loadedLevel);

			StartCoroutine (showProgress ());
		}
	}

	/// <summary>
	/// In practice mode the level controller brings the player back; otherwise a message is shown
	/// and game over follows.
	/// </summary>
	public void playerIsDead (GameObject player)
	{
		if(!levelControllerManager.isPractiseMode)
		{   
			levelControllerManager.messagePanel.SetActive (true);

			levelControllerManager.showMessage("任务失败!");

			// Any value other than 1 takes callFunction's gameOver branch, after 2 seconds of
			// scaled time.
			StartCoroutine(callFunction(2, 2f));
		}
		else
		{
			levelControllerManager.regeneratePlayer();
		}

	}

	/// <summary>
	/// Yielding null runs once per frame even when the time scale is 0. The counter rises 0.5 per
	/// frame up to 60 (120 frames), then 0.05 up to 80 (400 frames), then 0.01 toward 100.
	/// </summary>
	IEnumerator showProgress()
	{

		while (!loadingProgress.isDone) {
			toFillImage.fillAmount = counter / 100;
			if (counter < 60)
				counter += 0.5f;
			else if (counter < 80)
				counter += 0.05f;
			else if (counter < 100)
				counter += 0.01f;

			yield return null;
		}
		counter = 100;
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so this waits longer, or indefinitely, while the time scale
	/// is 0.
	/// </summary>
	public IEnumerator callFunction(int val,float time)
	{
		yield return new WaitForSeconds (time);
		if (val == 1) {
			LevelClear ();
		} else {
			gameOver ();
		}
	}

	/// <summary>
	/// Flips the stored value between 0 and 1. A missing key reads as 0 and becomes 1, and any
	/// other stored value is left unchanged.
	/// </summary>
	public void vibrateManager()
	{
		if (PlayerPrefs.GetInt ("vibrate") == 0) {
			PlayerPrefs.SetInt ("vibrate",1);
		} else if (PlayerPrefs.GetInt ("vibrate") == 1) {
			PlayerPrefs.SetInt ("vibrate",0);
		}
	}

	public void vibrateFunc(){
		if (PlayerPrefs.GetInt ("vibrate") == 1) {
			Handheld.Vibrate ();
		}
	}

	void closemessage()
	{
		noInternet.SetActive(false);
	}

    public AdsManager adsManager;
	/// <summary>
	/// Reward code 1 is used here; level clear uses 0 and level skip uses 2.
	/// </summary>
	public void CallRegenerationAd()
	{
		if (InternetStatus()) {
			adsManager.callReward (1);
		} else {
			noInternet.SetActive (true);
		}
	}

	/// <summary>
	/// Brings the player back from game over with 100 health, restores the HUD and joystick, and
	/// restarts the background music.
	/// </summary>
	public void regeneratePlayerReward()
	{
		print ("regenerating player");
		currentState = GameState.isGamePlay;
		player.GetComponent<vThirdPersonController>().currentHealth = 100f;
		gameOverPanel.SetActive (false);
		foreach (GameObject obj in objectsToBeDisabled) {
			obj.SetActive (true);
		}
	
		// Index 1 stays hidden unless the level is time limited, as in the resume branch of
		// pauseMenu.
		if (!levelControllerManager.isTimeLimited) {
			objectsToBeDisabled [1].SetActive (false);
		}

		joyStickButton.GetComponent<Image> ().enabled = true;
		levelControllerManager.messagePanel.SetActive (false);

		musicSource.clip = backgroundMusic;
		musicSource.Play ();
		musicSource.loop = true;
	}

	public void CallSkipLevelAd()
	{
		if (InternetStatus()) {
			adsManager.callReward (2);
		} else {
			noInternet.SetActive (true);
		}
	}

	/// <summary>
	/// Applies the same levelsCleared rule as LevelClear but without the cash bonus, then loads the
	/// next level.
	/// </summary>
	public void skipLevelReward()
	{
		if (Application.loadedLevel+1 > PlayerPrefs.GetInt ("levelsCleared")) {
			if (Application.loadedLevel < 8) {
				PlayerPrefs.SetInt ("levelsCleared", PlayerPrefs.GetInt ("levelsCleared") + 1);
			}

		}
		levelClearMenu (2);
	}

    [Header("Monitization Objects")]
    public GameObject noInternet;
    /// <summary>
    /// Returns true whenever any network route is reported, which does not prove a request will
    /// succeed.
    /// </summary>
    public static bool InternetStatus()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
			return true; // internet is available
		else
			return false;// no internet
	}

	/// <summary>
	/// Adds 300 cash and shows the effect object; Effect rewrites the score text 0.8 seconds later.
	/// </summary>
	public void increaseCashReward()
	{
        PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + 300);
		levelClearScoreText.text = PlayerPrefs.GetInt("cash").ToString();
		CashIncreasedEffect.SetActive (true);
		Invoke ("Effect",0.8f);
	}
	/// <summary>
	/// Replaces several HUD and pause labels with fixed strings and hides two game-over children
	/// when they exist. The hint and slider paths are not checked, so they must exist under the
	/// parent and pause panel.
	/// </summary>
	void TranslateAndHide(){
		Transform t = transform.parent;
		t.Find ("UI/HUD/Hint/Text").GetComponent<Text> ().text = "点击按钮锁定目标";
		t.Find ("UI/HUD/Hint2/Text").GetComponent<Text> ().text = "点击按钮可改变画质";
		// The enemy counter labels are changed only in scenes with an index below 9.
		if (Application.loadedLevel < 9) {
			
			if(t.Find ("UI/InGameMenu/enemiesLeft/EnemiesLeft")){
				t.Find ("UI/InGameMenu/enemiesLeft/EnemiesLeft").GetComponent<Text> ().text = "剩余目标 ";
			}
			if(t.Find ("UI/InGameMenu/enemiesLeft/EnemiesLeft (1)")){
				t.Find ("UI/InGameMenu/enemiesLeft/EnemiesLeft (1)").GetComponent<Text> ().text = "剩余目标 ";
			}
		}
		if(gameOverPanel.transform.Find ("GameOverInnerPanel/SkipThisLevel")){
			gameOverPanel.transform.Find ("GameOverInnerPanel/SkipThisLevel").gameObject.SetActive (false);
		}
		if(gameOverPanel.transform.Find ("keepPlayingPanel")){
			gameOverPanel.transform.Find ("keepPlayingPanel").gameObject.SetActive (false);
		}
		pausePanel.transform.Find ("Image/PauseInnerPanel/PauseSettingsNew/GraphicsSlider/lowText").GetComponent<Text> ().text = "低";
		pausePanel.transform.Find ("Image/PauseInnerPanel/PauseSettingsNew/GraphicsSlider/medText").GetComponent<Text> ().text = "正常";
		pausePanel.transform.Find ("Image/PauseInnerPanel/PauseSettingsNew/GraphicsSlider/highText").GetComponent<Text> ().text = "高";
	}
	// Update is called once per frame
	void Update () {
		
		// Checks for an exact text match each frame in scene 10, so the replacement happens each
		// time that exact message is set.
		if (Application.loadedLevel == 10 && levelControllerManager.messagePanel.transform.Find ("messagePanelImage/Text").GetComponent<Text> ().text.Equals ("Story Mode Is Unlocked")) {
			Debug.Log ("解锁故事模式");
			levelControllerManager.messagePanel.transform.Find ("messagePanelImage/Text").GetComponent<Text> ().text = "故事模式已解锁";
		}
	}
}
