using UnityEngine;
using System.Collections;

public class LoadScript : MonoBehaviour {
	 
	private AsyncOperation async; 
	private int progress = 0;
	
	
	public Texture2D mainBg;
	public Texture2D loadingBg;
	public Texture2D[] textures;
	private int frameCounter= 0;
	private int frameCounter2 = 0;
	private float changeTextureTime ;
	
	private Rect logoRect;
	public GUIStyle progressStyle;
	private float ratioX;
	private float ratioY;
	
	/*
	 * Scene load: place the logo and start loading the game scene.
	 */
	void Start()
	{
		// Scaling is against a 640×960 layout. For example, 1280×1920 gives ratioX 2. The logo
		// uses ratioX for both axes to keep its aspect.
		ratioX = Screen.width /640f;
		ratioY = Screen.height /960f;
		// The rect is one seventh wider than the scaled texture and shifted right by that seventh.
		// A 140-pixel logo at ratio 1 gets width 160 and starts at half the screen width minus 50.
		logoRect = new Rect (Screen.width/2-textures[0].width*ratioX/2+textures[0].width*ratioX/7,Screen.height/2-textures[0].height*ratioX/2,textures[0].width*ratioX+textures[0].width*ratioX/7,textures[0].height*ratioX);
		
		StartCoroutine(loadScene());
	}
	void Update()
	{
		// The logo advances every 0.2 s through frames 0 to 3, so textures needs at least four
		// entries.
		if(Time.time-changeTextureTime>0.2f)
		{
			changeTextureTime = Time.time;
			frameCounter ++;
			if(frameCounter >3) frameCounter =0;
		}
	}
	
	void OnGUI()
	{
		/*
		 * plot mainBg over the whole screen,
		 * using the part of the texture given by the texture coordinates (0.04f, 0f, 0.95f, 0.99f).
		 */
		GUI.DrawTextureWithTexCoords(new Rect(0, 0, Screen.width, Screen.height),mainBg,new Rect(0.04f,0,0.95f,0.99f));
		
		/*
		 * plot loadingBg stretched over the whole screen.
		 */
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),loadingBg);
		
		GUI.DrawTexture(logoRect,textures[frameCounter]);
	}
	
	IEnumerator loadScene()
	{
		// Build index 1 loads in the background, and the scene switches once it completes.
		async = Application.LoadLevelAsync(1);
		yield return async;
	}
	
	IEnumerator PlayLoop(float delay)
	{
		yield return new WaitForSeconds(delay);
		frameCounter = ++frameCounter % textures.Length;
		StopCoroutine("PlayLoop");
	}
}
