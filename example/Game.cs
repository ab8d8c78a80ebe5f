// The start: plays the engine's part for the scripts in src/ (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's host for the scripts: it builds each scene's objects in code, runs frames,
/// fires pending Invoke calls and answers each command with one status line.
/// </summary>
public static class Game {

	/// <summary>
	/// These point at objects of the last scene built. canvas is set by both scenes, levelPanel
	/// only by Menu, and needle and roller only by Gameplay, so Status reads each only in its own
	/// scene.
	/// </summary>
	public static Transform canvas, levelPanel, needle, roller;
	public static Animator wash;

	public static void Main () {
		Load (0);
		string line;
		// hasQuit is checked before the next line is read, so a line that calls Application.Quit
		// is the last one run.
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null) {
			Console.WriteLine (Run (line));
		}
	}

	// Runs one typed line and returns the status line of what the screen shows.
	public static string Run (string line) {
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return Status ();
		if (w [0] == "wait") {
			// The number of frames is the seconds divided by the unscaled frame length, so "wait
			// 5.9" runs 295 frames of 0.02. Game time still grows by the scaled deltaTime, so
			// under a small timeScale the same wait moves Time.time hardly at all.
			for (int n = (int)Math.Round (float.Parse (w [1]) / Time.unscaledDeltaTime); n > 0; n--) Frame ();
		} else if (w [0] == "move") {
			// The first active object tagged Player is moved; if none is active, nothing happens.
			GameObject.FindGameObjectWithTag ("Player")?.transform.position = new Vector3 (float.Parse (w [1]), float.Parse (w [2]), float.Parse (w [3]));
		} else if (w [0] == "key") {
			// The key counts as pressed for exactly one frame, so GetKeyDown is true only in that
			// frame's Update calls.
			Input.keyDown = Enum.Parse<KeyCode> (w [1]);
			Frame ();
			Input.keyDown = null;
		} else {
			// Any other first word is taken as a public method name on the active scripts. Every
			// script that has it gets the call, with the remaining words as arguments, and one
			// frame follows.
			var handlers = Scripts ().Where (s => s.GetType ().GetMethod (w [0]) != null).ToList ();
			if (handlers.Count == 0) Console.WriteLine ("no handler " + w [0]);
			foreach (var s in handlers) Call (s, w [0], w.Skip (1).ToArray ());
			Frame ();
		}
		return Status ();
	}

	/// <summary>
	/// Awake runs on every script before any Start. The script list is taken once, before either
	/// pass, from the objects the scene builder made.
	/// </summary>
	public static void Load (int index) {
		// With two levels, Application.LoadLevel accepts only index 0 or 1.
		Application.levelCount = 2;
		// Clearing the request keeps the Frame that called Load from loading the scene again.
		Application.requestedLevel = -1;
		Application.loadedLevel = index;
		GameObject.all.Clear ();
		MonoBehaviour.invokes.Clear ();
		if (index == 0) Menu (); else Gameplay ();
		var scripts = Scripts ();
		foreach (var s in scripts) Call (s, "Awake");
		foreach (var s in scripts) Call (s, "Start");
	}

	/// <summary>
	/// Each frame runs Update and FixedUpdate per script, then advances game time, then fires due
	/// invokes, and loads a requested scene last. A LoadLevel call therefore lets the current frame
	/// finish in the old scene.
	/// </summary>
	static void Frame () {
		foreach (var s in Scripts ()) {
			Call (s, "Update");
			Call (s, "FixedUpdate");
		}
		Time.time += Time.deltaTime;
		// The invokes are copied first so that fired ones can be removed while looping. An Invoke
		// added by a fired method waits for a later frame.
		foreach (var i in MonoBehaviour.invokes.ToList ().Where (i => i.due <= Time.time)) {
			MonoBehaviour.invokes.Remove (i);
			Call (i.target, i.method);
		}
		if (Application.requestedLevel >= 0) Load (Application.requestedLevel);
	}

	/// <summary>
	/// Scripts on inactive objects, or under an inactive parent, get no calls.
	/// </summary>
	static List<MonoBehaviour> Scripts () {
		return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToList ();
	}

	static void Call (object target, string name, params string[] args) {
		// A target without the method is skipped silently. Otherwise, each parameter takes the
		// word at its position, converted to the parameter's type, so "Fuel 40" passes 40 to the
		// one parameter of Fuel.
		var m = target.GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		m?.Invoke (target, m.GetParameters ().Select ((p, i) => Convert.ChangeType (args [i], p.ParameterType)).ToArray ());
	}

	static GameObject Make (string name, Transform parent = null, bool active = true) {
		var g = new GameObject (name);
		g.SetActive (active);
		if (parent != null) g.transform.SetParent (parent);
		return g;
	}

	static void Menu () {
		canvas = Make ("Canvas").transform;
		var menu = canvas.gameObject.AddComponent<mainMenu> ();
		menu.url_RateUs = "https://example.com/rate-us";
		menu.music_on_off_Sprite = new [] { new Sprite { name = "on" }, new Sprite { name = "off" } };
		menu.MainMenuPanel = Make ("MainMenuPanel", canvas);
		menu.MusicButton = Make ("MusicButton", menu.MainMenuPanel.transform).AddComponent<Button> ();
		menu.MusicButton.gameObject.AddComponent<Image> ();
		menu.LevelsSelectionPanel = Make ("LevelsSelectionPanel", canvas, false);
		menu.QuitPanel = Make ("QuitPanel", canvas, false);
		var levels = canvas.gameObject.AddComponent<LevelSelection> ();
		levels.levelPanel = Make ("levelPanel", menu.LevelsSelectionPanel.transform);
		levelPanel = levels.levelPanel.transform;
		// Eleven level buttons all start locked, so the unlocked count in Status is the number
		// that LevelSelection turns on.
		for (int i = 1; i <= 11; i++) Make ("L" + i, levelPanel).AddComponent<Button> ().interactable = false;
		levels.loadinPanel = Make ("LoadingPanel", canvas, false);
	}

	static void Gameplay () {
		canvas = Make ("Canvas").transform;
		var game = canvas.gameObject.AddComponent<GamePlayDesign> ();
		game.HUD = Make ("HUD", canvas);
		needle = game.fuelNeedle = Make ("FuelNeedle", game.HUD.transform).transform;
		(game.FuelRefillButton = Make ("FuelRefill", game.HUD.transform)).AddComponent<Image> ();
		game.controls = Make ("ControlsButton", Make ("Controls", game.HUD.transform).AddComponent<Animator> ().transform).AddComponent<Button> ();
		var intro = game.InstructionPanelFor1stLevel = Make ("InstructionPanel", canvas, false);
		Make ("Text", intro.transform).AddComponent<Text> ().text = "Drive into the Car Wash";
		Make ("Ok", intro.transform);
		Make ("Icon1", Make ("Icons", intro.transform).transform);
		// Child 2 of the instruction panel is Icons (after Text and Ok), so Icon2 sits hidden
		// beside Icon1.
		Make ("Icon2", intro.transform.GetChild (2), false);
		game.LevelCompletePanel = Make ("CompletePanel", canvas, false);
		game.LevelFailPanel = Make ("FailPanel", canvas, false);
		game.LevelPausePanel = Make ("PausePanel", canvas, false);

		// The car wash: its ray points down over the wash bay at (0, 0, 20).
		wash = Make ("CarWash").AddComponent<Animator> ();
		// This makes SetBool("sideRoller") call this behaviour's enter and exit.
		wash.states ["sideRoller"] = new carWashSideRollerBehavior ();
		roller = Make ("UpperRoller", wash.transform).transform;
		var frame = Make ("RollerFrame", wash.transform).AddComponent<UpperRollerRayCAsting> ();
		frame.transform.position = roller.position = new Vector3 (0, 4, 20);
		frame.transform.forward = new Vector3 (0, -1, 0);
		frame.upperRoller = roller.gameObject;
		frame.upperRollerPrevPosition = Make ("RollerRest", wash.transform).transform;

		// Slot 0 holds the cars and slot 1 the spawn points, in matching order.
		game.Vehicles_and_Pos = new [] { Make ("Vehicles").transform, Make ("SpawnPoints").transform };
		for (int i = 1; i <= 11; i++) {
			var car = Make ("Car" + i, game.Vehicles_and_Pos [0], false);
			// All eleven cars carry the Player tag but start inactive, so tag lookups find
			// whichever one the game activates.
			car.tag = "Player";
			car.AddComponent<SphereCollider> ().radius = 1;
			car.AddComponent<vehicleControll> ().carWash = wash;
			// Spawn i sits at x = 3i, so Car2's spawn point is (6, 0, 0).
			Make ("Spawn" + i, game.Vehicles_and_Pos [1]).transform.position = new Vector3 (3 * i, 0, 0);
		}
	}

	static string Status () {
		var s = $"scene={Application.loadedLevel} ui={string.Join (",", Ui (canvas))} music={PlayerPrefs.GetInt ("music")} levels={PlayerPrefs.GetInt ("levels")} audio={(AudioListener.pause ? "off" : "on")} time={Time.timeScale}";
		if (Application.loadedLevel == 0) {
			return s + " unlocked=" + Enumerable.Range (0, 11).Count (i => levelPanel.GetChild (i).GetComponent<Button> ().interactable);
		}
		var car = GameObject.FindGameObjectWithTag ("Player").transform;
		// The wheel flag wins over the accelerometer flag. With neither flag set, the mode is
		// "buttons".
		var steer = RCC_Settings.instance.useSteeringWheelForSteering ? "wheel" : RCC_Settings.instance.useAccelerometerForSteering ? "tilt" : "buttons";
		return s + $" fuel={RCC_CarControllerV3.fuelValue:0.0} needle={needle.localEulerAngles.z:0.0} steer={steer} car={car.name}@{Xyz (car.position, "0.##")}"
			+ $" wash={string.Join (",", wash.bools.Where (b => b.Value).Select (b => b.Key))} roller={Xyz (roller.position, "0.00")}";
	}

	static string Xyz (Vector3 v, string format) {
		// "0.##" drops trailing zeros (6 prints as "6"), while "0.00" keeps two decimals (4 prints
		// as "4.00").
		return v.x.ToString (format) + "," + v.y.ToString (format) + "," + v.z.ToString (format);
	}

	// The active objects under the Canvas, depth-first, as the status line shows them.
	static IEnumerable<string> Ui (Transform t) {
		for (int i = 0; i < t.childCount; i++) {
			var g = t.GetChild (i).gameObject;
			// An inactive object is skipped along with everything under it.
			if (!g.activeSelf) continue;
			var image = g.GetComponent<Image> ();
			// This passes objects with no Image or an enabled one. An object whose Image is
			// disabled is left out, but its children are still listed.
			if (image?.enabled != false) {
				// The label shows the Text in quotes, else the Image sprite name in parentheses,
				// else the last Animator trigger in brackets.
				yield return g.name + (g.GetComponent<Text> () is Text text ? $"(\"{text.text}\")" : image?.sprite != null ? $"({image.sprite.name})"
					: g.GetComponent<Animator> ()?.trigger is string trigger ? $"[{trigger}]" : "");
			}
			foreach (var n in Ui (g.transform)) yield return n;
		}
	}
}
