/*
 * Counts down the wait before the ad bonus is offered again. Common.isReward is loaded from saved
 * status, and while it is false, Update subtracts unscaled time, so the wait keeps running even
 * when game time is paused. At zero the wait resets to 60, and the flag is set and saved. In the
 * scene with build index 1 it also refreshes GameOverUI's bonus button and shows GET.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Timer : MonoBehaviour
{
    public UILabel timeText;

    public GameOverUI gameOverUI;

    void Start()
    {
        Common.isReward = GameStatus.GetRewardStatus();
        if (!Common.isReward)
        {
            // A positive time already left in Common is kept, so the countdown carries on across
            // scene loads.
            if (Common.rewardTime <= 0)
            {
                Common.rewardTime = 60f;
            }
        }
        else
        {
            Common.rewardTime = 60f;
            
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                timeText.text = "GET";   
            }
        }        
    }

    void Update()
    {
        if (Common.isReward == false)
        {
            Common.rewardTime -= Time.unscaledDeltaTime;

            if (Common.rewardTime <= 0)
            {
                Common.rewardTime = 60f;
                Common.isReward = true;
                GameStatus.SetRewardStatus("true");
                if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    gameOverUI.ChangeRewardStatus();
                    timeText.text = "GET";
                }
            }
            else
            {
                if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    // Shown as mm:ss; for example, 75.4 seconds becomes 75, which displays as
                    // 01:15.
                    timeText.text = ((int)Common.rewardTime / 60).ToString("00") + ":" + ((int)Common.rewardTime % 60).ToString("00");
                }
            }                        
        }
    }
}
