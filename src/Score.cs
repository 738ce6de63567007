/*
 * The level timer. Counts game time up into the static minutes and seconds, which the damage and
 * exit scripts reset to 0; every 60 seconds roll over into a minute.
 */
using System;
using UnityEngine;

[Serializable]
public class Score : MonoBehaviour
{
	[NonSerialized]
	public static int minutes;

	[NonSerialized]
	public static float seconds;

	public virtual void Update()
	{
		seconds += Time.deltaTime;
		if (seconds >= 60f)
		{
			seconds -= 60f;
			minutes++;
		}
	}
}
