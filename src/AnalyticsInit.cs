using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// There is no analytics service here: each event goes to the console as one line.
/// </summary>
public class AnalyticsInit {

	public static void LogEvent (string eventName) {
		LogEvent (eventName, new Dictionary<string, string> ());
	}

	public static void LogEvent (string eventName, Dictionary<string, string> parameters) {
		Debug.Log (string.Join (" ", new[] { "Event " + eventName }.Concat (parameters.Select (p => p.Key + "=" + p.Value))));
	}
}
