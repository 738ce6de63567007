/*
 * Moves the camera each LateUpdate to a point behind and above a target. Heading and height each
 * lag behind the target, and the camera then looks at it. Running in LateUpdate means the target
 * has already moved this frame.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;

	public float distance;

	/// <summary>
	/// Static, so every instance shares one height and a change affects all of them. It is not
	/// serialized, so only code sets it.
	/// </summary>
	[NonSerialized]
	public static float height = 5f;

	public float heightDamping;

	public float rotationDamping;

	public SmoothFollow()
	{
		distance = 10f;
		heightDamping = 2f;
		rotationDamping = 3f;
	}

	public virtual void LateUpdate()
	{
		// With no target, the camera is left where it is.
		if (target == null)
		{
			return;
		}
		float wantedYaw = target.eulerAngles.y;
		float wantedHeight = target.position.y + SmoothFollow.height;
		float currentYaw = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		// Moves a fraction of the gap per frame: rotationDamping 3 at 0.02 s covers 6% of the
		// angle. LerpAngle takes the short way across 360.
		currentYaw = Mathf.LerpAngle(currentYaw, wantedYaw, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		// Only yaw is used, so the offset stays horizontal. The camera is put at the target,
		// pushed back distance along that yaw, and then given the damped height.
		Quaternion currentRotation = Quaternion.Euler(0f, currentYaw, 0f);
		transform.position = target.position;
		transform.position = transform.position - currentRotation * Vector3.forward * distance;
		Vector3 position = transform.position;
		position.y = currentHeight;
		transform.position = position;
		transform.LookAt(target);
	}
}
