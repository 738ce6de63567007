/*
 * Drives a four-wheel car from on-screen touch buttons, with joystick or tilt steering, and
 * recomputes everything each frame. Update turns touches into moveCar and brake torque, sets drag
 * from speed, and derives EngineRPM from the wheels and the current gear. It then calls
 * ShiftGears, and only after that sets engine pitch, motor torque and steering, so torque always
 * uses the newly chosen gear. This variant brakes with 60 and sets the center of mass to y = 1.
 */
using System;
using UnityEngine;

[Serializable]
public class HighBrakeCarController : MonoBehaviour
{
	public WheelCollider FrontLeftWheel;

	public WheelCollider FrontRightWheel;

	public WheelCollider BackRightWheel;

	public WheelCollider BackLeftWheel;

	public GUITexture joystickControl;

	public GUITexture forwardControl;

	public GUITexture reverseControl;

	public GUITexture brakeControl;

	/// <summary>
	/// Indexed by CurrentGear. It needs at least one entry, and CurrentGear must stay a valid index
	/// or the lookups in Update throw.
	/// </summary>
	public float[] GearRatio;

	public int CurrentGear;

	public float EngineTorque;

	public float MaxEngineRPM;

	public float MinEngineRPM;

	private float EngineRPM;

	/// <summary>
	/// 0 selects joystick steering and 1 selects tilt. Any other value leaves the steer angles
	/// unchanged. Start replaces the constructor's 1 with the saved preference.
	/// </summary>
	public int control;

	private int moveCar;

	public HighBrakeCarController()
	{
		EngineTorque = 200f;
		MaxEngineRPM = 200f;
		MinEngineRPM = 100f;
		control = 1;
	}

	public virtual void Awake()
	{
		Input.multiTouchEnabled = true;
	}

	public virtual void Start()
	{
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = 1f;
		rigidbody.centerOfMass = centerOfMass;
		// With no saved preference this is 0, which selects joystick steering.
		control = PlayerPrefs.GetInt("Controls", 0);
	}

	public virtual void Update()
	{
		moveCar = 0;
		for (int i = 0; Input.touchCount > i; i++)
		{
			Touch touch = Input.GetTouch(i);
			// Every touch still down counts, moving or not; when several touches hit buttons the
			// last one this frame decides moveCar.
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				if (forwardControl.GetScreenRect().Contains(touch.position))
				{
					moveCar = 1;
					FrontLeftWheel.brakeTorque = 0f;
					FrontRightWheel.brakeTorque = 0f;
					BackLeftWheel.brakeTorque = 0f;
					BackRightWheel.brakeTorque = 0f;
				}
				// The 60 brake torque stays after the finger lifts; only a forward or reverse
				// press clears it.
				if (brakeControl.GetScreenRect().Contains(touch.position))
				{
					moveCar = 0;
					FrontLeftWheel.brakeTorque = 60f;
					FrontRightWheel.brakeTorque = 60f;
					BackLeftWheel.brakeTorque = 60f;
					BackRightWheel.brakeTorque = 60f;
				}
				if (reverseControl.GetScreenRect().Contains(touch.position))
				{
					moveCar = -1;
					FrontLeftWheel.brakeTorque = 0f;
					FrontRightWheel.brakeTorque = 0f;
					BackLeftWheel.brakeTorque = 0f;
					BackRightWheel.brakeTorque = 0f;
				}
			}
		}
		// moveCar is reset before the loop, so this only repeats it when no touch is down.
		if (Input.touchCount == 0)
		{
			moveCar = 0;
		}
		rigidbody.drag = rigidbody.velocity.magnitude / 3f;
		// Wheels averaging 50 rpm in a gear of ratio 4 give 200, which reaches MaxEngineRPM and
		// triggers an upshift.
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm + BackRightWheel.rpm + BackLeftWheel.rpm) / 4f * GearRatio[CurrentGear];
		ShiftGears();
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 0.2f;
		// Pitch is |EngineRPM / MaxEngineRPM| + 0.2, so 100 rpm gives 0.7. Abs lets reverse raise
		// it too, and only the top is capped.
		if (audio.pitch > 1.2f)
		{
			audio.pitch = 1.2f;
		}
		// 200 torque at ratio 4 gives 50 per wheel. A moveCar of 0 cuts drive and -1 reverses it.
		FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		BackRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		BackLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		if (control == 0)
		{
			FrontLeftWheel.steerAngle = 30f * Joystick.position.x;
			FrontRightWheel.steerAngle = 30f * Joystick.position.x;
		}
		else if (control == 1)
		{
			// An acceleration.y of -0.3 gives 30 degrees, and -0.5 gives 50, which is clamped to
			// 40. Joystick steering has no clamp.
			FrontLeftWheel.steerAngle = 100f * (0f - Input.acceleration.y);
			FrontRightWheel.steerAngle = 100f * (0f - Input.acceleration.y);
			if (FrontLeftWheel.steerAngle > 40f && FrontRightWheel.steerAngle > 40f)
			{
				FrontLeftWheel.steerAngle = 40f;
				FrontRightWheel.steerAngle = 40f;
			}
			if (FrontLeftWheel.steerAngle < -40f && FrontRightWheel.steerAngle < -40f)
			{
				FrontLeftWheel.steerAngle = -40f;
				FrontRightWheel.steerAngle = -40f;
			}
		}
	}

	/// <summary>
	/// Both searches read only FrontLeftWheel.rpm. With ratios {4, 2, 1} at 60 rpm, the upshift
	/// search rejects 240 and takes gear 1 (120). If no gear qualifies, CurrentGear is kept.
	/// </summary>
	public virtual void ShiftGears()
	{
		if (EngineRPM >= MaxEngineRPM)
		{
			int currentGear = CurrentGear;
			for (int num = 0; num < GearRatio.Length; num++)
			{
				if (FrontLeftWheel.rpm * GearRatio[num] < MaxEngineRPM)
				{
					currentGear = num;
					break;
				}
			}
			CurrentGear = currentGear;
		}
		if (EngineRPM <= MinEngineRPM)
		{
			int currentGear2 = CurrentGear;
			// Scans from the top gear for the first one above MinEngineRPM. At 30 rpm it rejects
			// 30 and 60 and picks gear 0 (120). Negative reverse rpm never passes, so the gear
			// stays.
			for (int num2 = GearRatio.Length - 1; num2 >= 0; num2--)
			{
				if (FrontLeftWheel.rpm * GearRatio[num2] > MinEngineRPM)
				{
					currentGear2 = num2;
					break;
				}
			}
			CurrentGear = currentGear2;
		}
	}
}
