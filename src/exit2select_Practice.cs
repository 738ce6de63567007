/*
 * Pressing Escape zeroes Score's minutes and seconds, then loads level 30.
 */
using System;
using UnityEngine;
[Serializable]
public class exit2select_Practice : MonoBehaviour {

	public void  Update (){
		if (Input.GetKey (KeyCode.Escape))
		{
			Score.minutes=0;
			Score.seconds=0;
			Application.LoadLevel(30);
		}
	}
	public void  Main (){}
}
