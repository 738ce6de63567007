/*
 * Controls the player's car from touch buttons and joystick or tilt steering, and overrides drive
 * whenever damagescript.zobiejump_car is set. Each Update reads touches into moveCar and brake
 * torque, sets drag from speed, derives EngineRPM, and calls ShiftGears. It then sets pitch and
 * motor torque from the chosen gear. The zobiejump_car check runs after torque and joystick
 * steering, so it overrides them. The center of mass is set to y = -0.75.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerCar_Script : MonoBehaviour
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
	/// Must be non-empty, with CurrentGear kept inside it, or the per-frame lookups throw.
	/// </summary>
	public float[] GearRatio;

	public int CurrentGear;

	public float EngineTorque;

	public float MaxEngineRPM;

	public float MinEngineRPM;

	private float EngineRPM;

	/// <summary>
	/// Loaded in Start from the Controls preference, default 0. Joystick steering applies for 0,
	/// and tilt steering for 1 only while zobiejump_car is false.
	/// </summary>
	public int control;

	private int moveCar;

	public PlayerCar_Script()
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
		centerOfMass.y = -0.75f;
		rigidbody.centerOfMass = centerOfMass;
		control = PlayerPrefs.GetInt("Controls", 0);
	}

	public virtual void Update()
	{
		moveCar = 0;
		for (int i = 0; Input.touchCount > i; i++)
		{
			Touch touch = Input.GetTouch(i);
			// Every touch still down counts, moving or not; later button touches overwrite earlier
			// ones.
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
				// Brakes hold at 60 until a forward or reverse touch zeroes them.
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
		// Drive is already cleared before the loop; this repeats it when the screen is released.
		if (Input.touchCount == 0)
		{
			moveCar = 0;
		}
		rigidbody.drag = rigidbody.velocity.magnitude / 3f;
		// The average wheel rpm times the ratio. For example, 50 rpm at ratio 4 gives 200 and
		// triggers an upshift.
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm + BackRightWheel.rpm + BackLeftWheel.rpm) / 4f * GearRatio[CurrentGear];
		ShiftGears();
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 0.5f;
		// Pitch is |EngineRPM / MaxEngineRPM| + 0.5, capped at 2; 300 rpm would give 2.0.
		if (audio.pitch > 2f)
		{
			audio.pitch = 2f;
		}
		// 200 / ratio, signed by moveCar. Ratio 4 forward gives 50.
		FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		BackRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		BackLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * moveCar;
		if (control == 0)
		{
			// A joystick x of 0.5 gives 15 degrees, with no clamp.
			FrontLeftWheel.steerAngle = 30f * Joystick.position.x;
			FrontRightWheel.steerAngle = 30f * Joystick.position.x;
		}
		// While set, this replaces the torque above with zero and full 60 brakes. Because the tilt
		// branch is its else, tilt steering is frozen too, while joystick steering already applied
		// this frame.
		if (damagescript.zobiejump_car)
		{
			FrontLeftWheel.motorTorque = 0f;
			FrontRightWheel.motorTorque = 0f;
			BackRightWheel.motorTorque = 0f;
			BackLeftWheel.motorTorque = 0f;
			FrontLeftWheel.brakeTorque = 60f;
			FrontRightWheel.brakeTorque = 60f;
			BackLeftWheel.brakeTorque = 60f;
			BackRightWheel.brakeTorque = 60f;
		}
		else if (control == 1)
		{
			// Logs the acceleration vector every frame while tilt steering runs.
			Debug.Log(Input.acceleration);
			FrontLeftWheel.steerAngle = 100f * (0f - Input.acceleration.y);
			FrontRightWheel.steerAngle = 100f * (0f - Input.acceleration.y);
			// -0.6 tilt gives 60 degrees, clamped here to 40.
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
	/// Only FrontLeftWheel.rpm drives both searches. Ratios {4, 2, 1} at 60 rpm upshift to gear 1,
	/// and at 30 rpm downshift to gear 0. In reverse no gear passes, so it stays.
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
