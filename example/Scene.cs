/*
 * The one scene that the example plays, built in code as the editor would build it, with the
 * scripts' fields set by name as the Inspector sets them. Arguments choose the car, damage,
 * camera and exit scripts; Name=N sets a PlayerPrefs int first (Controls=1 selects tilt).
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each GameObject joins Engine's scene when it is constructed, and Engine messages the scene in
/// that order, so the order of the steps below is the order the scripts run each frame.
/// </summary>
public sealed class Scene
{
	// Screen pixels from the bottom left.
	public static readonly Rect joystickRect = new Rect(20f, 20f, 200f, 200f);
	/// <summary>
	/// The buttons sit on one row, 10 px apart: reverse spans x 680 to 780, brake 790 to 890 and
	/// forward 900 to 1000. Contains excludes the right edge, so a touch at x 780 hits neither.
	/// </summary>
	public static readonly Rect reverseRect = new Rect(680f, 20f, 100f, 100f);
	public static readonly Rect brakeRect = new Rect(790f, 20f, 100f, 100f);
	public static readonly Rect forwardRect = new Rect(900f, 20f, 100f, 100f);

	/// <summary>
	/// One row for each role, indexed as in chosen: car, damage, chase camera, exit. The first name
	/// of each row is the default.
	/// </summary>
	static readonly string[][] choices =
	{
		new[] { "PlayerCar_Script", "HighBrakeCarController", "LowDragCarController", "rotatecar" },
		new[] { "damagescript", "damagescript_dead" },
		new[] { "SmoothFollow", "SmoothFollowOffset", "vanCamera" },
		new[] { "exit2select_Road", "exit2select_4x4", "exit2select_Practice" },
	};

	public readonly GameObject car, hazard, light1, light2, upperCamera, spinner, shockwave, mainCamera;
	public readonly WheelCollider[] wheels;
	public readonly MonoBehaviour carScript, damage, follow;

	public Scene(params string[] args)
	{
		string[] chosen = choices.Select(c => c[0]).ToArray();
		foreach (string arg in args)
		{
			// "Controls=1" sets an int. "a=b=c" splits in three, names no script and throws. A
			// later name for the same role replaces an earlier one.
			string[] pref = arg.Split('=');
			int role = Array.FindIndex(choices, c => c.Contains(arg));
			// Prefs are set before any script is added, so the Awake and OnEnable that
			// AddComponent sends can already read them.
			if (pref.Length == 2) PlayerPrefs.SetInt(pref[0], int.Parse(pref[1]));
			else if (role >= 0) chosen[role] = arg;
			else throw new ArgumentException("no such script or Name=N: " + arg);
		}

		// First in the scene, so the cars read this frame's stick.
		Button("Joystick", joystickRect).gameObject.AddComponent<Joystick>();
		car = new GameObject("Car");
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		// Fields are set after AddComponent returns, so Awake and OnEnable see them unset, while
		// Start, sent on the first Frame, sees them set.
		carScript = Add(car, chosen[0]);
		// Set returns the value, so each collider goes to the field of the same name, if there is
		// one, and into wheels either way.
		wheels = new[] { "FrontLeftWheel", "FrontRightWheel", "BackRightWheel", "BackLeftWheel" }
			.Select(name => (WheelCollider)Set(carScript, name, new GameObject(name).AddComponent<WheelCollider>())).ToArray();
		Set(carScript, "GearRatio", new float[] { 4f, 2f, 1f });
		Set(carScript, "forwardControl", Button("Forward", forwardRect));
		Set(carScript, "brakeControl", Button("Brake", brakeRect));
		Set(carScript, "reverseControl", Button("Reverse", reverseRect));
		Set(carScript, "wheelTexture", new Texture2D { name = "wheel" });

		light1 = Lamp("Light1");
		light2 = Lamp("Light2");
		damage = Add(car, chosen[1]);
		Set(damage, "player", car.transform);
		Set(damage, "light1", light1);
		Set(damage, "light2", light2);
		// Prefabs start inactive, so Engine sends them nothing. Instantiate copies only their
		// name, tag and place, which gives Wreck(Clone) and Smoke(Clone).
		Set(damage, "myprefab", Prefab("Wreck"));
		Set(damage, "myprefab1", Prefab("Smoke"));
		Set(damage, "sound1", new AudioClip { name = "crash" });
		Set(damage, "btnTexture", new Texture2D { name = "camera" });
		foreach (string health in new[] { "health3", "health2", "health1" }) Set(damage, health, new Texture2D { name = health });
		hazard = new GameObject("Hazard") { tag = "Damage" };

		mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		follow = Add(mainCamera, chosen[2]);
		Set(follow, "target", car.transform);
		upperCamera = new GameObject("Camera_upper_side");
		upperCamera.AddComponent<Camera>().rect = new Rect(0.7f, 0.7f, 0.3f, 0.3f);

		new GameObject("Score").AddComponent<Score>();
		Add(new GameObject("Exit"), chosen[3]);
		spinner = new GameObject("Spinner");
		spinner.AddComponent<rotate>();
		shockwave = new GameObject("Shockwave");
		shockwave.AddComponent<ElectricShockwave>();
	}

	static MonoBehaviour Add(GameObject gameObject, string script) => (MonoBehaviour)gameObject.AddComponent(typeof(Score).Assembly.GetType(script));

	/// <summary>Sets the named public field where the script has one, as the Inspector would.</summary>
	static object Set(object script, string field, object value)
	{
		// Only public fields are found, and a name the chosen script lacks is skipped, so one set
		// of calls serves every script in a row.
		script.GetType().GetField(field)?.SetValue(script, value);
		return value;
	}

	static GUITexture Button(string name, Rect rect)
	{
		GUITexture texture = new GameObject(name).AddComponent<GUITexture>();
		// GetScreenRect returns pixelInset as it is, so this rect is the touch area, in pixels
		// from the bottom left.
		texture.pixelInset = rect;
		return texture;
	}

	static GameObject Lamp(string name)
	{
		GameObject lamp = new GameObject(name);
		lamp.AddComponent<Light>();
		return lamp;
	}

	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}
}
