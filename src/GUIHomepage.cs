/*
 * Runs the game's main menu screen: on start it loads saved scores and settings into the shared
 * Common state, starts menu music, and scales every button rectangle from a 640x960 layout to the
 * real screen. OnGUI draws exactly one mode per pass, checked in the order quit dialog, rating
 * prompt, settings panel, help screen, then the main menu. Update handles the back key, rechecks
 * the network every 300 seconds and advances the logo animation. A worker thread fetches the
 * recommendation list and downloads its icons into the persistent data directory. It then raises
 * static flags that make Update start a coroutine, which loads one random entry's icons as
 * textures.
 */
using System;
using System.Collections;
using System.Net;
using System.Threading;
using System.IO;
using UnityEngine;

/// <summary>
/// A Unity component; Unity calls Awake, then Start, then Update and OnGUI on the main thread.
/// </summary>
public class GUIHomepage : MonoBehaviour {

    public Texture2D mainBgPic;
	public Texture2D playBtn;
    public Texture2D moreGameBtn;
    public Texture2D highScoreBtn;
    public Texture2D helpBtn;
    public Texture2D settingBtn;
    public Texture2D rateusBtn;
    public Texture2D selectMotoBtn;
    public Texture2D selectRoadBtn;

    public Texture2D helpBg;

    public GUISkin menuGUISkin;

    //音乐控制
    public GameObject playMusic;

    //按钮位置矩形
    Rect playRect;
    Rect moreGameRect;
    Rect highScoreRect;
    Rect helpRect;
    Rect settingRect;
    Rect logoRect;
    Rect rateusRect;
    Rect soundRect;
    Rect vibrationRect;
    Rect selectMotoRect;
    Rect selectRoadRect;

    /// <summary>
    /// Logo animation frames; frameCounter indexes them, so the array must not be empty, and Start
    /// also reads its first frame's size for the logo rectangle.
    /// </summary>
    public Texture2D[] textures;
    private int frameCounter = 0;

    /// <summary>
    /// isHelp and isSetting select the help and settings modes in OnGUI; the back key in Update
    /// clears them one at a time.
    /// </summary>
    bool isHelp;
    bool isSetting;

    private DataHandler dataHandler;
    /// <summary>
    /// Saved score records; Start uses the first entry's score as the high score.
    /// </summary>
    DataList dataList;
    /// <summary>
    /// Saved switches (music, vibration, units, view, rating, user, run count, motor and road),
    /// copied into Common in Start.
    /// </summary>
    DataList statusList;



    //以下时退出界面需要的内容
    public Texture2D quitBg;

    public Texture2D tryBtn;
    public Texture2D exitBtn;
    public Texture2D cannelBtn;

    /// <summary>
    /// Drawn in place of recommandIcon1 and recommandIcon2 until those textures have loaded from
    /// disk.
    /// </summary>
    public Texture2D defaultRecommandIcon1;
    public Texture2D defaultRecommandIcon2;

    /// <summary>
    /// Quit dialog rectangles, sized in Start from the button textures and the screen ratios.
    /// </summary>
    Rect imageThumbRect;
    Rect tryRect;
    Rect exitRect;
    Rect cannelRect;

    /// <summary>
    /// True while the quit dialog is shown; it takes priority over every other mode in OnGUI.
    /// </summary>
    bool isQuit;

    /// <summary>
    /// Stay null until GetRecommandField loads them; OnGUI tests them for null to choose between
    /// these and the default icons and links.
    /// </summary>
    Texture2D recommandIcon1;
    Texture2D recommandIcon2;
	/// <summary>
	/// Recommendation picked at random by GetRecommandField; being static, it survives a reload of
	/// this scene.
	/// </summary>
	static FieldModel fieldModel = null;

	public GUIStyle recommandIconStyle;
	
	public GUIStyle helpStyle;

    //五星好评
    public Texture2D rateBgBlock;
    public Texture2D rateBg;

    public Texture2D okBtn;
    public Texture2D cancelBtn;

    Rect okRect;
    Rect cancelRect;

    /// <summary>
    /// Runs GetRecommand off the main thread, so the network download does not block the menu.
    /// </summary>
    Thread thread;

    /// <summary>
    /// Cached in Awake because Unity's API is meant for the main thread, while GetRecommand builds
    /// icon paths from it on the worker thread.
    /// </summary>
    String dataPath;

    /// <summary>
    /// Static, so a later visit to this menu sees the icons are already downloaded and only reloads
    /// them from disk.
    /// </summary>
    static bool isFinishDownloadRecommand=false;

    /// <summary>
    /// Set by the worker thread once the icons are on disk, and by Start; Update starts
    /// GetRecommandField once and then clears it.
    /// </summary>
    public static bool isRecommand = false;
    /// <summary>
    /// Time of the last network check; starting at 0, the first recheck happens once Time.time
    /// reaches 300 seconds.
    /// </summary>
    float connectNetworkTime;
    //setting

    public Texture2D settingbg;
    public Texture2D settingBaseBg;
    public Texture2D soundBtn;
    public Texture2D soundOnBtn;
    public Texture2D vibrationBtn;
    public Texture2D vibrationOnBtn;
    public Texture2D visualAngleBtn;
    public Texture2D visualAngleOnBtn;
    public Texture2D settingSpeedText;
    public Texture2D mphOnBtn;
    public Texture2D mphBtn;
    public Texture2D kmhOnBth;
    public Texture2D kmhBtn;
    public Texture2D settingBackBtn;

    Rect settingBaseBgRect;
    Rect settingBgRect;
    Rect settingSpeedTextRect;
    Rect mphBtnRect;
    Rect kmhBtnRect;
    Rect settingBackRect;
    Rect visualAngleRect;


    //屏幕调整
    float ratioX;
    /// <summary>
    /// ratioX and ratioY are the screen size over the 640x960 layout the textures are sized for.
    /// </summary>
    float ratioY;
    string lastTime;

    /// <summary>
    /// Controls whether the main menu shows the recommendation icon at all.
    /// </summary>
    bool isReachableNetwork = true;

    /// <summary>
    /// Runs before Start, so dataPath and dataHandler are ready for Start and for the worker
    /// thread.
    /// </summary>
    void Awake(){
        dataPath = Application.persistentDataPath;
        dataHandler = new DataHandler();
    }



    void Start () {
        // Resets the time scale, so WaitForSeconds in the coroutines still runs if the previous
        // scene left time paused.
        Time.timeScale = 1f;
        //检测网络，如果有网络，可以进行推荐的加载
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            isReachableNetwork = true;
        }
        else
        {
			isReachableNetwork = false;	
        }

        // Loading order matters: the values copied below come from these two lists.
        dataList = dataHandler.LoadScoreData();
        statusList = dataHandler.LoadStatus();
        Common.runTime = statusList.runTime;
        if (dataList.userDataList.Count > 0)
        {
            UserData playerData = dataList.userDataList[0];
            Common.highScore = playerData.score;
        }

        //评论之类的设置================Start==========================
        if (Common.runTime != 0 && isRateDisplay(Common.runTime) && statusList.isRate == 0)
        {
            // Incrementing and saving the count moves past the trigger value, so the prompt shows
            // once per trigger; for example, a stored count of 15 shows it and saves 16.
            Common.isRate = true;
            Common.runTime++;
            dataHandler.saveRuntime(Common.runTime);
        }
        // With no saved user the run count goes up here instead; after a rating prompt the two
        // increments can both apply in one launch.
        if (statusList.currentUser != null && statusList.currentUser.Length > 0)
        {
            Common.currentUser = statusList.currentUser;
        }
        else
        {
            Common.runTime++;
            dataHandler.saveRuntime(Common.runTime);
        }
        // When Common.gameIsStart is set, the music request is skipped.
        if (statusList.isMusic == 1)
        {
            Common.isMusic = true;
            if (!Common.gameIsStart)
            {
                playMusic.SendMessage("PlayMusic", "homepage");
            }
        }
        else
        {
            Common.isMusic = false;
            if (!Common.gameIsStart)
            {
                playMusic.SendMessage("CloseMusic");
            }
        }
        // Stored flags are inverted for some settings: isVibrat 1 means on, but isMph 0 means mph
        // and gameVisualAngle 0 means true, matching the values the settings buttons save.
        if (statusList.isVibrat == 0)
        {
            Common.isVibrat = false;
        }
        else
        {
            Common.isVibrat = true;
        }
        if (statusList.isMph == 0)
        {
            Common.isMph = true;
        }
        else
        {
            Common.isMph = false;
        }
        if (statusList.gameVisualAngle == 0)
        {
            Common.gameVisualAngle = true;
        }
        else
        {
            Common.gameVisualAngle = false;
        }
		
		//假设数据目录存在，且网络可用。则可以进行推荐文件的加载。
        if (Directory.Exists(dataPath) && isReachableNetwork && RecommandModel.fieldList.Count == 0)
        {
            // Skipped when the recommendation list is already filled, so returning to this scene
            // does not download again.
            thread = new Thread(new ThreadStart(GetRecommand));
            thread.Start();
        }

        Common.currentMotor = statusList.currentMotor;
        Common.gameRoad = statusList.currentRoad;
        Common.playTime = dataList.playTime;

        //这个是=========================End=================
        if (isFinishDownloadRecommand) {
            // The icons were downloaded on an earlier visit, so Update reloads them from disk on
            // its first pass.
            isRecommand = true;
        }

        //屏幕调整
        ratioX = (float)Screen.width / 640;
        // Example: on a 1280x1920 screen both ratios are 2, so a 100x50 button texture gets a
        // 200x100 rectangle.
        ratioY = (float)Screen.height / 960;

        //初始化各个按钮的矩形区域
        playRect = new Rect(Screen.width / 2.75f,Screen.height / 1.52f,playBtn.width*ratioX, playBtn.height * ratioY);
        // Positions come from fractions of the screen; for example, the high score button sits at
        // half the screen width and at the screen height divided by 1.26.
        moreGameRect = new Rect(Screen.width / 30f,Screen.height / 1.26f,moreGameBtn.width * ratioX, moreGameBtn.height * ratioY);
        highScoreRect = new Rect(Screen.width / 2f, Screen.height / 1.26f,highScoreBtn.width * ratioX, highScoreBtn.height * ratioY);
        helpRect = new Rect(Screen.width / 3.75f, Screen.height / 1.26f,helpBtn.width * ratioX, helpBtn.height * ratioY);
        settingRect = new Rect(Screen.width / 1.35f, Screen.height / 1.26f, settingBtn.width * ratioX, settingBtn.height * ratioY);
        // The logo's y offset uses the texture's own height over 20 and is not scaled by the
        // screen.
        logoRect = new Rect(Screen.width / 8f, textures[0].height / 20, textures[0].width * ratioX, textures[0].height * ratioY);
        rateusRect = new Rect(Screen.width / 1.32f, Screen.height / 5.8f, rateusBtn.width * ratioX, rateusBtn.height * ratioY);

        selectMotoRect = new Rect(Screen.width / 1.58f, Screen.height / 1.48f, selectMotoBtn.width * ratioX, selectMotoBtn.height * ratioY);
        selectRoadRect = new Rect(Screen.width / 6.5f, Screen.height / 1.48f, selectRoadBtn.width * ratioX, selectRoadBtn.height * ratioY);

        // The quit dialog uses integer sizes, and the rectangles below use integer division.
        int tryWidth = (int)(ratioX * tryBtn.width);
        int tryHeight = (int)(ratioY * tryBtn.height);
        int exitWidth = (int)(ratioX * exitBtn.width);
        int exitHeight = (int)(ratioY * exitBtn.height);
        int cannelWidth = (int)(ratioX * cannelBtn.width);
        int cannelHeight = (int)(ratioY * cannelBtn.height);
        int thumbWidth = (int)(ratioX * 460f);
        int thumbHeight = (int)(ratioY * 266f);

        // The three quit buttons share one row. On a 960-high screen with a tryHeight of 80:
        // 960*3/5 + 80*3/4 - 5 = 576 + 60 - 5 = 631.
        tryRect = new Rect(Screen.width / 8, (Screen.height * 3 / 5) + (tryHeight * 3/4) - 5, tryWidth, tryHeight);
        exitRect = new Rect((Screen.width / 2) - exitWidth / 2, (Screen.height * 3 / 5) + (tryHeight * 3/4) - 5, exitWidth, exitHeight);
        cannelRect = new Rect((Screen.width * 7 / 8) - cannelWidth, (Screen.height * 3 / 5) + (tryHeight * 3/4) - 5, cannelWidth, cannelHeight);
        // The thumbnail is a fixed 460x266 area in layout units, centred vertically.
        imageThumbRect = new Rect((Screen.width / 8) + 6, (Screen.height / 2) - thumbHeight / 2, thumbWidth, thumbHeight);

        //评分对话时
        int okWidth = (int)(ratioX * okBtn.width);
        // OK and Cancel share one row at the screen height over 1.4.
        int okHeight = (int)(ratioY * okBtn.height);
        int cancelWidth = (int)(ratioX * cancelBtn.width);
        int cancelHeight = (int)(ratioY * cancelBtn.height);
        cancelRect = new Rect((Screen.width/7),Screen.height / 1.4f,cancelWidth,cancelHeight);
        okRect = new Rect(Screen.width / 1.5f,Screen.height / 1.4f,okWidth,okHeight);

        // The settings overlay starts at the top-left corner at its scaled texture size.
        settingBaseBgRect = new Rect(0,0,settingBaseBg.width*ratioX,settingBaseBg.height*ratioY);
        settingBgRect = new Rect(Screen.width / 15, Screen.height / 3, settingbg.width * ratioX, settingbg.height * ratioY);
        settingSpeedTextRect = new Rect(Screen.width / 9, Screen.height / 2.5f, settingSpeedText.width*ratioX, settingSpeedText.height*ratioY);
        mphBtnRect = new Rect(Screen.width / 1.7f, Screen.height / 2.5f, mphBtn.width * ratioX, mphBtn.height*ratioY);
        kmhBtnRect = new Rect(Screen.width / 1.3f, Screen.height / 2.5f, kmhBtn.width * ratioX, kmhBtn.height * ratioY);
        soundRect = new Rect(Screen.width / 6, Screen.height / 1.8f, soundBtn.width * ratioX, soundBtn.height * ratioY);
        vibrationRect = new Rect(Screen.width / 2.25f, Screen.height / 1.8f, vibrationBtn.width * ratioX, vibrationBtn.height * ratioY);
        visualAngleRect =new Rect(Screen.width / 1.4f, Screen.height / 1.85f, visualAngleBtn.width * ratioX, visualAngleBtn.height * ratioY);
        settingBackRect = new Rect(Screen.width / 1.13f, Screen.height / 3.3f, settingBackBtn.width * ratioX, settingBackBtn.height * ratioY);





    }

    /// <summary>
    /// Runs once per frame on the main thread.
    /// </summary>
    void Update()
    {
        // Starts a PlayLoop run on every frame; each run steps the logo frame after its delay.
        StartCoroutine("PlayLoop", 0.1f);

        // The back key closes help first, then settings, and otherwise toggles the quit dialog.
        // The Menu key is accepted on any platform, while Escape is accepted only on Android.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            if (isHelp)
            {
                isHelp = false;
            }
            else if (isSetting)
            {

                isSetting = !isSetting;
            }
            else if (!isQuit)
            {
                isQuit = true;
            }
            else
            {
                isQuit = false;
            }
        }

        // Rechecks reachability every 300 seconds; only the main menu's recommendation icon
        // depends on the result.
        if (Time.time - connectNetworkTime >= 300)
        {
            connectNetworkTime = Time.time;
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                isReachableNetwork = true;
            }
            else
            {
                isReachableNetwork = false;
            }
        }

		// Starts the coroutine here on the main thread, so it may create textures, then clears the
		// flag to load only once per signal.
		if (isRecommand) {
            StartCoroutine(GetRecommandField());
            isRecommand = false;
		}
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame, once for each GUI event; every call redraws
    /// the background, the logo and the active mode.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = menuGUISkin;
        // Draws the background stretched to the screen, using the cropped texture region from
        // GetBgScale.
        GUI.DrawTextureWithTexCoords(new Rect(0, 0, Screen.width, Screen.height), mainBgPic, GetBgScale());
        GUI.DrawTexture(logoRect, textures[frameCounter]);
        if (isQuit)
        {
            //描绘背景
            GUI.DrawTexture(playRect, playBtn);
            // In quit mode the menu buttons are drawn as plain textures, so they show under the
            // dialog but cannot be clicked.
            GUI.DrawTexture(moreGameRect, moreGameBtn);
            GUI.DrawTexture(highScoreRect, highScoreBtn);
            GUI.DrawTexture(helpRect, helpBtn);
            GUI.DrawTexture(settingRect, settingBtn);
            GUI.DrawTexture(rateusRect, rateusBtn);
            GUI.DrawTexture(selectMotoRect, selectMotoBtn);
            GUI.DrawTexture(selectRoadRect, selectRoadBtn);

            if (recommandIcon1 != null)
            {
                
                GUI.Button(new Rect(0, 0, recommandIcon1.width, recommandIcon1.height), recommandIcon1, recommandIconStyle);      
            }
            else
            {
                GUI.Button(new Rect(0, 0, defaultRecommandIcon1.width, defaultRecommandIcon1.height), defaultRecommandIcon1, recommandIconStyle);
            }

            // The quit background is drawn after the icon, so it covers the icon.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), quitBg);
            // Empty-text buttons take their look from the named style in menuGUISkin.
            if (GUI.Button(tryRect, string.Empty, "tryBtn"))
            {
                if (recommandIcon2 != null)
                {
                    Application.OpenURL(fieldModel.url);
                }
                else
                {
                    Application.OpenURL("http://market.android.com/details?id=com.melrarel.games.freecell");
                }
            }
            if (GUI.Button(exitRect, string.Empty, "exitBtn")) {
                Application.Quit();
            }
            if (GUI.Button(cannelRect, string.Empty, "cannelBtn"))
            {
                isQuit = false;
            }

            // Without a downloaded thumbnail, the default picture opens a fixed store page instead
            // of the recommendation's URL.
            if (recommandIcon2 != null)
            {
                if (GUI.Button(imageThumbRect, recommandIcon2, recommandIconStyle)) {
                    Application.OpenURL(fieldModel.url); 
                }
            }
            else
            {
                if (GUI.Button(imageThumbRect, defaultRecommandIcon2, recommandIconStyle))
                {
                    Application.OpenURL("http://market.android.com/details?id=com.melrarel.games.slotmachine"); 
                }
            }
            
        }
        else if (Common.isRate)
        {
            // The rating prompt draws two full-screen layers, then the OK and Cancel textures,
            // under invisible buttons in the same rectangles.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), rateBgBlock);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), rateBg);
            GUI.DrawTexture(okRect, okBtn);
            GUI.DrawTexture(cancelRect, cancelBtn);
            // Saving rate status 1 stops the prompt on later launches.
            if (GUI.Button(okRect, string.Empty, "okBtn"))
            {
                Application.OpenURL("market://details?id=com.melrarel.games.aemotor3d");
                dataHandler.saveRateStatus(1);
                Common.isRate = false;
            }
            // Cancel hides the prompt for this run only; nothing is saved, so the prompt returns
            // when the run count next matches.
            if (GUI.Button(cancelRect, string.Empty, "cancelBtn"))
            {
                Common.isRate = false;
            }


        }
        else if (isSetting)
        {
            // The settings panel repeats the menu textures as a backdrop, then draws its own
            // layers on top.
            GUI.DrawTexture(playRect, playBtn);
            GUI.DrawTexture(moreGameRect, moreGameBtn);
            GUI.DrawTexture(highScoreRect, highScoreBtn);
            GUI.DrawTexture(helpRect, helpBtn);
            GUI.DrawTexture(settingRect, settingBtn);
            GUI.DrawTexture(rateusRect, rateusBtn);
            GUI.DrawTexture(selectMotoRect, selectMotoBtn);
            GUI.DrawTexture(selectRoadRect, selectRoadBtn);
            // The base background is drawn at its scaled texture size from the top-left corner,
            // not stretched to the screen.
            GUI.DrawTexture(settingBaseBgRect, settingBaseBg);
            GUI.DrawTexture(settingBgRect, settingbg);
            GUI.DrawTexture(settingSpeedTextRect, settingSpeedText);
            if (GUI.Button(settingBackRect, string.Empty, "settingBackBtn"))
            {
                isSetting = !isSetting;
            }
            // Saves only when the unit actually changes: 0 is stored for mph and 1 for km/h,
            // matching how Start reads isMph.
            if (GUI.Button(mphBtnRect, string.Empty, "mphBtn"))
            {
                if (!Common.isMph)
                {
                    dataHandler.saveIsMph(0);
                }
                Common.isMph = true;
            }
            // The style name here differs from the field names; the skin must contain a style with
            // this exact name.
            if (GUI.Button(kmhBtnRect, string.Empty, "kphBtn"))
            {
                if (Common.isMph)
                {
                    dataHandler.saveIsMph(1);
                }
                Common.isMph = false;
            }
            // Sound, vibration and view each save the new state, then flip the Common flag.
            if (GUI.Button(soundRect, string.Empty, "soundBtn"))
            {
                if (Common.isMusic)
                {
                    playMusic.SendMessage("CloseMusic");
                    dataHandler.saveMusicStatus(0);
                }
                else
                {
                    playMusic.SendMessage("PlayMusic", "homepage");
                    dataHandler.saveMusicStatus(1);
                }
                Common.isMusic = !Common.isMusic;
            }
            if (GUI.Button(vibrationRect, string.Empty, "vibrateBtn"))
            {
                if (Common.isVibrat)
                {
                    dataHandler.saveVibratStatus(0);
                }
                else
                {
                    dataHandler.saveVibratStatus(1);
                }
                Common.isVibrat = !Common.isVibrat;
            }
            // Stores 1 when switching away from the true state and 0 when switching back, the
            // inverse of the flag, as Start expects.
            if (GUI.Button(visualAngleRect, string.Empty, "visualAngleBtn"))
            {
                if (Common.gameVisualAngle)
                {
                    dataHandler.saveCurrentVisualAngel(1);
                }
                else
                {
                    dataHandler.saveCurrentVisualAngel(0);
                }
                Common.gameVisualAngle = !Common.gameVisualAngle;
            }
            // Swaps the background textures of fixed custom style indices in the skin to show the
            // current states. The buttons above were already drawn in this pass, so the change
            // shows on the next OnGUI call; the skin must hold at least 21 custom styles.
            if (Common.isMusic)
            {
                GUI.skin.customStyles[6].normal.background = soundBtn;
            }
            else
            {
                GUI.skin.customStyles[6].normal.background = soundOnBtn;
            }
            if (Common.isVibrat)
            {
                GUI.skin.customStyles[7].normal.background = vibrationBtn;
            }
            else
            {
                GUI.skin.customStyles[7].normal.background = vibrationOnBtn;
            }
            if (Common.isMph)
            {
                GUI.skin.customStyles[14].normal.background = mphOnBtn;
                GUI.skin.customStyles[15].normal.background = kmhBtn;
            }
            else
            {
                GUI.skin.customStyles[14].normal.background = mphBtn;
                GUI.skin.customStyles[15].normal.background = kmhOnBth;
            }
            if (Common.gameVisualAngle)
            {
                GUI.skin.customStyles[20].normal.background = visualAngleBtn;
            }
            else
            {
                GUI.skin.customStyles[20].normal.background = visualAngleOnBtn;
            }
        }
        else if (isHelp)
        {

            // Help is a full-screen button drawn with helpStyle; a tap anywhere closes it.
            if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty,helpStyle))
            {
                isHelp = false;
            }

        }
        else
        {
            //描绘背景
            if (GUI.Button(playRect, string.Empty, "playBtn"))
            {
                // Closes the current tracking view and opens one for the next page before leaving.
                DataTrack.CloseTrack();
                DataTrack.TrackView("PlayPage");
                // Application.LoadLevel finishes the switch at the end of the frame, so the lines
                // after it still run here.
                Application.LoadLevel(1);
                ScenesInit.mode = 1;
                playMusic.SendMessage("CloseMusic");
                Common.gameIsStart = !Common.gameIsStart;
            }
            if (GUI.Button(moreGameRect, string.Empty, "moreGameBtn"))
            {
                Application.OpenURL("http://www.game-studio.example/moregames/");
        
            }
            if (GUI.Button(highScoreRect, string.Empty, "highScoreBtn"))
            {
                // Calls a method on the current Android activity through UnityPlayer; this works
                // only in an Android build.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("StartActivity0", string.Empty);
            }
            if (GUI.Button(helpRect, string.Empty, "helpBtn"))
            {
                isHelp = true;
            }
            // Flipping the flag opens settings, since this branch runs only while isSetting is
            // false.
            if (GUI.Button(settingRect, string.Empty, "settingBtn"))
            {
                isSetting = !isSetting;
            }
            if (GUI.Button(rateusRect, string.Empty, "rateusBtn"))
            {
                Application.OpenURL("market://details?id=com.melrarel.games.aemotor3d");
            }
            // Selection pages start their own music only when music is enabled, then hand off to
            // ScenesInit.initScene.
            if (GUI.Button(selectMotoRect, string.Empty, "selectMotoRect"))
            {
                DataTrack.CloseTrack();
                DataTrack.TrackView("SelectMotoPage");
                if (Common.isMusic)
                {
                    playMusic.SendMessage("PlayMusic", "selectmoto");
                }
                ScenesInit.initScene(2);
            }
            if (GUI.Button(selectRoadRect, string.Empty, "selectRoadRect"))
            {
                DataTrack.CloseTrack();
                DataTrack.TrackView("SelectRoadPage");
                if (Common.isMusic)
                {
                    playMusic.SendMessage("PlayMusic", "selectroad");
                }
                ScenesInit.initScene(3);
            }
            // The recommendation icon shows only while the last network check found a connection.
            if (isReachableNetwork)
            {
                if (recommandIcon1 != null)
                {

                    if (GUI.Button(new Rect(0, 0, recommandIcon1.width, recommandIcon1.height), recommandIcon1, recommandIconStyle))
                    {
                        Application.OpenURL(fieldModel.url); 
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(0, 0, defaultRecommandIcon1.width, defaultRecommandIcon1.height), defaultRecommandIcon1, recommandIconStyle))
                    {
                        Application.OpenURL("http://market.android.com/details?id=com.melrarel.games.slotmachine"); 
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// 类似命令的设计模式
    /// </summary>
    /// <param name="str"></param>
    public void Message(String str) {
        // Only the "updateData" command is handled; other strings are ignored. Road, motor and
        // user are saved through dataHandler, while the other values change only in memory.
        if (str.Equals("updateData")) {
            Common.highScore = 0;
            Common.currentMotor = 0;
            Common.gameRoad = 0;
            dataHandler.saveCurrentRoad(0);
            dataHandler.saveCurrentMotor(0);
            Common.currentUser = string.Empty;
            dataHandler.saveCurrentUser(string.Empty);
            Common.runTime = 0;
            Common.playTime = 0.0f;
            Common.isVibrat = true;
            Common.isMph = true;
            Common.lastRunTime = string.Empty;
        }
    }

    /// <summary>
    /// Returns true when the run count is a rating trigger. The triggers start at 5, and each gap
    /// grows by 5: 5, 15, 30, 50, 75 and so on.
    /// </summary>
    private bool isRateDisplay(int time)
    {
        if (time == 5)
        {
            return true;
        }
        else
        {
            int cell = 1;
            int timeBegin = 5;
            // The loop walks to each trigger in turn. For time 30: at i=5, cell becomes 2 and
            // timeBegin becomes 15, which is not 30. At i=15, cell becomes 3 and timeBegin becomes
            // 30, so it returns true. A count that is never reached returns false, as do 0 and
            // negative counts.
            for (int i = 1; i < time; i++)
            {
                if (i % 5 == 0)
                {
                    if (timeBegin == i)
                    {
                        cell++;
                        timeBegin = timeBegin + cell * 5;
                        if (time == timeBegin)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Waits delay seconds of scaled time, then steps the logo frame.
    /// </summary>
    IEnumerator PlayLoop(float delay) {
        yield return new WaitForSeconds(delay);
        // Wraps back to the first frame; for example, with 4 frames the index goes 3 to 0.
        frameCounter = ++frameCounter % textures.Length;
        StopCoroutine("PlayLoop"); 
    }

    /// <summary>
    /// Runs on the worker thread. It fills RecommandModel.fieldList, downloads any icon not already
    /// cached in the data directory, and signals the main thread.
    /// </summary>
    void GetRecommand() {
        RecommandHandler.ObtainRecommand();
        if (RecommandModel.fieldList.Count > 0) {
            foreach (FieldModel field in RecommandModel.fieldList)
            {

                // A null path means the name resolved outside the data directory, and that icon is
                // skipped.
                string iconFile = GetRecommandIconPath(field.name, "");
                if (iconFile != null && !File.Exists(iconFile))
                {
                    DownLoadWebImage(field.icon, iconFile);
                }
                string icon2File = GetRecommandIconPath(field.name, "2");
                if (icon2File != null && !File.Exists(icon2File))
                {
                    DownLoadWebImage(field.icon2, icon2File);
                }
            }
            // The flags are set only when the list is non-empty; with an empty list, Update never
            // loads any icons.
            isFinishDownloadRecommand = true;
            isRecommand = true;
        }
    }

    /// <summary>
    /// Picks a random recommendation and loads its two icons from disk; the downloading happens
    /// only in GetRecommand.
    /// </summary>
    private IEnumerator GetRecommandField()
    {
      
        if (RecommandModel.fieldList.Count > 0)
        {
            // The upper bound is exclusive for integer Random.Range, so the index always falls
            // inside the list.
            int index = UnityEngine.Random.Range(0, RecommandModel.fieldList.Count);
            fieldModel = RecommandModel.fieldList[index];
        }
        if (fieldModel != null)
        {
            string iconFile = GetRecommandIconPath(fieldModel.name, "");
            if (iconFile != null && File.Exists(iconFile))
            {
                recommandIcon1 = LoadLocalRGBA32Image(iconFile, 165, 225);
            }
            string icon2File = GetRecommandIconPath(fieldModel.name, "2");
            if (icon2File != null && File.Exists(icon2File))
            {
                recommandIcon2 = LoadLocalRGBA32Image(icon2File, 346, 200);
            }
        }
        // The trailing wait does not affect the loading, which is complete before the yield.
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Builds the path dataPath/name+suffix.png. It returns null when the resolved full path does
    /// not start with the data directory plus a separator, for example with a name such as "../x",
    /// or when path resolution throws.
    /// </summary>
    private string GetRecommandIconPath(string name, string suffix)
    {
        try
        {
            string basePath = System.IO.Path.GetFullPath(dataPath);
            string file = System.IO.Path.GetFullPath(dataPath + "/" + name + suffix + ".png");
            string sep = System.IO.Path.DirectorySeparatorChar.ToString();
            string prefix = basePath.EndsWith(sep) ? basePath : basePath + sep;
            // The ordinal comparison matches the prefix character for character.
            return file.StartsWith(prefix, StringComparison.Ordinal) ? file : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Reads an image file into an RGBA32 texture without mipmaps; any exception is printed, and
    /// the method returns null.
    /// </summary>
    private Texture2D LoadLocalRGBA32Image(string file, int width, int hight)
    {
        try
        {
            byte[] fileData = File.ReadAllBytes(file);
            Texture2D tex = new Texture2D(width, hight, TextureFormat.RGBA32, false);
            // LoadImage resizes the texture to the decoded image, so the width and height passed
            // in only set its initial size.
            tex.LoadImage(fileData);
            return tex;
        }
        catch (Exception ex)
        {
            
            print(ex.ToString());
            return null;
        }
    }

    private void DownLoadWebImage(string Url, string Path)
    {
        WebRequest req = WebRequest.Create(Url);
        WebResponse response = req.GetResponse();
        Stream stream = response.GetResponseStream();
        FileStream fs = File.Open(Path, FileMode.Create);
        // Copies the response in 1024-byte chunks until Read returns 0.
        byte[] buffer = new byte[1024];
        int length = 1;
        try
        {
            // Only a completed copy ends with length at 0. If the copy throws, length stays above
            // 0, and the finally block removes the file.
            while (length > 0)
            {
                length = stream.Read(buffer, 0, 1024);
                fs.Write(buffer, 0, length);
            }
        }
        finally
        {
            fs.Close();
            stream.Close();
            response.Close();
            // Stopped before the end of the stream: a partial file would pass for a cached icon.
            if (length > 0)
            {
                File.Delete(Path);
            }
        }
        fs.Dispose();
        stream.Dispose();
        req = null;
        response = null;
    }

    /// <summary>
    /// Returns the whole days elapsed since the date string; an unparsable string gives 3.
    /// </summary>
    int IntervalTime(string last) {
        try
        {
            TimeSpan ts = DateTime.Now - DateTime.Parse(last);
            return (int)ts.TotalDays;
        }
        catch (System.Exception)
        {
            return 3;
        }
    }


    /// <summary>
    /// Texture coordinates for the background: u runs from 0.04 to 0.99, and v from 0 to 0.99, so
    /// the edges of the image are cropped.
    /// </summary>
    Rect GetBgScale()
    {
        return new Rect(0.04f, 0f, 0.95f, 0.99f);   
    }
}
