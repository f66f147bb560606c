/*
 * Moto selection screen. tempMoto tracks the model being browsed, while Common.currentMoto and
 * GameStatus hold the committed choice, which changes only to an unlocked model. CheckStatus
 * refreshes the arrows, lock state, price and bonus labels after every move or unlock. Lock state
 * lives in the player's unlockMoto string, which GetMotoStatus reads and UnlockMoto writes. Name
 * edits and unlocks are saved under the "Player" key.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SelectMotoUI : MonoBehaviour {

    public UIInput title;
    public UILabel scoreBonus, coinsBouns, lv;
    public UIProgressBar pb;

    public GameObject coinsBtn, leftBtn, rightBtn, startBtn, backBtn, updateName;
    public GameObject lockSpirte, unlockPrice;

    public GameObject motoPlane,homepagePlane;
    public GameObject[] motos;

    PlayerModel player;
    UILabel coins;
    /// <summary>
    /// Price of the browsed model. CheckStatus sets it only when that model is locked, and Start
    /// reads it only in that case.
    /// </summary>
    int unlockCoins = 0;
    /// <summary>
    /// Index of the model being browsed; it is committed to Common.currentMoto only by Start or
    /// Back, and only when the model is unlocked.
    /// </summary>
    int tempMoto;
    private string key;

    public  void OnSubmit()
    {
        player.name = title.value;
        GameData.Save<PlayerModel>("Player", player);
    }

    void OnEnable()
    {
        init();
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed, true, 1f);
    }

    void OnDisable()
    {
        BackKeyManager.Init.RescindDelegate(key);
    }

    private bool BackKeyPressed(string key)
    {
        BtnClick("Back");
        return false;
    }

    private void init()
    {
        // Loads the committed moto each time the screen opens, so browsing restarts from it.
        Common.currentMoto = GameStatus.GetCurrentMoto();
        tempMoto = Common.currentMoto;
        Camera.main.transform.FindChild("BGM").GetComponent<BGM>().PlayBGM(BGM.BGMType.Moto);

        UIEventListener.Get(leftBtn).onClick = BtnClick;
        UIEventListener.Get(rightBtn).onClick = BtnClick;
        UIEventListener.Get(startBtn).onClick = BtnClick;
        UIEventListener.Get(backBtn).onClick = BtnClick;
        UIEventListener.Get(updateName).onClick = BtnClick;
        UIEventListener.Get(coinsBtn).onClick = BtnClick;

        // init runs on every enable; the OnSubmit delegate is added only once.
        EventDelegate ed = new EventDelegate(this, "OnSubmit");
        EventDelegate.Add(title.onSubmit, ed);

        motos[Common.currentMoto].SetActive(true);
        player = DataManger.GetInstance().GetPlayerInfo();
        title.value =player.name;
        // Progress toward the next level; for example, 50 of 200 exp shows a bar a quarter full.
        pb.value = (float)player.playerTotalExp / DataSupport.lvUpExp(player.playerLevel);
        lv.text = "lv." + player.playerLevel;
        // The coin count shows on the "Label" child of the coins button.
        coins = coinsBtn.transform.Find("Label").GetComponent<UILabel>();
        coins.text = player.totalCoins + "";
        motoPlane.SetActive(true);
        CheckStatus();
    }
    private void BtnClick(string _name)
    {
        switch (_name)
        {
            case "Left":
                // The arrows stop at the first and last entries of motos.
                if (tempMoto != 0) {
                    tempMoto--;
                    ChangeDisplay(tempMoto);
                    CheckStatus();
                }
                break;
            case "Right":
                if (tempMoto != (motos.Length - 1))
                {
                    tempMoto++;
                    ChangeDisplay(tempMoto);
                    CheckStatus();
                }
                break;
            case "Start":
                if (GetMotoStatus(tempMoto))
                {
                    Common.currentMoto = tempMoto;
                    GameStatus.SetCurrentMoto(tempMoto);
                    SceneManager.LoadScene("GamePlay");
                }
                else
                {
                    // Coins are deducted before UnlockMoto, whose save stores the new balance as
                    // well.
                    if(player.totalCoins >= unlockCoins)
                    {
                        player.totalCoins = player.totalCoins - unlockCoins;
                        UnlockMoto(tempMoto);
                        CheckStatus();
                        GameObject.FindGameObjectWithTag("Warning").GetComponent<Wanring>().WarningMessage("Unlocked", new Vector3(0, -170), 0.5f);
                    }else
                    {
                        GameObject.FindGameObjectWithTag("Warning").GetComponent<Wanring>().WarningMessage("Lack of coins", new Vector3(0, -170), 0.5f);
                        // Opens the shop one second after the warning.
                        StartCoroutine(InitShop(1));
                    }
                }
                break;
            case "Back":
                motoPlane.SetActive(false);
                gameObject.SetActive(false);
                homepagePlane.SetActive(true);
                // A locked model being browsed is not committed, so the previous choice stays
                // current.
                if (GetMotoStatus(tempMoto))
                {
                    Common.currentMoto = tempMoto;
                    GameStatus.SetCurrentMoto(Common.currentMoto);
                }
                break;
            case "UpUserName":
                player.name = title.value;
                GameData.Save<PlayerModel>("Player", player);
                break;
            case "Coins":
                StartCoroutine(InitShop(0));
                break;
            default:

                break;
        }
    }

    private void BtnClick(GameObject obj)
    {
        BtnClick(obj.name);
    }

    IEnumerator InitShop(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Hands this panel to ShopUI before the Shop scene is loaded additively on top.
        ShopUI.GameUI = gameObject;
        SceneManager.LoadScene("Shop",LoadSceneMode.Additive);
    }

    private void ChangeDisplay(int index)
    {
        for (int i = 0,j=motos.Length; i < j; i++)
        {   
            if (index == i)
            {
                motos[i].SetActive(true);
            }
            else
            {
                motos[i].SetActive(false);
            }
        }   
    }

    private void CheckStatus()
    {
        ChangeDisplay(tempMoto);
        // Arrow visibility: the left arrow is hidden on the first model, the right arrow on the
        // last, and both are shown in between.
        if (tempMoto == 0)
        {
            leftBtn.SetActive(false);
            rightBtn.SetActive(true);
        }else if (tempMoto > 0 && tempMoto < motos.Length-1)
        {
            leftBtn.SetActive(true);
            rightBtn.SetActive(true);
        }
        else
        {
            leftBtn.SetActive(true);
            rightBtn.SetActive(false);
        }
        coins.text = player.totalCoins+"";
        // Attribute ids are one-based, hence tempMoto + 1.
        MotoModel m = DataManger.GetInstance().GetMotoAttribute(tempMoto + 1);
        if (GetMotoStatus(tempMoto))
        {
            if (lockSpirte.activeInHierarchy)
            {
                lockSpirte.SetActive(false);
            }
            startBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "START";
            unlockPrice.SetActive(false);
        }
        else
        {
            if (!lockSpirte.activeInHierarchy)
            {
                lockSpirte.SetActive(true);
            } 
            unlockCoins = m.unlockCoins;
            startBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "UNLOCK";
            unlockPrice.SetActive(true);
            unlockPrice.transform.FindChild("Label").GetComponent<UILabel>().text = m.unlockCoins+"";
        }
        if (tempMoto != 0)
        {
            scoreBonus.gameObject.SetActive(true);
            coinsBouns.gameObject.SetActive(true);
            // Bonuses are fractions shown as percentages, so 0.2 shows as "20%"; the labels are
            // hidden for the first model.
            scoreBonus.text = "Score Bonus: " + (m.scoreBonus * 100) + "%";
            coinsBouns.text = "Coins Bonus: " + (m.coinsBonus * 100) + "%";
        }else
        {
            scoreBonus.gameObject.SetActive(false);
            coinsBouns.gameObject.SetActive(false);
        }
         
    }

    private bool GetMotoStatus(int index)
    {
        // Each model's flag sits at character index × 2, so model 2 reads character 4. '0' means
        // locked and any other character means unlocked. The string must be longer than index × 2.
        char[] status = player.unlockMoto.ToCharArray();
        if(status[index*2] == '0')
        {
            return false;
        }
        return true;
    }

    private void UnlockMoto(int index)
    {
        char[] status = player.unlockMoto.ToCharArray();
        // Sets only that model's flag and saves immediately.
        status[index*2] = '1';
        player.unlockMoto = new string(status);
        GameData.Save<PlayerModel>("Player", player);
    }
}
