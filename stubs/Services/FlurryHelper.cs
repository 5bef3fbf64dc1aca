// Stand-in for the analytics helper: an event is printed through Debug.Log, and sent nowhere.
using System.Collections.Generic;
using System.Linq;

public static class FlurryHelper
{
    public static void logEvent(string eventName, Dictionary<string, string> parameters)
    {
        UnityEngine.Debug.Log("FlurryHelper.logEvent: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
