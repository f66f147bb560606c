// Stand-in for Unity's crash reporting (UnityEngine.CrashLog): starting it is logged; nothing here
// crashes to report.
namespace UnityEngine.CrashLog
{
    public static class CrashReporting
    {
        public static void Init(string cloudProjectId, string appVersion, string userMetadata) =>
            Engine.Log("CrashReporting.Init " + cloudProjectId + " " + appVersion);
    }
}
