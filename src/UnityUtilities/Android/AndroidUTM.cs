/*
 * Hooks Android launch analytics and copies UTM attribution values into a WWWForm. SetUtmActivity
 * gives the current activity to AppLaunchAnalytics.onActivityCreate each time it is called,
 * without caching. The AddUTMFormField overloads call a static no-argument method of
 * AnalyticsHelper by name, through AndroidCall, and add the result to the form only when it is
 * non-empty.
 */
using System;
using UnityEngine;

namespace UnityUtilities.Android
{
    public class AndroidUTM
    {
        #region Variables

        private static string launchAnalytics = "com.unityutilites.analytics.AppLaunchAnalytics";
        private static AndroidJavaObject _activityContext;

        #endregion

        #region API

        /// <summary>
        /// Returns false off Android, when no activity is found, or when the Java call throws; the
        /// exception is logged.
        /// </summary>
        public static bool SetUtmActivity()
        {
            if (Application.platform != RuntimePlatform.Android)
                return false;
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
                using (AndroidJavaClass jclass = new AndroidJavaClass(launchAnalytics))
                {
                    jclass.CallStatic("onActivityCreate", _activityContext);
                    return true;
                }
            }
            catch (Exception e)
            {
                Debugger.Error(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the raw Java result, which may be null or empty; in the Windows editor
        /// AndroidCall yields null, so no field is added.
        /// </summary>
        public static string AddUTMFormField(ref WWWForm form, string formKey, string methodName)
        {
            string returnStr = AndroidCall.JavaStaticCall<string>("com.unityutilites.analytics.AnalyticsHelper", methodName);
            if (!string.IsNullOrEmpty(returnStr))
            {
                form.AddField(formKey, returnStr);
            }
            return returnStr;
        }

        /// <summary>
        /// The second method is a fallback whose result is never added as is: it is split on
        /// '&amp;', and "AdWords" is added under formKey at most once, when one piece contains both
        /// "campaignid" and "YOUR_ADWORDS_CAMPAIGN_ID".
        /// </summary>
        public static string AddUTMFormField(ref WWWForm form, string formKey, string methodName1, string methodName2)
        {
            string returnStr = AndroidCall.JavaStaticCall<string>("com.unityutilites.analytics.AnalyticsHelper", methodName1);
            if (!string.IsNullOrEmpty(returnStr))
            {
                form.AddField(formKey, returnStr);
            }
            else
            {
                returnStr = AndroidCall.JavaStaticCall<string>("com.unityutilites.analytics.AnalyticsHelper", methodName2);
                if (!string.IsNullOrEmpty(returnStr))
                {
                    string[] pArr = returnStr.Split('&');
                    for (int i = 0; i < pArr.Length; i++)
                    {
                        if (pArr[i].Contains("campaignid") && pArr[i].Contains("YOUR_ADWORDS_CAMPAIGN_ID"))
                        {
                            form.AddField(formKey, "AdWords");
                            break;
                        }
                    }
                }
            }
            // This returns whichever result was read last: the first method's value when it was
            // non-empty, otherwise the fallback's.
            return returnStr;
        }

        #endregion
    }
}
