using System;

namespace UnityUtilities
{
    /// <summary>
    /// Crash reporting starts only with performance reporting on and the project's UPID set.
    /// </summary>
    [Serializable]
    public class AnalyticsSettings
    {
        public bool PerformanceReportingEnabled;
        public string UPID;
    }
}
