/*
 * Drives the scene camera for whichever of three motorbikes is active, and moves control, GUI and
 * camera views between them. Start reads the stored bike choice, turns on that bike's BikeControl
 * and BikeGUI while turning off the other two, and fills cameraSwitchView with its three fixed
 * view transforms; ButtonMotorChange repeats the same setup for the next bike at runtime. Each
 * Update reads the target's BikeControl to set field of view and motion blur, then either chases
 * the bike from behind or moves to a fixed view chosen by the Switch counter. Button handlers and
 * OnGUI key checks reload the scene or load "Start".
 */
using UnityEngine;

public class BikeCamera : MonoBehaviour {
	/// <summary>
	/// Smooth time in seconds passed to SmoothDampAngle; larger values make the chase camera swing
	/// round more slowly.
	/// </summary>
	public float smooth = 0.3f;
	public Transform targetRace;
	public Transform targetCross;
	public Transform targetChopper;
	/// <summary>
	/// Bike the camera follows; set by Start and ButtonMotorChange, and read every Update for
	/// speed, gear and torque.
	/// </summary>
	Transform target;
	/// <summary>
	/// Three fixed views of the active bike, indexed by Switch-1 while Switch is 1 to 3.
	/// </summary>
	Transform[] cameraSwitchView;
	
	/// <summary>
	/// Longest distance the chase camera sits back from its pivot; the raycast in AdjustLineOfSight
	/// can shorten it.
	/// </summary>
	public float distance = 5.0f;
	/// <summary>
	/// Vertical offset of the pivot above the bike's origin, from which the camera is placed.
	/// </summary>
	public float haight = 5.0f;
	/// <summary>
	/// Fixed pitch in degrees for the chase camera.
	/// </summary>
	public float Angle = 20.0f;
	
	public GUISkin GUISkin;
	
	/// <summary>
	/// Angular velocity kept between frames by SmoothDampAngle through its ref parameter.
	/// </summary>
	float yVelocity = 0.0F;
	float xVelocity = 0.0F;
	
	/// <summary>
	/// 0 means chase mode; 1, 2 and 3 select a fixed view.
	/// </summary>
	int Switch = 0;
	/// <summary>
	/// Added to the bike's yaw: 0 looks from behind, 180 from in front when reversing.
	/// </summary>
	float backAngle = 0;
	/// <summary>
	/// Layers the line-of-sight ray can hit; with the default of 0 no layer is tested and the
	/// camera always stays at full distance.
	/// </summary>
	public LayerMask lineOfSightMask = 0;
	
	Transform cameraSwitchView1Race;
	Transform cameraSwitchView2Race;
	Transform cameraSwitchView3Race;
	
	Transform cameraSwitchView1Cross;
	Transform cameraSwitchView2Cross;
	Transform cameraSwitchView3Cross;
		
	Transform cameraSwitchView1Chopper;
	Transform cameraSwitchView2Chopper;
	Transform cameraSwitchView3Chopper;
		
	static GameObject ButtonCamera;
	static GameObject ButtonRestart;
	static GameObject ButtonQuit;
	
	/// <summary>
	/// Raised by the camera UI button and cleared in Update once the view has advanced.
	/// </summary>
	bool cameraButtonClicked = false;
	
	/// <summary>
	/// Bike number 1, 2 or 3; Start may also see other stored values.
	/// </summary>
	int motorChoosed;
	
	
	/// <summary>
	/// Runs once before the first Update, so target and cameraSwitchView are set before Update
	/// reads them.
	/// </summary>
	void Start () {
		
		// Asks Unity to release assets that nothing in the loaded scene still refers to.
		Resources.UnloadUnusedAssets();
		
		// Defaults to 1 (the race bike) when no choice has been stored.
		motorChoosed = PlayerPrefs.GetInt("MotorChoosed", 1);
		
		// All nine view transforms are looked up whatever the choice; each path must exist, since
		// Find returns null and the .transform access then throws.
		cameraSwitchView = new Transform[3];
		
		//getting camera views:
		cameraSwitchView1Race 	= GameObject.Find ("Motorbike1/Components/View-1").transform;
		cameraSwitchView2Race	= GameObject.Find ("Motorbike1/Components/View-2").transform;
		cameraSwitchView3Race 	= GameObject.Find ("Motorbike1/Components/View-3").transform;
		
		cameraSwitchView1Cross 	= GameObject.Find ("Motorbike2/Components/View-1").transform;
		cameraSwitchView2Cross	= GameObject.Find ("Motorbike2/Components/View-2").transform;
		cameraSwitchView3Cross 	= GameObject.Find ("Motorbike2/Components/View-3").transform;
		
		cameraSwitchView1Chopper 	= GameObject.Find ("Motorbike3/Components/View-1").transform;
		cameraSwitchView2Chopper	= GameObject.Find ("Motorbike3/Components/View-2").transform;
		cameraSwitchView3Chopper 	= GameObject.Find ("Motorbike3/Components/View-3").transform;
		
		//Setup control, bike and race too
		if(motorChoosed==1){
			// In each branch exactly one bike gets activeBike true and its GUI enabled, the other
			// two are switched off, and its three views fill the array.
			target = targetRace;
			//Control script:
			BikeControl bikeControlRace = targetRace.GetComponent<BikeControl>();
			bikeControlRace.activeBike = true;
			
			//Bike GUI:
			BikeGUI bikeGUIRace = targetRace.GetComponent<BikeGUI>();
			bikeGUIRace.enabled = true;
			
			//Just disabeling other bikes:
			//cross:
			BikeControl bikeControlCross = targetCross.GetComponent<BikeControl>();
			bikeControlCross.activeBike = false;
			//GUI
			BikeGUI bikeGUICross = targetCross.GetComponent<BikeGUI>();
			bikeGUICross.enabled = false;
			
			//Chopper:
			BikeControl bikeControlChopper = targetChopper.GetComponent<BikeControl>();
			bikeControlChopper.activeBike = false;
			//GUI
			BikeGUI bikeGUIChopper = targetChopper.GetComponent<BikeGUI>();
			bikeGUIChopper.enabled = false;
			
			//Collecting Camera Views
			cameraSwitchView[0]	= cameraSwitchView1Race;	
			cameraSwitchView[1]	= cameraSwitchView2Race;	
			cameraSwitchView[2]	= cameraSwitchView3Race;	
			
		}else if(motorChoosed==2){
			
			target = targetCross;
			//Control script:
			
			//Race:
			BikeControl bikeControlRace = targetRace.GetComponent<BikeControl>();
			bikeControlRace.activeBike = false;
			
			//Bike GUI:
			BikeGUI bikeGUIRace = targetRace.GetComponent<BikeGUI>();
			bikeGUIRace.enabled = false;
			
			//Control script:
			//cross:
			BikeControl bikeControlCross = targetCross.GetComponent<BikeControl>();
			bikeControlCross.activeBike = true;
			//GUI
			BikeGUI bikeGUICross = targetCross.GetComponent<BikeGUI>();
			bikeGUICross.enabled = true;
			
			//Chopper
			BikeControl bikeControlChopper = targetChopper.GetComponent<BikeControl>();
			bikeControlChopper.activeBike = false;
			//GUI
			BikeGUI bikeGUIChopper = targetChopper.GetComponent<BikeGUI>();
			bikeGUIChopper.enabled = false;
			
			//Collecting Camera Views
			cameraSwitchView[0]	= cameraSwitchView1Cross;
			cameraSwitchView[1]	= cameraSwitchView2Cross;	
			cameraSwitchView[2]	= cameraSwitchView3Cross;	
		}else if(motorChoosed==3){
			
			target = targetChopper;
			//Control script:
			
			//Race:
			BikeControl bikeControlRace = targetRace.GetComponent<BikeControl>();
			bikeControlRace.activeBike = false;
			//GUI
			BikeGUI bikeGUIRace = targetRace.GetComponent<BikeGUI>();
			bikeGUIRace.enabled = false;
			
			//cross:
			BikeControl bikeControlCross = targetCross.GetComponent<BikeControl>();
			bikeControlCross.activeBike = false;
			//GUI
			BikeGUI bikeGUICross = targetCross.GetComponent<BikeGUI>();
			bikeGUICross.enabled = false;
			
			//Chopper:
			BikeControl bikeControlChopper = targetChopper.GetComponent<BikeControl>();
			bikeControlChopper.activeBike = true;
			//GUI
			BikeGUI bikeGUIChopper = targetChopper.GetComponent<BikeGUI>();
			bikeGUIChopper.enabled = true;
			
			//Collecting Camera Views
			cameraSwitchView[0]	= cameraSwitchView1Chopper;
			cameraSwitchView[1]	= cameraSwitchView2Chopper;	
			cameraSwitchView[2]	= cameraSwitchView3Chopper;	
		}
		else{
			
			// Any stored value other than 1, 2 or 3 sets up the race bike, but motorChoosed keeps
			// the odd value.
			target = targetRace;
			//Control script:
			BikeControl bikeControlRace = targetRace.GetComponent<BikeControl>();
			bikeControlRace.activeBike = true;
			//GUI
			BikeGUI bikeGUIRace = targetRace.GetComponent<BikeGUI>();
			bikeGUIRace.enabled = true;
			
			
			//cross:
			BikeControl bikeControlCross = targetCross.GetComponent<BikeControl>();
			bikeControlCross.activeBike = false;
			//GUI
			BikeGUI bikeGUICross = targetCross.GetComponent<BikeGUI>();
			bikeGUICross.enabled = false;
				
			//Chopper:
			BikeControl bikeControlChopper = targetChopper.GetComponent<BikeControl>();
			bikeControlChopper.activeBike = false;
			//GUI
			BikeGUI bikeGUIChopper = targetChopper.GetComponent<BikeGUI>();
			bikeGUIChopper.enabled = false;
			
			//Collecting Camera Views
			cameraSwitchView[0]	= cameraSwitchView1Race;	
			cameraSwitchView[1]	= cameraSwitchView2Race;	
			cameraSwitchView[2]	= cameraSwitchView3Race;	
		}
		
		// Buttons are looked up by absolute path under the canvas; a missing one leaves its field
		// null.
		ButtonCamera 	= GameObject.Find ("/CanvasMotor/ButtonGameMenu/Button 6");
		ButtonRestart 	= GameObject.Find ("/CanvasMotor/ButtonGameMenu/Button 7");
		ButtonQuit 		= GameObject.Find("/CanvasMotor/ButtonGameMenu/Button 8");
	}
	
	/// <summary>
	/// Loads the scene named "Start", the same as the Q key in OnGUI.
	/// </summary>
	public void ButtonGUIGameQuit(){
		Application.LoadLevel ("Start");
	}
	
	public void ButtonGUIGameCamera(){
		// The click only raises a flag. Update consumes it together with the C key.
		cameraButtonClicked = true;
	}
	
	/// <summary>
	/// Reloads the current scene, the same as the R key in OnGUI.
	/// </summary>
	public void ButtonGUIGameRestart(){
		Application.LoadLevel (Application.loadedLevel);
	}
	
	
	/// <summary>
	/// Steps to the next bike and repeats Start's setup for it. Switch is not reset, so a fixed
	/// view stays selected, now showing the new bike's view with the same index.
	/// </summary>
	public void ButtonMotorChange(){
		motorChoosed ++;
		// Wraps the cycle: 3 becomes 4 and is reset to 1, so presses go 1, 2, 3, 1.
		if(motorChoosed == 4) motorChoosed = 1;
		switch(motorChoosed)
		{
		
		case 1:
			target = targetRace;
			//Control script:
			BikeControl bikeControlRace = targetRace.GetComponent<BikeControl>();
			bikeControlRace.activeBike = true;
			
			//Bike GUI:
			BikeGUI bikeGUIRace = targetRace.GetComponent<BikeGUI>();
			bikeGUIRace.enabled = true;
			
			//Just disabeling other bikes:
			//cross:
			BikeControl bikeControlCross = targetCross.GetComponent<BikeControl>();
			bikeControlCross.activeBike = false;
			//GUI
			BikeGUI bikeGUICross = targetCross.GetComponent<BikeGUI>();
			bikeGUICross.enabled = false;
			
			//Chopper:
			BikeControl bikeControlChopper = targetChopper.GetComponent<BikeControl>();
			bikeControlChopper.activeBike = false;
			//GUI
			BikeGUI bikeGUIChopper = targetChopper.GetComponent<BikeGUI>();
			bikeGUIChopper.enabled = false;
			
			//Collecting Camera Views
			cameraSwitchView[0]	= cameraSwitchView1Race;	
			cameraSwitchView[1]	= cameraSwitchView2Race;	
			cameraSwitchView[2]	= cameraSwitchView3Race;	
		break;
		
		case 2:
	
					target = targetCross;
			//Control script:
			
			//Race:
			BikeControl bikeControlRacec = targetRace.GetComponent<BikeControl>();
			bikeControlRacec.activeBike = false;
			
			//Bike GUI:
			BikeGUI bikeGUIRacec = targetRace.GetComponent<BikeGUI>();
			bikeGUIRacec.enabled = false;
			
			//Control script:
			//cross:
			BikeControl bikeControlCrossc = targetCross.GetComponent<BikeControl>();
			bikeControlCrossc.activeBike = true;
			//GUI
			BikeGUI bikeGUICrossc = targetCross.GetComponent<BikeGUI>();
			bikeGUICrossc.enabled = true;
			
			//Chopper
			BikeControl bikeControlChopperc = targetChopper.GetComponent<BikeControl>();
			bikeControlChopperc.activeBike = false;
			//GUI
			BikeGUI bikeGUIChopperc = targetChopper.GetComponent<BikeGUI>();
			bikeGUIChopperc.enabled = false;
			
			//Collecting Camera Views
			cameraSwitchView[0]	= cameraSwitchView1Cross;
			cameraSwitchView[1]	= cameraSwitchView2Cross;	
			cameraSwitchView[2]	= cameraSwitchView3Cross;	
		break;
		case 3:
		
				target = targetChopper;
			//Control script:
			
			//Race:
			BikeControl bikeControlRacex = targetRace.GetComponent<BikeControl>();
			bikeControlRacex.activeBike = false;
			//GUI
			BikeGUI bikeGUIRacex = targetRace.GetComponent<BikeGUI>();
			bikeGUIRacex.enabled = false;
			
			//cross:
			BikeControl bikeControlCrossx = targetCross.GetComponent<BikeControl>();
			bikeControlCrossx.activeBike = false;
			//GUI
			BikeGUI bikeGUICrossx = targetCross.GetComponent<BikeGUI>();
			bikeGUICrossx.enabled = false;
			
			//Chopper:
			BikeControl bikeControlChopperx = targetChopper.GetComponent<BikeControl>();
			bikeControlChopperx.activeBike = true;
			//GUI
			BikeGUI bikeGUIChopperx = targetChopper.GetComponent<BikeGUI>();
			bikeGUIChopperx.enabled = true;
			
			//Collecting Camera Views
			cameraSwitchView[0]	= cameraSwitchView1Chopper;
			cameraSwitchView[1]	= cameraSwitchView2Chopper;	
			cameraSwitchView[2]	= cameraSwitchView3Chopper;	
		break;	
			
		}
	}
	
	
	
	

	/// <summary>
	/// Runs every frame: sets field of view and blur from the bike's state, handles view switching,
	/// then places the camera.
	/// </summary>
	void Update () {

		// Looked up each frame, so a target change made by ButtonMotorChange takes effect on the
		// next Update.
		BikeControl bikeControl = target.GetComponent<BikeControl>();

		
		//Adjust the value of the field of view (FOV) in the camera based on the speed of the bike
		camera.fieldOfView = Mathf.Clamp(bikeControl.speed/10 + 60, 55, 80);
		
		
		
		//Adjust the blur depend of nitro
		if(bikeControl.curTorque == bikeControl.bikeSetting.shiftPower){
			// Blur eases toward 0.8 while torque equals the bike's shiftPower; at 60 fps the
			// factor is about 0.083, closing roughly 8% of the gap each frame.
			GetComponent<MotionBlur>().blurAmount = Mathf.Lerp(GetComponent<MotionBlur>().blurAmount, 0.8f, Time.deltaTime*5);
		}else{
			// Otherwise blur fades toward 0 five times more slowly.
			GetComponent<MotionBlur>().blurAmount = Mathf.Lerp(GetComponent<MotionBlur>().blurAmount, 0, Time.deltaTime*1);
		}
	
		
		//Use key “C” to switch between record camera
		if( Input.GetKeyDown( KeyCode.C) || cameraButtonClicked)
		{
			// With three views Switch runs 0, 1, 2, 3, and the next press gives 4, which is
			// greater than 3 and resets it to 0.
			Switch ++;
			if(Switch > cameraSwitchView.Length)
				Switch = 0;
		
				// Cleared inside the block so one button click advances the view only once.
				cameraButtonClicked = false;
		}
				
		//if Switch = 0 the camera will follow the bike
		//if Switch =! 0 the camera will change position on each view
		if (Switch == 0){
			
			//If the bike goes backwards then the camera will turn backwards
			if(bikeControl.currentGear == 0 && bikeControl.speed > 2){
			// Gear 0 above speed 2 counts as reversing and turns the camera to face the bike's
			// front; the speed threshold stops it flipping while the bike is nearly still.
			backAngle = 180;
			}else{
			backAngle = 0;
			}
		
			// Calculate the current rotation angles
			float yAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y+backAngle, ref yVelocity, smooth);
			
			//Set camera position depend of rotation and calculate desired
			transform.eulerAngles = new Vector3(Angle,yAngle , 0);
	
			//Avoid camera colliding with others gameobjet
			Vector3 cameraDir = transform.rotation * -Vector3.forward;
			// The ray runs from the pivot toward where the camera would sit, so any geometry
			// between them pulls the camera in; the returned value is a distance, not a height.
			float targetHeight = AdjustLineOfSight(target.position+new Vector3(0, haight, 0), cameraDir);
	
			// The camera sits on the line from the pivot along cameraDir, e.g. 5 units back unless
			// the ray hit something closer.
			transform.position = target.position + new Vector3(0, haight, 0) + (cameraDir * targetHeight);
		}else{
			// Position jumps to the view straight away, while rotation eases toward it at a factor
			// of deltaTime*10.
			transform.position = cameraSwitchView[Switch-1].position;
			transform.rotation = Quaternion.Lerp(transform.rotation, cameraSwitchView[Switch-1].rotation, Time.deltaTime*10);
		}
	}
	
	//Avoid camera colliding with others gameobjet
	float AdjustLineOfSight(Vector3 target, Vector3 direction){
		RaycastHit hit;
		// Casts up to distance on the mask's layers and returns the hit distance if a collider
		// lies in the way, otherwise the full distance.
		if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value))
		return hit.distance;
		else
		return distance;
	}
	
	
	public void OnGUI(){
		// Applies the assigned skin to any GUI drawing done through this component.
		GUI.skin = GUISkin;
		
		// R reloads the current scene, as the restart button does.
		if(Input.GetKeyDown(KeyCode.R)){
            Application.LoadLevel(Application.loadedLevel);
        }
				
		// Q loads the "Start" scene, as the quit button does.
		if(Input.GetKeyDown(KeyCode.Q)){
            Application.LoadLevel("Start");
        }
        
        
     	}
     	
}
