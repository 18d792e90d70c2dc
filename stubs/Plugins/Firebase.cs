// Stand-in for the Firebase Analytics plug-in: LogEvent prints the event instead of sending it.
using UnityEngine;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public const string EventJoinGroup = "join_group";
		public const string ParameterGroupId = "group_id";

		public static void LogEvent(string name, string parameterName, string parameterValue) =>
			Debug.Log("Analytics: " + name + " " + parameterName + "=" + parameterValue);
	}
}
