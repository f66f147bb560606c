/// <summary>
/// One row of the ranking.
/// </summary>
public class RankModel
{
    public int rank;
    public string playerName;
    public int score;
    public bool isPlayer;
}
