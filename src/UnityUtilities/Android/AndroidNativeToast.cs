/*
 * Shows a native Android toast through the Java singleton com.unityutilites.AndroidNativeToast.
 * The first call fetches the current activity, gets the singleton and gives it that context, then
 * caches both. A setup failure is logged and clears the cache, so the next Show retries.
 */
using System;
using UnityEngine;

namespace UnityUtilities.Android
{
    public class AndroidNativeToast
    {
        #region Variables

        private static AndroidJavaObject _androidNativeToast;
        private static AndroidJavaObject _activityContext;

        #endregion

        #region API

        public static void Show(string message)
        {
            // Setup runs only while no singleton is cached.
            if (_androidNativeToast == null)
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
                    using (AndroidJavaClass jclass = new AndroidJavaClass("com.unityutilites.AndroidNativeToast"))
                    {
                        _androidNativeToast = jclass.CallStatic<AndroidJavaObject>("instance");
                        _androidNativeToast.Call("setContext", _activityContext);
                    }
                }
                catch (Exception e)
                {
                    Debugger.Error(e.Message);
                    _androidNativeToast = null;
                }
            }
            if (_androidNativeToast != null)
            {
                // The show call is posted to the activity's UI thread, since Android allows UI
                // work only on that thread.
                _activityContext.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    _androidNativeToast.Call("show", message);
                }));
            }
        }

        #endregion
    }
}
