using System;
using UnityEngine;

namespace UnityUtilities.Android
{
    public class AndroidPackageManager
    {
        #region Variables

        private static AndroidJavaObject _androidPackageManager;
        private static AndroidJavaObject _activityContext;

        #endregion

        #region API

        /// <summary>
        /// Falls back to "Unknown" with a capital U, unlike the "unknown" fallbacks below.
        /// </summary>
        public static string GetPackageName()
        {
            if (initContext())
            {
                return _androidPackageManager.Call<string>("packageName");
            }
            return "Unknown";
        }

        public static string GetAppVersion()
        {
            if (initContext())
            {
                return _androidPackageManager.Call<string>("appVersion");
            }
            return "1.0.0.0";
        }

        public static string GetCountry()
        {
            if (initContext())
            {
                return _androidPackageManager.Call<string>("getCountry");
            }
            return "unknown";
        }

        public static string GetLanguage()
        {
            if (initContext())
            {
                return _androidPackageManager.Call<string>("getLanguage");
            }
            return "unknown";
        }

        public static string GetAndroidOSVersion()
        {
            if (initContext())
            {
                return _androidPackageManager.Call<string>("getAndroidOSVersion");
            }
            return "unknown";
        }

        /// <summary>
        /// Makes four separate Java calls and joins the results in the order OS version, model,
        /// device id, software version, separated by '-'.
        /// </summary>
        public static string GetPhoneInfo()
        {
            if (initContext())
            {
                return string.Format("{0}-{1}-{2}-{3}", _androidPackageManager.Call<string>("getAndroidOSVersion"),
                    _androidPackageManager.Call<string>("getAndroidOSModel"), _androidPackageManager.Call<string>("getDeviceId"),
                    _androidPackageManager.Call<string>("getDeviceSoftwareVersion"));
            }
            return "unknown";
        }

        /// <summary>
        /// Off Android, opens the market URL built from GetPackageName; on Android, calls the Java
        /// "Review" method.
        /// </summary>
        public static void RateUs()
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                Application.OpenURL("market://details?id=" + GetPackageName());
            }
            else if (initContext())
            {
                _androidPackageManager.Call("Review");
            }

        }

        /// <summary>
        /// Off Android, the subject and body are joined into the mailto URL as given; on Android
        /// they are passed to the Java "Feedback" method.
        /// </summary>
        public static void ContactUs(string email, string subject, string body)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
            }
            else if (initContext())
            {
                _androidPackageManager.Call("Feedback", email, subject, body);
            }
        }

        /// <summary>
        /// Returns false off Android. On failure it clears the cache, so later calls retry the
        /// setup.
        /// </summary>
        private static bool initContext()
        {
            if (Application.platform != RuntimePlatform.Android)
                return false;
            if (_androidPackageManager != null)
                return true;
            using (AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                _activityContext = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            if (_activityContext == null)
            {
                Debugger.Error("Current activity not found.");
                return false;
            }
            try
            {
                using (AndroidJavaClass jclass = new AndroidJavaClass("com.unityutilites.AndroidPackageManager"))
                {
                    _androidPackageManager = jclass.CallStatic<AndroidJavaObject>("instance");
                    _androidPackageManager.Call("setContext", _activityContext);
                    return true;
                }
            }
            catch (Exception e)
            {
                Debugger.Error(e.Message);
                _androidPackageManager = null;
                return false;
            }
        }

        #endregion
    }
}
