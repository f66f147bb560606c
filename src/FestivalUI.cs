using UnityEngine;

/// <summary>
/// One-time holiday gift of 3000 coins. It is marked as given and saved so it is not offered again.
/// </summary>
public class FestivalUI : MonoBehaviour {
    public Wanring tips;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void GetReward()
    {
        PlayerModel player = DataManger.GetInstance().GetPlayerInfo();
        player.totalCoins += 3000;
        tips.WarningMessage("+3000 Coins", 1f);
        gameObject.SetActive(false);
        // Releases the home page's modal lock so its buttons respond again.
        Common.isSetting = false;

        Common.isFestival = true;
        GameStatus.SetFestivalStatus(Common.isFestival.ToString());

        // Save runs last, so the coins and the given flag are persisted together.
        GameData.Save<PlayerModel>("Player", player);
    }

}
