// Plays Unity's part and no more: lays out the scene that the game's scene file would hold, runs a
// frame for each typed line, and turns its words into held keys and canvas button clicks.
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	static int frame;

	public static void Load () {
		GameObject.scene.Clear();
		Transform[] bikes = new Transform[3];
		for (int i = 0; i < 3; i++) {
			GameObject bike = new GameObject("Motorbike" + (i + 1));
			bike.transform.position = new Vector3(i * 5, 0, 0);
			bike.AddComponent<BikeControl>();
			bike.AddComponent<BikeGUI>();
			GameObject components = new GameObject("Components");
			components.transform.parent = bike.transform;
			for (int v = 1; v <= 3; v++) {
				GameObject view = new GameObject("View-" + v);
				view.transform.parent = components.transform;
				view.transform.position = bike.transform.position + new Vector3(v - 2, 1 + v, 3 - 2 * v);
				view.transform.eulerAngles = new Vector3(10, 150 * v, 0);
			}
			bikes[i] = bike.transform;
		}
		// Behind Motorbike2 only, on layer 8.
		GameObject wall = new GameObject("Wall");
		wall.layer = 8;
		wall.transform.position = new Vector3(5, 5, -3);
		wall.AddComponent<Collider>().size = new Vector3(2, 4, 1);

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<MotionBlur>();
		BikeCamera bikeCamera = mainCamera.AddComponent<BikeCamera>();
		bikeCamera.targetRace = bikes[0];
		bikeCamera.targetCross = bikes[1];
		bikeCamera.targetChopper = bikes[2];
		bikeCamera.lineOfSightMask = 1 << 8;

		new GameObject("AI").AddComponent<AIContoller>();
		for (int i = 1; i <= 3; i++) {
			GameObject car = new GameObject("Car" + i);
			car.tag = "car";
			car.SetActive(i != 3);
		}
	}

	// Runs one typed line as a frame and gives its state line, or null once the menu scene is asked for.
	public static string Frame (string line) {
		Transform mainCamera = GameObject.Find("Main Camera").transform;
		BikeCamera bikeCamera = mainCamera.GetComponent<BikeCamera>();
		string[] buttons = { "Camera", "Restart", "Quit", "Motor" };
		Action[] clicks = { bikeCamera.ButtonGUIGameCamera, bikeCamera.ButtonGUIGameRestart, bikeCamera.ButtonGUIGameQuit, bikeCamera.ButtonMotorChange };
		Action events = () => {};
		foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			int button = Array.IndexOf(buttons, word);
			if (button >= 0) events += clicks[button];
			else if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key)) Input.keys.Add(key);
			else Console.WriteLine("unknown word skipped: " + word);
		}
		Application.Frame(events);

		BikeControl bike = UnityEngine.Object.FindObjectsOfType<BikeControl>().First(b => b.activeBike);
		string state = string.Format("frame {0}: {1} camera {2} yaw {3:F1} fov {4:F1} blur {5:F2} speed {6:F1} gear {7}", ++frame, bike.gameObject.name,
			mainCamera.position, mainCamera.eulerAngles.y, mainCamera.camera.fieldOfView, mainCamera.GetComponent<MotionBlur>().blurAmount, bike.speed, bike.currentGear);
		object level = Application.requestedLevel;
		Application.requestedLevel = null;
		if ("Start".Equals(level)) {
			Console.WriteLine(state + "\nLoadLevel(\"Start\"): the menu scene is not part of this project; the run ends.");
			return null;
		}
		if (level != null) Load();
		return state;
	}

	static void Main (string[] args) {
		// As the game's menu does before it loads this scene.
		if (args.Length > 0) PlayerPrefs.SetInt("MotorChoosed", int.Parse(args[0]));
		Load();
		string line, state;
		while ((line = Console.ReadLine()) != null && (state = Frame(line)) != null) Console.WriteLine(state);
	}
}
