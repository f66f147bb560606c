using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved record, plus the current run's score, coins and experience.
/// </summary>
public class PlayerModel
{
    public string name = "Player";
    /// <summary>This run's score.</summary>
    public float score;
    /// <summary>Coins earned in this run.</summary>
    public int coins;
    public int totalCoins;
    public int bestSocre;
    public int playerLevel = 1;
    /// <summary>Experience gained in this run.</summary>
    public int playerExp;
    /// <summary>Experience already stored toward the next level.</summary>
    public int playerTotalExp;
    /// <summary>One flag a bike at even offsets: '1' unlocked, '0' locked.</summary>
    public string unlockMoto = "1,0,0,0,0";
    /// <summary>One flag a street at even offsets: '1' unlocked, '0' locked.</summary>
    public string unlockScene = "1,0,0,0,0";
    public int ShowAdCount;
    public DateTime VungleLastDate;
    public int ShowNativeCount;
    public int LastNativeRewardCount;
    public DateTime NativeLastDate;
    public bool TimeZoneFixed;
    /// <summary>Local offset from UTC in ticks, fixed on the first time sync.</summary>
    public long BaseUtcOffset;
    public string dataID = string.Empty;
    public List<string> historyOrderID = new List<string>();
}
