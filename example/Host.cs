/*
 * Runs the game as a console program: Main builds the main menu through Start, then reads one
 * command per line from standard input and prints a one-line summary of the screen after each.
 * Scenes are builder methods kept in Engine.scenes, and the menu scene fills every public
 * GameObject, Text, Image and Sprite field of its handler by reflection. While a main menu handler
 * exists, a command calls one of its public methods; otherwise it acts on the player car. A
 * failing command is reported and the frame still runs, so the session goes on.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: builds the scenes in code, runs frames and passes the player's commands to the scripts.
/// </summary>
public static class Host {

	/// <summary>
	/// Created by Gameplay and shared with the pass and crash commands, which move it beside the
	/// car or name it as what was hit.
	/// </summary>
	static GameObject trafficCar;
	/// <summary>
	/// Where the traffic car waits between passes, far from the spawn point at the origin.
	/// </summary>
	static readonly Vector3 away = new Vector3 (0f, 0.75f, 500f);

	static void Main () {
		// Application.Quit, as the quit ad calls it, ends the process instead of leaving the loop
		// waiting on input.
		Application.quitting += () => Environment.Exit (0);
		Console.WriteLine (Start ());
		string line;
		while ((line = Console.ReadLine ()) != null)
			if (line.Trim () != "")
				Console.WriteLine (Execute (line));
	}

	// Builds the main menu and runs its first frame.
	public static string Start () {
		// The build settings.
		Engine.scenes ["MainMenu"] = MainMenu;
		Engine.scenes ["Gameplay"] = Gameplay;
		Engine.Load ("MainMenu");
		Engine.RunFrame ();
		return Screen ();
	}

	static void MainMenu () {
		var menu = new GameObject ("MainMenu").AddComponent<TCS_MenuHandlerMainMenu> ();
		// Each page, button, text and sprite gets an object of its own; the background, entrance menu and coin bar are open.
		foreach (FieldInfo f in typeof (TCS_MenuHandlerMainMenu).GetFields ()) {
			if (f.FieldType == typeof (GameObject)) {
				var page = new GameObject (f.Name);
				page.SetActive (f.Name is "backgroundMenu" or "entranceMenu" or "Bar");
				f.SetValue (menu, page);
			}
			if (f.FieldType == typeof (Text))
				f.SetValue (menu, new GameObject (f.Name).AddComponent<Text> ());
			if (f.FieldType == typeof (Image))
				f.SetValue (menu, new GameObject (f.Name).AddComponent<Image> ());
			if (f.FieldType == typeof (Sprite))
				f.SetValue (menu, new Sprite { name = f.Name });
		}
		menu.spawnTransform = new GameObject ("spawnPoint").transform;
		menu.showroomCamera.AddComponent<TCS_OrbitCamera> ().target = menu.spawnTransform;
		var error = new GameObject ("Error").AddComponent<TCS_Error> ();
		error.errorPanel = new GameObject ("errorPanel");
		error.errorPanel.SetActive (false);
		error.errorText = new GameObject ("errorText").AddComponent<Text> ();
	}

	static void Gameplay () {
		var ground = new GameObject ("Ground");
		ground.transform.position = new Vector3 (0f, -0.5f, 0f);
		ground.AddComponent<BoxCollider> ().size = new Vector3 (1000f, 1f, 1000f);
		var handler = new GameObject ("GameplayHandler").AddComponent<TCS_GameplayHandler> ();
		handler.spawnTransform = new GameObject ("SpawnPoint").transform;
		handler.spawnTransform.position = new Vector3 (0f, 2f, 0f);
		new GameObject ("Viewport").AddComponent<TCS_Viewport> ().pointsText = new GameObject ("PointsText").AddComponent<Text> ();
		trafficCar = new GameObject ("TrafficCar") { layer = LayerMask.NameToLayer ("TrafficCar") };
		trafficCar.AddComponent<BoxCollider> ().size = new Vector3 (2f, 1.5f, 4f);
		trafficCar.transform.position = away;
	}

	// Carries out one command, runs a frame (one more after a scene load) and returns what the screen shows.
	public static string Execute (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string scene = Engine.scene;
		TCS_MenuHandlerMainMenu menu = TCS_MenuHandlerMainMenu.Instance;
		try {
			if (menu)
				Click (menu, words);
			else
				Play (Object.FindObjectOfType<TCS_PlayerHandler> (), words);
		} catch (Exception e) {
			// Invoke wraps a method's exception in another, so the inner one holds the real
			// message.
			Console.WriteLine ("Can't do \"" + line + "\": " + (e.InnerException ?? e).Message);
		}
		Engine.RunFrame ();
		// A scene load happens at the end of a frame and its scripts get Start only in the next,
		// so the second frame lets the new scene run once before it is read.
		if (Engine.scene != scene)
			Engine.RunFrame ();
		return Screen ();
	}

	// As a button's OnClick: the argument as an int, a bool, a string or the name of a page.
	static void Click (TCS_MenuHandlerMainMenu menu, string[] words) {
		MethodInfo method = typeof (TCS_MenuHandlerMainMenu).GetMethod (words [0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		// A GameObject parameter gets the menu field named by the second word; any other is
		// converted from it, so 'SelectMode 1' passes the int 1. An unknown method name throws.
		method.Invoke (menu, method.GetParameters ().Select (p => p.ParameterType == typeof (GameObject) ? typeof (TCS_MenuHandlerMainMenu).GetField (words [1]).GetValue (menu) : Convert.ChangeType (words [1], p.ParameterType)).ToArray ());
	}

	static void Play (TCS_PlayerHandler car, string[] words) {
		switch (words [0]) {
		case "drive":
			// Speed is given in km/h: 100 becomes 100 / 3.6 ≈ 27.8 m/s along z.
			car.GetComponent<Rigidbody> ().velocity = new Vector3 (0f, 0f, float.Parse (words [1]) / 3.6f);
			float seconds = float.Parse (words [2]);
			// At 0.02 s a frame, 2 seconds gives about 99 frames here and one more in Execute; a
			// destroyed car stops the loop early.
			for (float t = Time.deltaTime; t < seconds && car; t += Time.deltaTime)
				Engine.RunFrame ();
			break;
		case "pickup":
			var pickup = new GameObject (words [1]) { tag = words [1] };
			pickup.transform.position = car.transform.position;
			var trigger = pickup.AddComponent<BoxCollider> ();
			trigger.isTrigger = true;
			// No physics finds the overlap, so the trigger is handed straight to the car.
			car.gameObject.SendMessage ("OnTriggerEnter", trigger);
			break;
		case "pass":
			// Beside the car for one frame, gone the next.
			trafficCar.transform.position = car.transform.position + car.transform.right * 1.5f;
			Engine.RunFrame ();
			trafficCar.transform.position = away;
			break;
		case "crash":
			car.gameObject.SendMessage ("OnCollisionEnter", new Collision { relativeVelocity = new Vector3 (0f, 0f, float.Parse (words [1]) / 3.6f), gameObject = trafficCar });
			break;
		default:
			throw new ArgumentException ("unknown command");
		}
	}

	// One line of what the screen shows.
	public static string Screen () {
		TCS_MenuHandlerMainMenu menu = TCS_MenuHandlerMainMenu.Instance;
		if (menu) {
			// Fields ending in Menu must hold GameObjects, or the cast throws.
			IEnumerable<string> open = typeof (TCS_MenuHandlerMainMenu).GetFields ().Where (f => f.Name.EndsWith ("Menu") && ((GameObject)f.GetValue (menu)).activeSelf).Select (f => f.Name);
			string line = "coins " + menu.coinsText.text + " | open " + string.Join (",", open) + " | bar " + (menu.Bar.activeSelf ? "on" : "off");
			if (menu.showroom.activeSelf)
				line += " | car " + menu.vehicleIndex + (menu.selectButton.activeSelf ? " Select" : menu.cantSelectThisVehicle.activeSelf ? " Can't select" : " Buy " + menu.priceText.text);
			line += " | sound " + (menu.soundsOn ? "on" : "off") + " | quality " + QualitySettings.GetQualityLevel ();
			TCS_Error error = TCS_Error.Instance;
			return error.errorPanel.activeSelf ? line + " | error " + error.errorText.text : line;
		}
		var car = Object.FindObjectOfType<TCS_PlayerHandler> ();
		// Without a menu this is the gameplay scene, so the car, gameplay handler and viewport
		// must all exist.
		return $"mode {TCS_GameplayHandler.Instance._gameType} | speed {car.speed:F0} | height {car.transform.position.y:F2} | energy {car.totalEnergy:F1} | coins {car.totalCoins} | over-speed {car.overSpeedCoins} | near misses {car.nearMisses} | combo {car.combo} | points {TCS_Viewport.Instance.pointsText.text}";
	}
}
