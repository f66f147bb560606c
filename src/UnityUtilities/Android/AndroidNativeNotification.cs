/*
 * Schedules and cancels local notifications through the Java singleton
 * com.unityutilites.AndroidNativeNotification. initContext gets that singleton from its static
 * "instance" method, hands it the current activity, and caches it for later calls. Each public
 * method runs only when initContext succeeds, so off Android they all do nothing. Delays are given
 * in seconds and sent to Java in milliseconds, with flags as 1 or 0 and the colour packed into one
 * integer.
 */
using System;
using UnityEngine;

namespace UnityUtilities.Android
{
    public class AndroidNativeNotification
    {
        #region Variables

        /// <summary>
        /// Passed to Java as the class name in each notification request.
        /// </summary>
        private static string fullClassName = "com.unityutilites.AndroidNativeNotification";
        private static string unityClass = "com.unity3d.player.UnityPlayerActivity";
        private static AndroidJavaObject _androidNativeNotification;
        private static AndroidJavaObject _activityContext;

        #endregion

        #region API

        /// <summary>
        /// 发送本地通知
        /// </summary>
        /// <param name="id">通知ID,要删除时用到</param>
        /// <param name="delay">延迟时间(秒)</param>
        /// <param name="title">通知标题</param>
        /// <param name="message">通知内容</param>
        /// <param name="sound">伴随声音</param>
        /// <param name="vibrate">伴随震动</param>
        /// <param name="lights">灯光</param>
        /// <param name="bigIcon">通知消息图标,网络图片</param>
        public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
        {
            // The delay goes in milliseconds, e.g. 5 becomes 5000, and the message is passed
            // twice. The colour is packed as r*65536 + g*256 + b with alpha dropped, e.g.
            // (255,128,0) gives 16744448.
            if (initContext())
            {
                _androidNativeNotification.Call("SetNotification", id, unityClass, delay * 1000, title, message, message, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "app_icon", bgColor.r * 65536 + bgColor.g * 256 + bgColor.b);
            }
        }

        public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
        {
            if (initContext())
            {
                // The timeout is converted from seconds to milliseconds like the delay.
                _androidNativeNotification.Call("SetRepeatingNotification", id, unityClass, delay * 1000, title, message, message, timeout * 1000, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "app_icon", bgColor.r * 65536 + bgColor.g * 256 + bgColor.b);
            }
        }

        /// <summary>
        /// 删除本地通知
        /// </summary>
        /// <param name="id">要删除的通知ID</param>
        public static void CancelNotification(int id)
        {
            if (initContext())
            {
                _androidNativeNotification.Call("CancelNotification", id);
            }
        }

        /// <summary>
        /// Returns true quickly once the singleton is cached; on any exception the cache is
        /// cleared, so the next call tries again.
        /// </summary>
        private static bool initContext()
        {
            if (Application.platform != RuntimePlatform.Android)
                return false;
            if (_androidNativeNotification != null)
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
                using (AndroidJavaClass jclass = new AndroidJavaClass(fullClassName))
                {
                    _androidNativeNotification = jclass.CallStatic<AndroidJavaObject>("instance");
                    _androidNativeNotification.Call("setContext", _activityContext);
                    return true;
                }
            }
            catch (Exception e)
            {
                Debugger.Error(e.Message);
                _androidNativeNotification = null;
                return false;
            }
        }
        #endregion
    }
}
