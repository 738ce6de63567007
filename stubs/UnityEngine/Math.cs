/*
 * Stand-in for the Unity engine: the math types that src/ uses, with Unity's conventions (y up,
 * angles in degrees, rotation order z, x, y), handing the work on to System.Numerics.
 */
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;

	public Vector2(float x, float y) { this.x = x; this.y = y; }

	public static Vector2 up => new Vector2(0f, 1f);
	public static Vector2 zero => new Vector2(0f, 0f);

	public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

	/// <summary>The unsigned angle between the two, 0 to 180 degrees; 0 when either is zero.</summary>
	public static float Angle(Vector2 from, Vector2 to)
	{
		float lengths = MathF.Sqrt((from.x * from.x + from.y * from.y) * (to.x * to.x + to.y * to.y));
		if (lengths < 1e-15f) return 0f;
		return MathF.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / lengths, -1f, 1f)) * Mathf.Rad2Deg;
	}

	public static float Distance(Vector2 a, Vector2 b) => N.Vector2.Distance(new N.Vector2(a.x, a.y), new N.Vector2(b.x, b.y));
}

public struct Vector3
{
	public float x, y, z;

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 up => new Vector3(0f, 1f, 0f);
	public static Vector3 forward => new Vector3(0f, 0f, 1f);

	public float magnitude => ToNumerics().Length();

	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

	internal N.Vector3 ToNumerics() => new N.Vector3(x, y, z);
	internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion
{
	internal N.Quaternion value;

	/// <summary>Rotates z degrees about z, then x about x, then y about y, as Unity does.</summary>
	public static Quaternion Euler(float x, float y, float z) =>
		new Quaternion { value = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };

	public static Vector3 operator *(Quaternion rotation, Vector3 point) => Vector3.From(N.Vector3.Transform(point.ToNumerics(), rotation.value));
}

public struct Rect
{
	public float x, y, width, height;

	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

	public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);

	public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;

	public override string ToString() => $"({x}, {y}, {width}, {height})";
}

/// <summary>Holds a System.Numerics matrix, which maps row vectors: v * m.</summary>
public struct Matrix4x4
{
	internal N.Matrix4x4 value;

	public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4 { value = N.Matrix4x4.CreateScale(v.ToNumerics()) };
}

public static class Mathf
{
	internal const float Deg2Rad = MathF.PI / 180f;
	internal const float Rad2Deg = 180f / MathF.PI;

	public static float Abs(float f) => Math.Abs(f);

	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

	/// <summary>Lerp that takes the short way round 360 degrees.</summary>
	public static float LerpAngle(float a, float b, float t)
	{
		float delta = ((b - a) % 360f + 360f) % 360f;
		if (delta > 180f) delta -= 360f;
		return a + delta * Math.Clamp(t, 0f, 1f);
	}

	public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
}
