// The engine host's part, for the example start: builds the level's objects as its scene holds
// them, runs the frames, and turns each typed line into the press or event a player causes.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using CinemaDirector;
using UnityEngine.PostProcessing;
using Invector.CharacterController;

public static class Host
{
	/// <summary>
	/// Start words of the form KEY=N with one of these keys are saved as whole numbers before the
	/// scene is built, so "cash=100" saves cash as 100. A value that is not an integer makes
	/// int.Parse throw, and because Main calls Begin outside its try, that ends the program.
	/// </summary>
	static readonly string[] savedKeys = { "Sound", "vibrate", "graphicsValue", "cash", "levelsCleared", "swordSelected" };
	/// <summary>
	/// These are flags with no value: Build reads practise, timed and reward, and Begin reads
	/// offline. Any other word is only reported on the error stream, and the start goes on.
	/// </summary>
	static readonly string[] knownWords = { "practise", "timed", "reward", "offline" };
	/// <summary>
	/// The words are kept for the whole run because Build reads the flags again on every scene
	/// built after a load. That way a restart or the next level keeps them.
	/// </summary>
	static string[] words = { };
	/// <summary>
	/// Both references are replaced by each Build, so a reference taken before a load points at
	/// objects that the load destroyed.
	/// </summary>
	public static shooterGameController controller;
	public static levelController level;
	/// <summary>
	/// Set when scene 0 is built; it ends Main's loop and cuts short any frames that Command still
	/// has to run.
	/// </summary>
	public static bool ended;

	/// <summary>
	/// Each line runs inside the try, so one bad command prints its message and the loop goes on.
	/// InnerException is shown first because Press calls through reflection, which wraps the
	/// method's own exception. The state line follows every line, whether it failed or not.
	/// </summary>
	public static void Main (string[] args)
	{
		Begin (args);
		Console.WriteLine (Status ());
		string line;
		while (!ended && (line = Console.ReadLine ()) != null) {
			try {
				Command (line);
			} catch (Exception e) {
				Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			}
			Console.WriteLine (Status ());
		}
	}

	// Starts scene SCENE (the first argument, 1 when none) with the words and saved values given.
	public static void Begin (params string[] args)
	{
		// Makes float.Parse read "0.5" with a dot, and makes Status print numbers with one,
		// whatever the machine's culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Clears objects, saved values and the clock, so Begin can be called again in the same
		// process for a fresh level.
		Engine.Reset ();
		ended = false;
		words = args;
		int scene = 1;
		bool sceneGiven = args.Length > 0 && int.TryParse (args [0], out scene);
		// A scene number in the first place is skipped here. A word with two '=' signs splits into
		// three parts and is treated as an unknown word.
		foreach (string word in args.Skip (sceneGiven ? 1 : 0)) {
			string[] pair = word.Split ('=');
			if (pair.Length == 2 && savedKeys.Contains (pair [0])) {
				PlayerPrefs.SetInt (pair [0], int.Parse (pair [1]));
			} else if (!knownWords.Contains (word)) {
				Console.Error.WriteLine ("not a word of the start: " + word);
			}
		}
		// This comes after Engine.Reset, which turns reachability back on.
		if (words.Contains ("offline")) {
			Application.internetReachability = NetworkReachability.NotReachable;
		}
		// Engine.Frame calls this once a load has run its 60 frames and destroyed every object, so
		// each later scene is built the same way. The first scene has no load, so loadedLevel is
		// set and Build is called here directly.
		Engine.sceneBuilder = Build;
		Application.loadedLevel = scene;
		Build (scene);
		// One frame runs Awake and Start of the new components before the first state line is
		// printed.
		Engine.Frame ();
	}

	// Runs one typed command, then one frame ("wait S": S seconds of frames).
	public static void Command (string line)
	{
		// Splits only at the first space: "showMessage Story Mode Is Unlocked" gives the name plus
		// the whole sentence as one argument. A blank line leaves "", which just runs one frame.
		string[] parts = line.Trim ().Split (' ', 2);
		string arg = parts.Length > 1 ? parts [1] : null;
		int frames = 1;
		switch (parts [0]) {
		case "":
			break;
		case "slider":
			controller.graphicControlSlider.value = float.Parse (arg);
			// Setting value raises no event, so the event is raised by hand, as a drag would; the
			// listener added in Build then calls graphicsControlFunction.
			controller.graphicControlSlider.onValueChanged.Invoke (controller.graphicControlSlider.value);
			break;
		case "die":
			// Setting health to 0 makes vThirdPersonController raise onDead once.
			controller.player.GetComponent<vThirdPersonController> ().currentHealth = 0;
			break;
		case "online":
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			break;
		case "offline":
			Application.internetReachability = NetworkReachability.NotReachable;
			break;
		case "wait":
			// At 60 frames a second, "wait 1.5" runs 90 frames and "wait 0.2" runs 12. While the
			// time scale is 0, these frames move real time only, so scaled timers and Invokes stay
			// where they are.
			frames = (int)Math.Round (float.Parse (arg) * 60);
			break;
		case "show":
			// Prints every root object with its whole tree, inactive parts included; the list is
			// copied first.
			foreach (GameObject g in Engine.objects.Where (g => g.transform.parent == null).ToList ()) {
				Show (g.transform, 0);
			}
			break;
		default:
			Press (parts [0], arg);
			break;
		}
		// Stops early once scene 0 is built, so "wait 1" after a load to the menu ends together
		// with the run.
		for (; frames > 0 && !ended; frames--) {
			Engine.Frame ();
		}
	}

	// Presses the button wired to the public method of the controller or the level controller.
	static void Press (string name, string arg)
	{
		// DeclaredOnly keeps inherited members such as Invoke and StartCoroutine out of the
		// command set. The controller is searched first, so a name found on both classes runs the
		// controller's method. GetMethod throws when a name is overloaded, and Main prints that
		// error.
		BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
		MonoBehaviour target = controller;
		MethodInfo method = typeof (shooterGameController).GetMethod (name, flags);
		if (method == null) {
			target = level;
			method = typeof (levelController).GetMethod (name, flags);
		}
		if (method == null) {
			Console.WriteLine ("no such command: " + name);
			return;
		}
		// Every parameter gets the same argument, converted to its type: "pauseMenu 2" passes the
		// int 2. A method with no parameters ignores the argument. A missing argument reaches a
		// value-type parameter as null, and Convert.ChangeType throws.
		method.Invoke (target, method.GetParameters ().Select (p => Convert.ChangeType (arg, p.ParameterType)).ToArray ());
	}

	/// <summary>
	/// Returns one line of engine and controller state, then every saved value in ordinal key
	/// order; music is blank when no clip is set.
	/// </summary>
	public static string Status ()
	{
		shooterGameController c = controller;
		return $"scene={Application.loadedLevel} state={c.currentState} timeScale={Time.timeScale} quality={QualitySettings.GetQualityLevel ()} volume={AudioListener.volume} music={c.musicSource.clip?.name} fill={c.toFillImage.fillAmount}\nprefs:"
			+ string.Concat (PlayerPrefs.values.Select (p => $" {p.Key}={p.Value}"));
	}

	/// <summary>
	/// Indents two spaces per level, marks objects whose own active flag is off, and quotes any
	/// label text.
	/// </summary>
	static void Show (Transform t, int depth)
	{
		Text text = t.GetComponent<Text> ();
		Console.WriteLine (new string (' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " [off]") + (text ? " \"" + text.text + "\"" : ""));
		foreach (Transform child in t) {
			Show (child, depth + 1);
		}
	}

	// Builds the level's scene; scene 0 is the main menu, which is not part of this code.
	static void Build (int scene)
	{
		// The load that leads here has already destroyed every object, so nothing is left and the
		// run ends.
		if (scene == 0) {
			ended = true;
			return;
		}
		// Everything hangs under one root, so the UI can be reached from the controller through
		// its parent, as "UI/HUD/...".
		GameObject root = new GameObject ("Level");
		GameObject ui = Make (root, "UI");
		shooterGameController c = controller = Make (root, "GameController").AddComponent<shooterGameController> ();
		Label (ui, "HUD/Hint/Text", "Tap to lock on a target");
		Label (ui, "HUD/Hint2/Text", "Tap to change the graphics");
		Label (ui, "InGameMenu/enemiesLeft/EnemiesLeft", "Targets Left ");
		c.joyStickButton = Make (ui, "HUD/joyStickButton");
		c.joyStickButton.AddComponent<Image> ();
		c.minimap = Make (ui, "HUD/minimap");
		// Index 1 is the timer, which the timed flag below and the tests refer to by position.
		c.objectsToBeDisabled = new[] { Make (ui, "HUD/controls"), Make (ui, "HUD/timer"), c.minimap };

		// Panels start hidden. Make sets only the flag of the last object on its path, so objects
		// made later under a hidden panel are active themselves yet inactive in the hierarchy.
		GameObject pause = c.pausePanel = Make (ui, "pausePanel", false);
		string settings = "Image/PauseInnerPanel/PauseSettingsNew/";
		Label (pause, "Image/PauseInnerPanel/Title", "Paused");
		// Each button gets a child Text whose text is the button's own name.
		Buttons (pause, "Image/PauseInnerPanel/", "Resume", "Restart", "Home");
		Buttons (pause, settings, "Sound", "Vibration");
		c.soundOnOff = new[] { Make (pause, settings + "Sound/on"), Make (pause, settings + "Sound/off") };
		c.vibrationControl = new[] { Make (pause, settings + "Vibration/on"), Make (pause, settings + "Vibration/off") };
		c.graphicControlSlider = Make (pause, settings + "GraphicsSlider").AddComponent<Slider> ();
		// The listener ignores the value it is given and calls the controller's method.
		c.graphicControlSlider.onValueChanged.AddListener (value => controller.graphicsControlFunction ());
		Label (pause, settings + "GraphicsSlider/lowText", "Low");
		Label (pause, settings + "GraphicsSlider/medText", "Normal");
		Label (pause, settings + "GraphicsSlider/highText", "High");

		GameObject over = c.gameOverPanel = Make (ui, "gameOverPanel", false);
		Label (over, "GameOverInnerPanel/Title", "Game Over");
		Buttons (over, "GameOverInnerPanel/", "Restart", "Home");
		Label (over, "GameOverInnerPanel/SkipThisLevel/Text", "Skip This Level");
		Label (over, "keepPlayingPanel/Text", "Keep Playing?");
		c.gameOverScoreText = Label (over, "GameOverInnerPanel/gameOverScoreText", "");

		c.levelClearPanel = Make (ui, "levelClearPanel", false);
		c.levelClearScoreText = Label (c.levelClearPanel, "levelClearScoreText", "");
		c.NoInternetConnection = Make (c.levelClearPanel, "NoInternetConnection", false);
		c.CashIncreasedEffect = Make (c.levelClearPanel, "CashIncreasedEffect", false);
		c.levelClearRewardPanel = Make (ui, "levelClearRewardPanel", false);
		// This flag and the level's two flags below are taken from the start words each time a
		// scene is built.
		c.isLevelClearReward = words.Contains ("reward");
		c.loadingPanel = Make (ui, "loadingPanel", false);
		c.toFillImage = Make (c.loadingPanel, "toFillImage").AddComponent<Image> ();
		c.toFillImage.fillAmount = 0;
		c.noInternet = Make (ui, "noInternet", false);
		c.FadeOBJ = Make (ui, "FadeOBJ", false);

		level = Make (root, "levelController").AddComponent<levelController> ();
		level.messagePanel = Make (ui, "messagePanel", false);
		Label (level.messagePanel, "messagePanelImage/Text", "");
		level.isTimeLimited = words.Contains ("timed");
		level.isPractiseMode = words.Contains ("practise");
		// The timer shows only in a timed level.
		c.objectsToBeDisabled [1].SetActive (level.isTimeLimited);

		// Tagged so that FindGameObjectWithTag("Player"), as used in
		// levelController.regeneratePlayer, finds it.
		GameObject player = new GameObject ("Player", typeof (vThirdPersonController)) { tag = "Player" };
		c.swords = new[] { Make (player, "sword0", false), Make (player, "sword1", false), Make (player, "sword2", false) };
		new GameObject ("Inventory") { tag = "Inventory" };
		// One camera object carries both components, and the next two lines take them from it.
		c.CamObj = new GameObject ("CamObj", typeof (PostProcessingBehaviour), typeof (TOD_Camera));
		c.postProcessing = c.CamObj.GetComponent<PostProcessingBehaviour> ();
		c.tod_Camera = c.CamObj.GetComponent<TOD_Camera> ();
		c.skyDorm = new GameObject ("skyDorm");
		c.musicSource = new GameObject ("musicSource", typeof (AudioSource)).GetComponent<AudioSource> ();
		// Named clips let Status and the tests tell which clip is set on musicSource.
		c.backgroundMusic = new AudioClip { name = "backgroundMusic" };
		c.levelClearMusic = new AudioClip { name = "levelClearMusic" };
		c.gameOverMusic = new AudioClip { name = "gameOverMusic" };
		c.isCutscenToPlayAtStart = true;
		c.startCutscene = new[] { new GameObject ("startCutscene", typeof (Cutscene)).GetComponent<Cutscene> () };
		c.isLoad = true;
		c.environmentToLoad = "environment";
		new GameObject ("HudManager", typeof (bl_HudManager));
		new GameObject ("AdsManager", typeof (AdsManager));
	}

	// The object at path below parent, made with the missing ones on the way.
	static GameObject Make (GameObject parent, string path, bool active = true)
	{
		Transform t = parent.transform;
		// Each part of the path is looked up among the current object's children and made when
		// missing. Paths that share a prefix, such as the pause settings, therefore reuse one
		// branch.
		foreach (string part in path.Split ('/')) {
			Transform child = t.Find (part);
			if (child == null) {
				child = new GameObject (part).transform;
				child.parent = t;
			}
			t = child;
		}
		// Only the last object gets the flag: objects made along the way stay active, and calling
		// Make on an existing path switches it back on.
		t.gameObject.SetActive (active);
		return t.gameObject;
	}

	static Text Label (GameObject parent, string path, string text)
	{
		// Returns the Text so Build can keep the score labels on the controller.
		Text label = Make (parent, path).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static void Buttons (GameObject panel, string path, params string[] labels)
	{
		foreach (string label in labels) {
			// The path must end with '/': "Image/PauseInnerPanel/" with "Resume" gives
			// "Image/PauseInnerPanel/Resume/Text".
			Label (panel, path + label + "/Text", label);
		}
	}
}
