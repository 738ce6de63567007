/*
 * Stand-in for the Unity engine: time, input, screen, levels, preferences, logging, resources and
 * the immediate-mode GUI, as src/ calls them. What the host feeds in and what the frame shows live
 * in Engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using N = System.Numerics;

namespace UnityEngine;

public static class Time
{
	public static float timeScale = 1f;

	/// <summary>Game time of this frame, scaled by timeScale.</summary>
	public static float deltaTime => Engine.frameTime * timeScale;
}

public static class Input
{
	public static bool multiTouchEnabled;
	public static Touch[] touches => Engine.touches;
	public static int touchCount => Engine.touches.Length;
	public static Vector3 acceleration => Engine.acceleration;

	public static Touch GetTouch(int index) => Engine.touches[index];

	public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
}

/// <summary>A finger, at a screen pixel from the bottom left.</summary>
public struct Touch
{
	public Vector2 position;
	public TouchPhase phase;
	public int fingerId;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public enum KeyCode { Escape = 27 }

public static class Screen
{
	public static int width => 1024;
	public static int height => 768;
}

public static class Application
{
	public static int loadedLevel { get; internal set; }

	/// <summary>Recorded; the scene itself stays, as there is one scene here.</summary>
	public static void LoadLevel(int index)
	{
		loadedLevel = index;
		Engine.Record("LoadLevel " + index);
	}
}

public static class PlayerPrefs
{
	internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

	public static int GetInt(string key, int defaultValue) => ints.GetValueOrDefault(key, defaultValue);

	public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Debug
{
	public static void Log(object message) => Engine.output?.WriteLine(message);
}

public static class Resources
{
	/// <summary>A texture named after the file under Resources/ beside the game's assembly, or null.</summary>
	public static Object Load(string path, Type systemTypeInstance)
	{
		string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
		if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0) return null;
		return new Texture2D { name = Path.GetFileName(path) };
	}
}

public sealed class WaitForSeconds
{
	internal readonly float seconds;

	public WaitForSeconds(float seconds) => this.seconds = seconds;
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class AddComponentMenu : Attribute
{
	public AddComponentMenu(string menuName) { }
}

public sealed class GUIStyle
{
	public static readonly GUIStyle none = new GUIStyle();
}

/// <summary>Nothing is rendered: what is drawn is recorded in Engine.drawn with the matrix it had.</summary>
public static class GUI
{
	public static Matrix4x4 matrix = Matrix4x4.Scale(new Vector3(1f, 1f, 1f));

	/// <summary>True when the frame's click, taken back through matrix, falls in position; the click is then used up.</summary>
	public static bool Button(Rect position, Texture image, GUIStyle style = null)
	{
		DrawTexture(position, image);
		if (Engine.click is not Vector2 click || !N.Matrix4x4.Invert(matrix.value, out N.Matrix4x4 back)) return false;
		N.Vector2 point = N.Vector2.Transform(new N.Vector2(click.x, click.y), back);
		if (!position.Contains(new Vector2(point.X, point.Y))) return false;
		Engine.click = null;
		return true;
	}

	public static void DrawTexture(Rect position, Texture image) => Engine.drawn.Add((image, position, matrix));
}

public static class GUIUtility
{
	/// <summary>Turns what is drawn next by angle degrees (clockwise on the screen) about pivot.</summary>
	public static void RotateAroundPivot(float angle, Vector2 pivot) =>
		GUI.matrix.value *= N.Matrix4x4.CreateTranslation(-pivot.x, -pivot.y, 0f) * N.Matrix4x4.CreateRotationZ(angle * Mathf.Deg2Rad) * N.Matrix4x4.CreateTranslation(pivot.x, pivot.y, 0f);
}
