/*
 * Runs a full-screen native ad panel that can show a coin reward in place of the ad. Start finds
 * the children under "bg", hides them and hooks ADFbNative's callbacks to switch between the ad
 * button and a "no ad" text. Update reloads every 20s until a load succeeds and every 60s after
 * that. Show resets the daily coin budget on a new day, slides the panel in, and then either
 * requests an ad or, when one has loaded, may swap the ad body for a reward. OnClick(0) hides the
 * panel, reloads, saves the player and unregisters the back key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ADFbNativeFull : MonoBehaviour
{
    public GameObject Flags;

    private Transform btn;

    private Transform btn_close;

    private Transform btn_close_small;

    private ADFbNative adFbNative;

    private Image mask;

    private Text noadshow;

    private Text rewardCount;

    private string key;

    private Transform ad_bg;

    private Transform adbody;

    private Transform reward;

    private float posY;

    private bool isscuessed;

    private float delayRequest;

    private float delayRefresh;

    private PlayerModel player;

    private void Start()
    {
        transform.localScale = Vector3.one;
        // x -800 parks the panel off-screen; Show moves it to the origin and OnClick(0) moves it
        // back.
        transform.localPosition = new Vector3(-800, 0, 0);

        ad_bg = transform.Find("bg");
        posY = ad_bg.localPosition.y;

        adbody = ad_bg.Find("adbody");
        reward = ad_bg.Find("reward");

        reward.gameObject.SetActive(false);

        noadshow = adbody.Find("noadshow").GetComponent<Text>();
        btn = adbody.Find("btn");
        rewardCount = reward.Find("count").GetComponent<Text>();

        if (Flags != null)
        {
            Flags.SetActive(false);
        }

        btn_close = ad_bg.Find("btn_close");
        btn_close.gameObject.SetActive(false);

        noadshow.text = "No ad show.";
        noadshow.gameObject.SetActive(false);

        btn.gameObject.SetActive(false);

        adFbNative = GetComponent<ADFbNative>();

        adFbNative.NativeFailed = (error) =>
        {
            noadshow.gameObject.SetActive(true);
            btn.gameObject.SetActive(false);
        };

        adFbNative.NativeSuccessed = () =>
        {
            isscuessed = true;
            delayRequest = 0;
            delayRefresh = 0;
            noadshow.gameObject.SetActive(false);
            btn.gameObject.SetActive(true);

            if (Flags != null)
            {
                Flags.SetActive(true);
            }
        };
    }

    private void Update()
    {
        if (!isscuessed)
        {
            // Time.deltaTime is scaled, and Show sets Time.timeScale to 0 through BackKeyManager,
            // so these timers stop while the panel is open.
            delayRequest += Time.deltaTime;
            if (delayRequest > 20)
            {
                adFbNative.LoadFbNative();
                delayRequest = 0;
            }
        }
        else
        {
            delayRefresh += Time.deltaTime;
            if (delayRefresh > 60)
            {
                adFbNative.LoadFbNative();
                delayRefresh = 0;
            }
        }
    }

    public void Show()
    {
        this.player = DataManger.GetInstance().GetPlayerInfo();

        // A new calendar day restores a budget of 500 coins and restarts the show count;
        // NativeLastDate is then stamped with the current time.
        if (IsNewDay())
        {
            player.LastNativeRewardCount = 500;
            player.ShowNativeCount = 0;
        }

        player.NativeLastDate = TimeManager.Init.Now();

        transform.localPosition = new Vector3(0, 0, 0);

        ad_bg.localPosition = new Vector3(0, -800);
        ad_bg.DOLocalMoveY(posY, 0.6f).SetEase(Ease.OutBack).SetUpdate(true);

        reward.gameObject.SetActive(false);
        adbody.gameObject.SetActive(true);

        if (!isscuessed)
        {
            adFbNative.LoadFbNative();
            delayRequest = 0;
            delayRefresh = 0;
        }
        else
        {
            player.ShowNativeCount++;
            bool _giveReward = false;

            // Rewards need budget left. The 1st and 3rd shows of the day always pay; any other
            // show pays with a 20% chance, since Random.Range(0, 100) returns 0 to 99.
            if (player.LastNativeRewardCount <= 0)
            {
            }
            else if (player.ShowNativeCount == 1 || player.ShowNativeCount == 3)
            {
                _giveReward = true;
            } else if (Random.Range(0, 100) < 20)
            {
                _giveReward = true;
            }

            if (_giveReward)
            {
                int _rewardCount;
                // With 100 or less left the whole remainder is paid, otherwise 50 to 99 coins, as
                // the int Random.Range excludes 100. For example, 500 left and a roll of 70 leaves
                // 430, and the budget never drops below zero.
                if (player.LastNativeRewardCount <= 100)
                {
                    _rewardCount = player.LastNativeRewardCount;
                }
                else
                {
                    _rewardCount = Random.Range(50, 100);
                }

                player.LastNativeRewardCount -= _rewardCount;

                reward.gameObject.SetActive(true);
                adbody.gameObject.SetActive(false);

                rewardCount.text = "x" + _rewardCount;

                player.totalCoins += _rewardCount;
            }
        }

        // Registers with a generated key, the pop flag set and a time scale of 0; the key is kept
        // for RescindDelegate in OnClick.
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed, true, 0);
    }

    bool IsNewDay()
    {
        return TimeManager.Init.Now().Date != player.NativeLastDate.Date;
    }

    bool BackKeyPressed(string key)
    {
        OnClick(0);
        // Returning false stops BackKeyManager from calling the handlers registered below this
        // one.
        return false;
    }

    public void OnClick(int i)
    {
        switch (i)
        {
            case 0:
            {
                Common.isSetting = false;

                transform.localPosition = new Vector3(-800, 0, 0);

                adFbNative.LoadFbNative();
                delayRequest = 0;
                delayRefresh = 0;

                GameData.Save("Player", player);

                BackKeyManager.Init.RescindDelegate(key);
            }
                break;
            case 1:
            {
            }
                break;
        }
    }
}
