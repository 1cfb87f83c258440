using UnityEngine;

public class BikeGUI : MonoBehaviour {

	// BikeCamera enables only the active bike's HUD.
	void OnGUI () {
		BikeControl bikeControl = GetComponent<BikeControl>();
		GUI.Label (new Rect (10, 10, 200, 20), "Speed: " + (int)bikeControl.speed + " Gear: " + bikeControl.currentGear);
	}
}
