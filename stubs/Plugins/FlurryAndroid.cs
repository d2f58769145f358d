// Stand-in for the Flurry analytics plug-in (FlurryAndroid): keeps the session and prints each event with its parameters,
// and the end of each timed event, as it is logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	private static string _session;

	public static void setContinueSessionMillis(long milliseconds)
	{
	}

	public static void onStartSession(string apiKey, bool initializeInMainThread, bool enableTestAds, bool enableLogging)
	{
		_session = apiKey;
		Debug.Log("Flurry: session started (" + apiKey + ")");
	}

	public static void onEndSession()
	{
		if (_session != null)
		{
			Debug.Log("Flurry: session ended");
		}
		_session = null;
	}

	public static void logEvent(string eventName) { logEvent(eventName, null, false); }
	public static void logEvent(string eventName, bool isTimed) { logEvent(eventName, null, isTimed); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters) { logEvent(eventName, parameters, false); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string ps = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}";
		Debug.Log("Flurry: " + (isTimed ? "timed event " : "event ") + eventName + ps + (_session == null ? " (no session)" : ""));
	}

	public static void endTimedEvent(string eventName)
	{
		Debug.Log("Flurry: end of timed event " + eventName);
	}
}
