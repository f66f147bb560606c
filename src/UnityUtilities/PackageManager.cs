using UnityEngine;
using UnityUtilities.Android;

namespace UnityUtilities
{
    /// <summary>
    /// The app's package facts and store pages, through AndroidPackageManager (which falls back to
    /// fixed values and plain URLs off Android).
    /// </summary>
    public static class PackageManager
    {
        /// <summary>
        /// "versionName|versionCode" on Android.
        /// </summary>
        public static string GetAppVersion()
        {
            return AndroidPackageManager.GetAppVersion();
        }

        public static string GetPackageName()
        {
            return AndroidPackageManager.GetPackageName();
        }

        public static string GetCountry()
        {
            return AndroidPackageManager.GetCountry();
        }

        public static string GetLanguage()
        {
            return AndroidPackageManager.GetLanguage();
        }

        /// <summary>
        /// appStoreId is the App Store id, used on iOS only.
        /// </summary>
        public static void RateUs(string appStoreId)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/id" + appStoreId);
            }
            else
            {
                AndroidPackageManager.RateUs();
            }
        }

        public static void ContactUs(string email, string subject, string body)
        {
            AndroidPackageManager.ContactUs(email, subject, body);
        }
    }
}
