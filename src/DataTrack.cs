/*
 * Static tracking calls for events, views and shutdown; each method body is empty.
 */
using UnityEngine;

public class DataTrack : MonoBehaviour
{

    public static void TrackEvent(string eventType, string eventLable, string action)
    {
    }

    public static void TrackView(string view)
    {
    }

    public static void CloseTrack()
    {
    }
}
