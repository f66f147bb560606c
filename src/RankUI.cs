/*
 * Builds a leaderboard from locally generated entries. On first enable it shows a loading
 * indicator for a random few seconds, then fills ten rows. A player with no score sees a top ten
 * with a fixed starting score. Otherwise, GetPlayerRank maps bestSocre to a random rank within a
 * score band, and GetRank builds nine neighbours around it with random names and scores. The rows
 * are sorted by rank before LoadData writes them into the rankUI labels, highlighting the player's
 * row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankUI : MonoBehaviour
{
	/// <summary>
	/// One row object per entry, each with children named "Rank", "Name" and "Score"; at least ten
	/// are needed.
	/// </summary>
	public GameObject[] rankUI;
	public GameObject loading;
    public GameObject rankItem;
    public GameObject closeBtn;
    private PlayerModel player;
    /// <summary>
    /// Set once the list has been filled, so later enables skip the reload.
    /// </summary>
    private bool isFrist = false;

    string key;

    void OnEnable()
	{
        // Disabling the object stops the GetRank coroutine and leaves isFrist false, so the next
        // enable starts loading again.
        if (!isFrist)
        {
            player = DataManger.GetInstance().GetPlayerInfo();
            loading.SetActive(true);
            rankItem.SetActive(false);
            StartCoroutine(GetRank());
            UIEventListener.Get(closeBtn).onClick = BtnClick;
        }
		key = BackKeyManager.Init.ReceiveDelegateArgsFunc(null, BackKeyPressed, true, 1f);
	}

	void OnDisable()
	{
		BackKeyManager.Init.RescindDelegate (key);
	}

	private bool BackKeyPressed(string key)
	{
		BtnClick ("Close");
		return false;
	}

	IEnumerator GetRank()
	{
		// Integer Random.Range excludes its maximum, so the wait is 2 to 5 whole seconds.
		yield return new WaitForSeconds (UnityEngine.Random.Range (2, 6));
		loading.SetActive (false);
        rankItem.SetActive(true);
        LoadData();
        isFrist = true;
    }
	private void BtnClick(string _name)
	{
		switch (_name)
		{
			case "Close":
                gameObject.SetActive(false);
				Common.isSetting = false;
                break;
            default:
                
                break;
		}
	}

	private void BtnClick(GameObject obj)
	{
		BtnClick(obj.name);
	}
	private void LoadData()
	{
        List<RankModel> ranks;
        // The branch tests score, but the neighbour list is built from bestSocre.
        if (player.score <= 0)
        {
            ranks = GetTop10();

        }else
        {
            ranks = GetRank(player.bestSocre);
        }
		// Row i of rankUI takes entry i of the already sorted list.
		if (ranks != null && ranks.Count > 0) {
			for (int i = 0; i < ranks.Count; i++) {
                if (ranks[i].isPlayer)
                {
                    rankUI[i].transform.FindChild("Rank").GetComponent<UILabel>().color=Color.green;
                    rankUI[i].transform.FindChild("Rank").GetComponent<UILabel>().fontSize = 30;
                    rankUI[i].transform.FindChild("Name").GetComponent<UILabel>().color = Color.green;
                    rankUI[i].transform.FindChild("Name").GetComponent<UILabel>().fontSize = 30;
                    rankUI[i].transform.FindChild("Score").GetComponent<UILabel>().color = Color.green;
                    rankUI[i].transform.FindChild("Score").GetComponent<UILabel>().fontSize = 30;
                }else
                {
                    rankUI[i].transform.FindChild("Rank").GetComponent<UILabel>().color = Color.white;
                    rankUI[i].transform.FindChild("Rank").GetComponent<UILabel>().fontSize = 20;
                    rankUI[i].transform.FindChild("Name").GetComponent<UILabel>().color = Color.white;
                    rankUI[i].transform.FindChild("Name").GetComponent<UILabel>().fontSize = 20;
                    rankUI[i].transform.FindChild("Score").GetComponent<UILabel>().color = Color.white;
                    rankUI[i].transform.FindChild("Score").GetComponent<UILabel>().fontSize = 20;
                }
				rankUI [i].transform.FindChild ("Rank").GetComponent<UILabel> ().text = ranks[i].rank.ToString();
				rankUI [i].transform.FindChild ("Name").GetComponent<UILabel> ().text = ranks[i].playerName;
				rankUI [i].transform.FindChild ("Score").GetComponent<UILabel> ().text = ranks[i].score.ToString();
			}
		}
	}
	/// <summary>
	/// Get rank of the most adjacent to the current user
	/// </summary>
	/// <returns>The rank.</returns>
	private List<RankModel> GetRank(int score)
	{
		List<RankModel> ranks = new List<RankModel> ();
        int fisrtScore = score;
        int down =0;
        int rankOfPlayer = GetPlayerRank(fisrtScore);
        string rankOfPlayerStr=rankOfPlayer.ToString();
        // The last decimal digit of the rank sets the player's row, with 0 meaning the tenth row.
        // For example, rank 237 puts the player in row 7 (index 6), with six entries above and
        // three below.
        int rank = int.Parse(rankOfPlayerStr.Substring(rankOfPlayerStr.Length - 1, 1))%10;
        if (rank==0)
        {
            rank = 10;
        }
		// Rows are generated in index order, not rank order. Rows before the player count down
		// from rankOfPlayer − 1, rows after count up, and the Sort at the end puts them in order.
		for (int i = 0; i < 10; i++)
		{
			RankModel player = new RankModel ();
            if (rank - 1 == i)
            {
                player.isPlayer = true;
                player.playerName = "You";
                player.rank =rankOfPlayer;
                player.score = score;
                // Restarts the score walk from the player's score, so the rows after this one
                // descend from it.
                fisrtScore = score;
                down = 0;
            }
            else if (rank - 1 > i)
            {
                // For ranks 1 to 4 the row position equals the rank, so the rows above are exactly
                // ranks 1 to 3, with fixed scores.
                if(rankOfPlayer <= 4)
                {
                    player.isPlayer = false;
                    player.playerName = Generate(0);
                    switch (i)
                    {
                        case 0:
                            player.rank = 1;
                            player.score = 999999;
                            break;
                        case 1:
                            player.rank = 2;
                            player.score = 899999;
                            break;
                        case 2:
                            player.rank = 3;
                            player.score = 799999;
                            break;
                    }
                }else
                {
                    down = down + 1;
                    // Each earlier row adds 5–9 to the running score, so after sorting, scores
                    // rise toward rank 1. For example, rank 237 with score 300000 may give row 0
                    // rank 236 at about 300007.
                    fisrtScore = fisrtScore + UnityEngine.Random.Range(5, 10);
                    if (fisrtScore > 799999)
                    {
                        // Keeps generated scores below the fixed rank-3 score of 799999.
                        fisrtScore = 799998;
                    }
                    player.isPlayer = false;

                    // Beyond rank 20000 every neighbour is named "Player"; otherwise Generate(70)
                    // returns "Player" for 69 of its 99 possible draws.
                    if (rankOfPlayer>20000)
                    {
                        player.playerName = "Player"; ;
                    }
                    else
                    {
                        player.playerName = Generate(70);
                    }
                    player.rank = rankOfPlayer - down;
                    player.score = fisrtScore;
                }
            }
            else if (rank - 1 < i)
            {
                if (rankOfPlayer <= 4)
                {
                    // down goes negative below the player, so rankOfPlayer − down counts upward.
                    down = down - 1;
                    player.isPlayer = false;
                    player.playerName = Generate(0);
                    // Rows 1 and 2 still get the fixed ranks 2 and 3, and later rows continue from
                    // the player's score. For example, rank 1 gives the following rows ranks 2, 3,
                    // 4 and so on up to 10.
                    switch (i)
                    {
                        case 1:
                            player.rank = 2;
                            player.score = 899999;
                            break;
                        case 2:
                            player.rank = 3;
                            player.score = 799999;
                            break;
                        default:
                            fisrtScore = fisrtScore - UnityEngine.Random.Range(5, 10);
                            if (fisrtScore <= 0)
                            {
                                fisrtScore = 0;
                            }
                            if (fisrtScore > 799999)
                            {
                                fisrtScore = 799998;
                            }
                            player.isPlayer = false;
                            player.playerName = Generate(10);
                            player.rank = rankOfPlayer - down;
                            player.score = fisrtScore;
                            break;
                    }
                }
                else
                {
                    down = down -1;
                    if (fisrtScore > 799999)
                    {
                        fisrtScore = 799998;
                    }
                    // Each later row subtracts 5–9, floored at 0, so scores fall as rank grows.
                    fisrtScore = fisrtScore -  UnityEngine.Random.Range(5, 10);
                    if (fisrtScore <= 0)
                    {
                        fisrtScore = 0;
                    }
                    player.isPlayer = false;
                    if (rankOfPlayer > 20000)
                    {
                        player.playerName = "Player"; ;
                    }
                    else
                    {
                        player.playerName = Generate(70);
                    }
                    player.rank = rankOfPlayer - down;
                    player.score = fisrtScore;
                }
            }
            ranks.Add (player);
		}
        // Orders entries by ascending rank.
        ranks.Sort(new CComparer());
        return ranks;
	}

    private List<RankModel> GetTop10()
    {
        List<RankModel> ranks = new List<RankModel>();
        int score = 954717;
        for (int i = 0; i < 10; i++)
        {
            RankModel player = new RankModel();
            player.rank = i+1;
            player.playerName = Generate(0);
            // Rank 1 is always 954717; each later row is a random 5000–7999 below the row above.
            player.score = score;
            score -= UnityEngine.Random.Range(5000, 8000);
            ranks.Add(player);
        }

        ranks.Sort(new CComparer());
        return ranks;
    }

    private void DataLoading()
    {

    }

    /// <summary>
    /// Generate name randomly
    /// </summary>
    /// <returns>The generate.</returns>
    /// <param name="playerNameValue">Player name value.</param>
    public string Generate(int playerNameValue)
	{
		// Integer Random.Range gives 1 to 99, so Generate(0) never returns "Player", and
		// Generate(70) does for values 1 to 69.
		int value = UnityEngine.Random.Range (1, 100);

		if (value < playerNameValue) {
			return "Player";
		}

		// Otherwise returns a uniformly chosen entry from Common.NAME.
		return Common.NAME [UnityEngine.Random.Range (0, Common.NAME.Length)];
	}
    /// <summary>
    /// Ranking according to your score
    /// </summary>
    /// <param name="score">Score.</param>
    private int GetPlayerRank(int score)
	{

		// Higher bands give fixed or narrow rank ranges and lower bands wider ones. The maxima are
		// exclusive; for example, 750000–799999 yields a rank from 4 to 10.
		if (score >= 1000000) {
			return 1;
		} else if (score < 1000000 &&score >= 900000) {
			return 2;
		} else if (score < 900000 && score >= 800000) {
			return 3;
		} else if (score < 800000 && score >= 750000) {
			return UnityEngine.Random.Range (4, 11);
		} else if (score < 750000 && score >= 650000) {
			return UnityEngine.Random.Range (11, 31);
		} else if (score < 650000 && score >= 550000) {
			return UnityEngine.Random.Range (31, 51);
		} else if (score < 550000 && score >= 450000) {
			return UnityEngine.Random.Range (51, 101);
		} else if (score < 450000 && score >= 380000) {
			return UnityEngine.Random.Range (101, 201);
		} else if (score < 380000 && score >= 300000) {
			return UnityEngine.Random.Range (201, 301);
		} else if (score < 300000 && score >= 250000) {
			return UnityEngine.Random.Range (301, 501);
		} else if (score < 250000 && score >= 200000) {
			return UnityEngine.Random.Range (501, 1001);
		} else if (score < 200000 && score >= 160000) {
			return UnityEngine.Random.Range (1001, 2001);
		} else if (score < 160000 && score >= 100000) {
			return UnityEngine.Random.Range (2001, 3001);
		} else if (score < 100000 && score >= 50000) {
			return UnityEngine.Random.Range (3001, 4001);
		} else if (score < 50000 && score >= 20000) {
			return UnityEngine.Random.Range (4001, 5001);
		} else if (score < 20000 && score >= 10000) {
			return UnityEngine.Random.Range (5001, 10001);
		} else if (score < 10000 && score >= 2000) {
			return UnityEngine.Random.Range (10001, 20001);
		} else if (score < 2000) {
			// Any score under 2000, including zero or a negative score, ranks from 29991 to 29999.
			return UnityEngine.Random.Range (29991, 30000);
		} else {
			return 29999;
		}
	}
	private class CComparer : IComparer<RankModel>
	{
		#region IComparer[Role] Members

		/// <summary>
		/// Sorts ascending by rank; equal ranks compare equal.
		/// </summary>
		public int Compare(RankModel left, RankModel right)
		{
            if(left.rank < right.rank)
            {
                return -1;
            }
            else if (left.rank == right.rank)
            {
                return 0;
            }
            return 1;
		}
		#endregion
	}
}
