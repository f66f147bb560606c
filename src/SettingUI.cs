/*
 * Drives the settings panel. It toggles the global control, sound, vibration and view flags in
 * Common, persists each one as the text of its bool through GameStatus, and keeps the button
 * sprites in step. Every button is wired to BtnClick on enable, which dispatches on the clicked
 * object's name. Init first paints the sprites from the current flags so the panel matches state
 * set elsewhere. ChangeStatus repaints the two control buttons whenever the joystick flag changes.
 */
using UnityEngine;

public class SettingUI : MonoBehaviour
{
    /// <summary>
    /// 左手按钮
    /// </summary>
    public GameObject leftBtn;
    /// <summary>
    /// 右手按钮
    /// </summary>
    public GameObject rightBtn;
    /// <summary>
    /// 声音控制
    /// </summary>
    public GameObject soundBtn;
    /// <summary>
    /// 震动控制
    /// </summary>
    public GameObject vibrateBtn;
    /// <summary>
    /// 简单视角
    /// </summary>
    public GameObject visualAngleBtn;
    /// <summary>
    /// 关闭
    /// </summary>
    public GameObject closeBtn;
    /// <summary>
    /// A child of the left button, shown only while the joystick flag is true.
    /// </summary>
    GameObject finger;
    int controlModel;
    string key;
    void OnEnable()
    {
        Init();
        // OnDisable uses the key returned here to unregister the back-key handler.
        key=BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed, true, 1);
    }
    void OnDisable()
    {
        BackKeyManager.Init.RescindDelegate(key);
    }
    bool BackKeyPressed(string key)
    {
        // The back key acts as the close button; the false return value is passed back to
        // BackKeyManager.
        BtnClick("Close");
        return false;
    }
    void Init()
    {
        UIEventListener.Get(leftBtn).onClick = BtnClick;
        UIEventListener.Get(rightBtn).onClick = BtnClick;
        UIEventListener.Get(soundBtn).onClick = BtnClick;
        UIEventListener.Get(vibrateBtn).onClick = BtnClick;
        UIEventListener.Get(visualAngleBtn).onClick = BtnClick;
        UIEventListener.Get(closeBtn).onClick = BtnClick;
        finger = leftBtn.transform.FindChild("Finger").gameObject;
        if (Common.isSound) {
            soundBtn.GetComponent<UIButton>().normalSprite = "pause_btn_sound_open";
        } else {
            soundBtn.GetComponent<UIButton>().normalSprite = "pause_btn_sound_close";
        }
        if (Common.isVibrat) {
            vibrateBtn.GetComponent<UIButton>().normalSprite = "pause_btn_shake_on";
        } else {
            vibrateBtn.GetComponent<UIButton>().normalSprite = "pause_btn_shake_off";
        }
        if (Common.gameVisualAngle) {
            visualAngleBtn.GetComponent<UIButton>().normalSprite = "sitting_btn_video_on";
        } else {
            visualAngleBtn.GetComponent<UIButton>().normalSprite = "sitting_btn_video_normal";
        }
        ChangeStatus();
    }
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="_name">按钮名字</param>
    void BtnClick(string _name)
    {
        switch(_name)
        {
            // Both control buttons flip the same flag rather than setting a fixed mode, so
            // pressing either one switches the mode.
            case "LeftAndRight":
                Common.isJoystick = !Common.isJoystick;
                GameStatus.SetJoystickStatus(Common.isJoystick.ToString());
                ChangeStatus();
                break;
            case "Grv":
                Common.isJoystick = !Common.isJoystick;
                GameStatus.SetJoystickStatus(Common.isJoystick.ToString());
                ChangeStatus();
                break;
            case "Sound":
                Common.isSound = !Common.isSound;
                // Turning sound on restarts the home page music and turning it off stops it, using
                // the BGM component under the main camera.
                if (Common.isSound)
                {
                    soundBtn.GetComponent<UIButton>().normalSprite = "pause_btn_sound_open";
                    Camera.main.transform.FindChild("BGM").GetComponent<BGM>().PlayBGM(BGM.BGMType.HomePage);
                }
                else
                {
                    soundBtn.GetComponent<UIButton>().normalSprite = "pause_btn_sound_close";
                    Camera.main.transform.FindChild("BGM").GetComponent<BGM>().StopBGM();
                }
                // Stored as the text of the bool, for example True or False.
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
            case "VisualAngle":
                Common.gameVisualAngle = !Common.gameVisualAngle;
                if (Common.gameVisualAngle)
                {
                    visualAngleBtn.GetComponent<UIButton>().normalSprite = "sitting_btn_video_on";
                }
                else
                {
                    visualAngleBtn.GetComponent<UIButton>().normalSprite = "sitting_btn_video_normal";
                }
                GameStatus.SetVisualAngleStatus(Common.gameVisualAngle.ToString());
                break;
            case "Close":
                this.gameObject.SetActive(false);
                // Clears Common.isSetting along with hiding the panel.
                Common.isSetting = false;
                break;
        }
    }
    /// <summary>
    /// 按钮点击回调函数
    /// </summary>
    /// <param name="obj">被点击的游戏物体</param>
    void BtnClick(GameObject obj)
    {
        BtnClick(obj.name);
    }
    /// <summary>
    /// 改变当前的左右手状态
    /// </summary>
    void ChangeStatus()
    {
        // When the joystick flag is true, the left button is white and shows the finger marker,
        // while the right button is gray with its rotation tween stopped. When the flag is false,
        // the colors swap, the finger is hidden and the right button rotates.
        if (Common.isJoystick)
        {
            leftBtn.GetComponent<UIButton>().defaultColor = Color.white;
            rightBtn.GetComponent<UIButton>().defaultColor = Color.gray;
            rightBtn.GetComponent<TweenRotation>().enabled = false;
            finger.SetActive(true);
        }
        else
        {
            leftBtn.GetComponent<UIButton>().defaultColor = Color.gray;
            rightBtn.GetComponent<UIButton>().defaultColor = Color.white;
            rightBtn.GetComponent<TweenRotation>().enabled = true;
            finger.SetActive(false);
        }
    }
}
