// Stand-in for the Vungle SDK's rewarded video (global namespace): once initialised an ad is
// always available, and playing it reports a completed view, unless a test's own call to
// Vungle.SkipNextView() makes the next view skipped.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    static bool initialized, skipNext;

    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId, string windowsAppId) => initialized = true;

    public static bool isAdvertAvailable() => initialized;

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (!initialized) return;
        var args = new AdFinishedEventArgs { IsCompletedView = !skipNext };
        skipNext = false;
        onAdFinishedEvent?.Invoke(args);
    }

    /// <summary>For tests only: the next played ad is skipped before its end.</summary>
    public static void SkipNextView() => skipNext = true;
}
