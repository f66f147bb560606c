/*
 * Drives the street-selection panel. On enable it reads the player record, fills in name, level,
 * experience bar and coins, and routes every button through BtnClick by the clicked object's name.
 * Left and Right browse scene indexes 0 to 4. CheckStatus then refreshes the arrows, lock overlay,
 * start button and labels for the current index, and unlocks that scene when the player's level is
 * high enough. Unlock flags live in the player's unlockScene string and are written back through
 * GameData.Save. Start loads GamePlay, Back returns to the home panel, and Coins opens the Shop
 * scene additively over this panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
/// <summary>
/// 选择场景界面
/// </summary>
public class SelectSceneUI : MonoBehaviour
{
    /// <summary>
    /// 用户名字输入框
    /// </summary>
    public UIInput title;
    /// <summary>
    /// 用户等级
    /// </summary>
    public UILabel lv;
    /// <summary>
    /// 解锁等级
    /// </summary>
    public UILabel unlockLv;
    /// <summary>
    /// 街道名字
    /// </summary>
    public UILabel sceneName;
    /// <summary>
    /// 进度条
    /// </summary>
    public UIProgressBar pb;
    /// <summary>
    /// 街道图片
    /// </summary>
    public UISprite scene;
    /// <summary>
    /// 钱币按钮
    /// </summary>
    public GameObject coinsBtn;
    /// <summary>
    /// 往左按钮
    /// </summary>
    public GameObject leftBtn;
    /// <summary>
    /// 往右按钮
    /// </summary>
    public GameObject rightBtn;
    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    public GameObject startBtn;
    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject backBtn;
    /// <summary>
    /// 上传用户信息按钮
    /// </summary>
    public GameObject updateName;
    /// <summary>
    /// 锁的对象
    /// </summary>
    public GameObject lockObj;
    public GameObject homepagePlane;
    /// <summary>
    /// 钱币
    /// </summary>
    UILabel coins;
    PlayerModel player;
    /// <summary>
    /// Holds the scene index currently shown, from 0 to 4. It is copied to Common.gameRoad and
    /// GameStatus only when starting, or when leaving on an unlocked scene.
    /// </summary>
    int tempScene;
    string key;
    public void OnSubmit()
    {
        player.name = title.value;
        GameData.Save<PlayerModel>("Player", player);
    }
    void OnEnable()
    {
        init();
        // The handler is registered on every enable, and the returned key is kept so that
        // OnDisable removes the same back-key handler.
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed, true, 1);
    }
    void OnDisable()
    {
        BackKeyManager.Init.RescindDelegate(key);
    }
    bool BackKeyPressed(string key)
    {
        BtnClick("Back");
        return false;
    }
    void init()
    {
        // Browsing starts from the saved current scene each time the panel opens.
        Common.gameRoad = GameStatus.GetCurrentScene();
        tempScene = Common.gameRoad;
        Camera.main.transform.FindChild("BGM").GetComponent<BGM>().PlayBGM(BGM.BGMType.Scene);
        UIEventListener.Get(coinsBtn).onClick = BtnClick;
        UIEventListener.Get(leftBtn).onClick = BtnClick;
        UIEventListener.Get(rightBtn).onClick = BtnClick;
        UIEventListener.Get(startBtn).onClick = BtnClick;
        UIEventListener.Get(backBtn).onClick = BtnClick;
        UIEventListener.Get(updateName).onClick = BtnClick;

        EventDelegate del = new EventDelegate(this, "OnSubmit");
        EventDelegate.Add(title.onSubmit, del);
        player = DataManger.GetInstance().GetPlayerInfo();
        title.value = player.name;
        // The fill is total experience over the experience needed for the current level, so 50 of
        // 200 gives 0.25. The float cast avoids integer division.
        pb.value = player.playerTotalExp / (float)DataSupport.lvUpExp(player.playerLevel);
        lv.text = "lv." + player.playerLevel;
        coins = coinsBtn.transform.Find("Label").GetComponent<UILabel>();
        coins.text = player.totalCoins + "";
        CheckStatus();
    }
    void BtnClick(string _name)
    {
        switch (_name)
        {
            case "Left":
                if (tempScene != 0)
                {
                    tempScene--;
                    ChangeDisplay(tempScene);
                    CheckStatus();
                }
                break;
            case "Right":
                if (tempScene != 4)
                {
                    tempScene++;
                    ChangeDisplay(tempScene);
                    CheckStatus();
                }
                break;
            case "Start":
                // Locked scenes cannot be started, matching the disabled start button.
                if (GetSceneStatus(tempScene))
                {
                    Common.gameRoad = tempScene;
                    GameStatus.SetCurrentScene(tempScene);
                    SceneManager.LoadScene("GamePlay");
                }
                break;
            case "Back":
                this.gameObject.SetActive(false);
                homepagePlane.SetActive(true);
                // Back keeps the browsed index as the current scene only if that scene is
                // unlocked, so a locked choice is discarded.
                if (GetSceneStatus(tempScene))
                {
                    Common.gameRoad = tempScene;
                    GameStatus.SetCurrentScene(tempScene);
                }
                break;
            case "UpUserName":
                player.name = title.value;
                GameData.Save<PlayerModel>("Player", player);
                break;
            case "Coins":
                ShopUI.GameUI = this.gameObject;
                SceneManager.LoadScene("Shop",LoadSceneMode.Additive);
                break;
        }
    }
    void BtnClick(GameObject obj)
    {
        BtnClick(obj.name);
    }
    void ChangeDisplay(int index)
    {
        scene.spriteName = "kuang_" + index;
    }
    void CheckStatus()
    {
        // Sprite names and scene attribute ids are one-based, so index 0 shows kuang_1 and reads
        // scene 1.
        ChangeDisplay(tempScene+1);
        if (tempScene == 0)
        {
            leftBtn.SetActive(false);
            rightBtn.SetActive(true);
        }
        else if (tempScene > 0 && tempScene < 4)
        {
            leftBtn.SetActive(true);
            rightBtn.SetActive(true);
        }
        else
        {
            leftBtn.SetActive(true);
            rightBtn.SetActive(false);
        }
        SceneModel scenemodel = DataManger.GetInstance().GetSceneAttribute(tempScene + 1);
        // Viewing a scene can unlock it. If the player has reached its unlock level, the scene is
        // marked and saved before its status is checked below.
        if (player.playerLevel >= scenemodel.unlockLv && !GetSceneStatus(tempScene))
        {
            UnlockScene(tempScene);
        }
        if (GetSceneStatus(tempScene))
        {
            if (lockObj.activeInHierarchy)
            {
                lockObj.SetActive(false);
            }
            startBtn.GetComponent<UIButton>().isEnabled = true;
            unlockLv.gameObject.SetActive(false);
        }
        else
        {
            if (!lockObj.activeInHierarchy)
            {
                lockObj.SetActive(true);
            }
            startBtn.GetComponent<UIButton>().isEnabled = false;
            unlockLv.gameObject.SetActive(true);
            unlockLv.text = "Lv."+scenemodel.unlockLv+" Unlock";
        }
        sceneName.text = scenemodel.name;
    }
    bool GetSceneStatus(int index)
    {
        char[] status = player.unlockScene.ToCharArray();
        // Each scene's flag sits at every second character, so scene 2 is read from position 4.
        // '0' means locked and any other character means unlocked.
        if(status[index*2]=='0')
        {
            return false;
        }
        return true;
    }
    void UnlockScene(int index)
    {
        char[] status = player.unlockScene.ToCharArray();
        status[index * 2] = '1';
        // The changed flags are rebuilt into a new string and saved along with the whole player
        // record.
        player.unlockScene = new string(status);
        GameData.Save<PlayerModel>("Player", player);
    }
}
