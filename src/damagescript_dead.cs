/*
 * Counts hits from objects tagged Damage, plays the attached audio on each one, and shows a single
 * health texture and a camera-height button. At zero health it waits 0.2 s and makes the
 * Camera_upper_side camera fill the screen. It then raises damagescript's static zobiejump_car
 * flag rather than its own, spawns two prefabs behind the player, flashes two lights and reloads
 * the current level.
 */
using System;
using UnityEngine;
using System.Collections;
[Serializable]
public class damagescript_dead : MonoBehaviour {

	public int count;
	public int health=3;
	public bool On=true;
	public GameObject myprefab;
	public GameObject myprefab1;
	public Transform player;
	public GameObject light1;
	public GameObject testobject;
	public GameObject light2;
	[NonSerialized]
	public static bool zobiejump_car;
	public Texture btnTexture;
	public Texture health3;
	public Texture health2;
	public Texture health1;
	public void  start (){
	}

	/// <summary>
	/// Unity runs this as a coroutine, so the waits delay only this sequence.
	/// </summary>
	public IEnumerator  OnCollisionEnter ( Collision  collision  ){
		if (collision.gameObject.tag=="Damage")
		{
			health-=1;
			audio.Play ();
			if (health==0)
			{	yield return new WaitForSeconds (0.2f);
				// A viewport rect of (0,0,1,1) covers the whole screen; Find looks the camera up
				// by name, so renaming that object breaks this line.
				GameObject.Find("Camera_upper_side").camera.rect=new Rect(0,0,1,1);
				damagescript.zobiejump_car = true;
				Vector3 pos=player.position;
				// Spawns at the player's x and at x+1, 3 units back in z; Euler(0,360,0) is a full
				// turn, the same as no rotation.
				Instantiate(myprefab,new Vector3(pos.x,pos.y,pos.z-3),Quaternion.Euler(0,360,0));
				Instantiate(myprefab1,new Vector3(pos.x+1,pos.y,pos.z-3),Quaternion.Euler(0,360,0));
				// Twelve off/on pairs with 23 waits of 0.3 s take 6.9 s; adding the 0.2 s lead and
				// the final 5 s hold, the sequence lasts 12.1 s before the reload.
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=false;
				light2.light.enabled=false;
				yield return new WaitForSeconds (0.3f);
				light1.light.enabled=true;
				light2.light.enabled=true;
				// The lights stay on for 5 s before the flag clears and the level reloads.
				yield return new WaitForSeconds (5);
				damagescript.zobiejump_car=false;
				Application.LoadLevel(Application.loadedLevel);
				
			}	
			// Reached on every Damage hit, but on the final one only after the whole sequence.
			Score.minutes=0;
			Score.seconds=0;
		}
	}	
	public void  OnGUI (){
		// Unlike damagescript, this button uses the default button style and a fixed, unscaled
		// rect.
		if(GUI.Button(new Rect(10,10,50,50), btnTexture))
		{ 
			// Only SmoothFollow's height is switched here, between 5 and 15.
			// The height is static and outlasts a level reload, so On is taken from it first.
			On=SmoothFollow.height!=15;
			if (On)
			{   Debug.Log("Clicked the button with an image");
				SmoothFollow.height=15;
				On=false;
			}else if (!On)
			{   
				SmoothFollow.height=5;
				On=true;
			}
		}
		// Exactly one texture matches each health value from 1 to 3; at 0 or above 3 none is
		// drawn.
		if (health==3) GUI.DrawTexture(new Rect(5,5,110,30),health3);
		if (health==2) GUI.DrawTexture(new Rect(5,5,110,30),health2);
		if (health==1) GUI.DrawTexture(new Rect(5,5,110,30),health1);
	}	
	public void  Main (){}
}
