/*
 * Shows timed prompt textures during a run: a ready/go countdown, control hints, a speed-up
 * banner, an off-track warning and a new-record banner. Start records the start time. While the
 * game is neither crashed nor paused, Update calls the three display helpers each frame. Each
 * helper copies a template, plays its animation and keeps the copy in a private field whose null
 * check stops duplicates. Other code requests the speed-up banner through the static isSpeedup
 * flag, and camera status 4 removes the in-play banners.
 */
using UnityEngine;
public class GameInfo : MonoBehaviour{
	/*
	 * Prompt GUI declared
	*/
	public GUITexture ready;
	public GUITexture go;
	public GUITexture info_control;
	public GUITexture info_touch;
	public GUITexture info_touch_icon;
	public GUITexture speedup;
	public GUITexture becareful;
	public GUITexture newrecord;
	
	/*
	 * Private variable declaration
	 */
	private GUITexture readyGui;
	private GUITexture goGui;
	private GUITexture info_controlGui;
	private GUITexture info_touchGui;
	private GUITexture info_touch_iconGui;
	private GUITexture speedupGui;
	private GUITexture becarefulGui;
	private GUITexture newrecordGui;
	private Vector3 readyVector;
	private Vector3 goVector;
	
	/*
	 * start_time records when the game started,
	 * speedupTime records when the speed-up prompt was last shown.
	*/
	private float start_time = 0f;
	private float speedupTime = 0f;
	
	public static bool isSpeedup = false;
	
	/// <summary>
	/// Lets the new-record banner appear at most once per run.
	/// </summary>
	private bool isNew = true;
	
	/*
	 * System start, assignment starting point record 
	 * and start the emergence of displayed GUI
	 */
	void Start(){
		isNew = true;
		start_time = Time.time;
		// The two view modes place ready and go at different viewport heights.
		if(Common.gameVisualAngle){
			readyVector = new Vector3(0.5f,0.5f,0);
			goVector = new Vector3(0.5f,0.5f,0);
		}else{
			readyVector = new Vector3(0.5f,0.55f,0);
			goVector = new Vector3(0.5f,0.55f,0);
		}
	}
	
	/*
	 * System update frame within the call the function,
	 * Determine whether the end game, 
	 * if the end of the game to stop this class update function
	 */
	void Update () {
		
		if(CameraScript.isPause)
		{
			// This runs before the early return, so a pause clears the value. The control hints
			// need it to be at most 0, so they can show again after resuming.
			Car.speedUpStartTime = 0;
		}
		if(Car.isCrash || CameraScript.isPause) return;
		StartSence();
		MessageDisplay();
		ControlInfo();
		if(CameraScript.cameraStatus == 4)
		{
			Destroy(speedupGui);
			Destroy(becarefulGui);
			Destroy(newrecordGui);
		}
	}
	private void MessageDisplay()
	{
		if(Common.gameVisualAngle){
			// In the first view mode the banner also waits for camera status 2. isSpeedup is
			// cleared only when the banner is shown, so a request that arrives within 10 seconds
			// of the last banner stays pending until the gap has passed.
			if(CameraScript.cameraStatus == 2 && speedupGui ==null && Time.time-speedupTime >10 && isSpeedup)
			{
				speedupTime = Time.time;
				speedupGui = Instantiate(speedup,new Vector3(speedup.transform.position.x,speedup.transform.position.y,0),transform.rotation)as GUITexture;
				speedupGui.animation.Play();
				isSpeedup = false;
			}
		}else{
			if(speedupGui ==null && Time.time-speedupTime >10 && isSpeedup)
			{
				speedupTime = Time.time;
				speedupGui = Instantiate(speedup,new Vector3(speedup.transform.position.x,speedup.transform.position.y,0),transform.rotation)as GUITexture;
				speedupGui.animation.Play();
				isSpeedup = false;
			}
		}
		// Warns when Collider1 is more than 2.4 units to either side of x = 0, for example at x =
		// 2.5 or x = -3.
		if(GameObject.Find("Collider1").transform.position.x>2.4f||GameObject.Find("Collider1").transform.position.x<-2.4f)
		{
			if(becarefulGui == null)
			{		
				becarefulGui = Instantiate(becareful,new Vector3(becareful.transform.position.x,becareful.transform.position.y,0),transform.rotation)as GUITexture;
				becarefulGui.animation.Play();
			}
		}	
		
		// The score is stored boxed as a float, so it is unboxed to float before truncating to
		// int. A stored high score of 0 gets no banner.
		if(Car.score.ContainsKey("score") && (int)(float)Car.score["score"]>Common.highScore && Common.highScore!=0 && newrecordGui == null && isNew)
		{
			newrecordGui = Instantiate(newrecord,new Vector3(newrecord.transform.position.x,newrecord.transform.position.y,0),transform.rotation)as GUITexture;
			newrecordGui.animation.Play();
			isNew = false;
		}
	}
	private void StartSence()
	{
		// Ready may be spawned during the first second after Start, and go between 1 and 3 seconds
		// after it.
		if(Time.time - start_time <= 1 && readyGui==null)
		{
			readyGui = Instantiate(ready,readyVector,transform.rotation)as GUITexture;
			readyGui.animation.Play();
		}
		if(Time.time - start_time > 1 && Time.time - start_time < 3 && goGui==null)
		{
			goGui = Instantiate(go,goVector,transform.rotation)as GUITexture;
			goGui.animation.Play();
		}
	}
	private void ControlInfo()
	{
		// The touch hints use the window from 4 to 7 seconds and the control hint from 8 to 11
		// seconds, each only while Car.speedUpStartTime is at most 0.
		if(Time.time - start_time >= 4 && Time.time - start_time <7 && Car.speedUpStartTime<=0 && info_touchGui == null && info_touch_iconGui == null)
		{
			info_touchGui = Instantiate(info_touch,new Vector3(info_touch.transform.position.x,info_touch.transform.position.y,0),transform.rotation)as GUITexture;
			info_touch_iconGui = Instantiate(info_touch_icon,new Vector3(info_touch_icon.transform.position.x,info_touch_icon.transform.position.y,0),transform.rotation)as GUITexture;
			info_touchGui.animation.Play();
			info_touch_iconGui.animation.Play();
		}
		if(Time.time - start_time >= 8 && Time.time - start_time <11 && Car.speedUpStartTime<=0 && info_controlGui == null)
		{
			info_controlGui = Instantiate(info_control,new Vector3(info_control.transform.position.x,info_control.transform.position.y,0),transform.rotation)as GUITexture;
			info_controlGui.animation.Play();
		}
	}
}
