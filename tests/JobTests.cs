/*
 * One test a job of the game's scripts, each started from the message that the engine sends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Several checks read statics such as Score, Joystick.position, SmoothFollow.height and
/// damagescript.zobiejump_car, which live outside any Scene.
/// </summary>
public class JobTests : SceneTests
{
	[Fact]
	public void Rotate_spins_seven_degrees_a_second()
	{
		Scene scene = new Scene();
		Play(1);
		// eulerAngles.y lies in [0, 360), so 7 degrees reads as 7, not -353.
		Assert.Equal(7.0, scene.spinner.transform.eulerAngles.y, 0.01);
	}

	[Fact]
	public void Shockwave_switches_itself_off_after_two_seconds()
	{
		Scene scene = new Scene();
		Play(1.9);
		Assert.True(scene.shockwave.activeSelf);
		// Splitting the 2 s into 1.9 and then 0.1 pins the switch-off between those two times.
		Play(0.1);
		Assert.False(scene.shockwave.activeSelf);
	}

	// SmoothFollowOffset keeps its own height1 when the HUD's camera button raises the shared height.
	[Theory]
	[InlineData("SmoothFollow", false, 7f)]
	[InlineData("SmoothFollowOffset", true, 7f)]
	[InlineData("vanCamera", true, 17f)]
	public void Chase_camera_settles_behind_the_target_looking_at_it_and_stays_without_one(string script, bool raise, float height)
	{
		Scene scene = new Scene(script);
		scene.car.transform.position = new Vector3(0f, 2f, 0f);
		// A 90 degree yaw turns forward to +x, so the expected (-10, height, 0) lies 10 behind the
		// car, and a yaw of 90 faces it.
		scene.car.transform.Rotate(Vector3.up, 90f);
		if (raise) Click(765f, 40f);
		Play(10);
		Transform camera = scene.mainCamera.transform;
		// vanCamera's 17 is the raised height, 10 above the 7 that SmoothFollow and
		// SmoothFollowOffset settle at.
		Assert.Equal(0.0, (camera.position - new Vector3(-10f, height, 0f)).magnitude, 0.01);
		Assert.Equal(90.0, camera.eulerAngles.y, 0.01);
		((dynamic)scene.follow).target = null;
		scene.car.transform.position = new Vector3(50f, 0f, 0f);
		Play(1);
		Assert.Equal(0.0, (camera.position - new Vector3(-10f, height, 0f)).magnitude, 0.01);
	}

	[Theory]
	[InlineData("PlayerCar_Script", 60f, -0.75f, 3f, 0.5f, 2f, 30f)]
	[InlineData("HighBrakeCarController", 60f, 1f, 3f, 0.2f, 1.2f, 30f)]
	[InlineData("LowDragCarController", 30f, -1.5f, 4f, 0.4f, 1.5f, 35f)]
	public void Car_drives_brakes_reverses_and_steers_by_joystick(string script, float brake, float centerY, float dragDivisor, float pitchAdded, float pitchCap, float steerPerStick)
	{
		Scene scene = new Scene(script);
		WheelCollider wheel = scene.wheels[0];
		Rigidbody body = scene.car.GetComponent<Rigidbody>();
		AudioSource audio = scene.car.GetComponent<AudioSource>();
		Rpm(scene, 20f);
		body.velocity = new Vector3(0f, 0f, 12f);
		// The joystick rect (20, 20, 200, 200) has its centre at (120, 120) and a half-size of
		// 100, so a finger at (170, 120) gives a stick of (0.5, 0) and a steer of half of
		// steerPerStick.
		Frame(On(Scene.forwardRect), Finger(170f, 120f, TouchPhase.Stationary, 1));
		Assert.Equal(50f, wheel.motorTorque);
		Assert.Equal(steerPerStick / 2f, wheel.steerAngle, 0.001);
		Assert.Equal(0.4f + pitchAdded, audio.pitch, 0.001);
		// Drag is speed over the divisor: 12 / 3 = 4 for PlayerCar_Script.
		Assert.Equal(12f / dragDivisor, body.drag, 0.001);
		Assert.Equal(centerY, body.centerOfMass.y);
		Frame(On(Scene.forwardRect, TouchPhase.Moved), Finger(170f, 120f, TouchPhase.Moved, 1));
		Assert.Equal(50f, wheel.motorTorque);
		Frame(On(Scene.brakeRect));
		Assert.Equal(brake, wheel.brakeTorque);
		Assert.Equal(0f, wheel.motorTorque);
		Rpm(scene, 100f);
		Frame(On(Scene.reverseRect));
		// At rpm 100 the pitch equals the row's cap.
		Assert.Equal(pitchCap, audio.pitch);
		Assert.Equal(-200f, wheel.motorTorque);
	}

	[Fact]
	public void Rotatecar_steers_by_its_on_screen_wheel_drawn_turned_that_springs_back()
	{
		Scene scene = new Scene("rotatecar");
		rotatecar car = (rotatecar)scene.carScript;
		Frame(On(Scene.forwardRect));
		Frame(On(Scene.forwardRect, TouchPhase.Stationary));
		Assert.Equal(50f, scene.wheels[0].motorTorque);
		// The wheel's rect is (6, 512, 256, 256) on the GUI, centred on (134, 128) in touch space.
		Frame(Finger(134f, 228f));
		// Going from straight above the centre to straight right of it reads as -90 degrees.
		Frame(Finger(234f, 128f, TouchPhase.Moved));
		Assert.Equal(-90f, car.GetAngle(), 0.01);
		// Steering reads the angle before the wheel turns, so it follows a frame later.
		Frame(Finger(234f, 128f, TouchPhase.Stationary));
		Assert.Equal(20f, scene.wheels[0].steerAngle, 0.01);
		// The wheel was drawn with the GUI matrix turned 90 degrees about (134, 640), which is the
		// centre in GUI space, since 768 - 128 = 640.
		Matrix4x4 drawnWith = Engine.drawn.Single(d => d.texture.name == "wheel").matrix;
		GUIUtility.RotateAroundPivot(90f, new Vector2(134f, 640f));
		Assert.Equal(GUI.matrix, drawnWith);
		Frame(Finger(234f, 128f, TouchPhase.Ended));
		// After the finger lifts, one second brings the angle back to exactly 0.
		Play(1);
		Assert.Equal(0f, car.GetAngle());
	}

	[Fact]
	public void Damage_takes_a_life_a_hit_and_the_last_wrecks_flashes_and_reloads()
	{
		Scene scene = new Scene();
		scene.car.transform.position = new Vector3(10f, 0f, 20f);
		Score.seconds = 30f;
		// Each hit plays crash. The third also plays Car and spawns the two clones, offset (1.5,
		// 0, -3) and (2.5, 0, -3) from the car at (10, 0, 20).
		for (int hit = 0; hit < 3; hit++) Engine.Collide(scene.car, scene.hazard);
		Assert.Equal(0f, Score.seconds);
		Assert.True(damagescript.zobiejump_car);
		Assert.Equal(new[] { "PlayOneShot crash", "PlayOneShot crash", "PlayOneShot crash", "Play Car",
			"Instantiate Wreck(Clone) at (11.5, 0.0, 17.0)", "Instantiate Smoke(Clone) at (12.5, 0.0, 17.0)" }, Engine.record);
		int flashes = 0;
		// Frames run until a seventh record appears, and each change of the paired lights from on
		// to off counts as one flash.
		for (bool wasOn = true; Engine.record.Count == 6; Engine.Frame())
		{
			Assert.Equal(scene.light1.light.enabled, scene.light2.light.enabled);
			if (wasOn && !scene.light1.light.enabled) flashes++;
			wasOn = scene.light1.light.enabled;
		}
		Assert.Equal(10, flashes);
		// The reload comes as Engine.time reaches 6 s.
		Assert.Equal(6.0, Engine.time, 0.001);
		Assert.Equal("LoadLevel 0", Engine.record.Last());
		Assert.False(damagescript.zobiejump_car);
	}

	[Fact]
	public void Hud_loads_its_textures_draws_a_hit_icon_a_life_and_opens_the_pause_panel()
	{
		new Scene();
		Frame();
		Assert.Equal(new[] { "camera", "hit", "hit", "hit", "menu_button" }, Hud());
		Click(890f, 40f);
		// The pause already holds when Click returns, before the next Frame.
		Assert.Equal(0f, Time.timeScale);
		Frame();
		Assert.Equal(new[] { "pause-bg", "refresh-button", "main-button", "play-button" }, Hud());
	}

	[Fact]
	public void Older_damage_script_wrecks_under_the_upper_camera_and_reloads_12_1_s_after_the_last_hit()
	{
		Scene scene = new Scene("damagescript_dead");
		Frame();
		Assert.Equal(new[] { "camera", "health3" }, Hud());
		Click(35f, 35f);
		// This HUD's button at (35, 35) raises the shared chase height to 15.
		Assert.Equal(15f, SmoothFollow.height);
		Score.seconds = 30f;
		for (int hit = 0; hit < 3; hit++) Engine.Collide(scene.car, scene.hazard);
		Assert.Equal(0f, Score.seconds);
		Play(0.2);
		Assert.Equal(new Rect(0f, 0f, 1f, 1f), scene.upperCamera.camera.rect);
		Assert.True(damagescript.zobiejump_car);
		Assert.False(scene.light1.light.enabled);
		// Here every hit plays Car, and the clones sit at (0, 0, -3) and (1, 0, -3) from the car
		// at the origin.
		Assert.Equal(new[] { "Play Car", "Play Car", "Play Car",
			"Instantiate Wreck(Clone) at (0.0, 0.0, -3.0)", "Instantiate Smoke(Clone) at (1.0, 0.0, -3.0)" }, Engine.record);
		// At 0.2 + 11.84 = 12.04 s there is no load yet, and by 12.14 s there is, which brackets
		// the 12.1 s.
		Play(11.84);
		Assert.Equal(5, Engine.record.Count);
		Play(0.1);
		Assert.Equal("LoadLevel 0", Engine.record.Last());
		Assert.False(damagescript.zobiejump_car);
	}

	[Theory]
	[InlineData("exit2select_4x4", 32)]
	[InlineData("exit2select_Road", 31)]
	[InlineData("exit2select_Practice", 30)]
	public void Escape_resets_the_timer_and_leaves_the_track(string script, int level)
	{
		new Scene(script);
		Score.minutes = 2;
		Frame();
		Assert.Equal(0, Application.loadedLevel);
		Engine.keys.Add(KeyCode.Escape);
		// Keys are cleared after each frame, so Escape is held for this one frame only.
		Engine.Frame();
		Assert.Equal(level, Application.loadedLevel);
		Assert.Equal(0, Score.minutes);
		Assert.Equal(0f, Score.seconds);
	}

	[Fact]
	public void Score_counts_game_time_rolling_seconds_into_minutes()
	{
		new Scene();
		Play(61);
		Assert.Equal(1, Score.minutes);
		// 61 s of 0.02 s frames leave 1 s after the rollover, and the tolerance absorbs the float
		// drift from summing 3050 steps.
		Assert.Equal(1.0, Score.seconds, 0.01);
	}

	[Fact]
	public void Joystick_reads_a_touch_on_its_rect_and_centres_without_one()
	{
		new Scene();
		// (170 - 120) / 100 = 0.5 and (20 - 120) / 100 = -1, because the rect's bottom edge at y
		// 20 counts as inside.
		Frame(Finger(170f, 20f, TouchPhase.Moved));
		Assert.Equal(0.5, Joystick.position.x, 0.001);
		Assert.Equal(-1.0, Joystick.position.y, 0.001);
		// A frame with no touch on the rect sets the stick back to zero.
		Frame();
		Assert.Equal(Vector2.zero, Joystick.position);
	}
}
