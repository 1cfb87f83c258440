/*
 * Counts the GameObjects tagged "car" every frame and, when showGUI is set, draws that count
 * against aiCars.maxCars as black text near the top-left corner.
 */
using UnityEngine;

public class AIContoller : MonoBehaviour {
	[System.Serializable]
	public class AICars{
		public GameObject[] aiCarPerfabs;
		public int maxCars = 8;
		public float minSideLength = 4.5f;
		public float maxSideLength = 5f;
	}
	public AICars aiCars;
	[HideInInspector]
	public int numCars;
	public bool showGUI = true;

	void OnGUI(){
		if (showGUI) {
			GUI.color = Color.black;
			GUI.Label (new Rect (10, 30, 200, 20), "MaxCars: " + numCars + "/" + aiCars.maxCars);
		}
	}

	// Update is called once per frame
	void Update () {

		// Reset each frame so the count covers only the cars present now.
		numCars = 0;
		GameObject[] cars = GameObject.FindGameObjectsWithTag ("car");
		foreach (GameObject car in cars) {
			numCars ++;
		}
	}
}
