/*
 * Game-over screen. On enable it reads the player record, picks the normal or new-record header
 * and hides the buttons. Update then counts coins and score up to their final values and fills the
 * experience bar, raising the level each time the bar reaches full. When all three animations end,
 * menu and replay appear; the bonus button appears if fewer than two ads were watched today and an
 * ad is allowed or ready, and its enabled state follows Common.isReward, which Timer refreshes. A
 * completed ad grants 300 coins through BounsUI.GetReward, and every exit saves the player first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverUI : MonoBehaviour
{
    public GameObject gameOver;
    public GameObject gameOverNewRecord;
    public GameObject bounsPlane;
    public GameObject menuBtn;
    public GameObject replayBtn;
    public GameObject bounsBtn;
    public UILabel coins;
    public UILabel score;
    public UILabel bestScore;
    public UILabel playerLv;
    public UIProgressBar pb;

    private PlayerModel player;
    /// <summary>
    /// Coins still to be counted onto coinsShow; the coin animation is finished when this reaches
    /// 0.
    /// </summary>
    private int coinsTemp;
    private int coinsShow;
    private int scoreTemp;
    private int scoreShow;
    private int needExp;
    /// <summary>
    /// The part of the bar still to be animated, as a fraction of needExp; 0 or less means the bar
    /// is done.
    /// </summary>
    private float tempProgressBarTotalValue;
    private float tempProgressBarValue;

    private string key;

    void Start()
    {
    }
    
    void OnEnable()
    {
        Vungle.onAdFinishedEvent += ADPlayFinished;   

        Common.isGameOver = true;
        UIEventListener.Get(menuBtn).onClick = BtnClick;
        UIEventListener.Get(replayBtn).onClick = BtnClick;
        UIEventListener.Get(bounsBtn).onClick = BtnClick;        
        menuBtn.SetActive(false);
        replayBtn.SetActive(false);
        bounsBtn.SetActive(false);                

        player = DataManger.GetInstance().GetPlayerInfo();
        coinsShow = 0;
        scoreShow = 0;
        needExp = DataSupport.lvUpExp(player.playerLevel);
        coinsTemp = player.coins;
        if (player.score >= player.bestSocre)
        {
            gameOverNewRecord.SetActive(true);
            gameOver.SetActive(false);
        }
        else
        {
            gameOverNewRecord.SetActive(false);
            gameOver.SetActive(true);
        }
        scoreTemp = (int)player.score;            
        bestScore.text = player.bestSocre + string.Empty;            
        playerLv.text = "lv." + player.playerLevel;                 
            
        // The bar starts at stored progress and grows by this run's experience. Example: needExp
        // 1000, playerTotalExp 400 and playerExp 300 start the bar at 0.4 and animate it a further
        // 0.3.
        tempProgressBarValue = (float)player.playerTotalExp / needExp;
        tempProgressBarTotalValue = (float)player.playerExp / needExp;
        pb.value = tempProgressBarValue;
        
        // From level 20 up, the bar is shown full and no growth is animated.
        if (player.playerLevel >= 20)
        {
            tempProgressBarTotalValue = 0f;                
            pb.value = 1f;
        }

        // The daily ad count starts over when today's date differs from the date of the last
        // completed view.
        if (IsNewDay())
        {
            player.ShowAdCount = 0;
        }

        key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed);
    }

    bool IsNewDay()
    {
        return TimeManager.Init.Now().Date != player.VungleLastDate.Date;
    }

    void OnDisable()
    {
        Vungle.onAdFinishedEvent -= ADPlayFinished;
        BackKeyManager.Init.RescindDelegate(key);
    }

    private bool BackKeyPressed(string key)
    {
        BtnClick("Menu");
        return false;
    }

    void ADPlayFinished(AdFinishedEventArgs events)
    {
        // Only a fully watched ad counts; the time stamp written here drives the daily reset in
        // IsNewDay.
        if (events.IsCompletedView)
        {
            player.ShowAdCount++;
            player.VungleLastDate = TimeManager.Init.Now();

            // After two completed views the button is hidden, and Update will not show it again
            // while the count stays at 2 or more.
            if (player.ShowAdCount >= 2)
            {
                bounsBtn.SetActive(false);
            }

            print("######### player.ShowAdCount" + player.ShowAdCount);
            bounsPlane.GetComponent<BounsUI>().GetReward(300);  
            
            // The reward flag is saved as false, so Timer starts the wait over, and the state
            // holds across scenes.
            Common.isReward = false;
            GameStatus.SetRewardStatus("false");
        }        
    }

    void Update()
    {
        if (coinsTemp != 0)
        {
            // Counts up by 10 each frame, and the final step adds the remainder. Example: 25 coins
            // show +10, +20, +25 over three frames.
            if ((coinsTemp / 10) > 0)
            {
                coinsTemp -= 10;
                coinsShow += 10;
            }
            else
            {
                coinsShow += coinsTemp;
                coinsTemp = 0;
            }

            coins.text = "+" + coinsShow;
        }

        if (scoreTemp != 0)
        {
            // Score uses the same stepping, in steps of 100.
            if ((scoreTemp / 100) > 0)
            {
                scoreTemp -= 100;
                scoreShow += 100;
            }
            else
            {
                scoreShow += scoreTemp;
                scoreTemp = 0;
            }

            score.text = string.Empty + scoreShow;
        }

        if (tempProgressBarTotalValue > 0)
        {            
            // The bar grows by 0.01 each frame until it reaches 1, and the level-up branch then
            // carries the leftover experience forward.
            if (pb.value < 1)
            {
               tempProgressBarTotalValue -= 0.01f;                
               tempProgressBarValue += 0.01f;
               pb.value = tempProgressBarValue;

            }
            else
            {
                // Leftover experience is playerExp minus the amount this level was missing.
                // Example: needExp 1000, total 400, exp 900 leaves 900 - 600 = 300, which the next
                // level's bar animates from 0.
                player.playerExp = player.playerExp - (needExp - player.playerTotalExp);
                player.playerLevel++;
                print("player.playerLevel:==>" + player.playerLevel);
                playerLv.text = "lv." + player.playerLevel;
                needExp = DataSupport.lvUpExp(player.playerLevel);
                tempProgressBarTotalValue = (float)player.playerExp / needExp;
                player.playerTotalExp = 0;
                pb.value = 0;
                tempProgressBarValue = 0;

                if (player.playerLevel >= 20)
                {
                    tempProgressBarTotalValue = 0f;
                    tempProgressBarValue = 0;
                }
            }
        }

        // When every animation is finished, this block runs every frame, so the buttons and the
        // reward state are checked again on each frame.
        if (scoreTemp == 0 && coinsTemp == 0 && tempProgressBarTotalValue <= 0)
        {
            menuBtn.SetActive(true);
            replayBtn.SetActive(true);            
            if (player.ShowAdCount < 2)
            {
                if (Common.isShowAD || Vungle.isAdvertAvailable()) 
                {
                    bounsBtn.SetActive(true);
                }                
            }

            ChangeRewardStatus();
        }
    }

    /// <summary>
    /// 可以使用按钮上的广告信息更新按钮的状态
    /// </summary>
    public void ChangeRewardStatus()
    {
        if (Common.isReward == true)
        {
            bounsBtn.GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            bounsBtn.GetComponent<UIButton>().isEnabled = false;
        }
    }


    /// <summary>
    /// Btns the click.
    /// </summary>
    /// <param name="_name">Name.</param>
    private void BtnClick(string _name)
    {
        switch (_name)
        {
            case "Menu":
                // The save comes before the scene load, so this run's coins, bonus and experience
                // are persisted.
                SaveData();

                if (Common.isPause)
                {
                    Common.isPause = false;
                }
                if (Common.isGameOver)
                {
                    gameObject.SetActive(false);
                    Common.isGameOver = false;
                }
                Common.isCrash = false;
                Common.isControl = false;
                
                Common.gameLevel = 1;

                Common.showADTimes++;
                
                SceneManager.LoadScene("HomePage");
                break;

            case "BounsBtn":
                bounsPlane.SetActive(true);
                break;

            case "Replay":
                Common.showADTimes++;
                SaveData();
                Replay();
                break;

            default:
                break;
        }
    }

    private void BtnClick(GameObject obj)
    {
        BtnClick(obj.name);
    }

    private void SaveData()
    {
        // This run's coins are always added. A pending bonus is added once and then cleared, so a
        // later save cannot count it again.
        player.totalCoins += player.coins;

        if (Common.isBounsGet)
        {
            player.totalCoins += Common.bounsValue;
            Common.isBounsGet = false;
            Common.bounsValue = 0;
        }

        // From level 20 up, stored progress is set to zero instead of being added to.
        if (player.playerLevel < 20)
        {
            player.playerTotalExp += player.playerExp;
        }
        else
        {
            player.playerTotalExp = 0;
        }

        GameData.Save<PlayerModel>("Player", player);
    }

    /// <summary>
    /// Resets the same shared flags as the menu exit, then reloads the gameplay scene.
    /// </summary>
    private void Replay()
    {
        if (Common.isPause)
        {
            Common.isPause = false;
        }
        if (Common.isGameOver)
        {
            gameObject.SetActive(false);
            Common.isGameOver = false;
        }
        Common.isCrash = false;
        Common.isControl = false;

        Common.gameLevel = 1;

        SceneManager.LoadScene("GamePlay");  
    }
}
