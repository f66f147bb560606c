namespace UnityUtilities
{
    /// <summary>
    /// The library's messages, written to the engine's log.
    /// </summary>
    public static class Debugger
    {
        public static void Debug(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Error(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
