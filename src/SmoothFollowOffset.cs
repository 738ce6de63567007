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
		float y = target.eulerAngles.y;
		float num = target.position.y + height1;
		float y2 = transform.eulerAngles.y;
		float y3 = transform.position.y;
		y2 = Mathf.LerpAngle(y2, y, rotationDamping * Time.deltaTime);
		// heightDamping 2 at 0.02 s closes 4% of the height gap each frame.
		y3 = Mathf.Lerp(y3, num, heightDamping * Time.deltaTime);
		// Yaw alone builds the offset: the camera sits distance back along it, is lifted to the
		// damped height, and then looks at the target.
		Quaternion val = Quaternion.Euler(0f, y2, 0f);
		transform.position = target.position;
		transform.position = transform.position - val * Vector3.forward * distance;
		Vector3 position = transform.position;
		position.y = y3;
		transform.position = position;
		transform.LookAt(target);
	}
}
