/*
 * The rules and branches that the jobs rest on, through the scripts as the example's scene joins
 * them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a fresh Scene and drives it frame by frame. The SceneTests constructor resets
/// statics such as damagescript.zobiejump_car, so a test that sets one does not leak it into the
/// next.
/// </summary>
public class RuleTests : SceneTests
{
	// Ratios {4, 2, 1}; MaxEngineRPM 200, MinEngineRPM 100. The four car scripts share the rule.
	[Theory]
	[InlineData(60f, 0, 1)]  // 240 upshifts to the lowest gear under 200: 60 x 2
	[InlineData(30f, 2, 0)]  // 30 downshifts to the highest gear over 100: 30 x 4
	[InlineData(-30f, 1, 1)] // reverse: no gear qualifies, so it is kept
	public void ShiftGears_picks_the_gear_or_keeps_it(float rpm, int gear, int expected)
	{
		Scene scene = new Scene();
		PlayerCar_Script car = (PlayerCar_Script)scene.carScript;
		car.CurrentGear = gear;
		// Every wheel gets the same rpm, so the shift rule sees one uniform reading on the
		// following frame.
		Rpm(scene, rpm);
		Frame();
		Assert.Equal(expected, car.CurrentGear);
	}

	[Fact]
	public void Brakes_hold_after_release_until_forward_or_reverse()
	{
		Scene scene = new Scene();
		Frame(On(Scene.brakeRect));
		// This touch-free frame is the release, and the brake torque of 60 must survive it.
		Frame();
		Assert.Equal(60f, scene.wheels[3].brakeTorque);
		// Reverse both lifts the held brake and drives the same wheel at -50.
		Frame(On(Scene.reverseRect));
		Assert.Equal(0f, scene.wheels[3].brakeTorque);
		Assert.Equal(-50f, scene.wheels[3].motorTorque);
	}

	[Theory]
	[InlineData("PlayerCar_Script")]
	[InlineData("rotatecar")]
	public void Lifting_the_button_finger_stops_drive_while_another_finger_stays(string script)
	{
		Scene scene = new Scene(script);
		// A second finger with id 1 stays down while finger 0 on forward is lifted, so drive must
		// stop on that button finger's own release, not when all touches are gone.
		Frame(On(Scene.forwardRect), Finger(500f, 400f, TouchPhase.Moved, 1));
		Frame(On(Scene.forwardRect, TouchPhase.Ended), Finger(500f, 400f, TouchPhase.Stationary, 1));
		Assert.Equal(0f, scene.wheels[0].motorTorque);
	}

	[Theory]
	[InlineData(-0.3f, 30f)]
	[InlineData(-0.6f, 40f)]
	[InlineData(0.6f, -40f)]
	public void Tilt_steers_clamped_to_40(float tilt, float steer)
	{
		Scene scene = new Scene("Controls=1");
		Engine.acceleration = new Vector3(0f, tilt, 0f);
		// Per the data, -0.3 gives 30, a slope of -100 per unit of tilt. So -0.6 would give 60 and
		// is clamped to 40, and 0.6 to -40.
		Frame();
		Assert.Equal(steer, scene.wheels[1].steerAngle, 0.001);
	}

	// While the wreck runs the car has no torque and full brakes; the joystick still steers, tilt is frozen.
	[Theory]
	[InlineData("Controls=0", 15f)]
	[InlineData("Controls=1", 20f)]
	public void Wrecked_car_is_held_with_tilt_frozen(string controls, float steer)
	{
		Scene scene = new Scene(controls);
		Engine.acceleration = new Vector3(0f, -0.2f, 0f);
		// Before the wreck, this frame sets the tilt steer to 20 for Controls=1. After it, the
		// -0.3 tilt would give 30 if read, so an expected 20 shows it is frozen.
		Frame();
		damagescript.zobiejump_car = true;
		Engine.acceleration = new Vector3(0f, -0.3f, 0f);
		// Finger 1 at (170, 120) is the input that still steers to 15 in the Controls=0 case while
		// forward is pressed.
		Frame(On(Scene.forwardRect), Finger(170f, 120f, TouchPhase.Stationary, 1));
		Assert.Equal(0f, scene.wheels[2].motorTorque);
		Assert.Equal(60f, scene.wheels[2].brakeTorque);
		Assert.Equal(steer, scene.wheels[0].steerAngle, 0.001);
	}

	[Fact]
	public void Wrecked_rotatecar_ignores_its_buttons()
	{
		Scene scene = new Scene("rotatecar");
		damagescript.zobiejump_car = true;
		Frame(On(Scene.forwardRect));
		Assert.Equal(0f, scene.wheels[0].motorTorque);
	}

	// The wheel's centre is (134, 128) in touch space; it is grabbed at its top.
	[Fact]
	public void Steering_wheel_ignores_touches_near_its_centre_and_stops_at_maximumAngle()
	{
		Scene scene = new Scene("rotatecar");
		rotatecar car = (rotatecar)scene.carScript;
		Frame(Finger(134f, 228f));
		// (144, 128) lies only 10 from the centre, so this drag is ignored and the angle stays 0.
		Frame(Finger(144f, 128f, TouchPhase.Moved));
		Assert.Equal(0f, car.GetAngle());
		Frame(Finger(144f, 128f, TouchPhase.Ended));
		Frame(Finger(134f, 228f));
		Frame(Finger(234f, 228f, TouchPhase.Moved));
		// (135, 28) is almost straight below the centre, about 179 degrees from the grab point, so
		// -162 is where maximumAngle stops it.
		Frame(Finger(135f, 28f, TouchPhase.Moved));
		Assert.Equal(-162f, car.GetAngle());
	}

	[Fact]
	public void Released_steering_wheel_springs_back_and_snaps_to_zero()
	{
		Scene scene = new Scene("rotatecar");
		rotatecar car = (rotatecar)scene.carScript;
		Frame(Finger(134f, 228f));
		// From the centre, (234, 228) is offset (100, 100), 45 degrees from straight up, hence
		// -45.
		Frame(Finger(234f, 228f, TouchPhase.Moved));
		Assert.Equal(-45f, car.GetAngle(), 0.01);
		Frame(Finger(234f, 228f, TouchPhase.Ended));
		// After release this Moved touch is not a grab, so the wheel only springs back, 2 degrees
		// in one frame.
		Frame(Finger(234f, 128f, TouchPhase.Moved));
		Assert.Equal(-43f, car.GetAngle(), 0.01);
		// From -43 to -1 is 42 degrees in 0.42 seconds.
		Play(0.42);
		Assert.Equal(-1f, car.GetAngle(), 0.01);
		// A further step would pass zero. The test expects the angle to land exactly on 0.
		Frame();
		Assert.Equal(0f, car.GetAngle());
	}

	[Fact]
	public void Steering_wheel_leaves_GUI_matrix_as_it_found_it()
	{
		// damagescript_dead supplies a health3 draw to compare with the wheel's.
		new Scene("rotatecar", "damagescript_dead");
		Frame(Finger(134f, 228f));
		Frame(Finger(234f, 128f, TouchPhase.Moved));
		// The wheel is drawn rotated, yet health3 must still see GUI.matrix unchanged.
		Assert.NotEqual(GUI.matrix, Engine.drawn.Single(d => d.texture.name == "wheel").matrix);
		Assert.Equal(GUI.matrix, Engine.drawn.Single(d => d.texture.name == "health3").matrix);
	}

	[Fact]
	public void Only_the_hit_that_lands_on_zero_wrecks()
	{
		Scene scene = new Scene();
		for (int hit = 0; hit < 2; hit++) Engine.Collide(scene.car, scene.hazard);
		Assert.False(damagescript.zobiejump_car);
		// Health starts at 3, so this third hit lands on 0 and wrecks. The fourth takes it to -1
		// without a second wreck.
		Engine.Collide(scene.car, scene.hazard);
		Engine.Collide(scene.car, scene.hazard);
		Assert.Equal(-1, ((damagescript)scene.damage).health);
		Assert.Equal(2, Engine.record.Count(line => line.StartsWith("Instantiate")));
		Assert.Single(Engine.record, "Play Car");
	}

	[Fact]
	public void A_hit_by_an_object_not_tagged_Damage_changes_nothing()
	{
		Scene scene = new Scene();
		Score.seconds = 30f;
		// Wall carries no Damage tag, so health, the Score clock and the engine record must all
		// stay as they were.
		Engine.Collide(scene.car, new GameObject("Wall"));
		Assert.Equal(3, ((damagescript)scene.damage).health);
		Assert.Equal(30f, Score.seconds);
		Assert.Empty(Engine.record);
	}

	[Theory]
	[InlineData(0, new float[0])]
	[InlineData(1, new[] { 5f })]
	[InlineData(2, new[] { 5f, 75f })]
	[InlineData(3, new[] { 5f, 75f, 145f })]
	[InlineData(5, new[] { 5f, 75f, 145f })]
	public void DrawHealth_draws_one_icon_a_life_up_to_three(int health, float[] xs)
	{
		Scene scene = new Scene();
		((damagescript)scene.damage).health = health;
		Frame();
		// Icons sit at x = 5 + 70 per life, and 5 lives still draws only three.
		Assert.Equal(xs, Engine.drawn.Where(d => d.texture.name == "hit").Select(d => d.rect.x));
	}

	[Fact]
	public void Camera_button_switches_both_heights_there_and_back()
	{
		new Scene();
		// Clicking (765, 40) once sets vanCamera.height to 15, and a second click must bring
		// SmoothFollow.height back to 5.
		Click(765f, 40f);
		Assert.Equal(15f, vanCamera.height);
		Click(765f, 40f);
		Assert.Equal(5f, SmoothFollow.height);
	}

	[Theory]
	[InlineData(325f, "LoadLevel 0")]
	[InlineData(500f, "LoadLevel 1")]
	[InlineData(675f, null)]
	public void Pause_panel_buttons_restore_time(float x, string load)
	{
		Scene scene = new Scene();
		// (890, 40) pauses. The panel buttons sit at y 375 and x 325, 500 and 675.
		Click(890f, 40f);
		Assert.True(((damagescript)scene.damage).pause);
		Click(x, 375f);
		Assert.Equal(1f, Time.timeScale);
		// The first two load level 0 or 1. The third only resumes, so nothing is recorded and
		// pause is cleared.
		Assert.Equal(load, Engine.record.SingleOrDefault());
		if (load == null) Assert.False(((damagescript)scene.damage).pause);
	}

	[Theory]
	[InlineData(3, "health3")]
	[InlineData(2, "health2")]
	[InlineData(1, "health1")]
	[InlineData(0, null)]
	[InlineData(4, null)]
	public void Older_damage_script_draws_a_health_texture_for_1_to_3_lives(int health, string texture)
	{
		Scene scene = new Scene("damagescript_dead");
		((damagescript_dead)scene.damage).health = health;
		Frame();
		// Lives 1 to 3 map to health1 to health3. Zero and 4 draw no health texture.
		Assert.Equal(texture, Hud().SingleOrDefault(name => name.StartsWith("health")));
	}

	[Fact]
	public void Shockwave_reenabled_early_starts_a_new_timer()
	{
		Scene scene = new Scene();
		Play(1);
		scene.shockwave.SetActive(false);
		// Re-enabling at 1 second restarts the count. It is still active 1.5 seconds later and off
		// once 2 seconds have passed.
		scene.shockwave.SetActive(true);
		Play(1.5);
		Assert.True(scene.shockwave.activeSelf);
		Play(0.5);
		Assert.False(scene.shockwave.activeSelf);
	}
}
