/*
 * What every test starts from: the example's scene, played by the engine stand-in from an empty
 * engine, with the game's statics back at their starting values. Tests share that static state,
 * so none run in parallel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTests
{
	protected SceneTests()
	{
		Engine.Reset();
		damagescript.zobiejump_car = false;
		SmoothFollow.height = 5f;
		Score.minutes = 0;
		Score.seconds = 0f;
		Joystick.position = Vector2.zero;
	}

	protected static void Frame(params Touch[] touches)
	{
		Engine.touches = touches;
		Engine.Frame();
	}

	protected static void Play(double seconds)
	{
		for (double end = Engine.time + seconds - 1e-5; Engine.time < end;) Engine.Frame();
	}

	/// <summary>A click at a GUI point, top-left origin.</summary>
	protected static void Click(float x, float y)
	{
		Engine.click = new Vector2(x, y);
		Engine.Frame();
	}

	protected static Touch Finger(float x, float y, TouchPhase phase = TouchPhase.Began, int id = 0) =>
		new Touch { position = new Vector2(x, y), phase = phase, fingerId = id };

	protected static Touch On(Rect rect, TouchPhase phase = TouchPhase.Began, int id = 0) => Finger(rect.center.x, rect.center.y, phase, id);

	protected static void Rpm(Scene scene, float rpm)
	{
		foreach (WheelCollider wheel in scene.wheels) wheel.rpm = rpm;
	}

	protected static string[] Hud() => Engine.drawn.Select(d => d.texture?.name).ToArray();
}
