/*
 * Follows a target from behind like a chase camera. Heading and height are damped toward the
 * target's, and height1 is a per-instance height offset.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollowOffset : MonoBehaviour
{
	public Transform target;

	public float distance;

	/// <summary>
	/// An integer height above the target, set for each instance. For example, a target at y 2
	/// gives a goal height of 7.
	/// </summary>
	public int height1;

	public float heightDamping;

	public float rotationDamping;

	public SmoothFollowOffset()
	{
		distance = 10f;
		height1 = 5;
		heightDamping = 2f;
		rotationDamping = 3f;
	}

	public virtual void LateUpdate()
	{
		// A null target leaves the camera unmoved.
		if (target == null)
		{
			return;
		}
		float wantedYaw = target.eulerAngles.y;
		float wantedHeight = target.position.y + height1;
		float currentYaw = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		currentYaw = Mathf.LerpAngle(currentYaw, wantedYaw, rotationDamping * Time.deltaTime);
		// heightDamping 2 at 0.02 s closes 4% of the height gap each frame.
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		// Yaw alone builds the offset: the camera sits distance back along it, is lifted to the
		// damped height, and then looks at the target.
		Quaternion currentRotation = Quaternion.Euler(0f, currentYaw, 0f);
		transform.position = target.position;
		transform.position = transform.position - currentRotation * Vector3.forward * distance;
		Vector3 position = transform.position;
		position.y = currentHeight;
		transform.position = position;
		transform.LookAt(target);
	}
}
