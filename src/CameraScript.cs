/*
 * Spawns the selected motorcycle for the chosen road, sets the skybox, and runs a follow camera
 * whose height, distance and tilt blend between an outside view, an in-hole view and a crash
 * shake. Update handles the pause toggle and the camera state held in cameraStatus. LateUpdate
 * then keeps the camera cameraMotoDistance behind Car.currentPostion until Car.isCrash is set.
 * IntoHole, OutHole and MotoCarsh switch the state and stamp changeStartTime, which Update uses as
 * the start of each blend. OnGUI draws the pause menu and, once the crash state has set
 * isGameOver, the game-over panel, which saves name and score through DataHandler and reloads
 * scene 1 with a ScenesInit.mode chosen by the button.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	
	//相机与摩托车的距离
	private float cameraHeight;
	/// <summary>
	/// Set only when Common.gameVisualAngle is true; in the other view it keeps its default of 0,
	/// which states 2 and 3 still blend toward.
	/// </summary>
	private float cameraHeightIntoHole;
	/// <summary>
	/// LateUpdate subtracts this from the car's z each frame; states 2 and 3 blend it between 3 and
	/// 3.5.
	/// </summary>
	public static float cameraMotoDistance;
	
	
	//开始转换视角的时间
	private float changeStartTime;
	
	//摩托车碰撞的位置
	private Vector3 crashPostion;
	
	public Texture2D pauseBg;
	public Texture2D title;
	public Texture2D replayBtn;
	public Texture2D resumeBtn;
	public Texture2D menuBtn;
	public Texture2D soundBtn;
	public Texture2D soundOnBtn;
	public Texture2D vibrationBtn;
	public Texture2D vibrationOnBtn;
	public GUISkin playSkin;
	
	//pauseMenu
	private Rect titleRect;
	private Rect replayRect;
	private Rect resumeRect;
	private Rect menuRect;
	private Rect soundRect;
	private Rect vibrationRect;
	/// <summary>
	/// While true, Time.timeScale is 0 and Update returns before moving the camera; it is set by
	/// the back key, by OnApplicationPause and by the resume button.
	/// </summary>
	public static bool isPause;
	
	public Texture2D blackBg;
	public Texture2D gameOverBg;
	public Texture2D gameOverNewRecordBg;
	public Texture2D submitBtn;
	public Texture2D menuBtn2;
	public Texture2D replayBtn2;
	//摩托车
	public GameObject[] motor;
	
	//menu
	private int playerNameFontSize;
	
	private float totalMiles;
	
	//gameover
	private Rect submitRect;
	private Rect menuRect2;
	private Rect replayRect2;
	private Rect playerNameRect;
	private Rect scoreRect;
	private Rect hightScoreRect;
	private Rect totalMilesRect;
	private Rect gameoverBlackRect;
	private Rect gameoverBgRect;
	private Rect gameoverNewBgRect;
	public GUIStyle scoreStyle;
	public GUIStyle highScoreStyle;
	/// <summary>
	/// Set by the crash state one second after MotoCarsh; OnGUI waits until 1.5 s after
	/// Car.CrashStartTime before drawing the panel.
	/// </summary>
	public static bool isGameOver;
	/// <summary>
	/// Set in OnGUI when the score beats Common.highScore and never cleared in this scene; it picks
	/// which game-over background is drawn.
	/// </summary>
	private bool isNewRecord;
	
	/// <summary>
	/// Scale factors from a 640x960 layout; on a 1280x1920 screen both are 2, so a 100 px wide
	/// texture is drawn 200 px wide.
	/// </summary>
	private float ratioX;
	private float ratioY;
	
	//生成的Moto
	public static GameObject moto;
	
	private DataHandler dataHandler;
	
	/// <summary>
	/// Fixed ends of the camera tilt blend used by states 2 and 3.
	/// </summary>
	private Quaternion outHoleRotation = new Quaternion (-0.4f,0f,0f,-0.9f);
	private Quaternion inHoleRotation = new Quaternion (-0.3f,0f,0f,-1f);
	
	/// <summary>
	/// Index 0 serves roads 0 to 2, index 1 road 3 and index 2 road 4.
	/// </summary>
	public Texture[] skyBox = new Texture[3];
	
	//存储玩家姓名
	private string playerName = "Player1";
	/// <summary>
	/// Lets only the first save path on the game-over screen write the score; ActExit sets it back
	/// to true.
	/// </summary>
	private bool isSubmit = true;
	
	/// <summary>
	/// Start sets this false so the first game-over frame computes totalMiles once and then flips
	/// it.
	/// </summary>
	private bool isPlayTime = true;
	
	/// <summary>
	/// 1 follows at a fixed height, 2 blends into the hole view, 3 blends back out, 4 shakes after
	/// a crash.
	/// </summary>
	public static int cameraStatus = 1;

	// Use this for initialization
	void Start () {
		dataHandler = new DataHandler();
		// Road 0 spawns at the prefab's own position; roads 1, 2 and 4 spawn at z -11.8 and road 3
		// at z 0. Motor 0 sits lowest, and on roads 3 and 4 motors 3 and 4 use y 0.4 instead of
		// 0.5. For a gameRoad outside 0 to 4, moto is not created.
		if(Common.gameRoad == 0){
			transform.GetComponentInChildren<Skybox>().material.SetTexture("_FrontTex",skyBox[0]);
			moto = Instantiate(motor[Common.currentMotor],motor[Common.currentMotor].transform.position,motor[Common.currentMotor].transform.rotation) as GameObject;
		}else if(Common.gameRoad == 1){
			transform.GetComponentInChildren<Skybox>().material.SetTexture("_FrontTex",skyBox[0]);
			if(Common.currentMotor != 0){
				moto = Instantiate(motor[Common.currentMotor],new Vector3(0,0.5f,-11.8f),motor[Common.currentMotor].transform.rotation) as GameObject;
			}else{
				moto = Instantiate(motor[0],new Vector3(0,0.1f,-11.8f),motor[0].transform.rotation) as GameObject;
			}
		}else if(Common.gameRoad == 2){
			transform.GetComponentInChildren<Skybox>().material.SetTexture("_FrontTex",skyBox[0]);
			if(Common.currentMotor != 0){
				moto = Instantiate(motor[Common.currentMotor],new Vector3(0,0.5f,-11.8f),motor[Common.currentMotor].transform.rotation) as GameObject;
			}else{
				moto = Instantiate(motor[0],new Vector3(0,0,-11.8f),motor[0].transform.rotation) as GameObject;
			}
		}else if(Common.gameRoad == 3){
			transform.GetComponentInChildren<Skybox>().material.SetTexture("_FrontTex",skyBox[1]);
			if(Common.currentMotor != 0){
				if(Common.currentMotor == 3 || Common.currentMotor == 4){
					moto = Instantiate(motor[Common.currentMotor],new Vector3(0,0.4f,0),motor[Common.currentMotor].transform.rotation) as GameObject;
				}else{
					moto = Instantiate(motor[Common.currentMotor],new Vector3(0,0.5f,0),motor[Common.currentMotor].transform.rotation) as GameObject;
				}
			}else{
				moto = Instantiate(motor[0],new Vector3(0,0f,0),motor[0].transform.rotation) as GameObject;
			}
		}else if(Common.gameRoad == 4){
			transform.GetComponentInChildren<Skybox>().material.SetTexture("_FrontTex",skyBox[2]);
			if(Common.currentMotor != 0){
				if(Common.currentMotor == 3 || Common.currentMotor == 4){
					moto = Instantiate(motor[Common.currentMotor],new Vector3(0,0.4f,-11.8f),motor[Common.currentMotor].transform.rotation) as GameObject;
				}else{
					moto = Instantiate(motor[Common.currentMotor],new Vector3(0,0.5f,-11.8f),motor[Common.currentMotor].transform.rotation) as GameObject;
				}
			}else{
				moto = Instantiate(motor[0],new Vector3(0,0f,-11.8f),motor[0].transform.rotation) as GameObject;
			}
		}
		// -1 leaves the frame rate at the platform default; the game-over panel later lowers it to
		// 15.
		Application.targetFrameRate = -1;
		ratioX = Screen.width / 640f;
		ratioY = Screen.height / 960f;
		// The true branch uses a high camera, 7 units up and 3 behind, whose x LateUpdate leaves
		// fixed; the false branch uses a low chase camera tilted 10 degrees whose x LateUpdate
		// keeps on the car.
		if(Common.gameVisualAngle){
			cameraStatus = 1;
			cameraMotoDistance = 3f;
			camera.fieldOfView = 77f;
			camera.far = 200f;
			cameraHeight = 7f;
			cameraHeightIntoHole = 2.5f;
		}else{
			cameraStatus = 1;
			cameraHeight = 1.6f;
			cameraMotoDistance = 3.5f;
			camera.fieldOfView = 77f;
			camera.far = 500f;
			transform.rotation = Quaternion.Euler(new Vector3(10f,0f,0f));
			transform.position = new Vector3(0,cameraHeight,-14f);
		}
		if(!Common.currentUser.Equals(string.Empty) || Common.currentUser.Length > 0){
			playerName = Common.currentUser;
		}
		// Statics keep their values across scene loads, so pause, game-over and time scale are
		// reset for each new run.
		isPause = false;
		Time.timeScale = 1;
		isGameOver = false;
		// Positions are fractions of the screen while sizes use the 640x960 scale; text boxes
		// scale both axes by ratioX.
		submitRect = new Rect(Screen.width / 3,Screen.height / 1.55f,submitBtn.width * ratioX,submitBtn.height * ratioY);
		menuRect2 = new Rect(Screen.width / 7,Screen.height / 1.4f,menuBtn2.width * ratioX,menuBtn2.height * ratioY);
		replayRect2 = new Rect(Screen.width / 1.5f,Screen.height / 1.4f,replayBtn2.width * ratioX,replayBtn2.height * ratioY);
		playerNameRect = new Rect(Screen.width / 6,Screen.height / 3.95f,350 * ratioX,50 * ratioX);
		scoreRect = new Rect(Screen.width / 2.7f,Screen.height / 2.78f,160 * ratioX,50 * ratioX);
		hightScoreRect = new Rect(Screen.width / 1.8f,Screen.height / 2.23f,200 * ratioX,50 * ratioX);
		totalMilesRect = new Rect(Screen.width / 1.8f,Screen.height / 1.8f, 200 * ratioX,50 * ratioX);
		gameoverBlackRect = new Rect(0,0,Screen.width,Screen.height);
		gameoverBgRect = new Rect(Screen.width / 12,Screen.height / 15,gameOverBg.width * ratioX,gameOverBg.height * ratioY);
		gameoverNewBgRect = new Rect(Screen.width / 12,Screen.height / 15,gameOverNewRecordBg.width * ratioX,gameOverNewRecordBg.height * ratioY);
		scoreStyle.fontSize = (int)(40 * ratioX);
		highScoreStyle.fontSize = (int)(40 * ratioX);
		playerNameFontSize = (int)(40 * ratioX);
		isPlayTime = false;
		//pause
		titleRect = new Rect(Screen.width / 3.4f,Screen.height / 6,title.width * ratioX,title.height * ratioY);
		replayRect = new Rect(Screen.width / 12,Screen.height / 2.8f,replayBtn.width * ratioX,replayBtn.height * ratioY);
		resumeRect = new Rect(Screen.width / 2.8f,Screen.height / 2.95f,resumeBtn.width * ratioX,resumeBtn.height * ratioY);
		menuRect = new Rect(Screen.width / 1.45f,Screen.height / 2.8f,menuBtn.width * ratioX,menuBtn.height * ratioY);
		soundRect = new Rect(Screen.width /4.5f ,Screen.height / 2f,soundBtn.width * ratioX,soundBtn.height * ratioY);
		vibrationRect = new Rect(Screen.width /2.1f ,Screen.height / 2f,vibrationBtn.width * ratioX,vibrationBtn.height * ratioY);
	}
	
	// Update is called once per frame
	void Update () {
		// The back key on Android, or mouse button 3, toggles pause except after game over;
		// resuming also calls Common.unlockScreen.
		if((Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.Mouse3)){
			if(!isGameOver){
				if(isPause){
					isPause = false;
					Time.timeScale = 1;
					Common.unlockScreen();
				}else{
					isPause = true;
					Time.timeScale = 0;
				}
			}
		}
		if(isPause){
			return;
		}
		// Blend progress from the last state switch: 0 at the switch, 0.5 after 0.4 s, 1 after 0.8
		// s. Mathf.Lerp and Quaternion.Lerp clamp it to 1, so each state holds its end values
		// afterwards.
		float cameraChangeRate = (Time.time - changeStartTime) / 0.8f;
		switch(cameraStatus){
			case 1:
				transform.position = new Vector3(transform.position.x,cameraHeight,transform.position.z);
				break;
			case 2:
				cameraMotoDistance = Mathf.Lerp(3f,3.5f,cameraChangeRate);
				// Height uses progress times 0.8, so it lags behind distance and tilt and reaches
				// its target only after 1 s.
				transform.position = new Vector3(transform.position.x,Mathf.Lerp(cameraHeight,cameraHeightIntoHole,cameraChangeRate * 0.8f),transform.position.z);
				transform.rotation = Quaternion.Lerp(outHoleRotation,inHoleRotation,cameraChangeRate);
				break;
			case 3:
				cameraMotoDistance = Mathf.Lerp(3.5f,3f,cameraChangeRate);
				transform.position = new Vector3(transform.position.x,Mathf.Lerp(cameraHeightIntoHole,cameraHeight,cameraChangeRate),transform.position.z);
				transform.rotation = Quaternion.Lerp(inHoleRotation,outHoleRotation,cameraChangeRate);
				break;
			case 4:
				// One second after the crash the run ends; until then the camera is put back at
				// crashPostion each frame, so the random offsets do not accumulate.
				if(Time.time - changeStartTime > 1f){
					isGameOver = true;
					return;
				}else{
					transform.position = crashPostion;
					//摩托车撞墙后界面震动
					Vector3 vibrationStartPostion = new Vector3(Random.Range(0.0f,1.0f) * 0.8f - (Time.time - changeStartTime),Random.Range(0.0f,1.0f) * 0.8f - (Time.time - changeStartTime),Random.Range(0.0f,1.0f) * 0.8f - (Time.time - changeStartTime));
					transform.position = transform.position + vibrationStartPostion;
				}
				break;
		}
	}
	
	void LateUpdate () {
		// Follows after Car has moved this frame and stops once the car has crashed, so the crash
		// shake is not overwritten.
		if(!Car.isCrash){
			if(Common.gameVisualAngle){
				transform.position = new Vector3(transform.position.x,transform.position.y,Car.currentPostion.z - cameraMotoDistance);
			}else{
				transform.position = new Vector3(Car.currentPostion.x,transform.position.y,Car.currentPostion.z - cameraMotoDistance);
			}
		}
	}
	
	//切换成进入轨道的视角并且赋予初始时间
	void IntoHole(){
		// Ignored after a crash, so the shake state is not replaced by a hole transition.
		if(!Car.isCrash){
			cameraStatus = 2;
			changeStartTime = Time.time;
		}
	}
	
	//切换成出轨道的视角并且赋予初始时间
	void OutHole(){
		if(!Car.isCrash){
			cameraStatus = 3;
			changeStartTime = Time.time;
		}
	}
	
	//摩托车撞墙界面震动
	void MotoCarsh(){
		cameraStatus = 4;
		changeStartTime = Time.time;
		// Base point for the shake in Update's state 4.
		crashPostion = transform.position;
	}
	
	void OnGUI(){
		// On the game-over screen the back key saves once and returns to the menu with mode 0;
		// here mouse button 3 reacts on release, not on press as in Update.
		if((Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyUp(KeyCode.Mouse3)){
			if(isGameOver && isSubmit){
				// Only a changed name is stored as current user; an emptied field falls back to
				// Player1 before that store.
				if(!playerName.Equals("Player1")){
					if(playerName.Length == 0 || playerName.Equals(string.Empty)){
						playerName = "Player1";
					}
					dataHandler.saveCurrentUser(playerName);
					Common.currentUser = playerName;
				}
				isSubmit = false;
				// The score is read as a boxed float and truncated, so 123.9 is saved as 123.
				dataHandler.SaveData(playerName,(int)(float)Car.score["score"],Common.playTime);
				Common.gameIsStart = !Common.gameIsStart;
				Application.LoadLevel(1);
				ScenesInit.mode = 0;
				GUIHomepage.isRecommand = true;
			}
		}
		GUI.skin = playSkin;
		if(isPause){
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),pauseBg);
			GUI.DrawTexture(titleRect,title);
			// Replay reloads scene 1 with mode 1, while the menu paths use mode 0.
			if(GUI.Button(replayRect,string.Empty,"replayBtn")){
				Time.timeScale = 1;
				Application.LoadLevel(1);
				ScenesInit.mode = 1;
			}
			if(GUI.Button(resumeRect,string.Empty,"resumeBtn")){
				isPause = false;
				Time.timeScale = 1;
				// The screen never sleeps while racing.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			if(GUI.Button(menuRect,string.Empty,"menuBtn")){
				Time.timeScale = 1;
				DataTrack.CloseTrack();
				DataTrack.TrackView("HomePage");
				Application.LoadLevel(1);
				ScenesInit.mode = 0;
				GUIHomepage.isRecommand = true;
				Common.gameIsStart = !Common.gameIsStart;
			}
			// Saves 0 when sound was on and 1 when it was off, then flips the flag.
			if(GUI.Button(soundRect,string.Empty,"soundBtn")){
				if(Common.isMusic){
					dataHandler.saveMusicStatus(0);
				}else{
					dataHandler.saveMusicStatus(1);
				}
				Common.isMusic = !Common.isMusic;
			}
			if(GUI.Button(vibrationRect,string.Empty,"vibrateBtn")){
				if(Common.isVibrat){
					dataHandler.saveVibratStatus(0);
				}else{
					dataHandler.saveVibratStatus(1);
				}
				Common.isVibrat = !Common.isVibrat;
			}
			// Style slots 3 and 4 of playSkin are the sound and vibration buttons; their
			// backgrounds are swapped each frame to match the flags.
			if(Common.isMusic){
				GUI.skin.customStyles[3].normal.background = soundBtn;
			}else{
				GUI.skin.customStyles[3].normal.background = soundOnBtn;
			}
			if(Common.isVibrat){
				GUI.skin.customStyles[4].normal.background = vibrationBtn;
			}else{
				GUI.skin.customStyles[4].normal.background = vibrationOnBtn;
			}
		}
		// The panel is static, so the frame rate is lowered to 15 while it shows.
		if(isGameOver && (Time.time - Car.CrashStartTime) > 1.5f){
			//切换到低帧率
			Application.targetFrameRate = 15;
			GUI.DrawTexture(gameoverBlackRect,blackBg);
			if(isNewRecord){
				GUI.DrawTexture(gameoverNewBgRect,gameOverNewRecordBg);
			}else{
				GUI.DrawTexture(gameoverBgRect,gameOverBg);
			}
			// Each press sends the integer score as a string to the Android activity's
			// submitScore; only the first save path writes it locally and raises Common.highScore.
			if(GUI.Button(submitRect,string.Empty,"submitBtn")){
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("submitScore",((int)(float)Car.score["score"]).ToString());
				if(isSubmit){
					isSubmit = false;
					if(!playerName.Equals("Player1")){
						if(playerName.Length == 0 || playerName.Equals(string.Empty)){
							playerName = "Player1";
						}
						dataHandler.saveCurrentUser(playerName);
						Common.currentUser = playerName;
					}
					dataHandler.SaveData(playerName,(int)(float)Car.score["score"],Common.playTime);
					if((int)(float)Car.score["score"] > Common.highScore){
						Common.highScore = (int)(float)Car.score["score"];
					}
				}
			}
			// If the score was already saved, only the player name is stored before going to the
			// menu.
			if(GUI.Button(menuRect2,string.Empty,"menuBtn")){
				if(isSubmit){
					isSubmit = false;
					if(!playerName.Equals("Player1")){
						if(playerName.Length == 0 || playerName.Equals(string.Empty)){
							playerName = "Player1";
						}
						dataHandler.saveCurrentUser(playerName);
						Common.currentUser = playerName;
					}
					dataHandler.SaveData(playerName,(int)(float)Car.score["score"],Common.playTime);
				}else{
					if(!playerName.Equals("Player1")){
						if(playerName.Length == 0 || playerName.Equals(string.Empty)){
							playerName = "Player1";
						}
						dataHandler.saveCurrentUser(playerName);
						Common.currentUser = playerName;
					}
				}
				Common.gameIsStart = !Common.gameIsStart;
				Application.LoadLevel(1);
				GUIHomepage.isRecommand = true;
				ScenesInit.mode = 0;
			}
			if(GUI.Button(replayRect2,string.Empty,"replayBtn")){
				// The ad shows on the 5th replay and on every 10th from the 10th on: 5, 10, 20,
				// 30.
				Common.rePlayBtnCount++;
				if(Common.rePlayBtnCount == 5f || (Common.rePlayBtnCount >= 10f && Common.rePlayBtnCount % 10f == 0f)){
					AndroidJavaClass adClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					AndroidJavaObject adActivity = adClass.GetStatic<AndroidJavaObject>("currentActivity");
					adActivity.Call("showAd");
				}
				// Cleared before the reload because it is static and would otherwise carry into
				// the next scene.
				isGameOver = false;
				if(isSubmit){
					isSubmit = false;
					if(!playerName.Equals("Player1")){
						if(playerName.Length == 0 || playerName.Equals(string.Empty)){
							playerName = "Player1";
						}
						dataHandler.saveCurrentUser(playerName);
						Common.currentUser = playerName;
					}
					if((int)(float)Car.score["score"] > Common.highScore){
						Common.highScore = (int)(float)Car.score["score"];
					}
					dataHandler.SaveData(playerName,(int)(float)Car.score["score"],Common.playTime);
				}else{
					if(!playerName.Equals("Player1")){
						if(playerName.Length == 0 || playerName.Equals(string.Empty)){
							playerName = "Player1";
						}
						dataHandler.saveCurrentUser(playerName);
						Common.currentUser = playerName;
					}
				}
				Application.LoadLevel(1);
				ScenesInit.mode = 1;
			}
			// The name field is limited to 25 characters and edits playerName in place each frame.
			GUI.skin.textField.fontSize = playerNameFontSize;
			playerName = GUI.TextField(playerNameRect,playerName,25,"textfield");
			
			GUI.Label(scoreRect,((int)(float)Car.score["score"]).ToString(),scoreStyle);
			if(!isPlayTime){
				// Computed once; a playTime of 7200 shows as 2.00.
				totalMiles = Common.playTime / 3600f;
				isPlayTime = !isPlayTime;
			}
			GUI.Label(totalMilesRect,totalMiles.ToString("0.00"),highScoreStyle);
			// Once Common.highScore has been raised by a save, this branch no longer runs, but
			// isNewRecord stays true.
			if((int)(float)Car.score["score"] > Common.highScore){
				isNewRecord = true;
				GUI.Label(hightScoreRect,((int)(float)Car.score["score"]).ToString(),highScoreStyle);
			}else{
				GUI.Label(hightScoreRect,Common.highScore.ToString(),highScoreStyle);
			}
			
		}
	}
	
	void OnApplicationPause(){
		// Pauses the run unless it is already over.
		if(!isGameOver){
			isPause = true;
			Time.timeScale = 0;
		}
	}
	
	/// <summary>
	/// Re-enables the single save on the game-over screen.
	/// </summary>
	public void ActExit(){
		isSubmit = true;
	}
}
