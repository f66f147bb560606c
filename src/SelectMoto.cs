/*
 * Runs a bike-selection screen. Awake creates seven bike models parked at rightVector and builds
 * GUI rectangles scaled from a 640x960 layout. Start moves the saved bike to the centre. OnGUI
 * turns the prev and next buttons into paired out/in animations, and Update waits for the outgoing
 * animation to end before it changes selectMotor, using isPop to wrap between the first and last
 * bike. Each OnGUI pass checks the shown bike's unlock thresholds, which decide whether select is
 * offered and whether leaving saves the choice. Select starts a coroutine that loads level 1 after
 * two seconds.
 */
using UnityEngine;
using System.Collections;
public class SelectMoto : MonoBehaviour {
	/// <summary>
	/// Needs at least seven prefabs, because Awake reads cube[0] to cube[6] directly.
	/// </summary>
	public GameObject[] cube;
	public GameObject selectMotoBg;
	public GameObject playMusic;
	
	/// <summary>
	/// Fixed at seven entries, and motor.Length-1 (6) is the last index that the wrap-around logic
	/// uses.
	/// </summary>
	private GameObject[] motor = new GameObject[7];
	private GameObject selectMotoBgObj;
	
	/// <summary>
	/// The shown bike sits at centerVector, and every other bike stays at rightVector until it is
	/// selected.
	/// </summary>
	private Vector3 centerVector;
	private Vector3 rightVector;
	private Vector3 leftVector;
	
	
	private Vector3 selectVector;
	
	/* 背景图片entity */
	private Vector3 selectBgVector;
	
	
	/*****贴图*****/
	public Texture2D next;
	public Texture2D prew;
	public Texture2D selectBtn;
	public Texture2D backBtn;
	public Texture2D lockBtn;
	public Texture2D motoDescBg;
	public Texture2D aelogo;
	public GUISkin selectSkin;
	
	private Rect nextRect;
	private Rect prewRect;
	private Rect selectBtnRect;
	private Rect backBtnRect;
	private Rect lockBtnRect;
	private Rect motoDescBgRect;
	private Rect motoDescTextRect;
	private Rect aelogoRect;
	
	public GUIStyle motodesc;
	public GUIStyle motodesc_1024;
	public GUIStyle motodesc_1280;
	/***********/
	
	private float ratioX;
	private float ratioY;
	
	/// <summary>
	/// Set by the next or prev button in OnGUI and polled by Update, which clears it once the
	/// transition has settled.
	/// </summary>
	private bool animleftFlag = false;
	private bool animrightFlag = false;
	/// <summary>
	/// Marks a transition that wraps from the last bike to the first or from the first to the last,
	/// so Update must wait for the incoming bike's animation too.
	/// </summary>
	private bool isPop = false;
	/// <summary>
	/// Set once select is pressed, and it stays set while this component lives; it hides the
	/// navigation buttons and blocks the back key.
	/// </summary>
	private bool isStart = false;
	
	
		
	
	private DataHandler dataHandler;
	/// <summary>
	/// Index into motor, expected to be 0 to 6; it comes from the saved status in Start.
	/// </summary>
	private int selectMotor;
	/// <summary>
	/// When true, the unlock check passes for every bike whatever the player's progress.
	/// </summary>
	public static bool isTest=false;
	/// <summary>
	/// Rewritten by the switch at the end of every OnGUI call, so readers earlier in OnGUI or in
	/// Update see the value from the previous call.
	/// </summary>
	private bool isUnlocked=true;
	/// <summary>
	/// Both tables are read at selectMotor-1, so entry k belongs to bike k+1 and bike 0 has no
	/// threshold. For example, bike 3 unlocks at a high score of 28000 or at playTime/3600 of 180.
	/// </summary>
	private int[] unlockScores={10000,20000,28000,50000,60000,80000};
	private int[] unlockmiles={30,80,180,280,380,500};
	
	void Awake(){
		dataHandler=new DataHandler();
		// Scales texture sizes from the 640x960 layout. A 720-wide screen gives 1.125, so a
		// 100-pixel-wide texture is drawn 112.5 pixels wide.
		ratioX=Screen.width/640f;
		ratioY=Screen.height/960f;
		Common.lockScreen();
		centerVector=new Vector3(2800f,-0.35f,0f);
		leftVector=new Vector3(-2796f,-0.35f,0f);
		rightVector=new Vector3(2804f,-0.35f,0f);
		
		// Each rectangle is positioned by a fraction of the screen size and sized by the texture's
		// own pixels times the ratios.
		nextRect=new Rect(Screen.width/1.15f,Screen.height/1.9f,next.width*ratioX,next.height*ratioY);
		prewRect=new Rect(Screen.width/75f,Screen.height/1.9f,prew.width*ratioX,prew.height*ratioY);
		selectBtnRect=new Rect(Screen.width/2f,Screen.height/1.3f,selectBtn.width*ratioX,selectBtn.height*ratioY);
		backBtnRect=new Rect(Screen.width/8,Screen.height/1.3f,backBtn.width*ratioX,backBtn.height*ratioY);
		motoDescBgRect=new Rect(Screen.width/5.5f,Screen.height/6f,motoDescBg.width*ratioX,motoDescBg.height*ratioY);
		motoDescTextRect=new Rect(Screen.width/4.5f,Screen.height/5.5f,motoDescBg.width*ratioX,motoDescBg.height*ratioY);
		lockBtnRect=new Rect(Screen.width/1.325f,Screen.height/1.435f,lockBtn.width*ratioX,lockBtn.height*ratioY);
		aelogoRect=new Rect(Screen.width/3.85f,Screen.height/5f,aelogo.width*ratioX,aelogo.height*ratioY);
		
		// All seven start parked off to the right; only the saved bike is moved to centre in
		// Start.
		motor[0]=Instantiate(cube[0],rightVector,cube[0].transform.rotation) as GameObject;
		motor[1]=Instantiate(cube[1],rightVector,cube[1].transform.rotation) as GameObject;
		motor[2]=Instantiate(cube[2],rightVector,cube[2].transform.rotation) as GameObject;
		motor[3]=Instantiate(cube[3],rightVector,cube[3].transform.rotation) as GameObject;
		motor[4]=Instantiate(cube[4],rightVector,cube[4].transform.rotation) as GameObject;
		motor[5]=Instantiate(cube[5],rightVector,cube[5].transform.rotation) as GameObject;
		motor[6]=Instantiate(cube[6],rightVector,cube[6].transform.rotation) as GameObject;
		selectMotoBgObj=Instantiate(selectMotoBg,selectMotoBg.transform.position,selectMotoBg.transform.rotation) as GameObject;
		// Background plane scale comes from an exact-resolution lookup rather than from ratioX and
		// ratioY.
		selectMotoBgObj.transform.localScale=getPlaneVector();
			
		
	}
	
	void Start () {
		// The saved index must lie in 0 to 6, or the motor lookup throws.
		selectMotor=dataHandler.LoadStatus().currentMotor;
		motor[selectMotor].transform.position=centerVector;
		motor[selectMotor].animation.Play("RotaAnim");
	}

	void Update () {
		// && binds tighter than ||, so this fires on Escape only on Android but on F12 on every
		// platform.
		if(Application.platform==RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.F12)){
			// Ignored after select, so leaving cannot cut into the two-second start sequence.
			if(!isStart){
				if(Common.isMusic==true){
					playMusic.SendMessage("PlayMusic","homepage");
				}
				// A locked bike is never saved, and the previously saved bike stays current.
				if(isUnlocked){
					Common.currentMotor=selectMotor;
					dataHandler.saveCurrentMotor(selectMotor);
				}
				ScenesInit.initScene(0);
			}
		}
		if(animleftFlag){
			// Polled every frame; nothing changes until the outgoing bike's left_out has finished.
			if(!motor[selectMotor].animation.IsPlaying("left_out")){
				if(!isPop){
					// Safe without a bounds check, because isPop is false only when next was
					// pressed on a bike below index 6.
					motor[selectMotor+1].animation.Play("RotaAnim");
					selectMotor++;
				}else{
					// In the wrap case the index jumps to 0 only after bike 0's left_in has also
					// finished.
					if(!motor[0].animation.IsPlaying("left_in")){
						selectMotor=0;
						motor[selectMotor].animation.Play("RotaAnim");
						isPop=false;
					}
				}
				// A wrap still waiting for the first bike's left_in keeps the flag set.
				animleftFlag=isPop;
			}
		}
		
		// Mirrors the left branch for the prev button; the wrap lands on the last bike instead of
		// the first.
		if(animrightFlag){
			if(!motor[selectMotor].animation.IsPlaying("right_out")){
				if(!isPop){
					motor[selectMotor-1].animation.Play("RotaAnim");
					selectMotor--;
				}else{
					if(!motor[motor.Length-1].animation.IsPlaying("right_in")){
						selectMotor=motor.Length-1;
						motor[selectMotor].animation.Play("RotaAnim");
						isPop=false;
					}
				}
				animrightFlag=isPop;
			}
		}
	}
	
	void OnGUI(){
		// The empty button labels take their look from the named styles in this skin.
		GUI.skin=selectSkin;
		if(!isStart){
			if(GUI.Button(prewRect,"","prew")){
				// A press is accepted only while the shown bike plays none of the four transition
				// clips; presses during a transition are dropped.
				if(!motor[selectMotor].animation.IsPlaying("right_out") && !motor[selectMotor].animation.IsPlaying("left_out") && !motor[selectMotor].animation.IsPlaying("left_in") && !motor[selectMotor].animation.IsPlaying("right_in")){
					motor[selectMotor].animation.Stop("RotaAnim");
					motor[selectMotor].animation.Play("right_out");
					if(selectMotor==0){
						// With selectMotor 0 this index is 0+6, the last bike, which slides in as
						// the wrap target.
						motor[selectMotor+(motor.Length-1)].animation.Play("right_in");
						isPop=true;
					}else{ 
						motor[selectMotor-1].animation.Play("right_in");
					}
					animrightFlag=true;
				}
				
			}
			
			if(GUI.Button(nextRect,"","next")){
				if(!motor[selectMotor].animation.IsPlaying("right_out") && !motor[selectMotor].animation.IsPlaying("left_out") && !motor[selectMotor].animation.IsPlaying("left_in") && !motor[selectMotor].animation.IsPlaying("right_in")){
					motor[selectMotor].animation.Stop("RotaAnim");
					motor[selectMotor].animation.Play("left_out");
					if(selectMotor==motor.Length-1){
						// With selectMotor 6 this index is 6-6, the first bike.
						motor[selectMotor-(motor.Length-1)].animation.Play("left_in");
						isPop=true;
					}else{ 
						motor[selectMotor+1].animation.Play("left_in");
					}
					animleftFlag=true;
				}
				
			}
			
			if(GUI.Button(backBtnRect,"","back")){
				DataTrack.CloseTrack();
				DataTrack.TrackView("HomePage");
				if(Common.isMusic==true){
					playMusic.SendMessage("PlayMusic","homepage");
				}
				
				if(isUnlocked){
					Common.currentMotor=selectMotor;
					dataHandler.saveCurrentMotor(selectMotor);
				}
					
				
					
					ScenesInit.initScene(0);
				
				
			}
		}else{
			// After select, the buttons are drawn as plain textures so they look the same but take
			// no input.
			GUI.DrawTexture(prewRect,prew);
			GUI.DrawTexture(nextRect,next);
			GUI.DrawTexture(backBtnRect,backBtn);
		}
		// The switch below runs later in this same call, so this test uses the unlock state from
		// the previous OnGUI call.
		if(isUnlocked){
			if(!motor[selectMotor].animation.IsPlaying("right_out") && !motor[selectMotor].animation.IsPlaying("left_out") && !motor[selectMotor].animation.IsPlaying("left_in") && !motor[selectMotor].animation.IsPlaying("right_in"))
			{
				if(GUI.Button(selectBtnRect,"","select")){
					
					// Set before the coroutine starts so the buttons and the back key are disabled
					// during the wait.
					isStart=true;
					dataHandler.saveCurrentMotor(selectMotor);
					Common.currentMotor=selectMotor;
					if(Common.isMusic==true){
						playMusic.SendMessage("GameStart", "selectmoto");
						
					}
					StartCoroutine(StartGame());
					// Stopping every clip and resetting rotation makes moto_start begin from an
					// upright pose rather than mid-spin.
					motor[selectMotor].animation.Stop();
					motor[selectMotor].transform.rotation=Quaternion.identity;
					motor[selectMotor].animation.Play("moto_start");
				}
			}
			else
			{
				// Drawn without a button while a transition plays, so select cannot be pressed
				// mid-slide.
				GUI.DrawTexture(selectBtnRect,selectBtn);
			}
		}else{
			GUI.DrawTexture(selectBtnRect,selectBtn);
		}
		// Each case draws the description panel and recomputes isUnlocked for the shown bike. The
		// cases differ only in the bonus percentage text.
		switch(selectMotor){
			// Bike 0 shows the logo instead of the description panel and has no unlock condition.
			case 0:GUI.DrawTexture(aelogoRect,aelogo);isUnlocked=true;
			break;
			case 1:
			GUI.DrawTexture(motoDescBgRect,motoDescBg);
			// Either condition unlocks the bike. For example, a high score of 9000 with playTime
			// 108000 gives 108000/3600 = 30, which meets bike 1's threshold of 30.
			if(Common.highScore>=unlockScores[selectMotor-1] || Common.playTime/3600f>=unlockmiles[selectMotor-1] || isTest){
					isUnlocked=true;
				}else{
					isUnlocked=false;
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
			// Style choice: width at least 720 with height over 1200 uses motodesc_1280, and width
			// over 720 with height under 1200 uses motodesc_1024. Anything else, such as 720x1200,
			// falls to motodesc with fewer tab stops.
			if(Screen.width>=720 && Screen.height>1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 10%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1280);
			}else if(Screen.width>720 && Screen.height<1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 10%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1024);
			}else{
				GUI.Label(motoDescTextRect,"Score Bonus: 10%\n\n\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc);
			}
			break;
			case 2:
			GUI.DrawTexture(motoDescBgRect,motoDescBg);
			// For bike 2 the thresholds read are unlockScores[1] = 20000 and unlockmiles[1] = 80.
			if(Common.highScore>=unlockScores[selectMotor-1] || Common.playTime/3600f>=unlockmiles[selectMotor-1] || isTest){
					isUnlocked=true;
				}else{
					isUnlocked=false;
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
			if(Screen.width>=720 && Screen.height>1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 20%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1280);
			}else if(Screen.width>720 && Screen.height<1200){
				// A 768x1024 screen fails the first test on height and lands here with
				// motodesc_1024.
				GUI.Label(motoDescTextRect,"Score Bonus: 20%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1024);
			}else{
				GUI.Label(motoDescTextRect,"Score Bonus: 20%\n\n\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc);
			}
			break;
			case 3:
			GUI.DrawTexture(motoDescBgRect,motoDescBg);
			if(Common.highScore>=unlockScores[selectMotor-1] || Common.playTime/3600f>=unlockmiles[selectMotor-1] || isTest){
					isUnlocked=true;
				}else{
					isUnlocked=false;
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
			if(Screen.width>=720 && Screen.height>1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 30%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1280);
			}else if(Screen.width>720 && Screen.height<1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 30%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1024);
			}else{
				GUI.Label(motoDescTextRect,"Score Bonus: 30%\n\n\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc);
			}
			break;
			case 4:
			GUI.DrawTexture(motoDescBgRect,motoDescBg);
			if(Common.highScore>=unlockScores[selectMotor-1] || Common.playTime/3600f>=unlockmiles[selectMotor-1] || isTest){
					isUnlocked=true;
				}else{
					isUnlocked=false;
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
			if(Screen.width>=720 && Screen.height>1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 40%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1280);
			}else if(Screen.width>720 && Screen.height<1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 40%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1024);
			}else{
				GUI.Label(motoDescTextRect,"Score Bonus: 40%\n\n\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc);
			}
			break;
			case 5:
			GUI.DrawTexture(motoDescBgRect,motoDescBg);
			if(Common.highScore>=unlockScores[selectMotor-1] || Common.playTime/3600f>=unlockmiles[selectMotor-1] || isTest){
					isUnlocked=true;
				}else{
					isUnlocked=false;
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
			if(Screen.width>=720 && Screen.height>1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 45%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1280);
			}else if(Screen.width>720 && Screen.height<1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 45%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1024);
			}else{
				GUI.Label(motoDescTextRect,"Score Bonus: 45%\n\n\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc);
			}
			break;
			case 6:
			GUI.DrawTexture(motoDescBgRect,motoDescBg);
			// The last bike reads the final table entries, a high score of 80000 or playTime/3600
			// of 500.
			if(Common.highScore>=unlockScores[selectMotor-1] || Common.playTime/3600f>=unlockmiles[selectMotor-1] || isTest){
					isUnlocked=true;
				}else{
					isUnlocked=false;
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
			if(Screen.width>=720 && Screen.height>1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 50%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1280);
			}else if(Screen.width>720 && Screen.height<1200){
				GUI.Label(motoDescTextRect,"Score Bonus: 50%\n\n\t\t\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc_1024);
			}else{
				GUI.Label(motoDescTextRect,"Score Bonus: 50%\n\n\t\t\t\tUnlock Condition" +
				"\n\nTotal miles: "+unlockmiles[selectMotor-1]+"\nOr\nBest score: "+unlockScores[selectMotor-1]+"" +
				"\n\n\t\t\t\tCurrent Status" +
				"\n\nTotal miles: "+(Common.playTime/3600f).ToString("0.00")+"\n\nBest score: "+Common.highScore,motodesc);
			}
			break;
		}
	}
	
	/// <summary>
	/// Started from the select button after isStart is set; it runs once per selection.
	/// </summary>
	IEnumerator StartGame(){
		// The two-second wait gives moto_start time to play before the scene changes.
		yield return new WaitForSeconds(2f);
		
		DataTrack.CloseTrack();
		DataTrack.TrackView("PlayPage");
		
		playMusic.SendMessage("CloseMusic");
		// Flips the shared flag rather than setting it, so its value depends on its state when
		// this screen was entered.
		Common.gameIsStart=!Common.gameIsStart;
		Application.LoadLevel(1);
		ScenesInit.mode=1;
	}
	
	/// <summary>
	/// Picks the background plane's X scale by matching the exact screen size; Y stays 1 and Z is
	/// 0.875 except for the 800-wide case. Checks run in order, so the first match wins. For
	/// example, 720x1280 returns an X of 0.49, and an unlisted size such as 1080x1920 falls through
	/// to 0.525.
	/// </summary>
	private Vector3 getPlaneVector(){
		if((Screen.height==1024 || Screen.height==976 || Screen.height==949) && Screen.width==600){
			return new Vector3(0.52f,1f,0.875f);
		}
		if(Screen.height==960 && Screen.width==540){
			return new Vector3(0.5f,1f,0.875f);
		}
		if(Screen.height==960 && Screen.width==640){
			return new Vector3(0.58f,1f,0.875f);
		}
		if(Screen.height==1280 && Screen.width==720){
			return new Vector3(0.49f,1f,0.875f);
		}
		if((Screen.height==1024 || Screen.height==976 || Screen.height==949) && Screen.width==768){
			return new Vector3(0.65f,1f,0.875f);
		}
		if(Screen.height==1136 && Screen.width==640){
			return new Vector3(0.505f,1f,0.875f);
		}
		if(Screen.height==854 && Screen.width==480){
			return new Vector3(0.505f,1f,0.875f);
		}
		if((Screen.height==1280 || Screen.height==1232 || Screen.height==1205) && Screen.width==800){
			return new Vector3(0.58f,1f,0.88f);
		}
		// Uses ||, so any remaining screen with height 480 or width 320 matches here, even if the
		// other dimension is unusual.
		if(Screen.height==480 || Screen.width==320){
			return new Vector3(0.58f,1f,0.875f);
		}else{
			return new Vector3(0.525f,1f,0.875f);
		}
	}

}
