/*
 * Stand-in for the Unity engine: the engine's part, which no Unity API names. It holds the scene,
 * plays a frame (Start, Update, coroutines, LateUpdate, OnGUI on every component of every active
 * GameObject), delivers collisions, takes the host's input for one frame and records what the
 * frame drew and what was loaded, spawned and played. Physics is not simulated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
	public static float frameTime = 0.02f;
	/// <summary>Game time played so far, scaled by Time.timeScale.</summary>
	public static double time;

	// The host's input for the next frame, cleared after it.
	public static Touch[] touches = new Touch[0];
	public static Vector3 acceleration;
	public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
	/// <summary>A click at a GUI point (top-left origin), for the GUI.Button that holds it.</summary>
	public static Vector2? click;

	/// <summary>What the last frame drew, and where.</summary>
	public static readonly List<(Texture texture, Rect rect, Matrix4x4 matrix)> drawn = new List<(Texture, Rect, Matrix4x4)>();
	/// <summary>Level loads, spawns and sounds, in order.</summary>
	public static readonly List<string> record = new List<string>();
	/// <summary>Where Debug.Log and the record are written as they happen; null writes nothing.</summary>
	public static TextWriter output;

	internal static readonly List<GameObject> scene = new List<GameObject>();
	internal static readonly List<Routine> coroutines = new List<Routine>();
	static readonly HashSet<Component> started = new HashSet<Component>();

	internal sealed class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public double resumeAt;
	}

	/// <summary>Back to an empty scene with no input, no record and the engine's defaults.</summary>
	public static void Reset()
	{
		scene.Clear();
		coroutines.Clear();
		started.Clear();
		drawn.Clear();
		record.Clear();
		PlayerPrefs.ints.Clear();
		ClearInput();
		frameTime = 0.02f;
		time = 0;
		output = null;
		Time.timeScale = 1f;
		Application.loadedLevel = 0;
		GUI.matrix = Matrix4x4.Scale(new Vector3(1f, 1f, 1f));
	}

	public static void Frame()
	{
		time += Time.deltaTime;
		drawn.Clear();
		foreach (MonoBehaviour behaviour in Behaviours())
			if (Live(behaviour) && started.Add(behaviour)) Send(behaviour, "Start");
		foreach (MonoBehaviour behaviour in Behaviours()) Send(behaviour, "Update");
		foreach (Routine routine in coroutines.ToArray())
			if (routine.resumeAt <= time + 1e-5 && coroutines.Contains(routine)) Run(routine);
		foreach (MonoBehaviour behaviour in Behaviours()) Send(behaviour, "LateUpdate");
		foreach (MonoBehaviour behaviour in Behaviours()) Send(behaviour, "OnGUI");
		ClearInput();
	}

	/// <summary>other hits target: OnCollisionEnter on each of target's components.</summary>
	public static void Collide(GameObject target, GameObject other)
	{
		foreach (Component component in target.components.ToArray()) Send(component, "OnCollisionEnter", new Collision(other));
	}

	static void ClearInput()
	{
		touches = new Touch[0];
		acceleration = default;
		keys.Clear();
		click = null;
	}

	static MonoBehaviour[] Behaviours() => scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

	static bool Live(Component component) => component.gameObject.activeSelf && component is MonoBehaviour { enabled: true };

	/// <summary>Calls the message by name, public or not, and runs it as a coroutine when it returns one.</summary>
	internal static void Send(Component component, string message, params object[] args)
	{
		if (!Live(component)) return;
		MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Array.ConvertAll(args, a => a.GetType()));
		if (method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator body)
			Run(new Routine { owner = (MonoBehaviour)component, body = body });
	}

	/// <summary>
	/// Runs a coroutine to its next yield; a WaitForSeconds resumes it once that much game time has
	/// passed, with slack for float rounding, so that 0.3 s is 15 frames of 0.02 s.
	/// </summary>
	internal static void Run(Routine routine)
	{
		if (!routine.body.MoveNext() || !routine.owner.gameObject.activeSelf)
		{
			coroutines.Remove(routine);
			return;
		}
		routine.resumeAt = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
		if (!coroutines.Contains(routine)) coroutines.Add(routine);
	}

	internal static void Record(string line)
	{
		record.Add(line);
		output?.WriteLine(line);
	}
}
