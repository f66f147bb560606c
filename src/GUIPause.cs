/*
 * Draws the pause overlay with immediate-mode GUI and turns button clicks into scene loads, an
 * unpause, or toggles of the shared sound and vibration flags in Common. Start must run before
 * OnGUI, because it lays out every button rectangle once from the screen size and texture sizes.
 * OnGUI then redraws the overlay each frame until Resume disables the component.
 */
using UnityEngine;

public class GUIPause: MonoBehaviour
{
	public  Texture2D pauseBg;
	public Texture2D title;
	public Texture2D replayBtn;
	public Texture2D resumeBtn;
	public Texture2D menuBtn;
	public Texture2D soundBtn;
	public Texture2D soundOnBtn;
	public Texture2D vibrationBtn;
	public Texture2D vibrationOnBtn;
	public GUISkin pauseSkin;
	
	Rect titleRect;
	Rect replayRect;
	Rect resumeRect;
	Rect menuRect;
	Rect soundRect;
	Rect vibrationRect;
	
	DataHandler dataHandler;
	
	void Start()
	{
		dataHandler = new DataHandler();
		
		// Screen and texture sizes are ints, so these divisions truncate; for a 640-wide screen
		// and a 200-wide title, the title starts at x = 220.
		titleRect = new Rect ((Screen.width - title.width)/2,Screen.height/5,title.width,title.height);
		replayRect = new Rect (Screen.width/11,Screen.height/5+replayBtn.height*2,replayBtn.width,replayBtn.height);
		// Resume is placed relative to the replay button. With replay 70 high and resume 100 high,
		// 70*8/7 = 80, so y = height/5 + 140 - 20 + 5.
		resumeRect = new Rect ((Screen.width-replayBtn.width)/2-20,Screen.height/5+replayBtn.height*2-(resumeBtn.height-replayBtn.height*8/7)+5,resumeBtn.width,resumeBtn.height);
		menuRect = new Rect ((Screen.width-replayBtn.width)/2+resumeBtn.width-20,Screen.height/5+replayBtn.height*2,menuBtn.width,menuBtn.height);
		soundRect = new Rect (Screen.width/11+replayBtn.width/3+10,Screen.height/5+replayBtn.height*2+resumeBtn.height,soundBtn.width,soundBtn.height);
		vibrationRect = new Rect (Screen.width/11+replayBtn.width*3/2+10,Screen.height/5+replayBtn.height*2+resumeBtn.height,vibrationBtn.width,vibrationBtn.height);
	}
	
	void OnGUI()
	{
		GUI.skin = pauseSkin;
		GUI.DrawTexture(new Rect (0,0,pauseBg.width,pauseBg.height), pauseBg);
		GUI.DrawTexture(titleRect, title);
		if(GUI.Button(replayRect, string.Empty, "replayBtn"))
		{
			// Each exit path sets timeScale back to 1 first, so the loaded scene or the resumed
			// game runs at normal speed.
			Time.timeScale = 1;
			Application.LoadLevel(1);
			ScenesInit.mode = 1;
		}
		if(GUI.Button(resumeRect, string.Empty, "resumeBtn"))
		{
			Time.timeScale = 1;
			// Disabling the component stops OnGUI, which hides the menu.
			enabled = false;
		}
		if(GUI.Button(menuRect, string.Empty, "menuBtn"))
		{	
			Time.timeScale = 1;
			Application.LoadLevel(0);
		}
		if(GUI.Button(soundRect, string.Empty, "soundBtn"))
		{
			// The saved value is the state after the toggle: 0 when music was on, 1 when it was
			// off.
			if(Common.isMusic)
				dataHandler.saveMusicStatus(0);
			else
				dataHandler.saveMusicStatus(1);
			Common.isMusic = !Common.isMusic;
		}
		if(GUI.Button(vibrationRect, string.Empty, "vibrateBtn"))
		{
			Common.isVibrat = !Common.isVibrat;
		}
		
		// Style backgrounds are set after the buttons are drawn, so a toggle shows its new icon
		// from the next OnGUI call. Indices 3 and 4 must be the sound and vibration styles of
		// pauseSkin.
		if(Common.isMusic)
		{
			GUI.skin.customStyles[3].normal.background = soundBtn;
		}
		else
		{
			GUI.skin.customStyles[3].normal.background = soundOnBtn;
		}
		
		if(Common.isVibrat)
		{
			GUI.skin.customStyles[4].normal.background = vibrationBtn;
		}
		else
		{
			GUI.skin.customStyles[4].normal.background = vibrationOnBtn;
		}
	}
}
