/*
 * Wraps Unity Analytics and crash reporting behind a singleton that Initialize creates once from
 * AnalyticsSettings. Crash reporting starts only when performance reporting is enabled and a UPID
 * is set, and custom events go straight to Analytics.CustomEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.CrashLog;
using UnityUtilities.Models;

namespace UnityUtilities
{
    public class AnalyticsManager
    {
        #region Variables

        private static bool _initialized = false;
        private AnalyticsSettings _settings;

        private AnalyticsManager() { }

        #endregion

        #region Properties

        public static AnalyticsManager Instance { get; private set; }

        #endregion

        #region API

        /// <summary>
        /// Repeated calls do nothing; Instance stays null until the first call.
        /// </summary>
        public static void Initialize(AnalyticsSettings settings)
        {
            if (_initialized)
                return;

            Instance = new AnalyticsManager();
            Instance._settings = settings;

            // Both conditions must hold; the app version passed to crash reporting comes from
            // PackageManager.
            if (Instance._settings.PerformanceReportingEnabled)
                if (!string.IsNullOrEmpty(Instance._settings.UPID))
                    CrashReporting.Init(Instance._settings.UPID, PackageManager.GetAppVersion(), string.Empty);

            _initialized = true;

            Debugger.Debug("AnalyticsManager initialized.");
        }

        public void StartSession()
        {
        }

        public void EndSession()
        {
        }

        /// <summary>
        /// Returns Unity's AnalyticsResult unchanged, so callers can check whether the event was
        /// accepted.
        /// </summary>
        public AnalyticsResult CustomEvent(string eventName, IDictionary<string, object> eventData)
        {
            return Analytics.CustomEvent(eventName, eventData);
        }

        #endregion
    }
}
