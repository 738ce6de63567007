/*
 * Pressing Escape zeroes Score's minutes and seconds, then loads level 32.
 */
using System;
using UnityEngine;
[Serializable]
public class exit2select_4x4 : MonoBehaviour {

	public void  Update (){
		if (Input.GetKey (KeyCode.Escape))
		{
			Score.minutes=0;
			Score.seconds=0;
			Application.LoadLevel(32);
		}
	}
	public void  Main (){}
}
