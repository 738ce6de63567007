/*
 * Turns touch input into wheel collider torque and steering for a car. Each frame, Update reads
 * the accelerate, brake and reverse buttons into moveCar and brake torque. It then derives engine
 * RPM from the mean wheel RPM and the current gear, lets ShiftGears pick a gear, and sets sound
 * pitch and motor torque. Steering comes either from wheelAngle or from device tilt. Update drags
 * wheelAngle with a held touch or springs it back to zero, and OnGUI draws the wheel rotated by
 * it.
 */
using UnityEngine;

[System.Serializable]
public class rotatecar : MonoBehaviour {
	
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackRightWheel;
	public WheelCollider BackLeftWheel;
	public GUITexture joystickControl;
	public GUITexture forwardControl;
	public GUITexture reverseControl;
	public GUITexture brakeControl;
	/// <summary>
	/// Needs at least one entry, since CurrentGear indexes it every frame and motor torque divides
	/// by the chosen ratio.
	/// </summary>
	public float[] GearRatio ;				// An array of ratios for the different gears
	public int CurrentGear = 0;
	public float EngineTorque = 200;  // The multiplication value for the torque which will be multiplied with the motor torque in updates. Basically a ''power control'
	public float MaxEngineRPM = 200;
	public float MinEngineRPM = 100 ;
	private float EngineRPM ;
	/// <summary>
	/// Read from PlayerPrefs in Start: 0 steers with the on-screen wheel, 1 with device tilt, and
	/// other values leave steering untouched.
	/// </summary>
	public int control;
	/// <summary>
	/// -1 is reverse, 0 is coast or brake and 1 is forward; it multiplies the motor torque.
	/// </summary>
	private int moveCar;
	public float maximumAngle = 162; //ovo je max ugao steering tocka
	
	public float wheelSize = 256; //ovo je velicina texture od steering wheel
	public Vector2 deltaPivot = Vector2.zero;
	public float wheelFreeSpeed = 100; //ovo je brzina tocka
	
	public Texture2D wheelTexture;

	private float wheelAngle;
	private bool wheelBeingHeld; //da li se tocak drzi
	private Rect wheelPosition;
	private Vector2 wheelCenter;
	private float wheelTempAngle;
	/// <summary>
	/// fingerId of the touch that grabbed the wheel; only that finger turns it while
	/// wheelBeingHeld.
	/// </summary>
	private int touchId = -1;
	
	void Awake()
	{
		Input.multiTouchEnabled = true;
	}
	
	// Initialize the car and the steering wheel
	void Start(){
		
		// You probably don't want to change this variable, or you may get unexpected behaviour
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = -0.75f;
		rigidbody.centerOfMass = centerOfMass;
		control = PlayerPrefs.GetInt ("Controls", 0);
		wheelBeingHeld = false;
		// The rect is in GUI space with y down, while wheelCenter is in touch space with y up;
		// with wheelSize 256 on a 1080-high screen the rect starts at (6, 824) and the centre is
		// (134, 128).
		wheelPosition = new Rect(wheelSize-250,Screen.height - wheelSize,wheelSize,wheelSize);
		wheelCenter = new Vector2(wheelPosition.x + wheelPosition.width * 0.5f,Screen.height - wheelPosition.y - wheelPosition.height * 0.5f );
		wheelAngle = 0;
	}
	
	public float GetAngle () {
		return wheelAngle;
	}
	
	// In update we do most of the actions, including moving and turning the car and shifting gears
	void Update(){
		if (!damagescript.zobiejump_car) {
			// Touches are scanned in order, so when several touches hit buttons the last one this
			// frame decides moveCar.
			moveCar = 0;
			for (int i = 0; i < Input.touchCount; i++) {
			var touch = Input.GetTouch (i);
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
					if (forwardControl.GetScreenRect ().Contains (touch.position)) {
						moveCar = 1;
						FrontLeftWheel.brakeTorque = 0;
						FrontRightWheel.brakeTorque = 0;
						BackLeftWheel.brakeTorque = 0;
						BackRightWheel.brakeTorque = 0;
					}
					if (brakeControl.GetScreenRect ().Contains (touch.position)) {
						moveCar = 0;
						FrontLeftWheel.brakeTorque = 60;
						FrontRightWheel.brakeTorque = 60;
						BackLeftWheel.brakeTorque = 60;
						BackRightWheel.brakeTorque = 60;
					}
					if (reverseControl.GetScreenRect ().Contains (touch.position)) {
						moveCar = -1;
						FrontLeftWheel.brakeTorque = 0;
						FrontRightWheel.brakeTorque = 0;
						BackLeftWheel.brakeTorque = 0;
						BackRightWheel.brakeTorque = 0;
					}
				}
			}
		}
		if (Input.touchCount == 0)
			moveCar = 0;
			// Drag grows with speed: at 15 m/s it is 5.
			rigidbody.drag = rigidbody.velocity.magnitude / 3;
			// Mean wheel RPM scaled by the current gear ratio: a mean of 60 in a gear of ratio 4
			// gives 240.
			EngineRPM =(( ((FrontLeftWheel.rpm + FrontRightWheel.rpm + BackRightWheel.rpm + BackLeftWheel.rpm) / 4)*GearRatio[CurrentGear]  ));
			ShiftGears();
			// Pitch is 0.5 at rest and reaches the 2.0 cap when EngineRPM is 1.5 times
			// MaxEngineRPM, which is 300 with the default 200.
			audio.pitch = Mathf.Abs(EngineRPM/MaxEngineRPM) + 0.5f;
			if (audio.pitch > 2.0f)
				audio.pitch = 2.0f;
			// Torque falls as the ratio rises: 200 over a ratio of 4 gives 50 per wheel, signed by
			// moveCar.
			FrontLeftWheel.motorTorque= (EngineTorque/GearRatio[CurrentGear])*moveCar;
			FrontRightWheel.motorTorque= (EngineTorque/GearRatio[CurrentGear])*moveCar;
			BackRightWheel.motorTorque= (EngineTorque/GearRatio[CurrentGear])*moveCar;
			BackLeftWheel.motorTorque= (EngineTorque/GearRatio[CurrentGear])*moveCar;
			if (control == 0) {
				// A full wheel turn of 162 degrees gives a steer angle of -36.
				FrontLeftWheel.steerAngle = (-(wheelAngle)/4.5f) ;
				FrontRightWheel.steerAngle = (-(wheelAngle)/4.5f) ;
			} else if (control == 1) {
				print(Input.acceleration);
				// A tilt of 0.3 on y steers -30 degrees, and the result is clamped to plus or
				// minus 40 below.
				FrontLeftWheel.steerAngle = (100 *-Input.acceleration.y);
				FrontRightWheel.steerAngle = (100 *-Input.acceleration.y);
				if (FrontLeftWheel.steerAngle > 40 && FrontRightWheel.steerAngle > 40)
				{
					FrontLeftWheel.steerAngle = 40;
					FrontRightWheel.steerAngle = 40;
				}
				if (FrontLeftWheel.steerAngle < -40 && FrontRightWheel.steerAngle < -40)
				{
					FrontLeftWheel.steerAngle = -40;
					FrontRightWheel.steerAngle = -40;
				}
			}
			print(wheelAngle);
			if (wheelBeingHeld)
			{
				var tempTouchPosition = new Vector2();
				foreach (var t in Input.touches)
				{
					if (t.fingerId == touchId)
					{
						tempTouchPosition = t.position;
						if (t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended)
							wheelBeingHeld = false;
					}
				}

				// Vector2.Angle is unsigned, from 0 to 180 off up, so the side of the centre the
				// finger is on picks the sign of the change.
				var tempAngle = Vector2.Angle(Vector2.up, tempTouchPosition - wheelCenter);
				// Close to the centre, small finger moves swing the angle widely, so touches
				// within 20 pixels leave wheelAngle unchanged.
				if (Vector2.Distance(tempTouchPosition,wheelCenter)>20f)
				{
					if (tempTouchPosition.x > wheelCenter.x)
						wheelAngle -= tempAngle - wheelTempAngle;
					else
						wheelAngle += tempAngle - wheelTempAngle;
				}
				if (wheelAngle > maximumAngle)
					wheelAngle = maximumAngle;
				else if (wheelAngle < -maximumAngle)
					wheelAngle = -maximumAngle;
				
				// Kept so that the next frame adds only the change since this one.
				wheelTempAngle = tempAngle;
			}
			else
			{
				foreach (var t in Input.touches)
				{
					if (t.phase == TouchPhase.Began)
					{
						// Touch y is flipped into GUI space to test it against wheelPosition.
						if (wheelPosition.Contains(new Vector2(t.position.x,Screen.height - t.position.y)))
						{
							wheelBeingHeld = true;
							wheelTempAngle = Vector2.Angle(Vector2.up, t.position - wheelCenter);
							touchId = t.fingerId;
						}
					}
				}
				if (!Mathf.Approximately(0,wheelAngle))
				{
					// Springs back at wheelFreeSpeed degrees per second: 100 at 0.02 s per frame
					// is 2 degrees, and an angle smaller than that snaps to 0 instead of
					// overshooting.
					var tempFreeSpeed = wheelFreeSpeed * Time.deltaTime;
					if (Mathf.Abs(tempFreeSpeed) > Mathf.Abs(wheelAngle))
						wheelAngle = 0;
					else if (wheelAngle>0)
						wheelAngle -= tempFreeSpeed;
					else
						wheelAngle += tempFreeSpeed;
				}
			}
		
	}
	
	void OnGUI () {
		var tempMatrix = GUI.matrix;
		// Rotates around the rect centre plus deltaPivot, and the saved matrix is restored
		// afterwards so later GUI is not rotated.
		GUIUtility.RotateAroundPivot(-wheelAngle,wheelPosition.center + deltaPivot);
		GUI.DrawTexture(wheelPosition,wheelTexture);
		GUI.matrix = tempMatrix;
	}

		//*** Custom Function to shift gears ***//
		void ShiftGears(){
			int AppropriateGear ;
			//*** If the current angular velocity of the wheels is greater than the maximum limit, move to a higher gear ***//
			if (EngineRPM >= (MaxEngineRPM)) {
				AppropriateGear = CurrentGear ;
				
				// Picks the lowest gear whose ratio times front-left RPM is under MaxEngineRPM:
				// with ratios {4, 3, 2}, 60 RPM and the default 200, gear 0 gives 240 and gear 1
				// gives 180, so gear 1 is chosen; if none qualifies, the gear stays.
				for (int i =0; i < GearRatio.Length ; i ++) {
					if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM ) {
						AppropriateGear = i;
						break ;
					}
				}
				
				CurrentGear = AppropriateGear ; 
			}
			//*** If the current angular velocity of the wheels is lower than the minimum limit, move to a lower gear ***	
			
			if (EngineRPM <= MinEngineRPM) {
				AppropriateGear = CurrentGear ;
				
				// Scans from the top for the highest gear whose product exceeds MinEngineRPM,
				// keeping the current gear if none does.
				for (int j =GearRatio.Length -1; j >= 0 ; j --) {
					if (FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM ) {
						AppropriateGear = j;
						break ;
					}
				}
				
				CurrentGear = AppropriateGear ; 
			}
		}
	}
