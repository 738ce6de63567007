/*
 * Stand-in for the Unity engine: objects, GameObjects and the components that src/ uses. A
 * GameObject joins the scene when it is made; Engine sends its components their messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
	public string name;

	/// <summary>Clones a GameObject's name, tag and place (not its components) into the scene.</summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		GameObject source = (GameObject)original;
		GameObject clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
		clone.transform.position = position;
		clone.transform.rotation = rotation.value;
		Engine.Record("Instantiate " + clone.name + " at " + position);
		return clone;
	}
}

public sealed class GameObject : Object
{
	internal readonly List<Component> components = new List<Component>();
	public string tag = "Untagged";
	public readonly Transform transform;

	public GameObject(string name)
	{
		this.name = name;
		Engine.scene.Add(this);
		transform = AddComponent<Transform>();
	}

	public bool activeSelf { get; private set; } = true;
	public Light light => GetComponent<Light>();
	public Camera camera => GetComponent<Camera>();

	public static GameObject Find(string name) => Engine.scene.Find(g => g.activeSelf && g.name == name);

	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

	/// <summary>Sends Awake, then OnEnable when the GameObject is active.</summary>
	public Component AddComponent(Type type)
	{
		Component component = (Component)Activator.CreateInstance(type, true);
		component.gameObject = this;
		components.Add(component);
		Engine.Send(component, "Awake");
		Engine.Send(component, "OnEnable");
		return component;
	}

	/// <summary>Deactivating stops the coroutines of its components; activating sends OnEnable.</summary>
	public void SetActive(bool value)
	{
		if (activeSelf == value) return;
		activeSelf = value;
		if (!value) Engine.coroutines.RemoveAll(r => r.owner.gameObject == this);
		else foreach (Component component in components.ToArray()) Engine.Send(component, "OnEnable");
	}
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	public AudioSource audio => gameObject.GetComponent<AudioSource>();
	public GUITexture guiTexture => gameObject.GetComponent<GUITexture>();
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	public void StartCoroutine(IEnumerator routine) => Engine.Run(new Engine.Routine { owner = this, body = routine });

	public static void print(object message) => Debug.Log(message);
}

public sealed class Transform : Component
{
	public Vector3 position;
	internal N.Quaternion rotation = N.Quaternion.Identity;

	/// <summary>Euler angles in degrees, each in [0, 360), for the order z, x, y.</summary>
	public Vector3 eulerAngles
	{
		get
		{
			N.Quaternion q = rotation;
			float x = MathF.Asin(Math.Clamp(2f * (q.W * q.X - q.Y * q.Z), -1f, 1f));
			float y = MathF.Atan2(2f * (q.X * q.Z + q.W * q.Y), 1f - 2f * (q.X * q.X + q.Y * q.Y));
			float z = MathF.Atan2(2f * (q.X * q.Y + q.W * q.Z), 1f - 2f * (q.X * q.X + q.Z * q.Z));
			return new Vector3(Degrees(x), Degrees(y), Degrees(z));
		}
	}

	static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360f + 360f) % 360f;

	/// <summary>Turns angle degrees about axis in local space.</summary>
	public void Rotate(Vector3 axis, float angle) =>
		rotation = N.Quaternion.Normalize(rotation * N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.ToNumerics()), angle * Mathf.Deg2Rad));

	/// <summary>Points forward (z) at the target, keeping up toward world y.</summary>
	public void LookAt(Transform target)
	{
		N.Vector3 f = (target.position - position).ToNumerics();
		if (f == N.Vector3.Zero) return;
		rotation = N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(f.X, f.Z), MathF.Atan2(-f.Y, MathF.Sqrt(f.X * f.X + f.Z * f.Z)), 0f);
	}
}

public sealed class Rigidbody : Component
{
	public Vector3 centerOfMass;
	public float drag;
	public Vector3 velocity;
}

/// <summary>No physics runs: rpm is what the host sets.</summary>
public sealed class WheelCollider : Component
{
	public float motorTorque, brakeTorque, steerAngle, rpm;
}

public sealed class AudioSource : Behaviour
{
	public float pitch = 1f;

	public void Play() => Engine.Record("Play " + gameObject.name);

	public void PlayOneShot(AudioClip clip) => Engine.Record("PlayOneShot " + clip?.name);
}

public sealed class AudioClip : Object { }

public class Texture : Object { }

public sealed class Texture2D : Texture { }

public sealed class Light : Behaviour { }

public sealed class Camera : Behaviour
{
	/// <summary>In viewport fractions.</summary>
	public Rect rect = new Rect(0f, 0f, 1f, 1f);
}

public abstract class GUIElement : Behaviour
{
	public abstract Rect GetScreenRect();
}

public sealed class GUITexture : GUIElement
{
	/// <summary>Where it stands on the screen, in pixels from the bottom left.</summary>
	public Rect pixelInset;

	public override Rect GetScreenRect() => pixelInset;
}

public sealed class Collision
{
	internal Collision(GameObject other) => gameObject = other;

	public GameObject gameObject { get; }
}
