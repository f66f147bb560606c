/*
 * A persistent clock that, after one request to a time server, gives a game time not tied to the
 * device clock. The server's Unix seconds plus the player's saved UTC offset become the base time,
 * and Now() adds the milliseconds elapsed since then by Environment.TickCount. Until a sync
 * succeeds, Now() returns the device clock. The DEBUG flag skips the request and takes the device
 * time as base. SyncSucc fires after every attempt, successful or not.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityUtilities;

public class TimeManager : MonoBehaviour
{
    public static TimeManager Init = null;
    /// <summary>
    /// The flag is read once in Start, so it must be set before this object starts.
    /// </summary>
    public static bool DEBUG = false;
    public Action SyncSucc;

    #region Single
    void Awake()
    {
        if (Init == null)
        {
            DontDestroyOnLoad(gameObject);
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(gameObject);
        }
    }
    #endregion

    void Start()
    {
        if (!DEBUG)
        {
            TimeSyn();
        }
        else
        {
            Sync = true;
            var player = DataManger.GetInstance().GetPlayerInfo();
            if (!player.TimeZoneFixed)
            {
                // Captures the offset as TimeSynComplete does, but the base time here is the
                // device's local time.
                player.BaseUtcOffset = (DateTime.Now - DateTime.UtcNow).Ticks;
                player.TimeZoneFixed = true;
            }
            GameData.Save<PlayerModel>("Player", player);
            TickCountSync = Environment.TickCount;
            NetTimeNow = DateTime.Now;
        }
    }

    public void TimeSyn()
    {
        StartCoroutine(TimeSynCoroutine(TimeSynComplete));
    }

    private void TimeSynComplete(bool secc, DateTime time)
    {
        if (secc)
        {
            Sync = true;
            
            var player = DataManger.GetInstance().GetPlayerInfo();
            if (!player.TimeZoneFixed)
            {
                // The offset is measured once and then frozen by TimeZoneFixed, so a later change
                // of the device time zone does not move game time. UTC+8 stores 288,000,000,000
                // ticks.
                player.BaseUtcOffset = (DateTime.Now - DateTime.UtcNow).Ticks;
                player.TimeZoneFixed = true;
            }
            TickCountSync = Environment.TickCount;
            // Server time arrives as UTC, and adding the saved offset turns it into local time.
            // The tick count is taken at the same moment so that Now() measures from here.
            NetTimeNow = time + TimeSpan.FromTicks(player.BaseUtcOffset);
            GameData.Save<PlayerModel>("Player", player);
        }

        Debugger.Debug(string.Format("对时结果：{0}，时间：{1}。", secc, time.ToString()));

        if (SyncSucc != null)
        {
            SyncSucc();
        }
    }

    private IEnumerator TimeSynCoroutine(Action<bool, DateTime> callback)
    {
        WWW www = new WWW("http://time.studio.example/time");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            DateTime dt = new DateTime(1970, 1, 1);
            bool parsed = false;
            try
            {
                // The body must be whole seconds since the Unix epoch, so 3600 gives one hour past
                // it. A parse error reports failure with DateTime.UtcNow, which the completion
                // handler only logs.
                long t = long.Parse(www.text);
                dt = dt.AddSeconds(t);
                parsed = true;
            }
            catch
            {
                if (callback != null)
                {
                    callback(false, DateTime.UtcNow);
                }
            }
            if (parsed && callback != null)
            {
                callback(true, dt);
            }

        }
        else
        {
            if (callback != null)
            {
                callback(false, DateTime.UtcNow);
            }
        }
        www.Dispose();
    }

    public bool Sync { get; private set; }
    private DateTime NetTimeNow = DateTime.Now;
    /// <summary>
    /// Static and shared by all instances; Tick is only scratch space for Now().
    /// </summary>
    private static int TickCountSync = 0;
    private static int Tick = 0;

    public DateTime Now()
    {
        if (Sync)
        {
            try
            {
                int tick = Environment.TickCount;
                // A sync at count 1000 and a current count of 61000 give 60000 ms, one minute past
                // the base. A count not above the synced one is taken to mean
                // Environment.TickCount has wrapped past int.MaxValue, and the elapsed time is
                // counted across the wrap.
                if (tick <= TickCountSync)
                {
                    Tick = int.MaxValue - TickCountSync + (tick - int.MinValue);
                }
                else
                {
                    Tick = tick - TickCountSync;
                }
                return NetTimeNow + TimeSpan.FromMilliseconds(Tick);
            }
            catch
            {
                // Any exception while adding the interval falls back to the device clock.
                return DateTime.Now;
            }
        }
        else
        {
            return DateTime.Now;
        }
    }
}
