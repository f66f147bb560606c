/*
 * Starts a native badge service through the Java class com.unityutilites.badge.Main and then
 * updates the number it shows. Both StartService overloads fetch the current Unity activity and
 * call startService, one with an interval and one with a time of day. They act only while no class
 * handle is cached, so later calls to either overload do nothing. ShowNumber and RemoveNumber do
 * nothing until a handle exists.
 */
using System;
using UnityEngine;

namespace UnityUtilities.Android
{
    public class AndroidBadge
    {
        #region Variables

        /// <summary>
        /// Cached after the first StartService; its being non-null is what makes later StartService
        /// calls skip.
        /// </summary>
        private static AndroidJavaObject _androidBadgeMainClass;
        private static AndroidJavaObject _activityContext;

        #endregion

        #region API

        public static void StartService(int interval)
        {
            if (_androidBadgeMainClass == null)
            {
                using (AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    _activityContext = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                }
                if (_activityContext == null)
                {
                    Debugger.Error("Current activity not found.");
                    return;
                }
                try
                {
                    // The handle is stored before startService runs, so it stays set even if that
                    // call throws and the exception is only logged.
                    _androidBadgeMainClass = new AndroidJavaClass("com.unityutilites.badge.Main");
                    _androidBadgeMainClass.CallStatic("startService", _activityContext, interval);
                }
                catch (Exception e)
                {
                    Debugger.Error(e.Message);
                }

            }
        }

        /// <summary>
        /// Each part is range-checked first and passed as "HH:mm:ss" with two digits per part; e.g.
        /// 7, 5, 0 becomes "07:05:00".
        /// </summary>
        public static void StartService(int hour, int minute, int second)
        {
            // Invalid input throws ArgumentOutOfRangeException naming the bad parameter, before
            // any Java call is made.
            if (hour < 0 || hour > 23)
                throw new ArgumentOutOfRangeException("hour");
            if (minute < 0 || minute > 59)
                throw new ArgumentOutOfRangeException("minute");
            if (second < 0 || second > 59)
                throw new ArgumentOutOfRangeException("second");
            if (_androidBadgeMainClass == null)
            {
                using (AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    _activityContext = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                }
                if (_activityContext == null)
                {
                    Debugger.Error("Current activity not found.");
                    return;
                }
                try
                {
                    _androidBadgeMainClass = new AndroidJavaClass("com.unityutilites.badge.Main");
                    _androidBadgeMainClass.CallStatic("startService", _activityContext, string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second));
                }
                catch (Exception e)
                {
                    Debugger.Error(e.Message);
                }

            }
        }

        /// <summary>
        /// Does nothing unless StartService has stored the class handle.
        /// </summary>
        public static void ShowNumber(int number)
        {
            if (_androidBadgeMainClass == null)
                return;
            _androidBadgeMainClass.CallStatic("showNumber", number);
        }

        public static void RemoveNumber()
        {
            if (_androidBadgeMainClass == null)
                return;
            _androidBadgeMainClass.CallStatic("removeNumber");
        }

        #endregion
    }
}
