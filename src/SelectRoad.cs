/*
 * Runs a road-choice screen: Awake builds six road cards from prefabs plus a scaled background,
 * Start centres the card saved in Common.gameRoad, and OnGUI draws the buttons and text for the
 * centred card and turns horizontal drags into carousel steps. The field selectRoad is the shared
 * state: drags change it, OnGUI picks the card text and unlock test from it, and the back key in
 * Update and the back button in OnGUI save it. isUnlocked is recomputed by OnGUI for the centred
 * card and read again by Update, so the back key sees the result of the latest GUI pass. Choosing
 * an unlocked road saves it, stops the music and loads scene 1; going back saves it only when
 * allowed and opens scene 0.
 */
using UnityEngine;

public class SelectRoad : MonoBehaviour {
	//road image parent and model
	public GameObject[] roadPic;
	/// <summary>
	/// Holds the live instances, one per prefab in roadPic; the fixed size of six means roadPic
	/// needs at least six entries, and index 5 is the feedback card rather than a road.
	/// </summary>
	GameObject[] road = new GameObject[6];
	
	//road background
	public GameObject bg;
	
	//play music parent
	public GameObject playMusic;
	
	//texture
	public Texture2D selectBtn;
	public Texture2D backBtn;
	public Texture2D lockBtn;
	public Texture2D sendEmailBtn;
	public Texture2D roadDescBg;
	
	//parameter
	Vector2 first = Vector2.zero; 
   	/// <summary>
   	/// first is where the press or the last carousel step began, and second is the latest drag
   	/// point; both are GUI coordinates, with y counted from the top of the screen.
   	/// </summary>
   	Vector2 second = Vector2.zero;
	/// <summary>
	/// Slots on the x axis: the centred card sits at -2800, its neighbours three units to either
	/// side, and every other card is parked at -2790, seven units past the right slot.
	/// </summary>
	Vector3 centerVector;
	Vector3 rightVector;
	Vector3 leftVector;
	Vector3 otherVector;
	Vector3 centerScale;
	Vector3 otherScale;
	/// <summary>
	/// Set by OnGUI for the centred card on each pass and read by the back key in Update; it starts
	/// true, so a back press before the first GUI pass still saves the road.
	/// </summary>
	bool isUnlocked = true;
	/// <summary>
	/// Entry k-1 belongs to road k, so road 1 opens at a best score of 18000 or 50 miles and road 4
	/// at 50000 or 300; road 0 has no entry because it is always open.
	/// </summary>
	int[] unlockScores = new int[]{18000,25000,35000,50000};
	int[] unlockmiles = new int[]{50,100,200,300};
	GameObject selectRoadBg;
	Rect selectBtnRect;
	Rect backBtnRect;
	Rect sendEmailBtnRect;
	Rect lockBtnRect;
	Rect roadDescRect;
	Rect roadDescTextRect;
	/// <summary>
	/// mainColor lights the centred card and otherColor dims the rest.
	/// </summary>
	Color mainColor;
	Color otherColor;
	public GUISkin selectSkin;
	
	//adaption
	public GUIStyle roaddesc;
	public GUIStyle roaddesc_1024;
	public GUIStyle roaddesc_1280;
	/// <summary>
	/// Screen size over a 640 by 960 layout, used to scale every button and panel rect.
	/// </summary>
	float ratioX;
	float ratioY;
	
	//data handler
	DataHandler dataHandler;
	
	//save select road
	int selectRoad;

	// Use this for initialization
	void Awake () {
		// Everything here reads inspector-assigned textures and prefabs, so they must be set
		// before the scene starts; Start runs after this and relies on road being filled.
		dataHandler = new DataHandler();
		//get 960 or 640 ratio
		ratioX = Screen.width/640.0f;
		// On a 720 by 1280 screen ratioX is 720/640 = 1.125 and ratioY is 1280/960 ≈ 1.333, so a
		// texture 200 pixels wide gets a 225-pixel rect.
		ratioY = Screen.height/960.0f;
		
		//disable lock screen
		Common.lockScreen();
		
		//position and scale
		centerVector = new Vector3(-2800,-1,-1);
		leftVector = new Vector3(-2803,-1,-1);
		rightVector = new Vector3(-2797,-1,-1);
		otherVector = new Vector3(-2790,-1,-1);
		centerScale = new Vector3(0.3f,0.2f,0.2f);
		otherScale = new Vector3(0.2f,0.15f,0.15f);
		
		//material
		mainColor = new Color(0.55f,0.55f,0.55f);
		otherColor = new Color(0.2f,0.2f,0.2f);
		
		//initialize rect
		roadDescRect = new Rect(Screen.width/7f, Screen.height/8f, roadDescBg.width * ratioX,roadDescBg.height * ratioY);
		// The text rect starts further right and lower than its panel (width/5 against width/7,
		// height/6 against height/8) but keeps the panel's size, so the text sits inset on the
		// background.
		roadDescTextRect = new Rect(Screen.width/5f, Screen.height/6f, roadDescBg.width * ratioX,roadDescBg.height * ratioY);
		selectBtnRect = new Rect(Screen.width/2f, Screen.height/1.3f, selectBtn.width * ratioX,selectBtn.height * ratioY);
		// The send-email button shares the select button's position, so on the feedback card it
		// takes the select button's place.
		sendEmailBtnRect = new Rect(Screen.width/2f, Screen.height/1.3f, sendEmailBtn.width * ratioX,sendEmailBtn.height * ratioY);
		backBtnRect = new Rect(Screen.width/8, Screen.height/1.3f, backBtn.width * ratioX,backBtn.height * ratioY);
		lockBtnRect = new Rect(Screen.width/1.325f, Screen.height/1.435f, lockBtn.width * ratioX,lockBtn.height * ratioY);
		
		//initialize roadbg
		selectRoadBg = Instantiate(bg,bg.transform.position,bg.transform.rotation) as GameObject;
		// Only the x axis is stretched; the factor comes from a per-resolution table.
		selectRoadBg.transform.localScale = new Vector3(getBgXScale(),1,1);
		
		//initialize road
		road[0] = Instantiate(roadPic[0],rightVector,roadPic[0].transform.rotation) as GameObject;
		road[1] = Instantiate(roadPic[1],rightVector,roadPic[1].transform.rotation) as GameObject;
		road[2] = Instantiate(roadPic[2],rightVector,roadPic[2].transform.rotation) as GameObject;
		road[3] = Instantiate(roadPic[3],rightVector,roadPic[3].transform.rotation) as GameObject;
		road[4] = Instantiate(roadPic[4],rightVector,roadPic[4].transform.rotation) as GameObject;
		road[5] = Instantiate(roadPic[5],rightVector,roadPic[5].transform.rotation) as GameObject;
		road[0].renderer.material.color = otherColor;
		road[1].renderer.material.color = otherColor;
		road[2].renderer.material.color = otherColor;
		road[3].renderer.material.color = otherColor;
		road[4].renderer.material.color = otherColor;
		road[5].renderer.material.color = otherColor;
	}
	
	//initialize
	void Start(){
		//initial select road from data
		selectRoad = Common.gameRoad;
		
		//change initial display
		road[selectRoad].transform.position = centerVector;
		// Start places the centred card itself; centerDisplay never touches the card at index,
		// only the others.
		road[selectRoad].transform.localScale = centerScale;
		road[selectRoad].renderer.material.color = mainColor;
		centerDisplay(selectRoad);
	}
	
	// Update is called once per frame
	void Update () {
		//back to home page when click back key
		if ((Application.platform==RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
			 || (Input.GetKeyDown(KeyCode.F12))) {
			// Escape counts only on Android and F12 on any platform; both mirror the back button
			// in OnGUI, minus its tracking calls.
			if(Common.isMusic){
			playMusic.SendMessage("PlayMusic","homepage");
				}
			// Saving needs an index below 5 and an unlocked card, so leaving from the feedback
			// card or a locked road keeps the road saved before; with road 3 centred and locked,
			// Common.gameRoad is left unchanged.
			if(selectRoad<road.Length-1 && isUnlocked){
				Common.gameRoad = selectRoad;
				dataHandler.saveCurrentRoad(selectRoad);
			}
            ScenesInit.initScene(0);
		}
		
	}
	
	void OnGUI(){
		// OnGUI runs several times per frame, once per GUI event, so the button checks, the unlock
		// test and the drag handling below all repeat per event.
		GUI.skin = selectSkin;
		//back button
		if(GUI.Button(backBtnRect,"","back")){
			DataTrack.CloseTrack();
			DataTrack.TrackView("HomePage");
			if(Common.isMusic){
			playMusic.SendMessage("PlayMusic","homepage");
				}
			// Same save rule as the back key in Update.
			if(selectRoad<road.Length-1 && isUnlocked){
				Common.gameRoad = selectRoad;
				dataHandler.saveCurrentRoad(selectRoad);
			}
            ScenesInit.initScene(0);
		}else{GUI.DrawTexture(selectBtnRect,selectBtn);}
		
		//display road button
		switch (selectRoad){
			//first road description
			case 0: isUnlocked = true;
				   if(isUnlocked){
					// Road 0 has no unlock table entry, is always selectable and draws no
					// description panel.
					if(GUI.Button(selectBtnRect,"","select")){
						DataTrack.CloseTrack();
						DataTrack.TrackView("PlayPage");
						// Choosing a road saves it both in Common and through dataHandler, stops
						// the music, loads scene 1 and sets ScenesInit.mode to 1 in the same
						// click.
						Common.gameRoad = selectRoad;
						dataHandler.saveCurrentRoad(selectRoad);
						playMusic.SendMessage("CloseMusic");
						// The flag is toggled, not set, so its value after the load depends on
						// what it held before.
						Common.gameIsStart = !Common.gameIsStart;
						Application.LoadLevel(1);
						
						//set mode 1
						ScenesInit.mode = 1;
					}
					}
					break;
			//costal road description
			case 1:
				GUI.DrawTexture(roadDescRect,roadDescBg);
				// Any one of three conditions unlocks: best score at least unlockScores[k-1],
				// playTime/3600 at least unlockmiles[k-1], or SelectMoto.isTest. For road 1 a
				// playTime of 180000 gives 50.00 and unlocks it even with a best score of 0.
				if(Common.highScore>=unlockScores[selectRoad-1] || Common.playTime/3600f >= unlockmiles[selectRoad-1] || SelectMoto.isTest){
					isUnlocked = true;	
				}else{
					isUnlocked = false;
					// A locked card draws the lock image and skips the select button entirely, so
					// the select branch below never runs for it.
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
				if(isUnlocked){
					if(GUI.Button(selectBtnRect,"","select")){
						DataTrack.CloseTrack();
						DataTrack.TrackView("PlayPage");
						Common.gameRoad = selectRoad;
						dataHandler.saveCurrentRoad(selectRoad);
						playMusic.SendMessage("CloseMusic");
						Common.gameIsStart = !Common.gameIsStart;
						Application.LoadLevel(1);
						//set mode 1
						ScenesInit.mode = 1;
					}
				}
				// Styles go by screen size: 720 by 1280 and 800 by 1280 take the 1280 style, 768
				// by 1024 takes the 1024 style, and 640 by 960 or 720 by 1200 fall through to the
				// default style with fewer tabs.
				if(Screen.width >=720 && Screen.height >1200 ){
					GUI.Label(roadDescTextRect, "\t\t\t\t\tCoastal Highway 1\n\n\t\t\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc_1280);
				}else if(Screen.width >720 && Screen.height < 1200){
					GUI.Label(roadDescTextRect, "\t\t\t\t\tCoastal Highway 1\n\n\t\t\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc_1024);
				}else{
					// Current miles show with two decimals through the 0.00 format, so a playTime
					// of 181440 prints 50.40.
					GUI.Label(roadDescTextRect, "\t\t\t\tCoastal Highway 1\n\n\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc);
				}
				break;
			//going to the sun road description
			case 2:
				GUI.DrawTexture(roadDescRect,roadDescBg);
				// Same unlock test as case 1, now with entry 1: best score 25000 or 100 miles.
				if(Common.highScore>=unlockScores[selectRoad-1] || Common.playTime/3600f >= unlockmiles[selectRoad-1] || SelectMoto.isTest){
					isUnlocked = true;	
				}else{
					isUnlocked = false;
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
				if(isUnlocked){
					if(GUI.Button(selectBtnRect,"","select")){
						DataTrack.CloseTrack();
						DataTrack.TrackView("PlayPage");
						Common.gameRoad = selectRoad;
						dataHandler.saveCurrentRoad(selectRoad);
						playMusic.SendMessage("CloseMusic");
						Common.gameIsStart = !Common.gameIsStart;
						Application.LoadLevel(1);
						//set mode 1
						ScenesInit.mode = 1;
					}
				}
				if(Screen.width >=720 && Screen.height >1200 ){
					GUI.Label(roadDescTextRect, "\t\t\t\t\tGoing to the Sun Road\n\n\t\t\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc_1280);
				}else if(Screen.width >720 && Screen.height < 1200){
					GUI.Label(roadDescTextRect, "\t\t\t\t\tGoing to the Sun Road\n\n\t\t\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc_1024);
				}else{
					GUI.Label(roadDescTextRect, "\t\t Going to the Sun Road\n\n\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc);
				}
				break;
			//road of fury description
			case 3:
				GUI.DrawTexture(roadDescRect,roadDescBg);
				// Entry 2: best score 35000 or 200 miles.
				if(Common.highScore>=unlockScores[selectRoad-1] || Common.playTime/3600f >= unlockmiles[selectRoad-1] || SelectMoto.isTest){
					isUnlocked = true;	
				}else{
					isUnlocked = false;
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
				if(isUnlocked){
					if(GUI.Button(selectBtnRect,"","select")){
						DataTrack.CloseTrack();
						DataTrack.TrackView("PlayPage");
						Common.gameRoad = selectRoad;
						dataHandler.saveCurrentRoad(selectRoad);
						playMusic.SendMessage("CloseMusic");
						Common.gameIsStart = !Common.gameIsStart;
						Application.LoadLevel(1);
						//set mode 1
						ScenesInit.mode = 1;
					}
				}
				if(Screen.width >=720 && Screen.height >1200 ){
					GUI.Label(roadDescTextRect, "\t\t\t\t\tThe Road of Fury\n\n\t\t\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc_1280);
				}else if(Screen.width >720 && Screen.height < 1200){
					GUI.Label(roadDescTextRect, "\t\t\t\t\tThe Road of Fury\n\n\t\t\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc_1024);
				}else{
					GUI.Label(roadDescTextRect, "\t\t The Road of Fury\n\n\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc);
				}
				break;
			//snow mountain description
			case 4:
				GUI.DrawTexture(roadDescRect,roadDescBg);
				// Entry 3, the last: best score 50000 or 300 miles.
				if(Common.highScore>=unlockScores[selectRoad-1] || Common.playTime/3600f >= unlockmiles[selectRoad-1] || SelectMoto.isTest){
					isUnlocked = true;	
				}else{
					isUnlocked = false;
					GUI.DrawTexture(lockBtnRect,lockBtn);
				}
				if(isUnlocked){
					if(GUI.Button(selectBtnRect,"","select")){
						DataTrack.CloseTrack();
						DataTrack.TrackView("PlayPage");
						Common.gameRoad = selectRoad;
						dataHandler.saveCurrentRoad(selectRoad);
						playMusic.SendMessage("CloseMusic");
						Common.gameIsStart = !Common.gameIsStart;
						Application.LoadLevel(1);
						//set mode 1
						ScenesInit.mode = 1;
					}
				}
				if(Screen.width >=720 && Screen.height >1200 ){
					GUI.Label(roadDescTextRect, "\t\t\t\t\tSnow Mountain\n\n\t\t\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc_1280);
				}else if(Screen.width >720 && Screen.height < 1200){
					GUI.Label(roadDescTextRect, "\t\t\t\t\tSnow Mountain\n\n\t\t\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc_1024);
				}else{
					GUI.Label(roadDescTextRect, "\t\tSnow Mountain\n\n\t\t\t\tUnlock Condition\n\nTotal miles: "+unlockmiles[selectRoad - 1]+"\nOr\nBest score: "+unlockScores[selectRoad - 1]+"\n\n\t\t\t\tCurrent Status\n\nTotal miles: "+ (Common.playTime / 3600f).ToString("0.00") + "\n\nBest score: "+Common.highScore, roaddesc);
				}
				break;
			//provide feedback
			case 5:
				// The feedback card has no road to lock, so it is marked selectable. This lets the
				// back key's isUnlocked test depend only on the index check.
				isUnlocked = true;
				GUI.DrawTexture(roadDescRect,roadDescBg);
				if(Screen.width >=720 && Screen.height >1200 ){
					GUI.Label(roadDescTextRect, "\n\n\n\tWe appreciate any feedback,\n\n\n\tplease contact us by email.", roaddesc_1280);
				}else if(Screen.width >720 && Screen.height < 1200){
					GUI.Label(roadDescTextRect, "\n\n\n\tWe appreciate any feedback,\n\n\n\tplease contact us by email.", roaddesc_1024);
				}else if(Screen.width == 640 && Screen.height == 960){
					GUI.Label(roadDescTextRect, "\n\n\n\t\tWe appreciate any feedback,\n\n\n\t\tplease contact us by email.", roaddesc_1024);
				}else{
					GUI.Label(roadDescTextRect, "\n\n\n\tWe appreciate any feedback,\n\n\n\tplease contact us by email.", roaddesc);
				}
				if(GUI.Button(sendEmailBtnRect,"","sendEmail")){
					// Reaches the running Android activity through the static currentActivity
					// field of UnityPlayer and calls a Java method named sendEmail on it with one
					// string argument; the activity must define that method for the call to
					// succeed.
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo =  jc.GetStatic<AndroidJavaObject>("currentActivity"); 
					jo.Call("sendEmail", "AE 3D Motor V1.8.0"); 
				}
				break;
		}
		
		//get event
		if(Event.current.type==EventType.MouseDown){
			// A press anywhere records the start point; only presses inside the carousel band
			// later count as swipes.
			first = Event.current.mousePosition;
		}
		if(Event.current.type == EventType.MouseDrag){
			// A drag steps the carousel once it has moved more than 20 pixels sideways from first,
			// but only if first lies between half the screen height and height/1.3 (480 to about
			// 738 on a 960-pixel screen) and the centred card is not playing any of its four slide
			// clips.
			second = Event.current.mousePosition;
			//swip left
			if(second.x<first.x 
				&& Mathf.Abs(second.x-first.x)>20 
				&& first.y>Screen.height/2 && first.y<Screen.height/1.3f
				&& !road[selectRoad].animation.IsPlaying("select_road_left_out") 
				&& !road[selectRoad].animation.IsPlaying("select_road_left_in")
				&& !road[selectRoad].animation.IsPlaying("select_road_right_in")
				&& !road[selectRoad].animation.IsPlaying("select_road_right_out")
				&& selectRoad<road.Length-1){
				// A left swipe moves to the next index: the centred card slides out left, the next
				// one slides into the centre, the card two ahead enters the right slot and the
				// card behind leaves the left slot. The branches for 1, 2 and 3 are identical; the
				// edge branches drop the moves whose card does not exist.
				if(selectRoad==1){
					road[selectRoad].animation.Play("select_road_left_out");
					road[selectRoad+1].animation.Play("select_road_left_in");
					road[selectRoad+2].animation.Play("select_road_right_inin");
					road[selectRoad-1].animation.Play("select_road_left_outout");
					selectRoad+=1;
				}else if(selectRoad==2){
					road[selectRoad].animation.Play("select_road_left_out");
					road[selectRoad+1].animation.Play("select_road_left_in");
					road[selectRoad+2].animation.Play("select_road_right_inin");
					road[selectRoad-1].animation.Play("select_road_left_outout");
					selectRoad+=1;
				}else if(selectRoad==3){
					road[selectRoad].animation.Play("select_road_left_out");
					road[selectRoad+1].animation.Play("select_road_left_in");
					road[selectRoad+2].animation.Play("select_road_right_inin");
					road[selectRoad-1].animation.Play("select_road_left_outout");
					selectRoad+=1;
				}else if(selectRoad==4){
					// At index 4 there is no card two ahead, so only three clips play.
					road[selectRoad].animation.Play("select_road_left_out");
					road[selectRoad+1].animation.Play("select_road_left_in");
					road[selectRoad-1].animation.Play("select_road_left_outout");
					selectRoad+=1;
				}else{
					// Only index 0 reaches here, since the guard stops index 5; there is no card
					// behind to move out.
					road[selectRoad].animation.Play("select_road_left_out");
					road[selectRoad+1].animation.Play("select_road_left_in");
					road[selectRoad+2].animation.Play("select_road_right_inin");
					selectRoad+=1;
				}
				// The new centred card is now playing its slide-in clip, so further drags are held
				// off until that clip ends.
				first = second;
			}
			
			//swip right
			if(second.x>first.x 
				&& Mathf.Abs(second.x-first.x)>20 
				&& first.y>Screen.height/2 && first.y<Screen.height/1.3f
				&& !road[selectRoad].animation.IsPlaying("select_road_left_out") 
				&& !road[selectRoad].animation.IsPlaying("select_road_left_in")
				&& !road[selectRoad].animation.IsPlaying("select_road_right_in")
				&& !road[selectRoad].animation.IsPlaying("select_road_right_out")
				&& selectRoad>0){
				// A right swipe mirrors the left one: from index 1 there is no card two behind, so
				// road 0 slides into the centre with no card entering the left slot.
				if(selectRoad==1){
					road[selectRoad].animation.Play("select_road_right_out");
					road[selectRoad-1].animation.Play("select_road_right_in");
					road[selectRoad+1].animation.Play("select_road_right_outout");
					selectRoad-=1;
				}else if(selectRoad==2){
					road[selectRoad].animation.Play("select_road_right_out");
					road[selectRoad-1].animation.Play("select_road_right_in");
					road[selectRoad-2].animation.Play("select_road_left_inin");
					road[selectRoad+1].animation.Play("select_road_right_outout");
					selectRoad-=1;
				}else if(selectRoad==3){
					road[selectRoad].animation.Play("select_road_right_out");
					road[selectRoad-1].animation.Play("select_road_right_in");
					road[selectRoad-2].animation.Play("select_road_left_inin");
					road[selectRoad+1].animation.Play("select_road_right_outout");
					selectRoad-=1;
				}else if(selectRoad==4){
					road[selectRoad].animation.Play("select_road_right_out");
					road[selectRoad-1].animation.Play("select_road_right_in");
					road[selectRoad-2].animation.Play("select_road_left_inin");
					road[selectRoad+1].animation.Play("select_road_right_outout");
					selectRoad-=1;
				}else{
					// Only index 5 reaches here; it has no card ahead to move out of the right
					// slot.
					road[selectRoad].animation.Play("select_road_right_out");
					road[selectRoad-1].animation.Play("select_road_right_in");
					road[selectRoad-2].animation.Play("select_road_left_inin");
					selectRoad-=1;
				}
				// After a step a long drag needs another 20 pixels from here before a second step.
				first = second;
			}
		}
		//end event
		if(Event.current.type == EventType.MouseUp){
			// Release zeroes both points; a first at y 0 lies outside the swipe band, so drags do
			// nothing until a new press.
			first = new Vector2(0,0);
			second = new Vector2(0,0);
		}
	}
	
	//get background scale
	float getBgXScale(){
		// Matches exact resolutions, treating heights 1024, 976 and 949 alike for widths 600 and
		// 768, and 1280, 1232 and 1205 alike for width 800; a 540 by 960 screen returns 0.56.
		if((Screen.height == 1024 || Screen.height == 976 || Screen.height == 949) && Screen.width == 600){
			return 0.6f;
		}else if(Screen.height==960 && Screen.width == 540){
			return 0.56f;
		}else if(Screen.height==960 && Screen.width == 640){
			return 0.67f;
		}else if(Screen.height==1280 && Screen.width == 720){
			return 0.57f;
		}else if((Screen.height == 1024 || Screen.height == 976 || Screen.height == 949) && Screen.width == 768){
			return 0.76f;
		}else if(Screen.height==1136 && Screen.width == 640){
			return 0.56f;
		}else if(Screen.height==854 && Screen.width == 480){
			return 0.67f;
		}else if((Screen.height==1280 ||Screen.height==1232 || Screen.height == 1205) && Screen.width == 800){
			return 0.67f;
		}else if(Screen.height==480 || Screen.width == 320){
			return 0.67f;
		}
		
		// Any unlisted size, such as 1080 by 1920, falls back to 0.6.
		return 0.6f;
	}
	
	//place the other roads around the selected one
	void centerDisplay(int index){
		//first road
		if(index==0){
			// Neighbour index+1 goes to the right slot and index-1 to the left slot; every other
			// non-centred card goes to otherVector, and all of them get otherScale and otherColor.
			// Index 5 matches no branch, so the cards keep their Awake placement.
			road[index+1].transform.position = rightVector;
			road[index+1].transform.localScale = otherScale;
			road[index+1].renderer.material.color = otherColor;
				
			// With index 0 nothing sits on the left, so indexes 2 to 5 are all parked.
			road[index+2].transform.position = otherVector;
			road[index+2].transform.localScale = otherScale;
			road[index+2].renderer.material.color = otherColor;
				
			road[index+3].transform.position = otherVector;
			road[index+3].transform.localScale = otherScale;
			road[index+3].renderer.material.color = otherColor;
				
			road[index+4].transform.position = otherVector;
			road[index+4].transform.localScale = otherScale;
			road[index+4].renderer.material.color = otherColor;
				
			road[index+5].transform.position = otherVector;
			road[index+5].transform.localScale = otherScale;
			road[index+5].renderer.material.color = otherColor;
		}
		//costal road
		else if(index==1){
			road[index-1].transform.position = leftVector;
			road[index-1].transform.localScale = otherScale;
			road[index-1].renderer.material.color = otherColor;
				
			road[index+1].transform.position = rightVector;
			road[index+1].transform.localScale = otherScale;
			road[index+1].renderer.material.color = otherColor;
				
			road[index+2].transform.position = otherVector;
			road[index+2].transform.localScale = otherScale;
			road[index+2].renderer.material.color = otherColor;
				
			road[index+3].transform.position = otherVector;
			road[index+3].transform.localScale = otherScale;
			road[index+3].renderer.material.color = otherColor;
				
			road[index+4].transform.position = otherVector;
			road[index+4].transform.localScale = otherScale;
			road[index+4].renderer.material.color = otherColor;
		}
		//going to sun road
		else if(index==2){
			// Cards two or more behind are parked at otherVector too, on the right side of the
			// axis, not left of leftVector.
			road[index-2].transform.position = otherVector;
			road[index-2].transform.localScale = otherScale;
			road[index-2].renderer.material.color = otherColor;
				
			road[index-1].transform.position = leftVector;
			road[index-1].transform.localScale = otherScale;
			road[index-1].renderer.material.color = otherColor;
				
			road[index+1].transform.position = rightVector;
			road[index+1].transform.localScale = otherScale;
			road[index+1].renderer.material.color = otherColor;
				
			road[index+2].transform.position = otherVector;
			road[index+2].transform.localScale = otherScale;
			road[index+2].renderer.material.color = otherColor;
				
			road[index+3].transform.position = otherVector;
			road[index+3].transform.localScale = otherScale;
			road[index+3].renderer.material.color = otherColor;
		}
		//road of fury
		else if(index==3){
			road[index-3].transform.position = otherVector;
			road[index-3].transform.localScale = otherScale;
			road[index-3].renderer.material.color = otherColor;
			
			road[index-2].transform.position = otherVector;
			road[index-2].transform.localScale = otherScale;
			road[index-2].renderer.material.color = otherColor;
				
			road[index-1].transform.position = leftVector;
			road[index-1].transform.localScale = otherScale;
			road[index-1].renderer.material.color = otherColor;
				
			road[index+1].transform.position = rightVector;
			road[index+1].transform.localScale = otherScale;
			road[index+1].renderer.material.color = otherColor;
				
			road[index+2].transform.position = otherVector;
			road[index+2].transform.localScale = otherScale;
			road[index+2].renderer.material.color = otherColor;
		}
		//snow mountain
		else if(index==4){
			road[index-4].transform.position = otherVector;
			road[index-4].transform.localScale = otherScale;
			road[index-4].renderer.material.color = otherColor;
				
			road[index-3].transform.position = otherVector;
			road[index-3].transform.localScale = otherScale;
			road[index-3].renderer.material.color = otherColor;
				
			road[index-2].transform.position = otherVector;
			road[index-2].transform.localScale = otherScale;
			road[index-2].renderer.material.color = otherColor;
				
			road[index-1].transform.position = leftVector;
			road[index-1].transform.localScale = otherScale;
			road[index-1].renderer.material.color = otherColor;
				
			road[index+1].transform.position = rightVector;
			road[index+1].transform.localScale = otherScale;
			// Index 4 has only one card ahead, the feedback card, which takes the right slot.
			road[index+1].renderer.material.color = otherColor;
		}
	}
}
