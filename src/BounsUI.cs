/*
 * Bonus-coin dialog. On enable it asks the ad SDK whether an ad is ready, enables the GetBouns
 * button if one is, and routes both buttons and the back key into one click handler that works by
 * button name. Tapping GetBouns plays the ad with the options built in Start. GetReward is called
 * from outside once a reward is earned; it shows a coin message, records the bonus in Common for a
 * later save and closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class BounsUI : MonoBehaviour {
    public GameObject bounsBtn;
    public GameObject closeBtn;

    private Dictionary<string, object> options;

    public Wanring tips;

    private bool availability = false;          
    public int adIndex;

    private string key;

    // Use this for initialization
    void Start()
    {
        options = new Dictionary<string, object>();
        // The option values are passed unchanged to the ad play call and mark the ad as rewarded.
        options["incentivized"] = true;
        options["orientation"] = 1;    
    }

    void OnDisable()
    {
        BackKeyManager.Init.RescindDelegate(key);
    }

    private bool BackKeyPressed(string key)
    {
        BtnClick("Close");
        return false;
    }

    void OnEnable() {  
        availability=Vungle.isAdvertAvailable();
        if (availability == true)
        {
            // The button is only ever switched on here; when no ad is available, its state is left
            // as it was.
            gameObject.transform.FindChild("Dialog").FindChild("GetBouns").GetComponent<UIButton>().isEnabled = true;
        }

        UIEventListener.Get(bounsBtn).onClick = BtnClick;
        UIEventListener.Get(closeBtn).onClick = BtnClick;

        key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed);
    }   

    void BtnClick(string _name)
    {
        switch (_name)
        {
            case "GetBouns":
                
                if (availability == true)
                {                   
                    Vungle.playAdWithOptions(options);
                }
                
                break;

            case "Close":
                gameObject.SetActive(false);
                break;

            default:
                break;
        }
    }

    public void BtnClick(GameObject obj)
    {
        BtnClick(obj.name);
    }

    public void GetReward(int value)
    {
        tips.WarningMessage(string.Format("+{0} Coins", value), 1f);
        // The amount is added rather than assigned, so rewards accumulate until
        // GameOverUI.SaveData adds them to total coins and resets the value.
        Common.bounsValue += value;
        Common.isBounsGet = true;
        Common.isShowAD = false;        
        gameObject.SetActive(false);
    }
}
