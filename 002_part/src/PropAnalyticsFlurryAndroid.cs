/*
 * Adapts the analytics backend interface to the FlurryAndroid binding: the constructor stores the
 * session key that Init passes to onStartSession, and each logging method forwards to one logEvent
 * or endTimedEvent overload, where a trailing true marks the event as timed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropAnalyticsFlurryAndroid : PropAnalyticsImplementor
{
	protected string _id;
	
	public PropAnalyticsFlurryAndroid(string id)
	{
		_id = id;
	}
	
	public override void Init()
	{
		// Set before the session starts; 60000 ms lets a session that resumes within one minute
		// carry on.
		FlurryAndroid.setContinueSessionMillis(60000);
		FlurryAndroid.onStartSession(_id, false, false, false);
	}
	
	public override void LogEvent(string eventName)
	{
		FlurryAndroid.logEvent(eventName);
	}
	
	public override void LogTimedEvent(string eventName)
	{
		FlurryAndroid.logEvent(eventName, true);
	}
	
	public override void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
	{
		FlurryAndroid.logEvent(eventName, parameters);
	}
	
	public override void LogTimedEventWithParameters(string eventName, Dictionary<string, string> parameters)
	{
		FlurryAndroid.logEvent(eventName, parameters, true);
	}
	
	public override void EndTimedEvent(string eventName)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
	
	public override void EndTimedEventWithParameters(string eventName, Dictionary<string, string> parameters)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
}
