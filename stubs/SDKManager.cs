// Stand-in for the ads and analytics SDK, which is not rebuilt: events are logged to standard error,
// no rating prompt is due and no video ad is ever ready.
using UnityEngine;

public static class SDKManager
{
    public static bool IsShowRate => false;

    public static void LogEvent(string eventName)
    {
        Debug.Log("event: " + eventName);
    }

    public static void ShowRate()
    {
        Debug.Log("rate prompt");
    }
}
