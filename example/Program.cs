/*
 * The example: does the engine's part for one scene. It builds the scene (see Scene), then plays
 * one frame of 0.02 s for each line of standard input and prints what the jobs changed. Words on
 * a line: touch X Y PHASE (screen pixels, bottom-left origin; fingers numbered in order), tilt Y,
 * esc, hit, click X Y (GUI point, top-left origin), rpm R (all four wheels), speed V, wait N (N
 * frames in all). The scripts' logs and the engine's record of loads, spawns and sounds appear as
 * they happen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.output = Console.Out;
		Scene scene = new Scene(args);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			List<Touch> touches = new List<Touch>();
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames = 1;
			bool hit = false;
			for (int i = 0; i < words.Length; i++)
			{
				try
				{
					switch (words[i])
					{
						case "touch":
							touches.Add(new Touch { position = new Vector2(float.Parse(words[++i]), float.Parse(words[++i])), phase = Enum.Parse<TouchPhase>(words[++i], true), fingerId = touches.Count });
							break;
						case "tilt": Engine.acceleration = new Vector3(0f, float.Parse(words[++i]), 0f); break;
						case "esc": Engine.keys.Add(KeyCode.Escape); break;
						case "hit": hit = true; break;
						case "click": Engine.click = new Vector2(float.Parse(words[++i]), float.Parse(words[++i])); break;
						case "rpm":
							float rpm = float.Parse(words[++i]);
							foreach (WheelCollider wheel in scene.wheels) wheel.rpm = rpm;
							break;
						case "speed": scene.car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, float.Parse(words[++i])); break;
						case "wait": frames = int.Parse(words[++i]); break;
						default: Console.Error.WriteLine("unknown word: " + words[i]); break;
					}
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
				{
					Console.Error.WriteLine(e.Message + " in: " + line);
				}
			}
			Engine.touches = touches.ToArray();
			if (hit) Engine.Collide(scene.car, scene.hazard);
			for (int frame = 0; frame < frames; frame++)
			{
				Engine.Frame();
				Print(scene);
			}
		}
	}

	static void Print(Scene scene)
	{
		dynamic car = scene.carScript, damage = scene.damage;
		WheelCollider wheel = scene.wheels[0];
		string hud = string.Join(" ", Engine.drawn.Select(d => (d.texture == null ? "none" : d.texture.name) + d.rect));
		Console.WriteLine($"t={Engine.time:F2} gear={car.CurrentGear} motor={wheel.motorTorque:F1} brake={wheel.brakeTorque:F0} steer={wheel.steerAngle:F1}"
			+ $" pitch={scene.car.GetComponent<AudioSource>().pitch:F2} drag={scene.car.GetComponent<Rigidbody>().drag:F2} camera={scene.mainCamera.transform.position}"
			+ $" health={damage.health} zobiejump={damagescript.zobiejump_car} lights={scene.light1.light.enabled}/{scene.light2.light.enabled}"
			+ $" upper={scene.upperCamera.camera.rect} score={Score.minutes}:{Score.seconds:00.00} level={Application.loadedLevel} timeScale={Time.timeScale}"
			+ $" yaw={scene.spinner.transform.eulerAngles.y:F2} shockwave={(scene.shockwave.activeSelf ? "on" : "off")} hud: {hud}");
	}
}
