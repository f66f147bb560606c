/*
 * Exit dialog: Start wires four buttons by name and shows Common.bigIcon when it is set. OnEnable
 * and OnDisable pair the back-key registration through key, so the back key acts as Cancel only
 * while the dialog is active. Exit sets and stores the reward flag before quitting.
 */
using UnityEngine;

public class QuitUI : MonoBehaviour {

    public UITexture recommandBig;
    public GameObject recommandBtn;
    public GameObject tryBtn;
    public GameObject cancelBtn;
    public GameObject exitBtn;

    string key;
	void Start () {
        UIEventListener.Get(recommandBtn).onClick = BtnClick;
        UIEventListener.Get(tryBtn).onClick = BtnClick;
        UIEventListener.Get(cancelBtn).onClick = BtnClick;
        UIEventListener.Get(exitBtn).onClick = BtnClick;
        if (Common.bigIcon != null)
        {
            recommandBig.mainTexture = Common.bigIcon;
        }
	}

	void OnEnable()
	{
		key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed, true, 1f);
	}

	void OnDisable()
	{
		BackKeyManager.Init.RescindDelegate (key);
	}

	private bool BackKeyPressed(string key)
	{
		BtnClick ("Cancel");
		return false;
	}

    private void BtnClick(string _name)
    {
        switch (_name)
        {
            case "RecommandBiglBtn":
                // The big image and the Try button open the same recommandUrl, and both do nothing
                // when it is null.
                if (Common.recommandUrl != null)
                {
                    Application.OpenURL(Common.recommandUrl);
                }
                break;
            case "Try":
                if (Common.recommandUrl != null)
                {
                    Application.OpenURL(Common.recommandUrl);
                }
                break;
            case "Exit":
                Common.isReward = true;
                GameStatus.SetRewardStatus("true");
                Application.Quit();
                break;
            case "Cancel":
				// Closing the dialog also clears Common.isSetting.
				gameObject.SetActive (false);
				Common.isSetting = false;
                break;
        }
    }
    private void BtnClick(GameObject obj)
    {
        BtnClick(obj.name);
    }
}
