// Stand-in for the Firebase Analytics SDK: sends nothing anywhere; each event is written to the log
// as the line the SDK would send.
using System.Linq;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal string name;
		internal object value;
		public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
		public Parameter(string parameterName, long parameterValue) { name = parameterName; value = parameterValue; }
	}

	public static class FirebaseAnalytics
	{
		public const string EventAppOpen = "app_open";
		public const string EventLogin = "login";
		public const string EventLevelEnd = "level_end";

		public static void LogEvent(string name) { LogEvent(name, new Parameter[0]); }
		public static void LogEvent(string name, string parameterName, int parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			UnityEngine.Debug.Log("Firebase: " + name + " {" + string.Join(", ", parameters.Select(p => p.name + "=" + p.value)) + "}");
		}
	}
}
