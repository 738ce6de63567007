/*
 * The on-screen stick, on the joystick's GUITexture. Each frame a touch on its screen rect sets
 * the static position to the touch's offset from the rect's centre over half the rect's size, so
 * -1 to 1 on each axis; with no touch on it, position is zero. The cars steer by position.x.
 */
using System;
using UnityEngine;

[Serializable]
public class Joystick : MonoBehaviour
{
	[NonSerialized]
	public static Vector2 position;

	public virtual void Update()
	{
		Rect rect = guiTexture.GetScreenRect();
		position = Vector2.zero;
		foreach (Touch touch in Input.touches)
		{
			if (rect.Contains(touch.position))
			{
				position.x = (touch.position.x - rect.center.x) / (rect.width / 2f);
				position.y = (touch.position.y - rect.center.y) / (rect.height / 2f);
			}
		}
	}
}
