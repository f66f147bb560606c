/*
 * Holds the public fields that XmlSerializer writes for both the score file and the status file.
 * Each file carries the whole type, with unused parts left at the initial values below.
 */
using System;
using System.Collections.Generic;

public class DataList
{
    //一天中运行调用show次数
    public int runTime = 0;
    //是否提示评分。0为不提示，其他为提示
    public int isRate = 0;
    //是否为英里，0为英里，1为公里
    public int isMph = 0;
    //是否为自动锁屏，0为自动锁屏，1为不自动锁屏
    public int isAutoLock = 0;
    //当前选择的摩托
    public int currentMotor = 0;
    //当前选择的道路
    public int currentRoad = 0;
    //当前的游戏视角
    public int gameVisualAngle = 0;
    //当前游戏的时间
    public float playTime = 0;
    //分数列表
    public List<UserData> userDataList = new List<UserData>();
 
    //是否静音，0为静音，1为静音关闭
    public int isMusic = 1;
    //是否震感
    public int isVibrat = 1;

    //当前的用户
    public String currentUser = string.Empty;
    //上次运行的时间
    public string lastRunTime = string.Empty;

    /// <summary>
    /// Skips an entry only when both name and score match; the same name with a different score is
    /// kept as a separate row.
    /// </summary>
    public void addUserData(UserData userData) 
    {
        foreach (UserData user in userDataList) 
        {
            if (user.name.Equals(userData.name) && user.score == userData.score) 
            {
                return;
            }
        }
        userDataList.Add(userData);
    }

    /// <summary>
    /// Example: 12 rows sorted high to low, then RemoveRange(10, 2) drops the two lowest. List.Sort
    /// is not stable, so rows with equal scores may swap order.
    /// </summary>
    public void asc()
    {
        AscComparer ascCompare = new AscComparer();
        userDataList.Sort(ascCompare);
        if (userDataList.Count > 10) 
        {
            userDataList.RemoveRange(10, userDataList.Count - 10);
        }
    }

    /// <summary>
    /// 按分数降序排序
    /// </summary>
    public class AscComparer : IComparer<UserData> 
    {
        public int Compare(UserData x, UserData y) 
        {
            return y.score.CompareTo(x.score);
        }
    }
}
