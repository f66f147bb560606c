/*
 * Drives the in-race HUD and pause menu. Each frame, Update turns MotoControl's static speed and
 * gear into the speedometer text, the needle angle, the cursor colour and the gear sprite. While
 * Common says the race is running, it also adds score and pays coins once per second of scaled
 * time. Button and back-key input arrive as object names and go through one string switch, which
 * flips the shared Common flags, Time.timeScale and scene loads. The per-run PlayerModel fetched
 * in Init collects score, coins and experience, and GameOver writes it back under the "Player"
 * key.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class PlayUI : MonoBehaviour {

	public UILabel speed;
	public UILabel score;
	public UILabel level;
    public UILabel isKm;

	public UISprite cursor;
    public UISprite arrow;
    public UISprite gear;

	public GameObject playBtn;
    public GameObject pauseBtn;
    public GameObject replayBtn;
    public GameObject mainMenuBtn;
    public GameObject soundBtn;
    public GameObject vibrateBtn;
    public GameObject pausePlane;
    public GameObject gameOverPlane;


    /// <summary>
    /// Needle sweep in degrees, from 0 at minSpeed up to 180 at maxSpeed, recomputed on each
    /// running frame.
    /// </summary>
    float rotAngle;
    /// <summary>
    /// Init replaces this with the model from DataManger; the initializer only covers use before
    /// Start.
    /// </summary>
    PlayerModel player = new PlayerModel();

    /// <summary>
    /// Score multiplier: a base of 1.5 plus the selected moto's scoreBonus, added once in Init.
    /// </summary>
    private float scoreBouns = 1.5f;
    /// <summary>
    /// True when no gear pop is running; Recovery clears it while it runs, so only one pop runs at
    /// a time.
    /// </summary>
    private bool isGearAnim = true;
    /// <summary>
    /// Last gear the pop animation has acknowledged; Update compares it with MotoControl.gear to
    /// detect a shift.
    /// </summary>
    private int currentGear=1;
    /// <summary>
    /// Seconds left until the next coin payout; it is reset to 1 after each payout.
    /// </summary>
    private float getCoinsTime = 1;

    /// <summary>
    /// Cursor tints for the needle bands, from green at low speed to red near the top.
    /// </summary>
    private Color gear1=Color.green, gear2= new Color(0.7f,1,0), gear3 = Color.yellow, gear4 = new Color(1,0.54f,0), gear5 = Color.red;

    /// <summary>
    /// Handle returned when the back-key callback is registered.
    /// </summary>
    string key;

	// Use this for initialization
	void Start () {
        Init();
	}

    private void Init()
    {
        // Keeps the screen awake during the race.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        player = DataManger.GetInstance().GetPlayerInfo();
        // The per-run counters on the shared player model start at zero, with experience at 20, so
        // any earlier values in these fields are overwritten for this run.
        player.score = 0;
        player.coins = 0;
        player.playerExp = 20;
        // Moto attributes are looked up by a one-based id, hence the +1 on the zero-based
        // currentMoto.
        scoreBouns += DataManger.GetInstance().GetMotoAttribute(Common.currentMoto+1).scoreBonus;

        // Each button is routed by its GameObject name, so the scene objects must be named exactly
        // as the cases in BtnClick.
        UIEventListener.Get(playBtn).onClick = BtnClick;
        UIEventListener.Get(pauseBtn).onClick = BtnClick;
        UIEventListener.Get(replayBtn).onClick = BtnClick;
        UIEventListener.Get(mainMenuBtn).onClick = BtnClick;
        UIEventListener.Get(soundBtn).onClick = BtnClick;
        UIEventListener.Get(vibrateBtn).onClick = BtnClick;
        // The back key behaves like the pause button.
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed, true, 1f);
    }

	private bool BackKeyPressed(string key)
	{
		BtnClick ("PauseBtn");
		return false;
	}

	// Update is called once per frame
	void Update () {
        // Coins are awarded under the same flags as the score, on scaled time.
        if (!Common.isPause&&!Common.isGameOver&&Common.isControl)
        {
            getCoinsTime -= Time.deltaTime;
        }
        if (Common.isMph)
        {
            // Truncates currentSpeed × 3.6 × 0.6213712. For example, currentSpeed 30 gives 108 ×
            // 0.6213712 = 67.1, shown as 67. The payout below parses this text back, so it uses
            // the truncated figure.
            speed.text = ((int)(MotoControl.currentSpeed * 3.6f * 0.6213712f+0.001f)).ToString();
            isKm.text = "Mph";
            if (getCoinsTime <= 0)
            {
                getCoinsTime = 1;
                if (int.Parse(speed.text) >= 60)
                {
                    AddCoins(15);
                }
                else
                {
                    AddCoins(5);
                }
            }
        }
        else
        {
            // The same figure scaled by 1.6: currentSpeed 30 gives 67.1 × 1.6 = 107.4, shown as
            // 107. The threshold below is 60 × 1.6 = 96, so both units pay 15 coins from about the
            // same speed.
            speed.text = ((int)((MotoControl.currentSpeed * 3.6f * 0.6213712f + 0.001f)*1.6f)).ToString();
            isKm.text = "Km/h";
            if (getCoinsTime <= 0)
            {
                getCoinsTime = 1;
                if (int.Parse(speed.text) >= (60*1.6))
                {
                    AddCoins(15);
                }
                else
                {
                    AddCoins(5);
                }
            }
        }
        
        if (!Common.isPause&&!Common.isGameOver&&Common.isControl)
        {
            // Score grows with time, speed, gear and bonus; for example, speed 30 in gear 3 with
            // bonus 1.5 adds 135 per second.
            player.score = player.score + Time.deltaTime*MotoControl.currentSpeed*MotoControl.gear * scoreBouns;
            score.text = player.score.ToString("000000");
            // The fraction of the speed range times 180, written as twelve 15-degree steps; a
            // speed halfway between minSpeed and maxSpeed gives 6 × 15 = 90.
            rotAngle = (MotoControl.currentSpeed - MotoControl.minSpeed) / ((MotoControl.maxSpeed - MotoControl.minSpeed) / 12) * 15;

            if (rotAngle > 180)
            {
                rotAngle = 180;
            }
            if (rotAngle < 0)
            {
                rotAngle = 0;
            }
            if (arrow.gameObject.transform.localEulerAngles.z > -180)
            {
                // The angle is negated so the needle turns clockwise.
                arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, -(rotAngle));
            }
            if (cursor.gameObject.transform.localEulerAngles.z >= 0)
            {
                // Bands: up to 60 is green, then up to 90, 120 and 150, and red above 150.
                if (rotAngle <= 60)
                {
                    cursor.GetComponent<UISprite>().color = gear1;
                }
                else if (rotAngle > 60 && rotAngle <= 90)
                {
                    cursor.GetComponent<UISprite>().color = gear2;
                }
                else if (rotAngle > 90 && rotAngle <= 120)
                {
                    cursor.GetComponent<UISprite>().color = gear3;
                }
                else if (rotAngle > 120 && rotAngle <= 150)
                {
                    cursor.GetComponent<UISprite>().color = gear4;
                }
                else
                {
                    cursor.GetComponent<UISprite>().color = gear5;
                }
                // The cursor mirrors the needle, going from 180 at rest down to 0 at full sweep.
                cursor.gameObject.transform.localEulerAngles = new Vector3(0, 0, 180 - rotAngle);
            }
        }
        

        level.text = "Grade-" + Common.gameLevel;
        
        gear.spriteName = "x"+MotoControl.gear;
        // A gear change starts one pop. Because currentGear is updated only when the pop ends, the
        // gear in place at that moment is compared again on the following frames.
        if (currentGear != MotoControl.gear && isGearAnim)
        {
            StartCoroutine(Recovery());
            isGearAnim = false;
        }
	}
    /// <summary>
    /// Scales the gear icon up to 1.5 over 0.25 s and then back. WaitForSeconds runs on scaled
    /// time, so the pop stalls while the game is paused.
    /// </summary>
    IEnumerator Recovery()
    {
        TweenScale.Begin(gear.gameObject, 0.25f, new Vector3(1.5f, 1.5f, 1.5f));
        yield return new WaitForSeconds(0.25f);
        TweenScale.Begin(gear.gameObject, 0.25f, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(0.25f);
        isGearAnim = true;
        currentGear = MotoControl.gear;
    }
    private void BtnClick(string _name)
    {
        switch (_name)
        {
            case "PauseBtn":
                // Pausing is ignored once the race is over.
                if (!Common.isGameOver)
                {
                    // timeScale 0 freezes physics and scaled coroutines. Every path out of pause
                    // (GoOn, Replay, MainMenu) must set it back to 1.
                    Time.timeScale = 0;
                    Common.isPause = true;
                    pausePlane.SetActive(true);
                    // Syncs the sound and vibrate sprites with the current flags when the pause
                    // panel opens.
                    InitStatus();
                }
                break;
            case "GoOn":
                Time.timeScale = 1;
                Common.isPause = false;
                pausePlane.SetActive(false);
                break;
            case "Replay":
                // Replay requests the scene load, and the lines after it still run in this call.
                Replay();
                Common.isPause = false;
                // showADTimes is counted here and in MainMenu.
                Common.showADTimes++;
                break;
            case "MainMenu":
                Common.isCrash = false;
                Common.isControl = false;
                Common.isPause = false;
                Common.gameLevel = 1;
                Common.showADTimes++;
                Time.timeScale = 1;
                SceneManager.LoadScene("HomePage");
                break;
            case "Sound":
                // Toggles the flag, swaps the sprite and stores the flag as bool.ToString(), which
                // is "True" or "False".
                Common.isSound = !Common.isSound;
                if (Common.isSound)
                {
                    soundBtn.GetComponent<UIButton>().normalSprite ="pause_btn_sound_open";
                }
                else
                {
                    soundBtn.GetComponent<UIButton>().normalSprite = "pause_btn_sound_close";
                }
                GameStatus.SetSoundStatus(Common.isSound.ToString());
                break;
            case "Vibrate":
                Common.isVibrat = !Common.isVibrat;
                if (Common.isVibrat)
                {
                    vibrateBtn.GetComponent<UIButton>().normalSprite = "pause_btn_shake_on";
                }
                else
                {
                    vibrateBtn.GetComponent<UIButton>().normalSprite = "pause_btn_shake_off";
                }
                GameStatus.SetVibrateStatus(Common.isVibrat.ToString());
                break;
            default:

                break;
        }
    }
    
    /// <summary>
    /// Adapter for UIEventListener's GameObject callback.
    /// </summary>
    private void BtnClick(GameObject obj)
    {
        BtnClick(obj.name);
    }
    /// <summary>
    /// Public hooks let other components add to this run's totals; in this class they are saved by
    /// GameOver.
    /// </summary>
    public void AddScore(int score)
    {
        player.score = player.score + score;
    }
    public void AddCoins(int coins)
    {
        player.coins += coins;
    }
    public void AddExp(int exp)
    {
        player.playerExp += exp;
    }
    private void InitStatus()
    {
        if (Common.isSound)
        {
            soundBtn.GetComponent<UIButton>().normalSprite = "pause_btn_sound_open";
        }
        else
        {
            soundBtn.GetComponent<UIButton>().normalSprite = "pause_btn_sound_close";
        }
        if (Common.isVibrat)
        {
            vibrateBtn.GetComponent<UIButton>().normalSprite = "pause_btn_shake_on";
        }
        else
        {
            vibrateBtn.GetComponent<UIButton>().normalSprite = "pause_btn_shake_off";
        }
    }
    private void GameOver()
    {
        // bestSocre is an int, so the fractional score is truncated when recorded.
        if(player.score>player.bestSocre)
        {
            player.bestSocre = (int)player.score;
        }
        GameData.Save<PlayerModel>("Player", player);
        StartCoroutine(DisplayGameOverUI());
    }
    IEnumerator DisplayGameOverUI()
    {
        // Two seconds of scaled time pass before the game-over panel appears.
        yield return new WaitForSeconds(2);
        gameOverPlane.SetActive(true);
    }
    private void Replay()
    {
        // Resets the time scale and every run flag before reloading GamePlay, because Common's
        // static fields persist across scene loads.
        Time.timeScale = 1;
        if (Common.isPause)
        {
            pausePlane.SetActive(false);
            Common.isPause = false;
        }
        if (Common.isGameOver)
        {
            Common.isGameOver = false;
        }
        Common.isCrash = false;
        Common.isControl = false;
        Common.gameLevel = 1;
        SceneManager.LoadScene("GamePlay");
    }
    public void OnAvailabilityChange(bool availability, string zoneId)
    {

    }
}
