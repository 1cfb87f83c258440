using UnityEngine;

public class BikeControl : MonoBehaviour {
	[System.Serializable]
	public class BikeSetting{
		public float shiftPower = 150;
		public float bikePower = 120;
	}
	public BikeSetting bikeSetting;
	// Set by BikeCamera: only the active bike answers the keys.
	public bool activeBike = false;
	public float speed;
	public float curTorque;
	// 0 is reverse.
	public int currentGear = 1;

	void Update () {
		if (!activeBike) return;

		//LeftShift is the nitro
		curTorque = Input.GetKey (KeyCode.LeftShift) ? bikeSetting.shiftPower : bikeSetting.bikePower;

		//From a standstill the arrows choose the gear: up rides forward, down reverses
		float accel = Input.GetAxis ("Vertical");
		if (speed == 0 && accel > 0) currentGear = 1;
		if (speed == 0 && accel < 0) currentGear = 0;

		//The arrow of the gear's way is throttle, the other one brakes
		float throttle = Mathf.Clamp (currentGear == 0 ? -accel : accel, 0, 1);
		speed = Mathf.MoveTowards (speed, throttle * curTorque, curTorque * Time.deltaTime);
	}
}
