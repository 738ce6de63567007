/*
 * Drives a four-wheel car from touch buttons, with joystick or tilt steering, updating every
 * frame. Update maps touches to moveCar and brake torque, applies speed-based drag, and computes
 * EngineRPM from wheel speed and gear. It calls ShiftGears before using the gear for pitch and
 * motor torque. This variant brakes with 30, sets the center of mass to y = -1.5, uses lighter
 * drag and steers the joystick up to 35 degrees.
 */
using System;
using UnityEngine;

[Serializable]
public class LowDragCarController : MonoBehaviour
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
	/// CurrentGear must stay a valid index here, and the array must not be empty, or Update throws.
	/// </summary>
	public float[] GearRatio;

	public int CurrentGear;

	public float EngineTorque;

	public float MaxEngineRPM;

	public float MinEngineRPM;

	private float EngineRPM;

	/// <summary>
	/// The constructor leaves this at 0. Start then loads it from preferences: 0 means joystick, 1
	/// means tilt, and anything else means no steering update.
	/// </summary>
	public int control;

	private int moveCar;

	public LowDragCarController()
	{
		EngineTorque = 200f;
		MaxEngineRPM = 200f;
		MinEngineRPM = 100f;
	}

	public virtual void Awake()
	{
		Input.multiTouchEnabled = true;
	}

	public virtual void Start()
	{
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = -1.5f;
		rigidbody.centerOfMass = centerOfMass;
		control = PlayerPrefs.GetInt("Controls", 0);
	}

	public virtual void Update()
	{
		moveCar = 0;
		for (int i = 0; Input.touchCount > i; i++)
		{
			Touch touch = Input.GetTouch(i);
			// Every touch still down counts, moving or not; the last button touch processed
			// decides moveCar.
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
				// Brake torque of 30 persists after release until forward or reverse is touched.
				if (brakeControl.GetScreenRect().Contains(touch.position))
				{
					moveCar = 0;
					FrontLeftWheel.brakeTorque = 30f;
					FrontRightWheel.brakeTorque = 30f;
					BackLeftWheel.brakeTorque = 30f;
					BackRightWheel.brakeTorque = 30f;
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
		// Releasing every finger leaves moveCar at the 0 it is reset to before the loop.
		if (Input.touchCount == 0)
		{
			moveCar = 0;
		}
		rigidbody.drag = rigidbody.velocity.magnitude / 4f;
		// The four-wheel average rpm times the gear ratio. For example, 40 rpm at ratio 2 gives
		// 80, at or under MinEngineRPM, so a downshift is tried.
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm + BackRightWheel.rpm + BackLeftWheel.rpm) / 4f * GearRatio[CurrentGear];
		ShiftGears();
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 0.4f;
		// Pitch is |EngineRPM / MaxEngineRPM| + 0.4, capped at 1.5; 200 rpm would give 1.4.
		if (audio.pitch > 1.5f)
		{
			audio.pitch = 1.5f;
		}
		// Torque falls as the ratio rises: 200 / 2 = 100 per wheel, signed by moveCar.
		FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		BackRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		BackLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		if (control == 0)
		{
			FrontLeftWheel.steerAngle = 35f * Joystick.position.x;
			FrontRightWheel.steerAngle = 35f * Joystick.position.x;
		}
		else if (control == 1)
		{
			// Tilt is scaled by 100 and clamped to ±40 degrees; -0.25 gives 25.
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
	/// Upshift takes the lowest index whose FrontLeftWheel rpm times ratio is under MaxEngineRPM.
	/// Downshift takes the highest index above MinEngineRPM. When nothing matches, the gear is
	/// unchanged.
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
