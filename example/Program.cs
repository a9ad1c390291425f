// The start: does the host's part of Unity for the game's scripts. It builds the three scenes in
// build order (0 main menu, 1 race, 2 loading) as the saved scenes hold them, loads scene 0, then
// turns each typed line into what Unity's player would deliver: a button click, animation or physics
// event by method name, "wait S" (S seconds of frames), "key Escape", "show" and "quit".
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds only the host's side: the scene builders wire the game's scripts as the saved scenes
/// would, and Run drives them by reflection and by stepping Engine frames. Nothing runs between
/// commands, so game time passes only on "wait" and "key".
/// </summary>
public static class Example
{
	/// <summary>
	/// The loop ends on whichever comes first: a script calling Application.Quit, which sets
	/// Engine.quit, the end of input, or a line reading "quit". Engine.quit is checked before each
	/// read, so a quit raised by one command stops the loop before the next line.
	/// </summary>
	public static void Main()
	{
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") Run(line);
	}

	public static void Start()
	{
		// The array index is the build index, so the order must stay main menu, race, loading. It
		// has to be set before any load, since loading a pending scene calls scenes[index].
		Engine.scenes = new Action[] { MainMenuScene, RaceScene, LoadingScene };
		SceneManager.LoadScene(0);
		// One frame runs here so that scripts get Start and a first Update before any command is
		// read; Engine.Frame builds a pending scene at its head.
		Engine.Frame();
	}

	public static void Run(string line)
	{
		// This yields at most two parts, the command word and the rest, so an argument may hold
		// spaces. Any spaces left at the ends of the rest are trimmed on the next line.
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// With no argument this is null, which makes the parses below throw; the catch turns that
		// into an "Error:" line.
		string arg = words.Length > 1 ? words[1].Trim() : null;
		try {
			if (words[0] == "wait") {
				// The count is seconds over FrameTime, rounded: "wait 1" runs 1 / 0.02 = 50
				// frames, and a wait under half a frame runs none. Frames are counted unscaled, so
				// with Time.timeScale at 0 the frames still run while scaled time, and with it
				// WaitForSeconds, stands still.
				for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0; i--) Engine.Frame();
			} else if (words[0] == "key") {
				// The name must match a KeyCode; Escape is the only one defined, and an unknown
				// name throws. Press only queues the key, and the Frame that follows moves it into
				// the set that Input.GetKeyDown reads, for that one frame.
				Engine.Press(Enum.Parse<KeyCode>(arg));
				Engine.Frame();
			} else if (words[0] == "show") {
				// Only active roots are listed, in creation order; Show prunes inactive children
				// below them.
				foreach (GameObject root in GameObject.FindObjectsOfType<GameObject>().Where(o => o.transform.parent == null)) Show(root.transform, "");
			} else if (!Call(words[0], arg)) {
				Console.WriteLine("Unknown command or object: " + words[0]);
			}
		} catch (Exception e) {
			// Methods invoked through reflection throw TargetInvocationException, so the inner
			// exception carries the script's own message. This covers calls made directly by Call,
			// which has no catch of its own, unlike Engine.Invoke.
			Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
		}
	}

	/// <summary>
	/// "Method" or "Object.Method": calls that method on the first active component (of the named
	/// object) that has it. A trigger event doesn't reach an object whose collider is off.
	/// </summary>
	static bool Call(string command, string arg)
	{
		// The object name ends at the last dot, so "A.B.Fall" means method Fall on an object named
		// "A.B". With no dot, dot is -1 and the whole command is the method name.
		int dot = command.LastIndexOf('.');
		string objectName = dot < 0 ? null : command.Substring(0, dot), methodName = command.Substring(dot + 1);
		// Only objects active in the hierarchy are searched, in creation order, with each object's
		// behaviours in the order they were added. When several objects share the name, the first
		// one found that has the method receives the call.
		foreach (GameObject target in GameObject.FindObjectsOfType<GameObject>().Where(o => objectName == null || o.name == objectName))
			foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>()) {
				// Methods with more than one parameter are passed over; among overloads, the first
				// that reflection returns is used.
				MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				if (method == null) continue;
				Collider collider = target.GetComponent<Collider>();
				// The check looks only at the object holding the method. The command still counts
				// as known, so no "Unknown command" line follows.
				if (methodName.StartsWith("OnTrigger") && collider != null && !collider.enabled)
					Console.WriteLine(target.name + "'s collider is off");
				else
					method.Invoke(component, method.GetParameters().Select(p => Argument(p.ParameterType, arg)).ToArray());
				// Only one component is ever called, even if others also have the method.
				return true;
			}
		return false;
	}

	/// <summary>A number, or an active object's name: that object, or its component of the parameter's type.</summary>
	static object Argument(Type type, string arg)
	{
		// A missing or non-numeric argument throws here, and the command ends with an error line.
		if (type == typeof(int)) return int.Parse(arg);
		if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
		// Only active objects can be passed, matched by exact name, first in creation order.
		GameObject named = GameObject.Find(arg);
		if (named == null) throw new ArgumentException("no active object " + arg);
		// An object without a component of that type yields null, and the method receives null as
		// its argument.
		return type == typeof(GameObject) ? named : named.GetComponent(type);
	}

	static void Show(Transform shown, string indent)
	{
		// Checking activeSelf at each level is enough: an inactive object is skipped together with
		// all its children, so only what is active in the hierarchy is printed.
		if (!shown.gameObject.activeSelf) return;
		Text text = shown.GetComponent<Text>();
		// A Text's string follows a colon only while the component is enabled, as in "LoadingText:
		// Loading...".
		Console.WriteLine(indent + shown.name + (text != null && text.enabled ? ": " + text.text : ""));
		for (int i = 0; i < shown.childCount; i++) Show(shown.GetChild(i), indent + "  ");
	}

	/// <summary>
	/// Objects built during a scene load get no Awake or OnEnable here, since Engine.Sync returns
	/// early while building. Fields set after AddComponent are therefore in place when Awake runs
	/// once the build is done.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject made = new GameObject(name, components);
		made.transform.SetParent(parent);
		return made;
	}

	/// <summary>
	/// Deactivating during the build fires no OnDisable; the object simply starts inactive, and its
	/// behaviours wake only when something activates it.
	/// </summary>
	static GameObject Hidden(GameObject made)
	{
		made.SetActive(false);
		return made;
	}

	static Text Label(string name, Transform parent, string text, params Type[] components)
	{
		// Text is added after any extra types, and GetComponent<Text> returns it.
		Text label = Make(name, parent, components.Append(typeof(Text)).ToArray()).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject Dialog(string name, Transform parent)
	{
		// Listing RectTransform makes it the object's transform, as on a UI element; every dialog
		// starts hidden.
		return Hidden(Make(name, parent, typeof(RectTransform), typeof(DialogAnimation)));
	}

	/// <summary>Five rider models, each with its stunt pedal as second child; all off until a controller picks one.</summary>
	static Transform Riders(Transform parent)
	{
		Transform riders = Make("Riders", parent).transform;
		for (int i = 0; i < GameContants.Total_Characters; i++) {
			Transform rider = Hidden(Make("Rider" + i, riders)).transform;
			Make("Body", rider);
			Make("StuntPedal", rider);
		}
		return riders;
	}

	/// <summary>Scene 0: MainMenus with its panels (main menu, level selection, mode selection) and ten level buttons; SoundManager; AdsManager.</summary>
	static void MainMenuScene()
	{
		GameObject menus = Make("MainMenus", null);
		GameObject mainMenu = Make("MainMenu", menus.transform);
		GameObject levelSelection = Hidden(Make("LevelSelection", menus.transform));
		GameObject modeSelection = Hidden(Make("ModeSelection", menus.transform));
		Transform levels = Make("Levels", levelSelection.transform).transform;
		for (int i = 0; i < GameContants.Total_Levels; i++) {
			Transform button = Make("Level" + (i + 1), levels).transform;
			Label("Label", button, "" + (i + 1));
			Transform markers = Make("Markers", button, typeof(Image)).transform;
			// Each level gets three slots, Slot1 to Slot3 under Markers, and each slot holds one
			// hidden Marker.
			for (int j = 1; j <= 3; j++) Hidden(Make("Marker", Make("Slot" + j, markers).transform));
			Make("Lock", button);
		}
		MainMenus script = menus.AddComponent<MainMenus>();
		script.mainMenu = mainMenu;
		script.modeSelection = modeSelection;
		script.levelSelectionMenu = levelSelection;
		script.levels = levels;

		GameObject sound = Make("SoundManager", null);
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		// Both AudioSources sit on the same object: the first added becomes musicSource, the
		// second soundSource.
		soundManager.musicSource = sound.AddComponent<AudioSource>();
		soundManager.soundSource = sound.AddComponent<AudioSource>();
		// Blank placeholder clips with names.
		soundManager.musicClips = new[] { "MenuMusic", "RaceMusic", "CutSceneMusic" }.Select(n => new AudioClip { name = n }).ToArray();
		// Positions in both arrays are the clip IDs that PlayMusic and PlaySound index, so
		// reordering the names changes which clip a script's ID plays.
		soundManager.soundClips = new[] { "Click", "Fail", "Complete", "Sound3", "Sound4", "TypingTick" }.Select(n => new AudioClip { name = n }).ToArray();
		Make("AdsManager", null, typeof(AdsManager));
	}

	/// <summary>Scene 1: the HUD, the player's bike, two opponents, the level loader, the finish line, the cut scene, a deer and the environment.</summary>
	static void RaceScene()
	{
		GameObject hudObject = Make("HUD", null, typeof(RectTransform));
		Transform canvas = hudObject.transform;
		// The tag lets scripts find the HUD with FindGameObjectWithTag, which matches only active
		// objects.
		hudObject.tag = "HUD";
		// Screen is fixed at 1280 by 720, so the canvas sits at (640, 360, 0).
		canvas.localPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		HUD hud = hudObject.AddComponent<HUD>();
		// The player's controller sits on the HUD object itself, beside the HUD script, while each
		// opponent's controller is on that opponent's root.
		MyCycleController player = hudObject.AddComponent<MyCycleController>();
		player.isPlayerController = true;
		player.speedTxt = Label("SpeedText", canvas, "");
		hud.dialogPanel = Hidden(Make("DialogPanel", canvas));
		hud.levelObjectiveDialog = Dialog("ObjectiveDialog", canvas);
		hud.objectiveTxt = Label("ObjectiveText", hud.levelObjectiveDialog.transform, "");
		hud.levelPausedDialog = Dialog("PausedDialog", canvas);
		hud.levelFailedDialog = Dialog("FailedDialog", canvas);
		hud.levelCompleteDialog = Dialog("CompleteDialog", canvas);
		hud.nextBtn = Make("NextButton", hud.levelCompleteDialog.transform);
		hud.skipBtn = Make("SkipButton", hud.levelCompleteDialog.transform);
		hud.rateUSDialog = Dialog("RateUsDialog", canvas);
		hud.rateUsTxt = Label("RateUsText", hud.rateUSDialog.transform, "");
		hud.startCounterDialog = Hidden(Make("StartCounterDialog", canvas));
		hud.startCouterTxt = Label("CounterText", hud.startCounterDialog.transform, "", typeof(Animator));
		hud.startCouterTxt.GetComponent<Animator>().enabled = false;
		GameObject controls = Make("Controls", canvas);
		foreach (string button in new[] { "Accelerate", "Brake", "Left", "Right", "ResetButton", "Pause" }) Make(button, controls.transform, typeof(Image));
		hud.userControls = new[] { controls, Make("Stunts", canvas) };

		GameObject bike = Make("PlayerBike", null, typeof(BoxCollider), typeof(BicycleCode));
		bike.tag = "Player";
		// Player and bike are linked both ways: BicycleCode reads the controller's inputs and
		// writes its speed, and the controller holds the bike object.
		bike.GetComponent<BicycleCode>().controller = player;
		player.bicCycleCode = bike;
		player.mPlayers = Riders(bike.transform);
		// Opponents stand at x 3 and 6. Their splineMove is off, so they stay put until a script
		// enables it, since Update runs only on live behaviours.
		for (int i = 1; i <= 2; i++) {
			GameObject opponent = Make("Opponent" + i, null, typeof(BoxCollider), typeof(SWS.splineMove));
			opponent.tag = "opponent";
			opponent.transform.localPosition = new Vector3(3 * i, 0, 0);
			opponent.GetComponent<SWS.splineMove>().enabled = false;
			MyCycleController rider = opponent.AddComponent<MyCycleController>();
			// Unlike the player, an opponent's BicycleCode is on a child named "Bike".
			rider.bicCycleCode = Make("Bike", opponent.transform, typeof(BicycleCode));
			rider.bicCycleCode.GetComponent<BicycleCode>().controller = rider;
			rider.mPlayers = Riders(opponent.transform);
		}

		LevelLoader loader = Make("LevelLoader", null, typeof(LevelLoader)).GetComponent<LevelLoader>();
		loader.currentVehicle = bike.transform;
		loader.vehiclePositions = Make("SpawnPoints", loader.transform).transform;
		// Level objects sit under a hidden parent, so none of them is active in the hierarchy and
		// none of their behaviours wakes.
		Transform prefabs = Hidden(Make("Prefabs", loader.transform)).transform;
		for (int i = 0; i < GameContants.Total_Levels; i++) {
			Transform spawn = Make("SpawnPoint" + i, loader.vehiclePositions).transform;
			// SpawnPoint i stands at z = 100 × i, turned 10 × i degrees: SpawnPoint3 is at z 300,
			// facing 30 degrees.
			spawn.localPosition = new Vector3(0, 0, 100 * i);
			spawn.localEulerAngles = new Vector3(0, 10 * i, 0);
			loader.levelsArray[i] = Make("Level" + i, prefabs).transform;
			Make("Track", loader.levelsArray[i]);
		}

		GameObject finish = Make("FinishLine", null, typeof(BoxCollider), typeof(FinishLineController));
		finish.transform.localPosition = new Vector3(0, 0, 1000);
		finish.GetComponent<FinishLineController>().effects = Make("Effects", finish.transform);

		GameObject cutSceneObject = Make("CutScene", null, typeof(Animator), typeof(CutSceneController));
		cutSceneObject.GetComponent<Animator>().enabled = false;
		CutSceneController cutScene = cutSceneObject.GetComponent<CutSceneController>();
		cutScene.mHUD = hud;
		cutScene.otherControls = hud.userControls;
		// The odd levels have a cut scene; the even ones have none.
		for (int i = 1; i < GameContants.Total_Levels; i += 2) cutScene.cutScenes[i] = Make("CutScene" + i, cutSceneObject.transform);
		cutScene.cutSceneDialog = Hidden(Make("CutSceneDialog", cutSceneObject.transform, typeof(RectTransform), typeof(Animator)));
		cutScene.cutSceneDialog.GetComponent<Animator>().enabled = false;
		cutScene.cutSceneTxt = Label("Caption", cutScene.cutSceneDialog.transform, "");
		cutScene.skipBtn = Hidden(Make("CutSceneSkip", cutSceneObject.transform));

		// The deer starts 20 units along x, and its destination stands 20 along z.
		Make("Deer", null, typeof(Animator), typeof(DeerController)).transform.localPosition = new Vector3(20, 0, 0);
		GameObject destination = Make("DeerDestination", null);
		destination.tag = "DeerDestination";
		destination.transform.localPosition = new Vector3(0, 0, 20);

		EnvironmentController environment = Make("EnvironmentController", null, typeof(EnvironmentController)).GetComponent<EnvironmentController>();
		environment.parts = new Transform[3];
		// The three environment parts stand at z 0, 300 and 600.
		for (int i = 0; i < 3; i++) {
			environment.parts[i] = Make("Part" + i, environment.transform).transform;
			environment.parts[i].localPosition = new Vector3(0, 0, 300 * i);
		}
	}

	/// <summary>Scene 2: Loading and its label.</summary>
	static void LoadingScene()
	{
		GameObject loading = Make("Loading", null);
		// The label becomes the Loading script's mStart field.
		loading.AddComponent<Loading>().mStart = Label("LoadingText", loading.transform, "Loading...");
	}
}
