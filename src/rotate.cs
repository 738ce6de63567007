/*
 * Spins its object about its own up axis at 7 degrees per second, independent of frame rate.
 */
using System;
using UnityEngine;

[Serializable]
public class rotate : MonoBehaviour
{
	public rotate()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(Vector3.up, 7f * Time.deltaTime);
	}
}
