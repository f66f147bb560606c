/*
 * Home screen controller. Awake starts the ad SDK, sets frame rate and time scale, runs the
 * festival check, wires every button to one click handler and loads saved settings into Common.
 * Update plays a sound effect every 4 seconds and refreshes the recommendation icon on a timer.
 * Common.isSetting works as a modal flag: while a panel is open, clicks are ignored except the one
 * that closes help. The back key sets this flag while it opens the quit dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomePageUI : MonoBehaviour {
    public GameObject play;
    public GameObject selectScene;
    public GameObject selectMoto;
    public GameObject moreGame;
    public GameObject help;
    public GameObject rank;
    public GameObject setting;   
    public GameObject rateUs;
    public GameObject gift;

    public GameObject selectScenePlane;
    public GameObject selectMotoPlane;
    public GameObject settingPlane;
    public GameObject rankPlane;
    public GameObject helpPlane;
    public GameObject festivaPlane;

    public UITexture icon;

    /// <summary>
    /// Seconds left until the next BGMEffect call; it is reset to 4 after each call.
    /// </summary>
    private float startTime = 4;

    /// <summary>
    /// Seconds until the icon is refreshed from Common.icon; after the first 20 seconds the period
    /// is Common.maxChangeTime.
    /// </summary>
    private float changeIconTime = 20;

    public ADFbNativeFull Fb_NativeFull;

    public Transform cvs_BaseMain;

    private string key;

    void Awake()
    {
        Init();
    }

    void Update()
    {
        startTime -= Time.deltaTime;

        if (startTime <= 0)
        {
            GameObject.FindGameObjectWithTag("EffectSound").GetComponent<EffectSound>().BGMEffect() ;
            startTime = 4;
        }
        
        changeIconTime -= Time.deltaTime;
        
        if (changeIconTime <= 0)
        {
            // The timer is reset even when no icon is loaded yet, so the check just waits another
            // period.
            if (Common.icon != null)
            {
                icon.mainTexture = Common.icon;
            }
            
            changeIconTime = Common.maxChangeTime;
        }
    }

    void OnEnable()
    {
        Camera.main.transform.FindChild("BGM").GetComponent<BGM>().PlayBGM(BGM.BGMType.HomePage);

        // Registered under a named key, while the panels in this code pass null.
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc("HomePageUI", BackKeyPressed);     
    }

    void OnDisable()
    {
        BackKeyManager.Init.RescindDelegate(key);
    }    

    private bool BackKeyPressed(string key)
    {
        Common.isSetting = true;
        transform.parent.Find("Quit").gameObject.SetActive(true);
        return false;    
    }

    void Init()
    {
        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", string.Empty);
        
        // A value of -1 leaves the frame rate at the platform default, and a time scale of 1 runs
        // game time at normal speed on this screen.
        Application.targetFrameRate = -1;
        Time.timeScale = 1f;

        CheckFestiva();

        // Keeps the screen from dimming or sleeping.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        DataManger.GetInstance().GetPlayerInfo();

        UIEventListener.Get(play).onClick = BtnClick;
        UIEventListener.Get(selectScene).onClick = BtnClick;
        UIEventListener.Get(selectMoto).onClick = BtnClick;
        UIEventListener.Get(moreGame).onClick = BtnClick;
        UIEventListener.Get(help).onClick = BtnClick;
        UIEventListener.Get(rank).onClick = BtnClick;
        UIEventListener.Get(setting).onClick = BtnClick;
        UIEventListener.Get(gift).onClick = BtnClick;
        UIEventListener.Get(rateUs).onClick = BtnClick;
        UIEventListener.Get(helpPlane).onClick = BtnClick;

        Common.currentMoto = GameStatus.GetCurrentMoto();
        Common.gameRoad = GameStatus.GetCurrentScene();
        Common.isSound = GameStatus.GetSoundStatus();
        Common.isVibrat = GameStatus.GetVibrateStatus();
        
        Common.isJoystick = GameStatus.GetJoystickStatus();

        Common.gameVisualAngle = GameStatus.GetVisualAngleStatus();
        
        // Chinese system languages turn isMph off; every other language turns it on.
        if ((Application.systemLanguage == SystemLanguage.Chinese) || (Application.systemLanguage == SystemLanguage.ChineseSimplified))
        {
            Common.isMph = false;
        }
        else {
            Common.isMph = true;
        }
    }

    /// <summary>
    /// Btns the click.
    /// </summary>
    /// <param name="obj">Object.</param>
    private void BtnClick(GameObject obj)
    {
        // While a modal panel is open, only a HelpPlane click is handled, and it closes help and
        // clears the flag; every other click is dropped.
        if (Common.isSetting)
        {
            switch (obj.name)
            {
                case "HelpPlane":
                    helpPlane.SetActive(false);
                    Common.isSetting = false;
                    break;
            }

            return;
        }

        switch (obj.name)
        {
            case "Play":
                SceneManager.LoadScene("GamePlay");
                break;

            case "SelectRoad":
                gameObject.SetActive(false);
                selectScenePlane.SetActive(true);
                break;

            case "SelectMoto":
                gameObject.SetActive(false);
                selectMotoPlane.SetActive(true);
                break;

            case "MoroGame":
                Application.OpenURL("http://www.games-portal.example/moregames/");
                break;

            case "Help":
                helpPlane.SetActive(true);
                Common.isSetting = true;
                break;

            case "Rank":

                // The rank panel needs a network connection; without one, a short warning is shown
                // instead.
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    rankPlane.SetActive(true);
                    Common.isSetting = true;
                }
                else
                {
                    GameObject.FindGameObjectWithTag("Warning").GetComponent<Wanring>().WarningMessage("No network", 0.5f);
                }
                break;

            case "Setting":
                settingPlane.SetActive(true);
                Common.isSetting = true;
                break;

            case "RateUs":
                Application.OpenURL("market://details?id=com.example.games.motor3d");
                break;

            case "RecommandSmallBtn":
                if (Common.recommandUrl != null)
                {
                    Application.OpenURL(Common.recommandUrl);
                }
                break;
            // The modal flag is set before the native ad is shown, so home buttons stay inactive
            // until the flag is cleared.
            case "Gift":
                Common.isSetting = true;
                Fb_NativeFull.Show();              
                break;
        }
    }

    /// <summary>
    /// The gift panel opens only if the saved status says the gift was not yet given and today
    /// matches the day of year checked below; FestivalUI.GetReward saves that status.
    /// </summary>
    private void CheckFestiva()
    {
        Common.isFestival = GameStatus.GetFestivalStatus();
       
        if (!Common.isFestival)
        {
            //Christmas 358
            if (System.DateTime.Now.DayOfYear == 358)
            {
                festivaPlane.SetActive(true);
                Common.isSetting = true;
            }        
        }
    }
}
