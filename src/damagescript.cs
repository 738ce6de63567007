/*
 * Tracks the car's health on hits from objects tagged Damage and draws the in-game HUD: a
 * camera-height toggle, health icons and a pause menu. Each hit costs one point. At zero it sets
 * the shared zobiejump_car flag, spawns two prefabs behind the player, flashes two lights and
 * reloads the current level. OnGUI draws either the pause overlay or the HUD, depending on pause;
 * the menu button sets it and the resume button clears it.
 */
using System;
using UnityEngine;
using System.Collections;
[Serializable]
public class damagescript : MonoBehaviour {

	public int count;
	/// <summary>
	/// Three points show three icons in DrawHealth, and reaching exactly zero starts the death
	/// sequence.
	/// </summary>
	public int health=3;
	public bool On=true;
	public GameObject myprefab;
	public GameObject myprefab1;
	public GameObject light1;
	public GameObject light2;
	[NonSerialized]
	public static bool zobiejump_car;
	public Transform player;
	public AudioClip sound1;
	public Texture btnTexture;
	private Texture health1;
	public Texture menu;
	/// <summary>
	/// These rects are in a 1024x768 reference space that OnGUI scales to the real screen.
	/// </summary>
	private Rect menuPos=new Rect(815,5,150,70);
	private Rect camPos=new Rect(730,7,70,70);
	private Rect carPos=new Rect(5,5,60,60);
	//for pause
	public Texture2D pauseBG;
	public Texture2D menuText;
	public Texture2D replayText;
	public Texture2D resumeText;
	private Rect posBG=new Rect(215,150,600,400);
	private Rect posReplay=new Rect(250,300,150,150);
	private Rect posPauseMenu=new Rect(425,300,150,150);
	private Rect posResume=new Rect(600,300,150,150);
	public bool pause;

	public void  Start (){
		menu=(Texture)Resources.Load("GUI/menu_button",typeof(Texture));
		//for pause
		pauseBG=(Texture2D)Resources.Load("GUI/pause-bg",typeof(Texture));
		menuText=(Texture2D)Resources.Load("GUI/main-button",typeof(Texture));
		replayText=(Texture2D)Resources.Load("GUI/refresh-button",typeof(Texture));
		resumeText=(Texture2D)Resources.Load("GUI/play-button",typeof(Texture));
		//end pause
		btnTexture=(Texture)Resources.Load("GUI/camera",typeof(Texture));
		health1=(Texture)Resources.Load("GUI/hit",typeof(Texture));
	}

	/// <summary>
	/// Unity runs this as a coroutine, so the waits below pause only this method, not the game.
	/// </summary>
	public IEnumerator  OnCollisionEnter ( Collision  collision  ){
		if (collision.gameObject.tag=="Damage")
		{
			audio.PlayOneShot (sound1);
			health-=1;
			if (health==0)
			{
				audio.Play ();
				zobiejump_car = true;
				Vector3 pos=player.position;
				Instantiate(myprefab,new Vector3(pos.x+1.5f,pos.y,pos.z-3),Quaternion.Euler(0,360,0));
				Instantiate(myprefab1,new Vector3(pos.x+2.5f,pos.y,pos.z-3),Quaternion.Euler(0,360,0));
				// Ten off/on cycles, waiting 0.3 s after each switch, give 6 s of flashing before
				// the reload.
				for (int i = 0; i < 10; i++) {
					light1.light.enabled=false;
					light2.light.enabled=false;
					yield return new WaitForSeconds (0.3f);
					light1.light.enabled=true;
					light2.light.enabled=true;
					yield return new WaitForSeconds (0.3f);
				}
				zobiejump_car=false;
				Application.LoadLevel(Application.loadedLevel);

			}
			// Runs on every Damage hit, but on the final hit only after the flashing loop.
			Score.minutes=0;
			Score.seconds=0;
		}
	}
	public void  OnGUI (){
		// At 2048x1536 the scale is 2, so menuPos (815,5) lands at (1630,10).
		GUI.matrix=Matrix4x4.Scale (new Vector3 (Screen.width / 1024.0f, Screen.height / 768.0f, 1.0f));
		if (pause)
		{
			GUI.DrawTexture(posBG,pauseBG);
			if(GUI.Button(posReplay, replayText,GUIStyle.none))
			{
				// Time.timeScale is global and survives a level load, so each pause button sets it
				// back to 1 first.
				Time.timeScale=1;
				int levelToLoad=Application.loadedLevel;
				Application.LoadLevel(levelToLoad);
			
			}

			if(GUI.Button(posPauseMenu, menuText,GUIStyle.none))
			{
				Time.timeScale=1;
				Application.LoadLevel(1);

			}
			if(GUI.Button(posResume, resumeText,GUIStyle.none))
			{
				Time.timeScale=1;
				pause=false;
				
			}
		

		}else{
		
		if(GUI.Button(camPos, btnTexture,GUIStyle.none))
		{ 
			// On means the low camera at height 5; each click switches between heights 5 and 15.
			// The height is static and outlasts a level reload, so On is taken from it first.
			On=SmoothFollow.height!=15;
			if (On)
			{   
                Debug.Log("okkk");
				SmoothFollow.height=15;
				vanCamera.height=15;
				On=false;
			}else if (!On)
				{   
				SmoothFollow.height=5;
				vanCamera.height=5;
				On=true;
				}
		}
		DrawHealth();
			
		if ( GUI.Button(menuPos, menu,GUIStyle.none)) {
			Time.timeScale=0;
			pause=true;
		}
		}
		GUI.matrix=Matrix4x4.Scale (new Vector3 (1,1,1));
	}
	
	/// <summary>
	/// Draws one icon per health point, up to three, moving right by the width plus 10 each time: x
	/// is 5, then 75, then 145.
	/// </summary>
	public void DrawHealth (){
		Rect pos=carPos;
		if (health <= 0) return;
		GUI.DrawTexture(pos, health1);
		if (health == 1) return;
		pos.x += pos.width + 10;
		GUI.DrawTexture(pos, health1);
		if (health == 2) return;
		pos.x += pos.width + 10;
		GUI.DrawTexture(pos, health1);	
		
	}

	public void  Main (){}
}
