// Stand-in for the AppsFlyer SDK: keeps the keys it is given and writes each tracked event to the
// log as the line the SDK would send; nothing leaves the machine.
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
	static string devKey = string.Empty;
	static string appId = string.Empty;

	public static void setAppsFlyerKey(string key) { devKey = key; }
	public static void setAppID(string appleAppId) { appId = appleAppId; }
	public static void init(string key, string callbackObject) { devKey = key; }

	public static void trackAppLaunch() { UnityEngine.Debug.Log("AppsFlyer: app launch (" + appId + ", " + devKey + ")"); }

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		UnityEngine.Debug.Log("AppsFlyer: " + eventName + " {" + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)) + "}");
	}
}
