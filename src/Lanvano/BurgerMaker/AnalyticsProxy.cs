/*
 * Writes analytics events to the Unity log as "Analytics: name {key: value, ...}". The
 * AnalyticsEvent overload filters out repeats, and every overload ends in the dictionary one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// Sends analytics events; here each event is written to the log.
	/// </summary>
	public static class AnalyticsProxy
	{
		public static void LogEvent(AnalyticsEvent analyticsEvent)
		{
			// The sent flag lives on the event object itself, so only reusing the same instance
			// suppresses a repeat.
			if (analyticsEvent.oncePerSession && analyticsEvent.sent)
				return;

			analyticsEvent.sent = true;
			LogEvent(analyticsEvent.name, analyticsEvent.parameters);
		}

		public static void LogEvent(string eventName)
		{
			LogEvent(eventName, null);
		}

		public static void LogEvent(string eventName, Dictionary<string, object> parameters)
		{
			string text = "Analytics: " + eventName;
			if (parameters != null && parameters.Count > 0)
				text += " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value).ToArray()) + "}";

			Debug.Log(text);
		}
	}
}
