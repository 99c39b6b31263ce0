// Stand-in for the Facebook SDK for Unity: Init really initialises; app events are written to the
// log as the line the SDK would send, and go nowhere.
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class AppEventName
	{
		public const string ActivatedApp = "fb_mobile_activate_app";
		public const string AchievedLevel = "fb_mobile_level_achieved";
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static string AppId { get; private set; } = string.Empty;

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { UnityEngine.Debug.Log("Facebook: activate app"); }

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			UnityEngine.Debug.Log("Facebook: " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : string.Empty) + " {" + string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}
