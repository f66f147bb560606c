/*
 * Persists scores and settings as XML under Application.persistentDataPath in two files, one for
 * the score list and one for status fields. Each setting method loads the status file, changes one
 * field and rewrites the whole file, a full read-modify-write per call. The load methods return an
 * empty DataList when the file is missing. On a read or parse error they also ask the Android
 * activity to handle the file. Save failures are swallowed by empty catch blocks.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class DataHandler
{
    /// <summary>
    /// One instance reused by every SaveData call; its name and score are overwritten before it is
    /// added to the freshly loaded list.
    /// </summary>
    private UserData userData;
    //文件保存的路径
    private string fileLocation = Application.persistentDataPath;

    //存储分数
    private string fileName = "moto.xml";
    //存储游戏状态信息
    private string fileStatusName = "moto_status.xml";

    public DataHandler()
    {
        userData = new UserData();
    }

    /// <summary>
    /// 加载分数列表信息
    /// </summary>
    public DataList LoadScoreData()
    {
        // Starts as an empty list, so a missing file or a failed parse returns an empty list.
        DataList datalist = new DataList();
        try
        {
            if (File.Exists(fileLocation + "/" + fileName))
            {
                // XmlSerializer maps DataList's public fields to elements; unknown elements are
                // ignored, and fields absent from the file keep their initial values.
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                using (StreamReader sr = new StreamReader(fileLocation + "/" + fileName))
                {
                    datalist = x.Deserialize(sr) as DataList;
                    sr.Close();
                }
            }
            else
            {
                datalist = new DataList();
            }
        }
        catch
        {
            // Any read or parse error is passed to the Android activity's deleteMotoFile method
            // through the Java bridge, with the file's base name and no .xml extension; the method
            // is looked up by name at run time.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("deleteMotoFile", "moto");
        }

        return datalist;
    }

    /// <summary>
    /// 加载游戏状态
    /// </summary>
    public DataList LoadStatus()
    {
        // Same pattern as LoadScoreData, but for the status file; every save method except
        // SaveData calls it first.
        DataList datalist = new DataList();
        try
        {
            if (File.Exists(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                using (StreamReader sr = new StreamReader(fileLocation + "/" + fileStatusName))
                {
                    datalist = x.Deserialize(sr) as DataList;
                    sr.Close();
                }
            }
            else
            {
                datalist = new DataList();
            }
        }
        catch
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Passes the status file's base name.
            jo.Call("deleteMotoFile", "moto_status");
        }

        return datalist;
    }

    /// <summary>
    /// 保存分数信息
    /// </summary>
    public void SaveData(string name, int score,float playTime)
    {
        // Adds the entry unless the same name and score are already stored, records playTime for
        // the list as a whole, then keeps the ten highest scores. Example: with ten stored scores,
        // a new score lower than all of them is added and then trimmed away.
        try
        {
            userData.name = name;
            userData.score = score;

            // A score file that fails to parse loads as an empty list, so this save writes a file
            // holding only the new entry.
            DataList datalist = LoadScoreData();
            datalist.addUserData(userData);
            datalist.playTime = playTime;
            // Sorting must come before the trim so that the ten rows kept are the highest.
            datalist.asc();

            // Opening a StreamWriter on the path truncates any existing file, so the whole list is
            // rewritten on each save.
            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 是否静音，0为静音，其他为开启
    /// </summary>
    /// <param name="status"></param>
    public void saveMusicStatus(int status)
    {
        try
        {
            // Loading first keeps every other setting; serializing a new DataList instead would
            // reset them, with isMusic and isVibrat back to 1.
            DataList datalist = LoadStatus();
            datalist.isMusic = status;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                // Any failure here is swallowed, so callers get no signal that the setting was not
                // saved.
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 是否震感，0为无，其他为开启
    /// </summary>
    /// <param name="status"></param>
    public void saveVibratStatus(int status)
    {
        try
        {
            // Repeats the same cycle: load the status, set one field, rewrite the file.
            DataList datalist = LoadStatus();
            datalist.isVibrat = status;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 当前星期几
    /// </summary>
    /// <param name="runTime"></param>
    public void saveRuntime(int runTime)
    {
        try
        {
            DataList datalist = LoadStatus();
            // Stores the integer unchanged; no range is enforced.
            datalist.runTime = runTime;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 不再提示评分
    /// </summary>
    /// <param name="isRate"></param>
    public void saveRateStatus(int isRate)
    {
        try
        {
            DataList datalist = LoadStatus();
            datalist.isRate = isRate;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 当前用户
    /// </summary>
    /// <param name="currentUser"></param>
    public void saveCurrentUser(string currentUser)
    {
        try
        {
            DataList datalist = LoadStatus();
            // A null user is not written as an element, so a later load leaves the field at its
            // string.Empty initial value.
            datalist.currentUser = currentUser;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 是否是英里
    /// </summary>
    /// <param name="isMph"></param>
    public void saveIsMph(int isMph)
    {
        try
        {
            DataList datalist = LoadStatus();
            datalist.isMph = isMph;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 保存自动锁屏信息
    /// </summary>
    /// <param name="isAutoLock"></param>
    public void saveLockScreen(int isAutoLock)
    {
        try
        {
            DataList datalist = LoadStatus();
            datalist.isAutoLock = isAutoLock;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 保存上次运行时间
    /// </summary>
    /// <param name="lastRunTime"></param>
    public void saveLastRunTime(string lastRunTime)
    {
        try
        {
            DataList datalist = LoadStatus();
            // The string is stored as given, with no format check.
            datalist.lastRunTime = lastRunTime;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 保存当前摩托车的类型
    /// </summary>
    /// <param name="currentMotor"></param>
    public void saveCurrentMotor(int currentMotor)
    {
        try
        {
            DataList datalist = LoadStatus();
            datalist.currentMotor = currentMotor;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 保存当前道路类型
    /// </summary>
    /// <param name="currentRoad"></param>
    public void saveCurrentRoad(int currentRoad)
    {
        try
        {
            DataList datalist = LoadStatus();
            datalist.currentRoad = currentRoad;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 保存当前视野角度
    /// </summary>
    /// <param name="gameVisualAngle"></param>
    public void saveCurrentVisualAngel(int gameVisualAngle)
    {
        try
        {
            DataList datalist = LoadStatus();
            // Each setter writes on every call, so calling several in a row reads and rewrites the
            // file once per call.
            datalist.gameVisualAngle = gameVisualAngle;

            using (StreamWriter wr = new StreamWriter(fileLocation + "/" + fileStatusName))
            {
                XmlSerializer x = new XmlSerializer(typeof(DataList));
                x.Serialize(wr, datalist);
                wr.Close();
            }
        }
        catch
        {
        }
    }
}
